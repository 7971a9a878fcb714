using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace Smi
{
	/// <summary>
	/// Gathers the bytes read from the bus into frames and reports each frame, split into the echo
	/// of the sent message and the answer after it. Reports go out on a thread of their own, so the
	/// reader thread never waits for a receiver.
	/// </summary>
	internal class Sniffer
	{
		public class RecvEventArgs : EventArgs
		{
			public Message Sent;
			public Message Received;
			public string SerialError;
		}

		private static Sniffer _instance;
		private static readonly object _instanceLock = new object();

		private List<byte> _frame = new List<byte>();
		private string _serialError;
		private BlockingCollection<RecvEventArgs> _reports = new BlockingCollection<RecvEventArgs>();

		public event EventHandler<RecvEventArgs> Received;

		public static Sniffer Instance {
			get {
				lock(_instanceLock) {
					if(_instance == null)
						_instance = new Sniffer();
					return _instance;
				}
			}
		}

		private Sniffer() {
			Thread thread = new Thread(Report);
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Bytes of the stream; null ends the frame (nothing is reported for a frame without
		/// bytes); an empty array reports the frame even when no byte came at all.
		/// </summary>
		public void Add(byte[] bytes) {
			lock(_frame) {
				if(bytes != null && bytes.Length > 0) {
					_frame.AddRange(bytes);
					return;
				}
				if(bytes == null && _frame.Count == 0)
					return;
				byte[] frame = _frame.ToArray();
				_frame.Clear();

				RecvEventArgs e = new RecvEventArgs();
				e.Sent = new Message();
				e.Sent.SetBytes(frame);
				byte[] answer = new byte[frame.Length - e.Sent.RawData.Length];
				Array.Copy(frame, e.Sent.RawData.Length, answer, 0, answer.Length);
				e.Received = new Message();
				e.Received.SetBytes(answer);
				e.SerialError = _serialError;
				_serialError = null;
				_reports.Add(e);
			}
		}

		public void SetError(SerialError error) {
			lock(_frame) {
				_serialError = error == SerialError.Frame ? "Framing" : error.ToString();
			}
		}

		private void Report() {
			foreach(RecvEventArgs e in _reports.GetConsumingEnumerable()) {
				EventHandler<RecvEventArgs> handler = Received;
				try {
					if(handler != null)
						handler(this, e);
				} catch(Exception) {
				}
			}
		}

		/// <summary>
		/// Ends the reporting thread without waiting for it; the next Instance is a new Sniffer.
		/// </summary>
		public static void CleanUp() {
			lock(_instanceLock) {
				if(_instance != null)
					_instance._reports.CompleteAdding();
				_instance = null;
			}
		}
	}
}
