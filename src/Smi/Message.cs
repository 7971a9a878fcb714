using System;
using System.Collections.Generic;
using System.Text;

// The bytes of an SMI message as this program writes and reads them:
//   start byte  bit 7 Read, bit 6 StdFormat (clear: the answer comes in diagnostic format),
//               bit 5 set only in answers of a drive, bit 4 SlaveAddr, bits 0..3 Addr (the
//               manufacturer, 0 for all, or the slave number)
//   blocks      a header byte: bits 0..4 the command, bits 5..6 the length code of the parameter
//               bytes that follow, low byte first (0 none, 1 one, 2 two, 3 four), bit 7 set when
//               another block follows
//   checksum    the XOR of all bytes before it
// A data answer has the start byte 0xef and one block that repeats the command asked for. A write
// is answered by the single byte ACK or NACK; a diagnostic answer is five ACK/NACK bytes with no
// start byte and no checksum. Drives that answer at once combine bitwise (wired-AND), so NACK,
// whose bits are a part of ACK's, wins.
namespace Smi
{
	internal class Message : ICloneable
	{
		public const byte ACK	= 0x3f;
		public const byte NACK	= 0x30;
		public const byte DATA_ANSWER	= 0xef;
		const byte ANSWER_BIT	= 0x20;
		const byte MORE_BLOCKS	= 0x80;
		const int DIAG_LENGTH	= 5;

		public enum eError {
			None,
			Incomplete,
			Checksum,
			Format
		}

		public class Start
		{
			private byte _byte;

			public byte Byte {
				get { return _byte; }
				set { _byte = value; }
			}
			public bool Read {
				get { return (_byte & 0x80) != 0; }
				set { SetBit(0x80, value); }
			}
			public bool StdFormat {
				get { return (_byte & 0x40) != 0; }
				set { SetBit(0x40, value); }
			}
			public bool SlaveAddr {
				get { return (_byte & 0x10) != 0; }
				set { SetBit(0x10, value); }
			}
			public byte Addr {
				get { return (byte)(_byte & 0x0f); }
				set { _byte = (byte)((_byte & 0xf0) | (value & 0x0f)); }
			}
			private void SetBit(int mask, bool on) {
				_byte = (byte)(on ? _byte | mask : _byte & ~mask);
			}
		}

		public class Block
		{
			private byte _cmd;
			private uint _value;
			private int _length;

			public Block(byte cmd) {
				_cmd = cmd;
			}
			public byte Cmd {
				get { return _cmd; }
				set { _cmd = value; }
			}
			/// <summary>Parameter bytes: 0, 1, 2 or 4, set by the last Param property written.</summary>
			public int Length {
				get { return _length; }
			}
			public byte Param {
				get { return (byte)_value; }
				set { _value = value; _length = 1; }
			}
			public ushort ParamWord {
				get { return (ushort)_value; }
				set { _value = value; _length = 2; }
			}
			public uint ParamDWord {
				get { return _value; }
				set { _value = value; _length = 4; }
			}
			internal Block Copy() {
				return (Block)MemberwiseClone();
			}
		}

		private Start _start = new Start();
		private List<Block> _blocks = new List<Block>();
		private byte _checksum;
		// The bytes as received; null for a message built to be sent.
		private byte[] _raw;
		private eError _error;
		private bool _fmtDiag;

		public Message() : this(false) {
		}

		public Message(bool bSend) {
			if(!bSend)
				_raw = new byte[0];
		}

		public Start StartByte {
			get { return _start; }
		}

		/// <summary>A block past the last one reads as an empty block of command 0.</summary>
		public Block this[int nIndex] {
			get { return nIndex < _blocks.Count ? _blocks[nIndex] : new Block(0); }
		}

		public Block AddBlock(byte cmd) {
			Block block = new Block(cmd);
			_blocks.Add(block);
			return block;
		}

		public bool Empty {
			get { return _raw != null && _raw.Length == 0; }
		}
		public bool Invalid {
			get { return _error != eError.None; }
		}
		public bool FmtDiag {
			get { return _fmtDiag; }
		}
		public eError Error {
			get { return _error; }
		}
		public byte[] RawData {
			get { return _raw != null ? _raw : GetBytes(); }
		}

		private List<byte> BytesWithoutChecksum() {
			List<byte> bytes = new List<byte>();
			bytes.Add(_start.Byte);
			for(int i=0; i<_blocks.Count; i++) {
				Block block = _blocks[i];
				int nCode = block.Length == 4 ? 3 : block.Length;
				bytes.Add((byte)((block.Cmd & 0x1f) | (nCode << 5) | (i < _blocks.Count-1 ? MORE_BLOCKS : 0)));
				for(int n=0; n<block.Length; n++)
					bytes.Add((byte)(block.ParamDWord >> (8*n)));
			}
			return bytes;
		}

