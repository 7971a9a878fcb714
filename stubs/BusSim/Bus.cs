// Stands in for the drives on the bus together: which drives a message addresses, what each one
// answers (per the drive protocol), and how answers given at once combine (wired-AND).
using System;
using System.Collections.Generic;
using System.IO;
using Smi;

namespace BusSim
{
	class Bus
	{
		List<Drive> _drives = new List<Drive>();

		public Bus(string file)
		{
			foreach (string line in File.ReadAllLines(file)) {
				string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#"))
					continue;
				if (w[0] == "drive") {
					Drive d = new Drive();
					d.Id = Convert.ToUInt32(w[1], 16);
					d.Manu = byte.Parse(w[2]);
					d.Type = byte.Parse(w[3]);
					d.Slave = byte.Parse(w[4]);
					d.Pos = ushort.Parse(w[5]);
					d.Pos1 = ushort.Parse(w[6]);
					d.Pos2 = ushort.Parse(w[7]);
					d.Error = w.Length > 8 && w[8] == "error";
					_drives.Add(d);
				} else if (w[0] == "param") {
					foreach (Drive d in _drives) {
						if (d.Manu != byte.Parse(w[1]))
							continue;
						uint addr = Convert.ToUInt32(w[2], 16);
						d.Values[addr] = Convert.ToUInt32(w[3], 16);
						d.Max[addr] = w.Length > 4 ? Convert.ToUInt32(w[4], 16) : uint.MaxValue;
					}
				}
			}
		}

		/// <summary>The combined answer of the addressed drives, or null when none answers.</summary>
		public byte[] Answer(Message msg)
		{
			if (msg.Invalid)
				return null;
			int first = 0;
			int key = 0xffff;
			if (!msg.StartByte.SlaveAddr && msg[0].Cmd == 0x00 && msg[0].Length == 2) {
				key = msg[0].ParamWord;
				first = 1;
			}
			byte[] result = null;
			foreach (Drive d in _drives) {
				bool addressed = msg.StartByte.SlaveAddr ? d.Slave == msg.StartByte.Addr
					: (msg.StartByte.Addr == 0 || d.Manu == msg.StartByte.Addr) && (key >> d.Slave & 1) != 0;
				if (!addressed)
					continue;
				d.Update();
				byte[] answer = Answer(d, msg.StartByte, msg[first], msg[first + 1]);
				if (answer == null)
					continue;
				if (result == null)
					result = answer;
				else {
					byte[] and = new byte[Math.Max(result.Length, answer.Length)];
					for (int i = 0; i < and.Length; i++)
						and[i] = (byte)((i < result.Length ? result[i] : 0xff) & (i < answer.Length ? answer[i] : 0xff));
					result = and;
				}
			}
			return result;
		}

		static byte[] Answer(Drive d, Message.Start start, Message.Block b, Message.Block next)
		{
			if (!start.Read)
				return Write(d, b, next);
			if (!start.StdFormat) {
				if (b.Cmd == 0x00)
					return Diag(d.Dir > 0, d.Dir < 0, d.Dir == 0, d.Error);
				if (b.Cmd == 0x1d && b.Length == 4 && d.Slave == 0)
					return Diag(d.Id < b.ParamDWord, d.Id > b.ParamDWord, d.Id == b.ParamDWord, false);
				return null;
			}
			Message m = new Message(true);
			m.StartByte.Byte = Message.DATA_ANSWER;
			Message.Block a = m.AddBlock(b.Cmd);
			uint value;
			if (b.Cmd == 0x01)
				a.Param = (byte)(d.Manu | d.Type << 4);
			else if (b.Cmd == 0x05)
				a.ParamWord = d.Pos;
			else if (b.Cmd == 0x1d)
				a.ParamDWord = d.Id;
			else if (b.Cmd == 0x1f && d.Values.TryGetValue(b.ParamWord & 0x1fffu, out value)) {
				int code = b.ParamWord >> 13;
				if (code == 1)
					a.Param = (byte)value;
				else if (code == 2)
					a.ParamWord = (ushort)value;
				else
					a.ParamDWord = value;
			} else
				return new byte[] { Message.NACK };
			return m.GetBytes();
		}

		/// <summary>Five bytes: ACK, then NACK for each flag set.</summary>
		static byte[] Diag(params bool[] nack)
		{
			byte[] bytes = new byte[] { Message.ACK, 0, 0, 0, 0 };
			for (int i = 0; i < 4; i++)
				bytes[i + 1] = nack[i] ? Message.NACK : Message.ACK;
			return bytes;
		}

		static byte[] Write(Drive d, Message.Block b, Message.Block next)
		{
			bool ok = true;
			if (b.Cmd == 0x00 && b.Length == 0)
				d.Dir = 0;
			else if ((b.Cmd == 0x01 || b.Cmd == 0x02) && b.Length <= 1)
				d.Run(b.Cmd == 0x01 ? 1 : -1, b.Length == 1 ? b.Param : -1);
			else if ((b.Cmd == 0x03 || b.Cmd == 0x04) && b.Length == 0)
				d.Goto(b.Cmd == 0x03 ? d.Pos1 : d.Pos2);
			else if (b.Cmd == 0x03 && b.Length == 2)
				d.Pos1 = b.ParamWord;
			else if (b.Cmd == 0x04 && b.Length == 2)
				d.Pos2 = b.ParamWord;
			else if (b.Cmd == 0x05 && b.Length == 2)
				d.Goto(b.ParamWord);
			else if (b.Cmd == 0x1e && b.Length == 1 && next.Cmd == 0x1f && next.Length > 0) {
				ok = d.Values.ContainsKey(b.Param) && next.ParamDWord <= d.Max[b.Param];
				if (ok)
					d.Values[b.Param] = next.ParamDWord;
			} else if (b.Cmd == 0x1d && b.Length == 4 && next.Cmd == 0x1c && next.Length == 1) {
				if (d.Id != b.ParamDWord)
					return null;
				d.Slave = (byte)(next.Param & 0x0f);
			} else if (b.Cmd == 0x1c && b.Length == 1)
				d.Slave = (byte)(b.Param & 0x0f);
			else
				ok = false;
			return new byte[] { ok ? Message.ACK : Message.NACK };
		}
	}
}
