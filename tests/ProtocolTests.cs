/*
 * Tests the Smi protocol classes without a window or bus. Message is built from a start byte and
 * blocks and parsed back from bytes, Sniffer splits the echo from the answer, and MessageQueue
 * matches answers to what was sent and reports errors to callbacks. Parse wraps SetBytes, and
 * ReadPosition builds the one-block read used by the queue tests. The assembly attribute turns off
 * parallel runs for every test class, since they share static state such as Sniffer.Instance,
 * Settings.Default and the process's current directory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Smi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EasyMonitor.Tests
{
	public class ProtocolTests
	{
		static Message Parse(params byte[] bytes)
		{
			Message msg = new Message();
			msg.SetBytes(bytes);
			return msg;
		}

		[Fact]
		public void MessageBuildsAndParsesBack()
		{
			Message msg = new Message(true);
			msg.StartByte.Read = true;
			msg.StartByte.StdFormat = true;
			msg.StartByte.SlaveAddr = true;
			msg.StartByte.Addr = 5;
			msg.AddBlock(0x00).ParamWord = 0x0024;
			msg.AddBlock(0x1f).ParamDWord = 0x12345678;
			byte[] bytes = msg.GetBytes();
			// Only the first nine bytes are compared; TestCheckSum checks the byte after them.
			// Parameters appear low byte first: 0x0024 as 24 00 and 0x12345678 as 78 56 34 12.
			Assert.Equal(new byte[] { 0xd5, 0xc0, 0x24, 0x00, 0x7f, 0x78, 0x56, 0x34, 0x12 }, bytes.Take(9).ToArray());
			Assert.True(Message.TestCheckSum(bytes));

			Message back = Parse(bytes);
			Assert.Equal(Message.eError.None, back.Error);
			Assert.True(back.Equals(msg));
			Assert.Equal(0x1f, back[1].Cmd);
			// 4 is the byte count of the DWord parameter.
			Assert.Equal(4, back[1].Length);
			Assert.Equal(0x12345678u, back[1].ParamDWord);
			Assert.True(back.StartByte.SlaveAddr);
			Assert.Equal(0, back[2].Cmd);	// past the last block
		}

		[Fact]
		public void ParseReportsCutOffChecksumAndDiagnosticAnswers()
		{
			Message answer = new Message(true);
			answer.StartByte.Byte = 0xef;
			answer.AddBlock(0x05).ParamWord = 0x8000;
			byte[] bytes = answer.GetBytes();

			// Three bytes are too few for the whole answer, so the parse asks for more rather than
			// failing.
			Assert.Equal(Message.eError.Incomplete, Parse(bytes.Take(3).ToArray()).Error);
			// Flipping the lowest bit of the first parameter byte keeps the length but breaks the
			// checksum.
			bytes[2] ^= 1;
			Message broken = Parse(bytes);
			Assert.Equal(Message.eError.Checksum, broken.Error);
			Assert.True(broken.Invalid);

			// Five ACK and NACK bytes parse as a diagnostic answer, while two are still
			// incomplete.
			Message diag = Parse(Message.ACK, Message.NACK, Message.ACK, Message.ACK, Message.NACK);
			Assert.True(diag.FmtDiag);
			Assert.Equal(Message.eError.None, diag.Error);
			Assert.True(Message.IsNACK(diag.RawData[4]));
			Assert.Equal(Message.eError.Incomplete, Parse(Message.ACK, Message.ACK).Error);

			Assert.True(Parse(Message.ACK).IsACK());
			Assert.Equal("NACK", Parse(Message.NACK).ToString());
			// An empty byte array parses as an Empty message.
			Assert.True(Parse().Empty);
		}

		[Fact]
		public void SnifferSplitsEchoFromAnswerAndReportsNoAnswer()
		{
			List<Sniffer.RecvEventArgs> got = new List<Sniffer.RecvEventArgs>();
			// Sniffer.Instance is shared, so it is cleaned up before the handler is added and
			// again after the test.
			Sniffer.CleanUp();
			// got is locked because the loop below waits for events that come in on another
			// thread.
			Sniffer.Instance.Received += (s, e) => { lock (got) got.Add(e); };

			Message sent = new Message(true);
			sent.StartByte.Read = false;
			sent.StartByte.StdFormat = true;
			sent.AddBlock(0x01);
			byte[] echo = sent.GetBytes();
			Sniffer.Instance.Add(new[] { echo[0] });
			// The echo arrives in two pieces, as serial reads may split it, and the ACK follows in
			// the same read as the last piece.
			Sniffer.Instance.Add(new[] { echo[1], echo[2], Message.ACK });
			// The framing error set before the frame end is reported with that exchange as
			// "Framing".
			Sniffer.Instance.SetError(System.IO.Ports.SerialError.Frame);
			Sniffer.Instance.Add(null);
			Sniffer.Instance.Add(null);	// a frame end without bytes reports nothing
			// The empty array yields the second event, with nothing sent, nothing received and no
			// error.
			Sniffer.Instance.Add(new byte[0]);
			// This allows up to 2 s for both events.
			for (int i = 0; i < 100 && got.Count < 2; i++)
				Thread.Sleep(20);
			Sniffer.CleanUp();

			Assert.Equal(2, got.Count);
			Assert.True(got[0].Sent.Equals(sent));
			Assert.True(got[0].Received.IsACK());
			Assert.Equal("Framing", got[0].SerialError);
			Assert.True(got[1].Sent.Empty);
			Assert.True(got[1].Received.Empty);
			Assert.Null(got[1].SerialError);
		}

		static Message ReadPosition()
		{
			Message msg = new Message(true);
			msg.StartByte.Read = true;
			msg.StartByte.StdFormat = true;
			msg.AddBlock(0x05);
			return msg;
		}

		[Fact]
		public void QueueAnswerChecksErrorsInOrderAndResends()
		{
			MessageQueue queue = new MessageQueue();
			Message msg = ReadPosition();
			List<MessageQueue.TransmitError> errors = new List<MessageQueue.TransmitError>();
			// The callback resends only while Tries is below 1, so the first failure keeps the
			// message queued and the second removes it.
			queue.Add(msg, cb => { errors.Add(cb.Error); if (cb.Tries < 1) cb.ResendMsg(); return true; }, null);

			Message other = new Message(true);
			other.AddBlock(0x02);
			// The last byte of badAnswer fails the checksum, as the ChecksumError below shows.
			Message badAnswer = Parse(0xef, 0x45, 0x00, 0x80, 0x00);

			queue.Answer(new Message(), badAnswer, false);	// nothing sent: resent once
			Assert.Equal(1, queue.Count);
			// An echo of a different message gives ReflectionError; Tries is now 1, so there is no
			// resend and the queue empties.
			queue.Answer(Parse(other.GetBytes()), badAnswer, false);
			Assert.Equal(0, queue.Count);

			queue.Add(msg, cb => { errors.Add(cb.Error); return true; }, null);
			// The right echo with no answer counts as a timeout.
			queue.Answer(Parse(msg.GetBytes()), new Message(), false);
			queue.Add(msg, cb => { errors.Add(cb.Error); return true; }, null);
			queue.Answer(Parse(msg.GetBytes()), badAnswer, false);
			Assert.Equal(new[] {
				MessageQueue.TransmitError.Timeout,
				MessageQueue.TransmitError.ReflectionError,
				MessageQueue.TransmitError.Timeout,
				MessageQueue.TransmitError.ChecksumError }, errors.ToArray());

			queue.Add(msg, null, null);	// a message without callback leaves the queue on its answer
			queue.Answer(Parse(msg.GetBytes()), Parse(Message.ACK), false);
			Assert.Equal(0, queue.Count);
		}

		[Fact]
		public void QueueAnswerFromBytesHandsTheAnswerAfterTheEchoOn()
		{
			MessageQueue queue = new MessageQueue();
			Message msg = ReadPosition();
			MessageQueue.CallbackData got = null;
			queue.Add(msg, cb => { got = cb; return true; }, null);

			Message answer = new Message(true);
			answer.StartByte.Byte = 0xef;
			answer.AddBlock(0x05).ParamWord = 0x8000;
			// Send's bytes followed by the answer's form one buffer, as the port delivers echo and
			// answer together.
			Assert.True(queue.Answer(queue.Send().Concat(answer.GetBytes()).ToArray(), false));
			Assert.Equal(MessageQueue.TransmitError.NoError, got.Error);
			Assert.Same(msg, got.msgSent);
			Assert.True(got.msgAnswer.Equals(answer));
			Assert.Equal(0x8000, got.msgAnswer[0].ParamWord);
			Assert.Equal(0, queue.Count);
		}
	}
}