		public void CalcChecksum() {
			_checksum = 0;
			foreach(byte b in BytesWithoutChecksum())
				_checksum ^= b;
		}

		public byte[] GetBytes() {
			if(_raw != null)
				return (byte[])_raw.Clone();
			CalcChecksum();
			List<byte> bytes = BytesWithoutChecksum();
			bytes.Add(_checksum);
			return bytes.ToArray();
		}

		/// <summary>
		/// Reads one message from the start of buff; bytes after its end are not taken.
		/// </summary>
		public void SetBytes(byte[] buff) {
			_blocks.Clear();
			_error = eError.None;
			_fmtDiag = false;
			int nLength = Parse(buff);
			_raw = new byte[nLength];
			Array.Copy(buff, _raw, nLength);
		}

		private int Parse(byte[] buff) {
			if(buff.Length == 0)
				return 0;
			_start.Byte = buff[0];
			if(IsACK(buff[0]) || IsNACK(buff[0])) {
				if(buff.Length == 1)
					return 1;
				_fmtDiag = true;
				if(buff.Length < DIAG_LENGTH) {
					_error = eError.Incomplete;
					return buff.Length;
				}
				return DIAG_LENGTH;
			}
			if((buff[0] & ANSWER_BIT) != 0 && buff[0] != DATA_ANSWER) {
				_error = eError.Format;
				return buff.Length;
			}
			int nPos = 1;
			bool bMore = true;
			while(bMore) {
				if(nPos >= buff.Length) {
					_error = eError.Incomplete;
					return buff.Length;
				}
				byte header = buff[nPos++];
				Block block = AddBlock((byte)(header & 0x1f));
				int nLen = (header >> 5) & 0x3;
				if(nLen == 3)
					nLen = 4;
				if(nPos + nLen > buff.Length) {
					_error = eError.Incomplete;
					return buff.Length;
				}
				uint nValue = 0;
				for(int n=0; n<nLen; n++)
					nValue |= (uint)buff[nPos+n] << (8*n);
				nPos += nLen;
				if(nLen == 1)
					block.Param = (byte)nValue;
				else if(nLen == 2)
					block.ParamWord = (ushort)nValue;
				else if(nLen == 4)
					block.ParamDWord = nValue;
				bMore = (header & MORE_BLOCKS) != 0;
			}
			if(nPos >= buff.Length) {
				_error = eError.Incomplete;
				return buff.Length;
			}
			_checksum = buff[nPos++];
			byte[] bytes = new byte[nPos];
			Array.Copy(buff, bytes, nPos);
			if(!TestCheckSum(bytes))
				_error = eError.Checksum;
			return nPos;
		}

		/// <summary>True when the last byte is the XOR of all bytes before it.</summary>
		public static bool TestCheckSum(byte[] buff) {
			byte sum = 0;
			foreach(byte b in buff)
				sum ^= b;
			return buff.Length > 0 && sum == 0;
		}

		public static bool IsACK(byte b) {
			return b == ACK;
		}

		public static bool IsNACK(byte b) {
			return b == NACK;
		}

		public bool IsACK() {
			return RawData.Length == 1 && IsACK(RawData[0]);
		}

		public object Clone() {
			Message msg = (Message)MemberwiseClone();
			msg._start = new Start();
			msg._start.Byte = _start.Byte;
			msg._blocks = new List<Block>();
			foreach(Block block in _blocks)
				msg._blocks.Add(block.Copy());
			return msg;
		}

		public override bool Equals(object obj) {
			Message msg = obj as Message;
			if(msg == null)
				return false;
			byte[] b1 = GetBytes();
			byte[] b2 = msg.GetBytes();
			if(b1.Length != b2.Length)
				return false;
			for(int i=0; i<b1.Length; i++)
				if(b1[i] != b2[i])
					return false;
			return true;
		}

		public override int GetHashCode() {
			return GetBytes().Length;
		}

		/// <summary>ACK, NACK, or the bytes in hex, followed by the error if there is one.</summary>
		public override string ToString() {
			byte[] bytes = RawData;
			if(bytes.Length == 1 && (IsACK(bytes[0]) || IsNACK(bytes[0])))
				return IsACK(bytes[0]) ? "ACK" : "NACK";
			StringBuilder sb = new StringBuilder();
			foreach(byte b in bytes)
				sb.Append(b.ToString("X2")).Append(' ');
			if(_error != eError.None)
				sb.Append('(').Append(_error).Append(')');
			return sb.ToString().TrimEnd();
		}
	}
}
