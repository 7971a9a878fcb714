/*
 * Main window of a serial monitor that drives and configures bus devices, addressed by
 * manufacturer or by slave number. Buttons and timers build Smi messages, put them in msgQueue and
 * send them one at a time over serialPort. A background thread (SerialWorker) reads the answer
 * bytes and hands them to the Sniffer; a gap in the byte stream, or the expiry of timerNoAnswer,
 * marks the end of an answer. Sniffer_Received runs on the UI thread, logs each exchange, passes
 * it to the queue for the EvalAnswer callback stored with the message, and then triggers the next
 * send. Callbacks chain further requests with SetNextMsg, so a parameter read, a slave search or
 * an ID search runs as one sequence of messages whose results fill the SMIData tables shown in the
 * grids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Timers;
using Smi;
using EasyMonitor.Properties;
using System.Text;
using Message = Smi.Message;

namespace EasyMonitor
{
	public partial class EasyMonitorMain : Form
	{
		//--------------------------------------------------------------------------------
		MessageQueue msgQueue = new MessageQueue();
		
		/// <summary>
		/// Exchange log bound to dgLog in the constructor. LogCommand appends a row for each sent
		/// message, and LogMsgAndAnswer fills in the message and answer text later.
		/// </summary>
		BindingList<LogData> _log = new BindingList<LogData>();
		
		/// <summary>
		/// Parameter file names indexed by manufacturer number. Globals.FillDataSet fills the
		/// array, and btnLoadParams_Click updates it when a file is loaded by hand.
		/// </summary>
		string[] saParamFiles;
		/// <summary>
		/// Error text from reading the parameter files in the constructor, shown once the form has
		/// loaded; null when there was none.
		/// </summary>
		string strErrorParamFiles;
		
		/// <summary>
		/// Shared with SerialWorker. True while the read timeout is nShortTimeout and the port is
		/// idle; false once a byte has switched it to nLongTimeout.
		/// </summary>
		bool bLongTimeout = true;
		
		DateTime _dtLastReceived = DateTime.MinValue;
		
		/// <summary>
		/// Last position word read by EvalAnswerReadPos; the store callbacks write it back as
		/// position 1 or 2.
		/// </summary>
		ushort nActualPos;
		
		/// <summary>
		/// Reader thread started by OpenPort. SerialWorker also uses it as a lock object, and
		/// OpenPort and EasyMonitorMain_FormClosed join it after closing the port.
		/// </summary>
		Thread _threadSerial;
		
		/// <summary>
		/// Runs on its own thread until the port closes, passing every byte read to the Sniffer and
		/// marking the end of a frame with a null. The first byte of a frame switches the read
		/// timeout to the gap length, so the next timeout means the frame has ended. At 2400 baud
		/// with 10 bits per byte, one byte takes about 4.2 ms, so the default gap of 20 ms is close
		/// to five byte times.
		/// </summary>
		static void SerialWorker(object obj)
		{
			EasyMonitorMain emm = (EasyMonitorMain)obj;
			
			// While idle ReadByte waits at most this long, so the loop sees a closed port soon
			// after Close (under Mono, Close does not end a ReadByte that waits without timeout).
			int nShortTimeout = 100;
			// Gap that ends a frame: 20 ms, or the Timeout setting in expert mode. It is read once
			// when the thread starts, so a change only takes effect when OpenPort starts a new
			// worker.
			int nLongTimeout = Settings.Default.ExpertSettings ? Convert.ToInt32(Settings.Default.Timeout) : 20;
			
			try
			{
				emm.serialPort.ReadTimeout = nShortTimeout;
				while (true)
				{
					if (!emm.serialPort.IsOpen)
						break;
					
					try
					{
						int nByte = emm.serialPort.ReadByte();
						byte[] bBytes = new byte[] { (byte)nByte };
			
						Sniffer.Instance.Add(bBytes);
					
						// A byte came in, so the no-answer timer is stopped. The lock pairs with
						// WriteToSerial and timer_Elapsed, which touch the same timer from the UI
						// thread.
						lock (emm.timerNoAnswer)
							emm.timerNoAnswer.Enabled = false;
						
						// Only the first byte of a frame changes the timeout; later bytes of the
						// same frame find the flag already false.
						if (emm.bLongTimeout)
						{
							emm.serialPort.ReadTimeout = nLongTimeout;
							emm.bLongTimeout = false;
						}
					}
					catch (TimeoutException)
					{
						lock (emm._threadSerial)
						{
							// A timeout after at least one byte ends the frame: the idle timeout
							// is restored and a null tells the Sniffer the frame is complete.
							if (!emm.bLongTimeout)
							{
								emm.serialPort.ReadTimeout = nShortTimeout;
								emm.bLongTimeout = true;
								Sniffer.Instance.Add(null);
							}
							else if (emm.msgQueue.Count > 0)
							{
								// While the port is idle and messages are still queued, a null is
								// also passed on each 100 ms timeout.
								Sniffer.Instance.Add(null);
							}
						}
					}
					catch (InvalidOperationException)
					{
						// ReadByte on a closed port ends the thread here; the outer catch ends it
						// quietly on any other error.
						return;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		
		
		/// <summary>
		/// Shows the open port name in the status strip; the overload without arguments clears it
		/// after a failed open.
		/// </summary>
		void SetPortStatus(string strStatus)
		{
			tsStatusPortName.Text = strStatus;
		}

		void SetPortStatus()
		{
			SetPortStatus(String.Empty);
		}

		/// <summary>
		/// Reopens serialPort on the given port and starts a fresh SerialWorker. On any open error
		/// it shows a message, clears the status and returns with no worker running; the debug port
		/// is only touched after the main port has opened.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		void OpenPort(string strPort)
		{
			if (serialPort.IsOpen)
			{
				serialPort.Close();
				// The pause and the Join let the old worker notice the closed port, at the latest
				// after its 100 ms idle timeout, before the port object is reused.
				Thread.Sleep(50);
			}
			
			if (_threadSerial != null)
			{
				_threadSerial.Join();
				_threadSerial = null;
			}
			
			serialPort.PortName = strPort;
			try
			{
				serialPort.Open();
			}
			catch (InvalidOperationException err)
			{
				MessageBox.Show(this, String.Format(CultureInfo.CurrentUICulture, Resources.SerialPortWasOpenError, strPort, err.Message));
				this.SetPortStatus();
				return;
			}
			catch (UnauthorizedAccessException err)
			{
				MessageBox.Show(this, String.Format(CultureInfo.CurrentUICulture, Resources.SerialPortCouldNotOpenError, strPort, err.Message));
				this.SetPortStatus();
				return;
			}
			catch (IOException err)
			{
				MessageBox.Show(this, String.Format(CultureInfo.CurrentUICulture, Resources.SerialPortCouldNotOpenError, strPort, err.Message));
				this.SetPortStatus();
				return;
			}
			catch (System.Security.SecurityException err)
			{
				MessageBox.Show(this, String.Format(CultureInfo.CurrentUICulture, Resources.SerialPortCouldNotOpenError, strPort, err.Message));
				this.SetPortStatus();
				return;
			}
			catch (Exception err)
			{
				MessageBox.Show(this, String.Format(CultureInfo.CurrentUICulture, Resources.SerialPortCouldNotOpenError, strPort, err.Message));
				this.SetPortStatus();
				return;
			}
			
			SetPortStatus(serialPort.PortName);
			
			if (serialPort.IsOpen)
			{
				// The worker is started only on an open port, because it stops as soon as IsOpen
				// is false.
				_threadSerial = new Thread(EasyMonitorMain.SerialWorker);
				_threadSerial.Start(this);
			}

			if (serialPortDebug.IsOpen)
				serialPortDebug.Close();
			
			// A second port is opened when the settings ask for it; failing to open it is only
			// reported and does not affect the main port.
			if (Settings.Default.EnableComDebug)
			{
				try
				{
					serialPortDebug.PortName = Settings.Default.ComPortDebug;
					serialPortDebug.Open();
				}
				catch (Exception err)
				{
					MessageBox.Show(this, String.Format(CultureInfo.CurrentUICulture, "Error on opening debug serial port {0}: {1}", serialPortDebug.PortName, err.Message));
				}
			}
		}
		
		//---------------------------------------
	
		bool SMICanRead
		{
			get { return (controlManufacturer.Selection == 0 && controlSlaveAddr.Count == 1) ||
						(controlManufacturer.Selection != 0 && controlSlaveAddr.Count == 0); }
		}
		
		/// <summary>
		/// True with manufacturer 0 and exactly one slave checked, or with no slave checked under
		/// any manufacturer. It gates the info and position controls.
		/// </summary>
		bool SMICanDiag
		{
			get { return (controlManufacturer.Selection == 0 && controlSlaveAddr.Count == 1) ||
				controlSlaveAddr.Count == 0; }
		}
		
		/// <summary>
		/// Runs on every change of the manufacturer or slave selection and on load. It enables the
		/// controls that suit the current target and restarts the parameter read when the config
		/// tab is shown.
		/// </summary>
		void EnableControls()
		{
			bool bDiagState = SMICanDiag;
			
			bool bPosGetState = bDiagState;
			
			groupBoxInfo.Enabled = bDiagState;
			groupBoxGetPos.Enabled = bPosGetState;
			btnPos1Store.Enabled = bPosGetState;
			btnPos2Store.Enabled = bPosGetState;
			
			int nCount = controlSlaveAddr.Count;

			// Parameters need one definite target: exactly one slave under manufacturer 0, or a
			// manufacturer other than 0 with no slave checked. Example: manufacturer 3 with slave
			// 2 checked is refused.
			bool bParamState = (controlManufacturer.Selection == 0 && nCount == 1) ||
						(controlManufacturer.Selection != 0 && nCount == 0);

			btnReadParams.Enabled = bParamState;
			btnSaveParams.Enabled = bParamState;
			btnSendParams.Enabled = bParamState;
			dgvParams.Enabled = bParamState;
			
			if (!bParamState)
			{
				labelManuSyn.Text = String.Empty;
				// Tag must stay a boxed byte, because btnSendParams_Click, btnSaveParams_Click and
				// btnLoadParams_Click unbox it as byte; 0 there means no manufacturer has been
				// synced.
				labelManuSyn.Tag = (byte)0;
				labelParamFile.Text = String.Empty;
				// Limits the parameter view to manufacturer 0 until a new sync answer sets the
				// real manufacturer.
				dataViewParams.RowFilter = "Manu=0";
			}

			if (tabMain.SelectedTab == pageConfig)
			{
				if (bParamState)
					StartSyn();
			}
		}
		
		/// <summary>
		/// timerNoAnswer fired: WriteToSerial started it after the last write, and no byte has
		/// stopped it since. An empty byte array is passed to the Sniffer in place of the missing
		/// answer. The timer has AutoReset off and runs on the UI thread through
		/// SynchronizingObject.
		/// </summary>
		void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			lock (this.timerNoAnswer)
				this.timerNoAnswer.Enabled = false;

			Sniffer.Instance.Add(new byte[] { });
		}

		/// <summary>
		/// Called only from timerSendDelay. msgQueue.Send yields the bytes of the message to send,
		/// or null. After the write the message is logged through Peek, even when the write failed.
		/// </summary>
		void WriteMsgToSerial()
		{
			if (msgQueue.Count == 0)
				return;
			 
			byte[] bMsg = msgQueue.Send();
			if (bMsg == null)
				return;
			
			try
			{
				WriteToSerial(bMsg);
			}
			catch (Exception err)
			{
				MessageBox.Show(this, err.Message, Resources.SerialPortWriteError);
			}

			Message msg = msgQueue.Peek();
			LogCommand(msg.ToString());
		}

		/// <summary>
		/// Queues a message together with the callback and context object that receive its answer,
		/// then restarts the 25 ms send delay. Because of the restart, several calls within 25 ms
		/// lead to one tick, and each tick writes a single message. The next message goes out only
		/// when Sniffer_Received calls SendMessage() after an answer or a timeout. With the port
		/// closed, nothing is queued.
		/// </summary>
		void SendMessage(Message msg, MessageQueue.AnswerData ad, Object o)
		{
			if (!serialPort.IsOpen)
				return;

			msgQueue.Add(msg, ad, o);
			
			timerSendDelay.Enabled = false;
			timerSendDelay.Enabled = true;
		}

		/// <summary>
		/// Only restarts the send delay, for messages already in the queue.
		/// </summary>
		void SendMessage()
		{
			if (!serialPort.IsOpen)
				return;

			timerSendDelay.Enabled = false;
			timerSendDelay.Enabled = true;
		}

		void timerSendDelay_Elapsed(object sender, ElapsedEventArgs e)
		{
			timerSendDelay.Enabled = false;
			WriteMsgToSerial();
		}

		/// <summary>
		/// After each write the no-answer timer is restarted, so its interval counts from the last
		/// write. An empty buffer writes nothing and starts no timer.
		/// </summary>
		void WriteToSerial(byte[] buff)
		{
			if (buff.Length > 0)
			{
				serialPort.Write(buff, 0, buff.Length);
				
				lock (this.timerNoAnswer)
				{
					this.timerNoAnswer.Enabled = false;
					this.timerNoAnswer.Enabled = true;
				}
			}
		}
		
		//--------------------------
		
		bool EvalError(MessageQueue.CallbackData cb)
		{
			// Common first step of most callbacks. On any transmit error the same message is sent
			// again while Tries is below 2, and the result true tells the caller to stop
			// evaluating this answer.
			if (cb.Error != MessageQueue.TransmitError.None)
			{
				if (cb.Tries < 2)
					cb.ResendMsg();
				
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Ends a plain command: true only if the answer arrived intact and is an ACK.
		/// </summary>
		bool EvalAnswerAckNack(MessageQueue.CallbackData cb)
		{
			if (EvalError(cb))
				return false;
			
			return cb.msgAnswer.IsACK();
		}

		/// <summary>
		/// Reads the position word of a DATA_ANSWER and shows it in percent. Example: 32768 × 100 /
		/// 65535 gives 50.0008, shown with two decimals as 50.00 in the UI culture.
		/// </summary>
		bool EvalAnswerReadPos(MessageQueue.CallbackData cb)
		{
			if (EvalError(cb))
				return false;
			
			if (cb.msgAnswer.StartByte.Byte == Message.DATA_ANSWER)
			{
				nActualPos = cb.msgAnswer[0].ParamWord;
				
				float position = cb.msgAnswer[0].ParamWord;
				position *= 100.0f;
				position /= 65535.0f;
				
				tbReqPosition.Text = position.ToString("N2", Thread.CurrentThread.CurrentUICulture);
				
				return true;
			}
			else
				return false;
		}
		
		/// <summary>
		/// Two-step chain started by btnPosStore_Click. The answer to the read-position request
		/// (command 5, read) yields the current position, which goes out as a write with block 3
		/// and this same callback. The answer to that write then reaches the ACK check. Block 3 is
		/// also the command btnPos1 sends.
		/// </summary>
		bool EvalAnswerStorePos1(MessageQueue.CallbackData cb)
		{
			if (EvalError(cb))
				return false;
			
			if (cb.msgAnswer[0].Cmd == 5 && cb.msgAnswer.StartByte.Read)
			{
				if (EvalAnswerReadPos(cb))
				{
					Message msg = CreateMsg(false, true);
					
					Message.Block block = msg.AddBlock(3);
					block.ParamWord = nActualPos;
					
					cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerStorePos1), null);
					return true;
				}
				else
					return false;
			}
			else
				return EvalAnswerAckNack(cb);
		}

		/// <summary>
		/// Same chain as EvalAnswerStorePos1, but it stores the position with block 4, the command
		/// btnPos2 sends.
		/// </summary>
		bool EvalAnswerStorePos2(MessageQueue.CallbackData cb)
		{
			if (EvalError(cb))
				return false;
			
			if (cb.msgAnswer[0].Cmd == 5 && cb.msgAnswer.StartByte.Read)
			{
				if (EvalAnswerReadPos(cb))
				{
					Message msg = CreateMsg(false, true);
					
					Message.Block block = msg.AddBlock(4);
					block.ParamWord = nActualPos;
					
					cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerStorePos2), null);
					return true;
				}
				else
					return false;
			}
			else
				return EvalAnswerAckNack(cb);
		}
		
		/// <summary>
		/// Turns the raw bytes of a diagnosis answer into a text. It needs an error-free answer in
		/// diag format with an ACK in byte 0. Byte 4 NACK gives MotorsOneError. With byte 4 ACK,
		/// bytes 1 and 2 are compared: if they differ, byte 1 chooses MotorsOneDown (ACK) or
		/// MotorsOneUp (NACK). If they match, byte 1 ACK gives ProtocolError or MotorsAllStop
		/// depending on byte 3, and anything else gives MotorsAllDirs. Any other shape shows
		/// CommError.
		/// </summary>
		bool EvalAnswerDiagAll(MessageQueue.CallbackData cb)
		{
			if (EvalError(cb))
				return false;

			string strUnknownText = Resources.CommError;
			
			string strInfo = String.Empty;
			
			if (cb.msgAnswer.Error == Message.eError.None && cb.msgAnswer.FmtDiag && Message.IsACK(cb.msgAnswer.RawData[0]))
			{
				if (Message.IsNACK(cb.msgAnswer.RawData[4]))
				{
					strInfo = Resources.MotorsOneError;
				}
				else if (Message.IsACK(cb.msgAnswer.RawData[4]))
				{
					if (cb.msgAnswer.RawData[1] != cb.msgAnswer.RawData[2])
					{
						if (Message.IsACK(cb.msgAnswer.RawData[1]))
							strInfo = Resources.MotorsOneDown;
						else if (Message.IsNACK(cb.msgAnswer.RawData[1]))
							strInfo = Resources.MotorsOneUp;
						else
							strInfo = strUnknownText;
					}
					else
					{
						if (Message.IsACK(cb.msgAnswer.RawData[1]))
						{
							if (Message.IsACK(cb.msgAnswer.RawData[3]))
								strInfo = Resources.ProtocolError;
							else
								strInfo = Resources.MotorsAllStop;
						}
						else
							strInfo = Resources.MotorsAllDirs;
					}
				}
				else
					strInfo = strUnknownText;
			}
			else
				strInfo = strUnknownText;
			
			tbDiagAnswer.Text = strInfo;
			
			// Returns true even when the answer could not be read, so no retry follows.
			return true;
		}

		/// <summary>
		/// Index of the first row at or after nRow whose parameter may be read, or -1 when none is
		/// left or the grid is disabled.
		/// </summary>
		int GetNextReadRow(int nRow)
		{
			while (dgvParams.Enabled && nRow < dgvParams.Rows.Count)
			{
				DataRowView drv = dataViewParams[nRow];
				SMIData.ParamsRow paramsRow = (SMIData.ParamsRow)drv.Row;	// throws InvalidCastException
				
				if ((paramsRow.ReadWrite & Globals.PARAM_ACCESS_READ) != 0)
					return nRow;
				
				++nRow;
			}
			
			return -1;
		}

		/// <summary>
		/// Context passed along a parameter read chain: the current view row, the manufacturer, the
		/// slave (0xff means address by manufacturer) and, for a read-back after a write, the value
		/// that was written.
		/// </summary>
		class ParamData
		{
			public int nRow;
			public byte nManu;
			public byte nSlave;
			public uint nValue;
			public bool bValueSet;
		}

		/// <summary>
		/// Drives the whole parameter read. The answer to the initial request (command 0x01) names
		/// the manufacturer, filters the view to it and asks for the first readable parameter with
		/// block 0x1f. Each data answer stores the value in its row and asks for the next readable
		/// row, until none is left and no further message is set. The same callback checks the
		/// read-back queued by btnSendParams_Click, where bValueSet stops the chain after one row.
		/// </summary>
		bool EvalAnswerGetParameters(MessageQueue.CallbackData cb)
		{
			if (cb.Error != MessageQueue.TransmitError.None && cb.Tries < 2)
			{
				cb.ResendMsg();
				return false;
			}
				
			else if (cb.Error != MessageQueue.TransmitError.None)
			{
				if (cb.msgSent[0].Cmd == 0x01)	// auf Anfage der Parameter, wenn erstes keine Antwort kommt abbrechen
					return false;
				
				// A parameter read that still fails after the retries marks its value cell, and
				// the chain goes on with the next readable row, so one bad parameter does not stop
				// the rest.
				ParamData pd = cb.O as ParamData;
				
				DataRowView drv = dataViewParams[pd.nRow];
				SMIData.ParamsRow paramsRow = (SMIData.ParamsRow)drv.Row;	// throws InvalidCastException
				paramsRow.SetColumnError(smiData.Params.WertColumn, "Checksum error");
				paramsRow.AcceptChanges();
				dgvParams.Refresh();
	
				// A read-back after a write is a single request, as below.
				if (pd.bValueSet)
					return false;
				
				// nächsten Parameter lesen
				pd.nRow = GetNextReadRow(pd.nRow + 1);
				
				if (pd.nRow < 0)
					return false;
				
				drv = dataViewParams[pd.nRow];
				paramsRow = (SMIData.ParamsRow)drv.Row;	// throws InvalidCastException
				paramsRow.ClearErrors();

				// Request word: the parameter address in the low bits and the length code in bits
				// 13 to 15, where length 4 is coded as 3. Example: address 12h with length 2 gives
				// 12h | 4000h = 4012h; with length 4 it gives 6012h.
				ushort id = (ushort)paramsRow.Adresse;
				int nLen = paramsRow.Länge;
				if (nLen == 4)
					nLen = 3;
				id |= (ushort)(nLen << 13);
				
				Message msg = new Message(true);
				msg.StartByte.Read = true;
				msg.StartByte.StdFormat = true;
				// A selected slave is addressed directly; otherwise the manufacturer number is the
				// address.
				if (pd.nSlave != 0xff)
				{
					msg.StartByte.Addr = pd.nSlave;
					msg.StartByte.SlaveAddr = true;
				}
				else
				{
					msg.StartByte.Addr = pd.nManu;
				}
				Message.Block block = msg.AddBlock(0x1f);
				block.ParamWord = id;

				cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerGetParameters), pd);
			}
			else if (cb.msgAnswer.StartByte.Read)
			{
				if (cb.msgAnswer[0].Cmd == 0x01)	// Antwort Parameter
				{
					if (cb.msgAnswer.StartByte.Byte == Message.DATA_ANSWER)
					{
						ParamData pd = new ParamData();
						// The low four bits of the answer parameter are the manufacturer number.
						// It is stored in labelManuSyn.Tag for the send, save and load handlers.
						pd.nManu = (byte)(cb.msgAnswer[0].Param & 0x0f);
						labelManuSyn.Tag = pd.nManu;
						labelManuSyn.Text = Resources.Manu + pd.nManu;
						
						if (saParamFiles[pd.nManu] != null)
							labelParamFile.Text = saParamFiles[pd.nManu];
						
						// No selected slave (an index below 0) maps to 0xff.
						int nIndex = controlSlaveAddr.Selection;
						if (nIndex < 0)
							pd.nSlave = 0xff;
						else
							pd.nSlave = (byte)nIndex;
						
						dataViewParams.RowFilter = "Manu=" + pd.nManu;
	
						pd.nRow = 0;
						// Sends the same request as the error branch above, for the first readable
						// row. If no row may be read, no next message is set and the read ends
						// here.
						while (dgvParams.Enabled && pd.nRow < dgvParams.Rows.Count)
						{
							DataRowView drv = dataViewParams[pd.nRow];
							SMIData.ParamsRow paramsRow = (SMIData.ParamsRow)drv.Row;	// throws InvalidCastException
							
							if ((paramsRow.ReadWrite & Globals.PARAM_ACCESS_READ) != 0)
							{
								paramsRow.ClearErrors();
								
								ushort id = (ushort)paramsRow.Adresse;
								int nLen = paramsRow.Länge;
								if (nLen == 4)
									nLen = 3;
								id |= (ushort)(nLen << 13);
								
								Message msg = new Message(true);
								msg.StartByte.Read = true;
								msg.StartByte.StdFormat = true;
								if (pd.nSlave != 0xff)
								{
									msg.StartByte.Addr = pd.nSlave;
									msg.StartByte.SlaveAddr = true;
								}
								else
								{
									msg.StartByte.Addr = pd.nManu;
								}
								Message.Block block = msg.AddBlock(0x1f);
								block.ParamWord = id;
	
								cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerGetParameters), pd);
								break;
							}
							
							pd.nRow++;
						}
					}
					else
					{
						return EvalAnswerAckNack(cb);
					}
				}
				else if (cb.msgAnswer[0].Cmd == 0x1f)	// Antwort
				{
					if (cb.msgAnswer.StartByte.Byte == Message.DATA_ANSWER)
					{
						ParamData pd = cb.O as ParamData;
						
						// A data answer for a row past the end of the view ends the chain.
						if (pd.nRow >= dataViewParams.Count)
							return true;
						
						DataRowView drv = dataViewParams[pd.nRow];
						SMIData.ParamsRow paramsRow = (SMIData.ParamsRow)drv.Row;	// throws InvalidCastException
						
						// The width of the value follows the length of the answer block; any other
						// length leaves the stored value as it was.
						switch(cb.msgAnswer[0].Length)
						{
							case 1:
								paramsRow.Wert = cb.msgAnswer[0].Param;
								break;
							case 2:
								paramsRow.Wert = cb.msgAnswer[0].ParamWord;
								break;
							case 4:
								paramsRow.Wert = cb.msgAnswer[0].ParamDWord;
								break;
							default:
								break;
						}

						// The highlight that dgvParams_CellFormatting gives a modified value cell
						// is reset before AcceptChanges, so a value read from the device is shown
						// as unchanged.
						if (paramsRow.RowState == DataRowState.Modified)
						{
							DataGridViewRow dgvr = dgvParams.Rows[pd.nRow];
							dgvr.Cells[2].Style.ApplyStyle(dgvr.InheritedStyle);
						}
						paramsRow.AcceptChanges();
						
						// For a read-back, the device value must equal the one written. Otherwise
						// the cell gets an error naming the written value in hex, padded to two
						// digits per byte; for example, 64h of length 2 appears as 0064h.
						if (pd.bValueSet && (pd.nValue != paramsRow.Wert))
						{
							paramsRow.SetColumnError(smiData.Params.WertColumn, "Der Wert " + Convert.ToString((long)pd.nValue, 16).PadLeft(paramsRow.Länge * 2, '0') + "h wurde nicht übernommen.");
						}
						
						dgvParams.Refresh();
						
						// A read-back ends here; a normal read goes on with the next readable row,
						// built in the same way as above.
						if (!pd.bValueSet)
						{
							// nächsten Parameter lesen
							pd.nRow++;
							while (pd.nRow < dataViewParams.Count)
							{
								paramsRow = (SMIData.ParamsRow)dataViewParams[pd.nRow].Row;	// throws InvalidCastException
								
								if ((paramsRow.ReadWrite & Globals.PARAM_ACCESS_READ) != 0)
								{
									paramsRow.ClearErrors();
									
									ushort id = (ushort)paramsRow.Adresse;
									int nLen = paramsRow.Länge;
									if (nLen == 4)
										nLen = 3;
									id |= (ushort)(nLen << 13);
									
									Message msg = new Message(true);
									msg.StartByte.Read = true;
									msg.StartByte.StdFormat = true;
									if (pd.nSlave != 0xff)
									{
										msg.StartByte.Addr = pd.nSlave;
										msg.StartByte.SlaveAddr = true;
									}
									else
									{
										msg.StartByte.Addr = pd.nManu;
									}
									Message.Block block = msg.AddBlock(0x1f);
									block.ParamWord = id;
									
									cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerGetParameters), pd);
									break;
								}
								
								pd.nRow++;
							}
						}
					}
					else
					{
						return EvalAnswerAckNack(cb);
					}
				}
			}
			
			// Also returns true when the chain ends without a next message.
			return true;
		}
		
		/// <summary>
		/// Handles the answer to a write from btnSendParams_Click; cb.O is the view row index. Only
		/// write-only rows are settled here, with ACK accepting the value and NACK marking it. Rows
		/// that may be read are checked by the read-back queued right after the write.
		/// </summary>
		bool EvalAnswerSetParameter(MessageQueue.CallbackData cb)
		{
			if (EvalError(cb))
				return false;
			
			SMIData.ParamsRow paramsRow = (SMIData.ParamsRow)dataViewParams[(int)cb.O].Row;	// throws InvalidCastException
			if ((paramsRow.ReadWrite & Globals.PARAM_ACCESS_READ) == 0)
			{
				if (cb.msgAnswer.IsACK())
				{
					paramsRow.AcceptChanges();
					DataGridViewRow dgvr = dgvParams.Rows[(int)cb.O];
					dgvr.Cells[2].Style.ApplyStyle(dgvr.InheritedStyle);
					dgvParams.Refresh();
				}
				else
				{
					paramsRow.SetColumnError(smiData.Params.WertColumn, "Fehler beim Senden des Wertes");
				}
			}
			return EvalAnswerAckNack(cb);
		}

		
		/// <summary>
		/// Per-slave state of the slave search. It holds the answers to the copy request (command
		/// 0x01, ssSlave) and to the ID read (command 0x1d, ssID); each is asked up to five times
		/// until three equal answers agree.
		/// </summary>
		class SearchSlaveData
		{
			public byte nSlave;
			public SearchState ssID = new SearchState();
			public SearchState ssSlave = new SearchState();
		
			/// <summary>
			/// Counts of tries, checksum errors and timeouts for one request type, plus the raw
			/// bytes of every intact answer.
			/// </summary>
			public class SearchState
			{
				public byte nErrorCount;
				public byte nCount;
				public List<byte[]> list = new List<byte[]>(20);
				public byte nTimeout;
				
				/// <summary>
				/// Compares two answers byte by byte; arrays of different length never match.
				/// </summary>
				public static bool Equals(byte[] b1, byte[] b2)
				{
					if (b1.Length != b2.Length)
						return false;
					
					for (int i = 0; i < b1.Length; i++)
						if (b1[i] != b2[i])
							return false;
					
					return true;
				}
				
				// gibt die Stelle zurück, bei der dem dritten Eintrag das
				// gleich oder -1, wenn nicht drei gleiche Einträge vorhanden sind
				public int Index3Equal
				{
					// Example: for the list A, B, A, A, at j = 3 the entries 0 and 2 match, so 2
					// is returned; for A, A, A the result is 1. Any index returned points to a
					// copy of the answer seen three times.
					get
					{
						for (int i = list.Count, j = 2; j < i; j++)
						{
							byte[] b = list[j];
							
							int nCount = 0;
							for (int k = 0; k < j; k++)
							{
								byte[] c = list[k];
								if (Equals(b, c))
								{
									nCount++;
									
									if (nCount == 2)
										return k;
								}
							}
						}
						
						return -1;
					}
				}
			}
		
			/// <summary>
			/// Parameter byte of the agreed copy answer, or 0 when no three answers agree or the
			/// agreed answer is not a data answer.
			/// </summary>
			public byte Syn
			{
				get
				{
					int n = ssSlave.Index3Equal;
					if (n < 0)
						return 0;
					
					byte[] b = ssSlave.list[n];
					
					if (b[0] != Message.DATA_ANSWER)
						return 0;
					
					Message msg = new Message();
					msg.SetBytes(b);
					
					return msg[0].Param;
				}
			}
			
			/// <summary>
			/// Double word of the agreed ID answer, or 0 in the same cases as Syn.
			/// </summary>
			public uint ID
			{
				get
				{
					int n = ssID.Index3Equal;
					if (n < 0)
						return 0;

					byte[] b = ssID.list[n];
					
					if (b[0] != Message.DATA_ANSWER)
						return 0;
					
					Message msg = new Message();
					msg.SetBytes(b);
					
					return msg[0].ParamDWord;
				}
			}
		}
		
		/// <summary>
		/// Asks every slave number from 0 to 15 in turn, first with the copy request and then with
		/// the ID read. Each request is repeated by resending a clone until three answers agree or
		/// five tries have passed. Each finished phase steps the progress bar, so 16 slave numbers
		/// take the 32 steps set by SearchSlaves. A slave without three equal answers in one phase
		/// is listed as a conflict with ID 0. One with an agreed nonzero ID and parameter is listed
		/// with that parameter split into its low and high nibble.
		/// </summary>
		bool EvalAnswerSearchAddr(MessageQueue.CallbackData cb)
		{
			SearchSlaveData ssData = cb.O as SearchSlaveData;
			
			// An empty answer without an error is counted as a timeout.
			if (cb.msgAnswer.Empty && cb.Error == MessageQueue.TransmitError.None)
				cb.Error = MessageQueue.TransmitError.Timeout;
			
			if (cb.msgSent[0].Cmd == 0x01)	// Kopie an alle
			{
				ssData.ssSlave.nCount++;
				
				if (cb.Error != MessageQueue.TransmitError.None)
				{
					if (cb.Error == MessageQueue.TransmitError.ChecksumError)
						ssData.ssSlave.nErrorCount++;
					else if (cb.Error == MessageQueue.TransmitError.Timeout)
						ssData.ssSlave.nTimeout++;
				}
				else
				{
					ssData.ssSlave.list.Add((byte[])cb.msgAnswer.GetBytes().Clone());
					
					if (cb.msgAnswer.StartByte.Byte != Message.DATA_ANSWER)	//Antwort ist keine gültige Antwort
						EvalAnswerAckNack(cb);	// nurum den Fehler zu melden
				}
				
				if (ssData.ssSlave.nCount == 5 || ssData.ssSlave.Index3Equal >= 0)
				{
					progressAddr.Value += 1;
					
					Message msg = new Message(true);
					msg.StartByte.Read = true;
					msg.StartByte.StdFormat = true;
					msg.StartByte.Addr = ssData.nSlave;
					msg.StartByte.SlaveAddr = true;
					msg.AddBlock(0x1d);
					
					cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerSearchAddr), ssData);
				}
				else
					cb.SetNextMsg(cb.msgSent.Clone() as Message, new MessageQueue.AnswerData(EvalAnswerSearchAddr), ssData);
			}
			else if (cb.msgSent[0].Cmd == 0x1d)	// ID lesen
			{
				ssData.ssID.nCount++;
				
				if (cb.Error != MessageQueue.TransmitError.None)
				{
					if (cb.Error == MessageQueue.TransmitError.ChecksumError)
						ssData.ssID.nErrorCount++;
					else if (cb.Error == MessageQueue.TransmitError.Timeout)
						ssData.ssID.nTimeout++;
				}
				else
				{
					ssData.ssID.list.Add((byte[])cb.msgAnswer.GetBytes().Clone());

					if (cb.msgAnswer.StartByte.Byte != Message.DATA_ANSWER)	//Antwort ist keine gültige Antwort
						EvalAnswerAckNack(cb);	// ums den Fehler zu melden
				}
				
				if (ssData.ssID.nCount == 5 || ssData.ssID.Index3Equal >= 0)
				{
					progressAddr.Value += 1;
					
					// If either phase timed out all five times, no row is added for this slave
					// number.
					if (ssData.ssID.nTimeout < 5 && ssData.ssSlave.nTimeout < 5)
					{
						if (ssData.ssID.Index3Equal < 0 || ssData.ssSlave.Index3Equal < 0)
						{
							smiData.Addr.AddAddrRow(0x0, ssData.nSlave, 0, 0, Resources.Conflict).AcceptChanges();
						}
						else
						{
							int nSyn = ssData.Syn;
							uint nID = ssData.ID;
							
							if (nID != 0 && nSyn != 0)
								smiData.Addr.AddAddrRow(nID, ssData.nSlave, (byte)(nSyn & 0x0f), (byte)(nSyn >> 4), "").AcceptChanges();
						}

					}
					
					// Slave 0Fh is the last one; the search ends there and the button is enabled
					// again.
					if (ssData.nSlave == 0x0f)
					{
						progressAddr.Value = 0;
						labelProgressAddr.Text = String.Empty;
						btnSearchSlaves.Enabled = true;
					}
					else
					{
						// A new state object starts the next slave number with the copy request.
						SearchSlaveData newSSData = new SearchSlaveData();
						
						newSSData.nSlave = (byte)(ssData.nSlave + 1);
						
						Message msg = new Message(true);
						msg.StartByte.Read = true;
						msg.StartByte.StdFormat = true;
						msg.StartByte.Addr = newSSData.nSlave;
						msg.StartByte.SlaveAddr = true;
						msg.AddBlock(0x01);
						
						cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerSearchAddr), newSSData);
					}
				}
				else
					cb.SetNextMsg(cb.msgSent.Clone() as Message, new MessageQueue.AnswerData(EvalAnswerSearchAddr), ssData);
			}
			
			return true;
		}

		/// <summary>
		/// State of the ID search for one manufacturer: nSuchvorgabe is the candidate ID and
		/// nSuchmaske the bit being decided, starting at the top bit.
		/// </summary>
		class SearchIDData
		{
			public byte nManu;
			public uint nSuchvorgabe = 0x80000000;
			public uint nSuchmaske = 0x80000000;
			public byte nErrorCount;
			
			public void InitSuche()
			{
				this.nSuchvorgabe = 0x80000000;
				this.nSuchmaske = 0x80000000;
			}
		}
		
		/// <summary>
		/// Finds a manufacturer's device IDs bit by bit, from the top bit down. An answer with a
		/// NACK in byte 1 clears the current bit; then the mask moves one bit right and that bit is
		/// set in the candidate. Example: from 80000000h, a NACK gives 0 and the next candidate
		/// 40000000h; otherwise the next candidate is C0000000h. A NACK in byte 3 records the
		/// candidate as found, ACKs in bytes 1 and 2 end this manufacturer, and after manufacturer
		/// 15 the search stops.
		/// </summary>
		bool EvalAnswerSearchID(MessageQueue.CallbackData cb)
		{
			SearchIDData sid = cb.O as SearchIDData;
			
			bool bManuFinished = false;
			
			bool bInvalidAnswer = false;

			// A timeout means no device of this manufacturer answered; other errors are repeated
			// until the queue reports its send maximum.
			if (cb.Error != MessageQueue.TransmitError.None)
			{
				if (cb.Error == MessageQueue.TransmitError.Timeout)
				{
					bManuFinished = true;
				}
				else if (msgQueue.MaxSentReached())
				{
					bManuFinished = true;
				}
				else
					return false;	// Wiederholung initiieren
			}
			else
			{
				bInvalidAnswer = (cb.msgAnswer.Error != Message.eError.None);	// ung. Daten oder Prüfsummenfehler
			}
			
			if (bInvalidAnswer)
			{
				if (msgQueue.MaxSentReached())
					bManuFinished = true;	// wenn nach Max.-Wiederholungen auch Senden nicht gelingt, nächster Manu
				else
					return false;	// Wiederholung initiieren
			}
			
			// wenn kein Modul der nManu gefunden wurde oder
			// beim 5. Versuch wieder das Gleiche, zum nächsten Manu
			if (bManuFinished)
			{
				// The bar counts manufacturers up to the maximum of 15 set in
				// btnResolveConflicts_Click.
				progressAddr.Value = sid.nManu;
				if (sid.nManu < 15)
				{
					SearchIDs(sid.nManu + 1, cb);
				}
				else
				{
					progressAddr.Value = 0;
					labelProgressAddr.Text = String.Empty;
				}
				return true;
			}
			
			DataRow[] drAddr;
			if (Message.IsNACK(cb.msgAnswer.RawData[3]))	// esitiert bereits
			{
				// Checks the candidate against the address table.
				drAddr = smiData.Addr.Select("ID=" + sid.nSuchvorgabe);
				if (drAddr == null || drAddr.Length == 0)	// bereits mit anderem Slave adressiert, mitbekommen durch Monitor
				{
					// neuen Slave suchen und bei diesem verwenden
					// ersten freien Slave suchen

					byte nNewSlave = 0;
					// Looks for the first slave number from 1 to 15 not yet used in the address
					// table. If all are taken, nothing is assigned, no next message is set and the
					// chain ends.
					for (byte i = 1; i < 16; i++)
					{
						drAddr = smiData.Addr.Select("Slave=" + i);
						if (drAddr.Length == 0)
						{
							nNewSlave = i;
							break;
						}
					}
					
					if (nNewSlave != 0)
					{
						// Slave-Nummer zuordnen
						Message msg = new Message(true);
						
						// Write addressed by manufacturer: block 1Dh carries the found ID and
						// block 1Ch the new slave number.
						msg.StartByte.Read = false;
						msg.StartByte.StdFormat = true;
						msg.StartByte.Addr = sid.nManu;
						msg.StartByte.SlaveAddr = false;
						
						Message.Block block = msg.AddBlock(0x1d);
						block.ParamDWord = sid.nSuchvorgabe;
						block = msg.AddBlock(0x1c);
						block.Param = nNewSlave;
						
						cb.SetNextMsg(msg, new MessageQueue.AnswerData(EvalAnswerAckNack), null);
						
						// gefundenen ID/Slave in Tabelle aufnehmen
						smiData.Addr.AddAddrRow(sid.nSuchvorgabe, nNewSlave, sid.nManu, 0, String.Empty).AcceptChanges();
						
						// nächsten ID suchen
						SearchIDs(sid.nManu, cb);
					}
					
					return true;
				}
				else
				{
					// An ID already in the table is marked, and the answer is then evaluated like
					// any other below.
					SMIData.AddrRow addrRow = (SMIData.AddrRow)drAddr[0];
					addrRow.Comment = "Fehler. ID nochmal gefunden.";
					addrRow.AcceptChanges();
				}
				
			}
			
			if (Message.IsACK(cb.msgAnswer.RawData[1])
			    && Message.IsACK(cb.msgAnswer.RawData[2]))
			{
				progressAddr.Value = sid.nManu;
				if (sid.nManu < 15)
				{
					SearchIDs(sid.nManu + 1, cb);
				}
				else
				{
					progressAddr.Value = 0;
					labelProgressAddr.Text = String.Empty;
				}
				return true;
			}
			
			if (Message.IsNACK(cb.msgAnswer.RawData[1]))	// Bit im ID löschen
			{
				sid.nSuchvorgabe -= sid.nSuchmaske;
			}
			// All 32 bits have been decided without an end answer, so the search restarts from the
			// top bit. The third time, a row with the comment Suchmaske=0 is added instead and the
			// next manufacturer follows.
			if (sid.nSuchmaske == 0)
			{
				sid.nErrorCount++;
				if (sid.nErrorCount < 3)
				{
					sid.InitSuche();
				}
				else
				{
					smiData.Addr.AddAddrRow(0, 0, sid.nManu, 0, "Suchmaske=0").AcceptChanges();
					
					if (sid.nManu < 15)
					{
						SearchIDs(sid.nManu + 1, cb);
					}
					else
					{
						progressAddr.Value = 0;
						labelProgressAddr.Text = String.Empty;
					}
					return true;
				}
			}
			else
			{
				sid.nSuchmaske >>= 1;
				sid.nSuchvorgabe += sid.nSuchmaske;
			}
			
			// Builds the next request in the same form as the first one in SearchIDs: read,
			// non-standard format, addressed by manufacturer, with block 1Dh holding the
			// candidate.
			Message msgSearchID = new Message(true);
			
			msgSearchID.StartByte.Read = true;
			msgSearchID.StartByte.StdFormat = false;
			msgSearchID.StartByte.Addr = sid.nManu;
			msgSearchID.StartByte.SlaveAddr = false;
			
			Message.Block blkSearchID = msgSearchID.AddBlock(0x1d);
			blkSearchID.ParamDWord = sid.nSuchvorgabe;
			
			cb.SetNextMsg(msgSearchID, new MessageQueue.AnswerData(EvalAnswerSearchID), sid);
			return true;
		}
		
		//--------------------
		
		void LogCommand(string strCmd)
		{
			// Appends a row that holds only the sent text; LogMsgAndAnswer fills in the answer
			// side later.
			DateTime dt = DateTime.Now;

			LogData logData = new LogData();
			logData.Time = dt;
			logData.Sent = strCmd;
			
			_log.Add(logData);
		}
		
		void LogMsgAndAnswer(string strMsg, string strAnswer)
		{
			// Puts message and answer into the oldest row after the last row that already has a
			// message, or appends a new row if there is no such row. Example: with rows A (with
			// message), B and C (sent only), B is filled; if no row has a message, row 0 is
			// filled. Assigning the item back to the list makes the bound grid show the change.
			LogData logData = null;
			int nIndex = _log.Count - 1;
			for (; nIndex >= 0; nIndex--)
			{
				logData = _log[nIndex];
				if (logData.Message != null)
				{
					nIndex++;
					logData = null;
					if (nIndex >= _log.Count)
						break;
					
					logData = _log[nIndex];
					break;
				}
			}
			
			if (nIndex < 0)
				nIndex = 0;
			
			if (logData == null)
			{
				logData = new LogData();
				logData.Time = DateTime.Now;
				logData.Message = strMsg;
				logData.Answer = strAnswer;
				_log.Add(logData);
			}
			else
			{
				logData.Message = strMsg;
				logData.Answer = strAnswer;
				_log[nIndex] = logData;
			}
		}
		
		void WriteLog(string strPath)
		{
			using StreamWriter sw = new StreamWriter(strPath, false, System.Text.Encoding.ASCII);
			// Writes one line per grid row, with the formatted cells joined by semicolons in
			// ASCII; characters outside ASCII come out as question marks.
			foreach (DataGridViewRow dgvr in dgLog.Rows)
			{
				bool bFirst = true;
				
				foreach (DataGridViewCell dgvc in dgvr.Cells)
				{
					if (!bFirst)
						sw.Write(';');
					else
						bFirst = false;
					
					sw.Write(dgvc.FormattedValue);
				}
				
				sw.WriteLine();
			}
			sw.Close();
		}
		
		void ClearLog()
		{
			_log.Clear();
		}

		
		//--------------

		
		Message CreateMsg(bool bRead, bool bStd)
		{
			// With no manufacturer selected (-1), the message goes to manufacturer 0.
			int manu = controlManufacturer.Selection;
			if (manu == -1)
				manu = 0;
			
			return CreateMsg((byte)manu, bRead, bStd);
		}
		
		Message CreateMsg(byte nManu, bool bRead, bool bStd)
		{
			// Sets the address of a new message from the slave selection. Under manufacturer 0, no
			// slave gives address 0; one slave gives its own number as slave address; several
			// slaves give address 0 with a leading group block 00h holding GroupKey. Any other
			// manufacturer is itself the address, and checked slaves add the same group block.
			// Blocks added by the caller come after the group block.
			Message msg = new Message(true);
			msg.StartByte.Read = bRead;
			msg.StartByte.StdFormat = bStd;

			int nCount = controlSlaveAddr.Count;
			
			if (nManu == 0)
			{
				if (nCount == 0)
				{
					msg.StartByte.SlaveAddr = false;
					msg.StartByte.Addr = 0;
				}
				else if (nCount == 1)
				{
					msg.StartByte.SlaveAddr = true;
					msg.StartByte.Addr = (byte)controlSlaveAddr.Selection;
				}
				else
				{
					msg.StartByte.SlaveAddr = false;
					msg.StartByte.Addr = 0;
					
					Message.Block block = msg.AddBlock(0x00);

					block.ParamWord = controlSlaveAddr.GroupKey;
				}
			}
			else
			{
				if (nCount == 0)
				{
					msg.StartByte.SlaveAddr = false;
					msg.StartByte.Addr = nManu;
				}
				else
				{
					msg.StartByte.SlaveAddr = false;
					msg.StartByte.Addr = nManu;
					
					Message.Block block = msg.AddBlock(0x00);

					block.ParamWord = controlSlaveAddr.GroupKey;
				}
			}
			
			return msg;
		}

		void StartSyn()
		{
			// Starts the parameter read chain of EvalAnswerGetParameters when reading is allowed.
			// The display is reset first, so values of a previous manufacturer are not shown while
			// the answer is pending.
			if (btnReadParams.Enabled)
			{
				labelManuSyn.Tag = (byte)0;
				labelManuSyn.Text = String.Empty;
				dataViewParams.RowFilter = "Manu=0";
				labelParamFile.Text = String.Empty;
					
				Message msg = CreateMsg(true, true);

				msg.AddBlock(0x01);
				
				SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerGetParameters), null);
			}
		}
		
		void SearchIDs(int nManu, MessageQueue.CallbackData cb)
		{
			// Starts the ID search for one manufacturer, with the top bit as the first candidate.
			// Inside a callback it becomes the next message of that chain; otherwise it is queued
			// and sent.
			SearchIDData sid = new SearchIDData();
			sid.nManu = (byte)nManu;

			Message msgSearchID = new Message(true);

			msgSearchID.StartByte.Read = true;
			msgSearchID.StartByte.StdFormat = false;
			msgSearchID.StartByte.Addr = (byte)nManu;
			msgSearchID.StartByte.SlaveAddr = false;

			Message.Block blkSearchID = msgSearchID.AddBlock(0x1d);

			blkSearchID.ParamDWord = sid.nSuchvorgabe;

			if (cb != null)
			{
				cb.SetNextMsg(msgSearchID, new MessageQueue.AnswerData(EvalAnswerSearchID), sid);
			}
			else
			{
				msgQueue.Add(msgSearchID, new MessageQueue.AnswerData(EvalAnswerSearchID), sid);
				SendMessage();
			}
		}
		
		void DriveButton_Click(object sender, EventArgs e)
		{
			// Shared handler of all drive buttons. It sends a write in standard format with one
			// command block chosen by the sender: 02h down, 01h up, 00h stop, 03h and 04h the
			// stored positions, 05h the target position. A parse error or overflow shows a message
			// and sends nothing.
			Message msg = CreateMsg(false, true);
			
			Message.Block block = null;
			
			try
			{
				if (sender == btnDown)
				{
					block = msg.AddBlock(0x02);
				}
				else if (sender == btnDownStep)
				{
					block = msg.AddBlock(0x02);
					// The entry is halved before sending, so the device gets units of 2 degrees.
					// Example: 90 is sent as 45. Values of 512 and more overflow the byte and
					// non-numeric text throws; both are shown and nothing is sent.
					block.Param = checked((byte)(Convert.ToUInt16(tbDownDegree.Text, Thread.CurrentThread.CurrentUICulture) / 2));
				}
				else if (sender == btnUp)
				{
					block = msg.AddBlock(0x01);
				}
				else if (sender == btnUpStep)
				{
					block = msg.AddBlock(0x01);
					block.Param = checked((byte)(Convert.ToUInt16(tbUpDegree.Text, Thread.CurrentThread.CurrentUICulture) / 2));
				}
				else if (sender == btnStop)
				{
					block = msg.AddBlock(0x00);
				}
				else if (sender == btnPos1)
				{
					block = msg.AddBlock(0x03);
				}
				else if (sender == btnPos2)
				{
					block = msg.AddBlock(0x04);
				}
				else if (sender == btnGotoPos)
				{
					block = msg.AddBlock(0x05);
					// Percent to a 16-bit word, the reverse of EvalAnswerReadPos. Example: 50 gives
					// 32767; a value outside 0 to 100 overflows the word.
					block.ParamWord = checked((ushort)(Convert.ToSingle(tbTargetPos.Text, Thread.CurrentThread.CurrentUICulture) * 65535.0f / 100.0f));
				}
			}
			catch (FormatException err)
			{
				MessageBox.Show(this, err.Message);
				return;
			}
			catch (OverflowException err)
			{
				MessageBox.Show(this, err.Message);
				return;
			}
			
			if (block != null)
				SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerAckNack), null);
		}

		/// <summary>
		/// Diagnosis request: a read in non-standard format with block 00h, evaluated by
		/// EvalAnswerDiagAll.
		/// </summary>
		void btnDiag_Click(object sender, EventArgs e)
		{
			Message msg = CreateMsg(true, false);

			msg.AddBlock(0x00);

			SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerDiagAll), null);
		}
		
		/// <summary>
		/// Reads the position with block 05h; the chosen callback then writes it back as position 1
		/// or 2.
		/// </summary>
		void btnPosStore_Click(object sender ,EventArgs e)
		{
			Message msg = CreateMsg(true, true);
			msg.AddBlock(0x05); // Lese Position
			
			if (sender == btnPos1Store)
				SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerStorePos1), null);
			else if (sender == btnPos2Store)
				SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerStorePos2), null);
		}
		
		/// <summary>
		/// While checked, timerGetPos polls the position every 500 ms.
		/// </summary>
		void checkBoxGetPos_CheckedChanged(object sender, EventArgs e)
		{
			timerGetPos.Enabled = checkBoxGetPos.Checked;
		}
		
		void btnReadParams_Click(object sender, EventArgs e)
		{
			// A manual read starts only when the queue is empty, so no second read chain runs
			// beside a pending one.
			if (groupBoxGetPos.Enabled && msgQueue.Count == 0)
				StartSyn();
		}

		void btnSendParams_Click(object sender, EventArgs e)
		{
			// Nothing is sent until a sync answer has set the manufacturer.
			if (labelManuSyn.Tag == null || ((byte)labelManuSyn.Tag) == 0)
				return;
			
			// Writes every writable row without errors that was edited or cannot be read back.
			// Each write carries the low byte of the address in block 1Eh and the value in block
			// 1Fh, sized by the length. A readable row also gets a read request for the same
			// parameter, which EvalAnswerGetParameters checks against the written value. The
			// messages are queued in pairs and go out one at a time.
			for (int i = 0; i < dataViewParams.Count; i++)
			{
				SMIData.ParamsRow paramsRow = (SMIData.ParamsRow)dataViewParams[i].Row;	// throws InvalidCastException
				
				if ((paramsRow.ReadWrite & Globals.PARAM_ACCESS_WRITE) != 0 && !paramsRow.HasErrors)
				{
					if (paramsRow.RowState == DataRowState.Modified || (paramsRow.ReadWrite & Globals.PARAM_ACCESS_READ) == 0)
					{
						paramsRow.ClearErrors();
						
						Message msg = new Message(true);
						msg.StartByte.Read = false;
						msg.StartByte.StdFormat = true;
						
						int nIndex = controlSlaveAddr.Selection;
						if (nIndex >= 0)
						{
							msg.StartByte.Addr = (byte)nIndex;
							msg.StartByte.SlaveAddr = true;
						}
						else
						{
							msg.StartByte.Addr = (byte)labelManuSyn.Tag;
						}
						
						Message.Block block = msg.AddBlock(0x1e);
						block.Param = (byte)paramsRow.Adresse;
						block = msg.AddBlock(0x1f);
						switch (paramsRow.Länge)
						{
							case 1:
								block.Param = (byte)paramsRow.Wert;
								break;
							case 2:
								block.ParamWord = (ushort)paramsRow.Wert;
								break;
							case 4:
								block.ParamDWord = (uint)paramsRow.Wert;
								break;
							default:
								break;
						}
						
						SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerSetParameter), i); // Index auf Tabelle als Objekt mitgeben 
						
						if ((paramsRow.ReadWrite & Globals.PARAM_ACCESS_READ) != 0)
						{
							// lesen des gesendeten Wertes nur wenn Read erlaubt
							
							Message msg2 = new Message(true);
							// The read-back uses the write's start byte switched to read, and the
							// request word coded as in EvalAnswerGetParameters.
							msg2.StartByte.Byte = msg.StartByte.Byte;
							msg2.StartByte.Read = true;
							block = msg2.AddBlock(0x1f);

							ushort adr = (ushort)paramsRow.Adresse;
							int len = paramsRow.Länge;
							if (len == 4)
								len = 3;
							adr |= (ushort)(len << 13);
				
							block.ParamWord = adr;
							
							ParamData pd = new ParamData();
							
							pd.bValueSet = true;
							pd.nValue = (uint)paramsRow.Wert;
							pd.nRow = i;
							
							if (labelManuSyn.Tag != null)
								pd.nManu = (byte)labelManuSyn.Tag;
							else
								pd.nManu = (byte)controlManufacturer.Selection;

							SendMessage(msg2, new MessageQueue.AnswerData(EvalAnswerGetParameters), pd);
						}
					}
				}
				
			}
		}
		
		void btnSaveParams_Click(object sender, EventArgs e)
		{
			// Saves the parameters of the synced manufacturer; without one, nothing happens.
			byte nManu = 0;
			if (labelManuSyn.Tag != null)
				nManu = (byte)labelManuSyn.Tag;
			
			if (nManu == 0)
				return;

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "CSV-Dateien (*.csv)|*.csv";
			saveFileDialog.OverwritePrompt = true;
			
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					using StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, System.Text.Encoding.Default);
					
					// The first line holds the manufacturer number. Each row then gives address,
					// name, length code, minimum, maximum, value, visibility and access. Example:
					// address 12h, length 2, minimum 0, maximum 3E8h, value 64h, visible gives
					// 012h;name;2;0000h;03e8h;0064h;1; followed by the access value. Hex fields
					// are padded to two digits per byte of the real length, while a length of 4 is
					// written as 3.
					sw.WriteLine(nManu.ToString(Thread.CurrentThread.CurrentUICulture) + ";");
					
					foreach (DataRowView drv in dataViewParams)
					{
						SMIData.ParamsRow paramsRow = (SMIData.ParamsRow)drv.Row;	// throws InvalidCastException
						
						string strLine;
						string strWert;
						string strMin;
						string strMax;
						
						int i = paramsRow.Länge;
						byte bShow = 0;
						if (paramsRow.Sichtbar)
							bShow = 1;
						
						string strAdr = Convert.ToString(paramsRow.Adresse, 16).PadLeft(3, '0');
						strMin = Convert.ToString(paramsRow.MinWert, 16).PadLeft(i * 2, '0');
						strMax = Convert.ToString(paramsRow.MaxWert, 16).PadLeft(i * 2, '0');

						// A value of -1 is written as an empty field, matching the grid, which
						// shows negative values as empty.
						if (paramsRow.Wert == -1)
							strWert = String.Empty;
						else
							strWert = Convert.ToString(paramsRow.Wert, 16).PadLeft(i * 2, '0') + 'h';
						
						if (i == 4)
							i = 3;
						strLine = String.Format(Thread.CurrentThread.CurrentUICulture,
						                        "{0}h;{1};{2};{3}h;{4}h;{5};{6};{7}",
						                        strAdr,
						                        paramsRow.Name,
						                        i,
						                        strMin,
						                        strMax,
						                        strWert,
						                        bShow,
						                        paramsRow.ReadWrite);
						
						sw.WriteLine(strLine);
					}
					
					sw.Close();
				}
				catch (Exception err)
				{
					MessageBox.Show(this, err.Message);
				}
			}
		}
		
		void btnLoadParams_Click(object sender, EventArgs e)
		{
			if (dgvParams.DataSource == null)
				return;
			
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "CSV-Dateien (*.csv)|*.csv|Alle Dateien|*";
			ofd.CheckFileExists = true;
			
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				// The file fills the Params table through Globals, which also reports the
				// manufacturer the file belongs to. An error text aborts with a message.
				ArrayList lines = Globals.ReadCSV(ofd.FileName);
				
				byte nManu = 0;
				string strErr = Globals.FillParamsTable(lines, smiData.Params, out nManu);

				if (strErr != null)
				{
					MessageBox.Show(this, strErr, Resources.Formaterror, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				// The file name is kept for that manufacturer even when it is not the synced one;
				// in that case only a notice is shown and the label stays unchanged.
				saParamFiles[nManu] = ofd.FileName;

				if (nManu != (byte)labelManuSyn.Tag)
				{
					MessageBox.Show(this, String.Format(CultureInfo.CurrentUICulture, Resources.ParamLoadMsg, ofd.FileName, nManu), Resources.ParamFile, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				labelParamFile.Text = saParamFiles[nManu];
			}
		}

		void btnSearchSlaves_Click(object sender, EventArgs e)
		{
			SearchSlaves();
		}
		
		void SearchSlaves()
		{
			// Clears the address table and starts EvalAnswerSearchAddr with the copy request to
			// slave 0. The button stays disabled until slave 15 is done, and the bar gets 32
			// steps, two per slave number.
			btnSearchSlaves.Enabled = false;

			labelProgressAddr.Text = Resources.SlaveSearch;
			progressAddr.Value = 0;
			progressAddr.Maximum = 32;
			progressAddr.Step = 1;
			
			smiData.Addr.Rows.Clear();

			// send `Kopie an Alle´
			SearchSlaveData ssData = new SearchSlaveData();
			ssData.nSlave = 0;

			Message msgSlave = new Message(true);
			
			msgSlave.StartByte.Read = true;
			msgSlave.StartByte.StdFormat = true;
			msgSlave.StartByte.Addr = 0;
			msgSlave.StartByte.SlaveAddr = true;

			msgSlave.AddBlock(0x01);

			SendMessage(msgSlave, new MessageQueue.AnswerData(EvalAnswerSearchAddr), ssData);
		}
		
		void btnResolveConflicts_Click(object sender, EventArgs e)
		{
			// Rows with ID 0 are the conflicts found by the slave search. Each such slave number
			// gets a write of block 1Ch with 0, and its row is removed, as are any rows with slave
			// 0. The ID search over manufacturers 1 to 15 then assigns free slave numbers.
			DataRow[] drConflicts = smiData.Addr.Select("ID=0");
			if (drConflicts.Length == 0)
			{
				MessageBox.Show(Resources.NoConflictsFound);
				return;
			}
			
			foreach (DataRow dr in drConflicts)
			{
				SMIData.AddrRow addrRow = (SMIData.AddrRow)dr;	// throws InvalidCastException
				
				Message msgReset = new Message(true);
				msgReset.StartByte.Read = false;
				msgReset.StartByte.SlaveAddr = true;
				msgReset.StartByte.Addr = addrRow.Slave;
				msgReset.StartByte.StdFormat = true;
				
				Message.Block blk = msgReset.AddBlock(0x1c);
				blk.Param = 0;
				
				SendMessage(msgReset, new MessageQueue.AnswerData(EvalAnswerAckNack), 0);
				
				smiData.Addr.Rows.Remove(dr);
			}
			
			drConflicts = smiData.Addr.Select("Slave=0");
			foreach (DataRow dr in drConflicts)
			{
				smiData.Addr.Rows.Remove(dr);
			}
			smiData.Addr.AcceptChanges();
			
			labelProgressAddr.Text = Resources.IdSearch;
			progressAddr.Value = 0;
			progressAddr.Maximum = 15;
			progressAddr.Step = 1;
			
			SearchIDs(1, null);
		}
		
		void btnSendSlaveAddresses_Click(object sender, EventArgs e)
		{
			// Sends each changed slave number, addressed by the row's manufacturer, with the ID in
			// block 1Dh and the number in block 1Ch; rows with ID 0 are skipped. Each row is
			// accepted and its highlight reset right after queueing, before any answer arrives.
			for (int i = 0; i < dataViewAddr.Count; i++)
			{
				SMIData.AddrRow addrRow = (SMIData.AddrRow)dataViewAddr[i].Row;	// throws InvalidCastException

				if (addrRow.RowState == DataRowState.Modified && addrRow.ID != 0)	// nur wenn auch geändert, ID von GUI nicht änderbar 
				{
					Message msg = new Message(true);
					msg.StartByte.Read = false;
					msg.StartByte.StdFormat = true;
					msg.StartByte.SlaveAddr = false;
					msg.StartByte.Addr = addrRow.Manu;
					
					Message.Block block = msg.AddBlock(0x1d);
					block.ParamDWord = addrRow.ID;
					block = msg.AddBlock(0x1c);
					block.Param = addrRow.Slave;
					
					SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerAckNack), null);
					
					
					addrRow.AcceptChanges();
					DataGridViewRow dgvr = dgvAddr.Rows[i];
					dgvr.Cells[3].Style.ApplyStyle(dgvr.InheritedStyle);
					dgvAddr.Refresh();
				}
			}
		}

		void btnSaveAddrConfig_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			
			saveFileDialog.Filter = "CSV-Dateien (*.csv)|*.csv";
			saveFileDialog.OverwritePrompt = true;
			
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					using StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, System.Text.Encoding.Default);
					
					// Writes one line per row: the ID as eight lowercase hex digits with h, then
					// manufacturer, type, slave and comment, separated by semicolons. Example: ID
					// 1A2Bh is written as 00001a2bh.
					foreach (DataRowView drv in dataViewAddr)
					{
						SMIData.AddrRow addrRow = (SMIData.AddrRow)drv.Row;	// throws InvalidCastException
						
						string strId = Convert.ToString(addrRow.ID, 16).PadLeft(8, '0');
						
						StringBuilder sb = new StringBuilder(strId);
						sb.Append('h').Append(';');
						sb.Append(addrRow.Manu).Append(';');
						sb.Append(addrRow.Type).Append(';');
						sb.Append(addrRow.Slave).Append(';');
						sb.Append(addrRow.Comment);
						
						sw.WriteLine(sb.ToString());
					}
					
					sw.Close();
				}
				catch (Exception err)
				{
					MessageBox.Show(this, err.Message);
				}
			}
		}
		
		void btnPrintAddrConfig_Click(object sender, EventArgs e)
		{
			PrintDialog printDialog = new PrintDialog();
			printDialog.UseEXDialog = true;
			// The print document is built afresh each time the dialog opens.
			printDialog.Document = CreateAddrPrintDocument();
			
			if (printDialog.ShowDialog(this) == DialogResult.OK)
				printDialog.Document.Print();
		}
		
		/// <summary>
		/// Prints the rows of the address table as the grid shows them, under the column heads,
		/// going on to a further page where the rows do not fit.
		/// </summary>
		PrintDocument CreateAddrPrintDocument()
		{
			PrintDocument doc = new PrintDocument();
			doc.DocumentName = pageAdrConfig.Text;
			int nRow = 0;
			// nRow is shared by both handlers and reset on BeginPrint, so each print run starts at
			// the first row.
			doc.BeginPrint += delegate { nRow = 0; };
			doc.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				float fLine = dgvAddr.Font.GetHeight(e.Graphics) * 1.2f;
				float y = e.MarginBounds.Top;
				
				// The column heads stand at the top of every page.
				DrawAddrLine(e, null, y);
				// A row is printed only if a whole line still fits above the bottom margin; the
				// remaining rows go to the next page.
				for (y += fLine; nRow < dgvAddr.Rows.Count && y + fLine <= e.MarginBounds.Bottom; y += fLine)
					DrawAddrLine(e, dgvAddr.Rows[nRow++], y);
				
				e.HasMorePages = nRow < dgvAddr.Rows.Count;
			};
			return doc;
		}

		/// <summary>
		/// Draws the texts of one grid row, or the column heads when row is null, with the columns
		/// spread over the width of the page.
		/// </summary>
		void DrawAddrLine(PrintPageEventArgs e, DataGridViewRow row, float y)
		{
			// The scale maps the summed grid column widths onto the margin width. Example: columns
			// of 480 pixels in all on a margin 720 wide give 1.5, so a column 100 wide takes 150.
			int nWidth = 0;
			foreach (DataGridViewColumn column in dgvAddr.Columns)
				nWidth += column.Width;
			float fScale = (float)e.MarginBounds.Width / nWidth;
			float x = e.MarginBounds.Left;
			foreach (DataGridViewColumn column in dgvAddr.Columns)
			{
				object value = row == null ? column.HeaderText : row.Cells[column.Index].FormattedValue;
				e.Graphics.DrawString(Convert.ToString(value, CultureInfo.CurrentCulture), dgvAddr.Font, Brushes.Black, x, y);
				x += column.Width * fScale;
			}
		}

		void controlManufacturer_CheckChanged(object sender, EventArgs e)
		{
			EnableControls();
		}

		void controlSlaveAddr_CheckCountChanged(object sender, EventArgs e)
		{
			EnableControls();
		}
		
		void dgvAddr_SizeChanged(object sender, EventArgs e)
		{
			// The comment column takes the width the others leave over, each of them counted with
			// 2 more for its border. Example: four columns of 80, 40, 40 and 40 in a client width
			// of 500 leave 500 - 208 = 292.
			int nWidth = 0;
			foreach (DataGridViewColumn dgvColumn in dgvAddr.Columns)
			{
				if (dgvColumn != commentDataGridViewTextBoxColumn)
					nWidth += dgvColumn.Width + 2;
			}
			
			int nWidthData = dgvAddr.ClientRectangle.Width;

			commentDataGridViewTextBoxColumn.Width = nWidthData - nWidth;
		}
		
		void tabMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Opening the config tab starts a parameter read when one is allowed.
			if (tabMain.SelectedTab == pageConfig)
			{
				if (groupBoxGetPos.Enabled)
					StartSyn();
			}
			
			// On the address tab the manufacturer and slave selection is locked, because the
			// messages sent there set their own addressing.
			controlManufacturer.Enabled = !(tabMain.SelectedTab == pageAdrConfig);
			controlSlaveAddr.Enabled = !(tabMain.SelectedTab == pageAdrConfig);
		}

		void Sniffer_Received(object sender, Sniffer.RecvEventArgs e)
		{
			// Raised by the Sniffer for each completed exchange, from whichever thread fed it.
			// Invoke runs the handler again on the UI thread and waits for it to finish.
			if (this.InvokeRequired)
			{
				EventHandler<Sniffer.RecvEventArgs> delEvent = Sniffer_Received;
				this.Invoke(delEvent, new object[] { sender, e });
				return;
			}
			
			try
			{
				// Nothing is pending and nothing was exchanged, so the event is ignored.
				if (msgQueue.Count == 0 && e.Sent.Empty && e.Received.Empty)
					return;

				
				// Builds the answer text: any serial error first, then either Timeout for an empty
				// answer or the received message.
				string strAnswer = String.Empty;
				if (!String.IsNullOrEmpty(e.SerialError))
					strAnswer += e.SerialError + ", ";
				if (e.Received.Empty)
					strAnswer += "Timeout";
				else
					strAnswer += e.Received.ToString();
				LogMsgAndAnswer(e.Sent.ToString(), strAnswer);

				// Passes the exchange to the queue with any framing error flagged, then schedules
				// the next queued message after the send delay.
				msgQueue.Answer(e.Sent, e.Received, (e.SerialError == "Framing"));
				
				SendMessage();
			}
			catch (Exception err)
			{
				// The message whose answer failed is dropped, so the messages behind it still go
				// out.
				msgQueue.Remove();
				SendMessage();
				MessageBox.Show(this, err.Message);
			}
		}
		
		//--------------------

		void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			if (e.EventType == SerialData.Chars)
			{
				int n = serialPort.BytesToRead;
				
				byte[] buffer = new byte[n];
				serialPort.Read(buffer, 0, n);
				
				if (serialPortDebug.IsOpen)
					serialPortDebug.Write(buffer, 0, buffer.Length);
				
				Sniffer.Instance.Add(buffer);
			}
		}
		
		void serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			// The error type goes to the Sniffer; Sniffer_Received puts an error text before the
			// answer and flags Framing to the queue.
			Sniffer.Instance.SetError(e.EventType);
		}
		
		//--------------------
		
		void miOptions_Click(object sender, EventArgs e)
		{
			FormOptions fo = new FormOptions();
			
			if (fo.ShowDialog() == DialogResult.OK)
			{
				// After OK, the port is reopened with the saved settings, which also restarts the
				// reader with the current timeout setting.
				OpenPort(Settings.Default.ComPort);
			}
		}

		void miExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		void miDeleteLog_Click(object sender, EventArgs e)
		{
			ClearLog();
		}

		void miSaveLog_Click(object sender, EventArgs e)
		{
			// Saves the log through WriteLog; write errors are shown in a message box.
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.AddExtension = true;
			sfd.DefaultExt = "log";
			sfd.OverwritePrompt = true;
			sfd.Filter = Resources.LogFileFilter;
			
			if (sfd.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					WriteLog(sfd.FileName);
				}
				catch (Exception err)
				{
					MessageBox.Show(this, err.Message);
				}
			}
		}

		void miInfo_Click(object sender, EventArgs e)
		{
			FormAbout fa = new FormAbout();
			
			fa.ShowDialog(this);
		}
		
		void EasyMonitorMain_Load(object sender, EventArgs e)
		{
			// Parameter file errors found in the constructor are shown once the window exists.
			if (strErrorParamFiles != null)
			{
				MessageBox.Show(this, strErrorParamFiles, Resources.ParamFileLoadError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			dataViewParams.RowFilter = "Manu=0";
			
			EnableControls();
			
			// Without a configured port, the first port found is taken and saved on close; if
			// there are no ports, none is opened.
			if (String.IsNullOrEmpty(Settings.Default.ComPort))
			{
				string[] sa = SerialPort.GetPortNames();
				if (sa.Length > 0)
					Settings.Default.ComPort = sa[0];
			}
			if (!String.IsNullOrEmpty(Settings.Default.ComPort))
			{
				OpenPort(Settings.Default.ComPort);
			}
		}
		
		
		public EasyMonitorMain()
		{
			InitializeComponent();
			
			// Default target position of 50 percent, written in the UI culture.
			tbTargetPos.Text = 50.0f.ToString("N2", Thread.CurrentThread.CurrentUICulture);
			
			// Answers reach the form only through this Sniffer event.
			Sniffer.Instance.Received += Sniffer_Received;
			
			// Loads the parameter and manufacturer data from the CSV folder, along with the file
			// name for each manufacturer; any errors are kept for EasyMonitorMain_Load.
			strErrorParamFiles = Globals.FillDataSet(@"CSV", smiData, out saParamFiles);
			
			// Runs after FillDataSet, so the manufacturer table bound to the control is already
			// filled.
			controlManufacturer.CreateControls();
			
			// Tag starts as a boxed byte, because every handler that reads it unboxes it as byte.
			labelManuSyn.Tag = (byte)0;
			
			dgLog.DataSource = _log;
			
			serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
		}
		
		void EasyMonitorMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing the port makes the reader end at its next read. Join waits for that before
			// the Sniffer is cleaned up and settings, such as the chosen port, are saved.
			serialPort.Close();
			if (_threadSerial != null)
			{
				_threadSerial.Join();
				_threadSerial = null;
			}
			
			Sniffer.CleanUp();
			
			Settings.Default.Save();
		}
		
		void timerGetPos_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Polls only while the info controls are enabled and the drive tab is shown. Each tick
			// queues one read-position request, whose answer EvalAnswerReadPos displays.
			if (groupBoxInfo.Enabled && tabMain.SelectedTab == pageDrive)
			{
				Message msg = CreateMsg(true, true);
	
				msg.AddBlock(0x05);
				
				SendMessage(msg, new MessageQueue.AnswerData(EvalAnswerReadPos), null);
			}
		}
		
		
		#region table and grid behaviour
		
		void dgvParams_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			// Typed value text is turned into a long by Globals.ConvertHexDezInt64 for the Wert
			// column.
			if (e.ColumnIndex == 2)	// Value
			{
				try
				{
					string strValue = e.Value as string;
					long lValue = Globals.ConvertHexDezInt64(strValue);
					e.Value = lValue;

					e.ParsingApplied = true;
				}
				catch (Exception)
				{
					e.ParsingApplied = true;
				}
			}
		}
		
		void dgvParams_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// The address is shown as at least two lowercase hex digits followed by h: 5 as 05h,
			// 1A3h as 1a3h.
			if (e.ColumnIndex == 0 && e.Value != null)
			{
				// Adress
				uint nAdd = (uint)e.Value;
				e.Value = nAdd.ToString("x2") + 'h';
				e.FormattingApplied = true;
			}
			else if (e.ColumnIndex == 2 && e.Value != null)
			{
				// Value
				DataGridViewRow dgvr = dgvParams.Rows[e.RowIndex];
				DataRowView drv = dgvr.DataBoundItem as DataRowView;
				SMIData.ParamsRow paramsRow = drv.Row as SMIData.ParamsRow;

				// Edited values are highlighted with CellStyleMod until a device answer or an
				// accepted write resets the cell style.
				if (paramsRow.RowState == DataRowState.Modified)
				{
					dgvr.Cells[e.ColumnIndex].Style.ApplyStyle(Globals.CellStyleMod);
				}
				
				long lValue = (long)e.Value;
				// Negative values stand for no value and show as empty. Others are padded to two
				// digits per byte; for example, 7 with length 1 shows as 07h.
				if (lValue < 0)
				{
					e.Value = String.Empty;
				}
				else
				{
					string strValue = lValue.ToString("x").PadLeft(paramsRow.Länge * 2, '0') + 'h';
	
					e.Value = strValue;
				}
				e.FormattingApplied = true;
			}
		}
		
		void dgvParams_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// An edit of the value cell that leaves no formatted value is refused, and the cell
			// stays in edit.
			if (e.ColumnIndex == 2)	// Value
			{
				// Abbruch, wenn keine Wert
				if (e.FormattedValue == null)
				{
					e.Cancel = true;
					return;
				}
				
				// Validierung Eingabe auf gültige Werte über Parsing in dgvParams.CellParsing
			}
		}
		
		void dgvParams_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// bei unbekannten Parametern nicht eingbben
			DataGridViewRow dgvr = dgvParams.Rows[e.RowIndex];
			// Only value cells of visible, writable parameters can be edited.
			DataRowView drv = dgvr.DataBoundItem as DataRowView;
			SMIData.ParamsRow paramsRow = drv.Row as SMIData.ParamsRow;
			
			if (paramsRow != null)
			{
				if (e.ColumnIndex == 2)
				{
					if (!paramsRow.Sichtbar || (paramsRow.ReadWrite & Globals.PARAM_ACCESS_WRITE) == 0)
						e.Cancel = true;
				}
			}
		}
		
		void dgLog_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			// The log scrolls to show each new row.
			dgLog.FirstDisplayedScrollingRowIndex = e.RowIndex;
		}

		void dgvAddr_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// IDs are shown in uppercase hex with h, for example 1A2Bh. A changed slave number is
			// highlighted like an edited parameter value.
			if (e.ColumnIndex == 0)	// ID
			{
				uint nAdd = (uint)e.Value;
				e.Value = nAdd.ToString("X") + 'h';
				e.FormattingApplied = true;
			}
			else if (e.ColumnIndex == 3 && e.Value != null)	// Slave
			{
				e.FormattingApplied = false;
				
				DataGridViewRow dgvr = dgvAddr.Rows[e.RowIndex];
				DataRowView drv = dgvr.DataBoundItem as DataRowView;
				
				if (drv.Row.RowState == DataRowState.Modified)
				{
					dgvr.Cells[e.ColumnIndex].Style.ApplyStyle(Globals.CellStyleMod);
				}
			}
		}
		#endregion
	}
}
