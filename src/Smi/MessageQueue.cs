/*
 * Holds outgoing messages in a locked FIFO whose head is the message in flight, each paired with a
 * callback and a user object. Send takes the head's bytes and counts attempts. One of the Answer
 * overloads then sorts the reply into a TransmitError, builds a CallbackData and invokes the
 * callback, whose result decides whether the head is removed or kept for another send. Through
 * CallbackData a callback can also queue follow-up messages or ask for the same message again.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Smi
{
	internal class MessageQueue
	{
		private Queue<Entry>	queue = new Queue<Entry>(10);

		/// <summary>
		/// Only the byte-buffer Answer uses the return value: true means the exchange is done and
		/// the head may be removed.
		/// </summary>
		public delegate bool AnswerData( CallbackData cb );
		private class Entry {
			public Message			m;
			public AnswerData 	a;
			public object			o;
			public int				Tries;
		}

		public enum TransmitError {
			NoError		= 0x0,
			None			= NoError,
			ChecksumError	= 0x1,
			ReflectionError	= 0x2,
			Timeout			= 0x3,
			Framing			= 0x4
		}

		/// <summary>
		/// Passed to a callback; the Message-based Answer processes the follow-up requests it
		/// collects after the callback returns.
		/// </summary>
		public class CallbackData
		{
			public	Message		msgSent;
			public	Message		msgAnswer;
			public	object		O;
			public	TransmitError Error;
			public 	int			Tries;
			
			
			internal Queue<NextMsgEntry> _queueMsgNext = new Queue<NextMsgEntry>(10);
			
			public CallbackData(Message s, Message a, object o, TransmitError error) {
				msgSent = s;
				msgAnswer=a;
				O = o;
				Error = error;
			}
			
			/// <summary>
			/// The follow-up is appended at the tail, so it runs after everything already queued.
			/// </summary>
			public void SetNextMsg( Message m, AnswerData ad, object o ) {
				NextMsgEntry nme = new NextMsgEntry();
				nme.msgNext = m;
				nme.adNext = ad;
				nme.objNext = o;
				nme._resend = false;
				_queueMsgNext.Enqueue( nme );
			}

			/// <summary>
			/// Makes that Answer keep the current head in place and raise its try count.
			/// </summary>
			public void ResendMsg() {
				NextMsgEntry nme = new NextMsgEntry();
				nme.msgNext = null;
				nme.adNext = null;
				nme.objNext = null;
				nme._resend = true;
				_queueMsgNext.Enqueue( nme );
			}
			
			internal void ClearNext() {
				_queueMsgNext.Dequeue();
			}
		}

		internal class NextMsgEntry {
			internal bool _resend;
			internal Message	msgNext;
			internal AnswerData adNext;
			internal object objNext;
		}
		
		/// <summary>
		/// Holds the bytes of the last Send and how often the current head was sent. Remove resets
		/// the count, and a head sent three times is dropped when its callback declines.
		/// </summary>
		private byte[]	lastSent;
		private byte	nSentCount;
		private byte	nMaxSentCount = 3;

		
		public MessageQueue()
		{
		}

		public int Count {
			get {
				lock( queue ) {
					return queue.Count;
				}
			}
		}

		public Message Remove() {
			lock(queue) {
				nSentCount = 0;
				if(queue.Count == 0)
					return null;
				return queue.Dequeue().m;
			}
		}
		
		public void Add( Message msg, AnswerData d, object o ) {
			Entry entry = new Entry();
			entry.m	= msg;
			entry.a	= d;
			entry.o	= o;
			lock( queue ) {
				queue.Enqueue(entry);
			}
		}
		
		public Message Peek() {
			lock(queue) {
				if(queue.Count == 0)
					return null;
				return queue.Peek().m;
			}
		}
		
		public bool ThisWasSent( Message msgSent ) {
			lock(queue) {
				if(queue.Count == 0)
					return false;
				Entry entry = queue.Peek();
				return msgSent.Equals( entry.m );
			}
		}

		/// <summary>
		/// Message was sent
		/// </summary>
		/// <param name="msgSent">this msg was successfully sent</param>
		/// <param name="msgAnswer">this is the msg we received</param>
		/// <param name="bFramingError">set if we received an Framing error</param>
		/// <returns>allow callback processing</returns>
		public bool Answer( Message msgSent, Message msgAnswer, bool bFramingError ) {
			// Callbacks run inside the lock; Add, called for follow-up requests, takes the same
			// lock again, which Monitor allows on the same thread. Always returns false.
			lock( queue ) {
				if(queue.Count == 0) {
					return false;
				}
				Entry entry = queue.Peek();

				if(entry.a != null) {
					TransmitError error = TransmitError.NoError;
					
					entry.m.CalcChecksum();
					// First match wins, in this order: a framing error, nothing sent is a timeout, a
					// differing echo a reflection error unless the sent message is invalid, no
					// complete answer a timeout, a bad checksum a checksum error.
					if(bFramingError) {
						error = TransmitError.Framing;
					} else if(msgSent.Empty) {
						error = TransmitError.Timeout;
					} else {
						if(!msgSent.Invalid && !msgSent.Equals( entry.m ))
							error = TransmitError.ReflectionError;

						else if( msgAnswer.Empty || msgAnswer.Error==Message.eError.Incomplete)
							error = TransmitError.Timeout;

						else if( msgAnswer.Error == Message.eError.Checksum) 
							error = TransmitError.ChecksumError;
					}
					
					CallbackData cd = new CallbackData( entry.m, msgAnswer, entry.o, error );
					cd.Tries = entry.Tries;

					entry.a.Invoke( cd );
					bool clear = true;
					// Several requests can be combined: each non-null message is queued, and any
					// resend request keeps the head.
					while(cd._queueMsgNext.Count>0)
					{
						NextMsgEntry nme = cd._queueMsgNext.Dequeue();
						if( nme._resend)  {
							clear = false;
							entry.Tries++;
						}
						if( nme.msgNext != null )
							Add( nme.msgNext, nme.adNext, nme.objNext);
					}
					
					if(clear)
						queue.Dequeue( );
				}
				else
					queue.Dequeue( );
				return false;
			}
		}

		/// <summary>
		/// The buffer should hold the echo of lastSent followed by the reply. With a 4-byte
		/// lastSent, a 4-byte buffer equal to it counts as a timeout, and a shorter buffer or a
		/// differing prefix counts as a reflection error. A 7-byte buffer with a matching prefix
		/// yields a 3-byte reply.
		/// </summary>
		public bool Answer( byte[] buff, bool bFramingError ) {
			lock( queue ) {
				if( queue.Count > 0 && lastSent != null) {
					TransmitError error = TransmitError.NoError;
					
					if( bFramingError ) {
						error = TransmitError.Framing;
					} else if( buff == null ) {
						error = TransmitError.Timeout;
					} else if( AnswerEqualsLastSent( buff ) ) {
						error = TransmitError.Timeout;
					}
					if(error == TransmitError.NoError) {
						if(buff.Length < lastSent.Length) {
							error = TransmitError.ReflectionError;
						} else {
							for(int i=0; i<lastSent.Length; i++) {
								if(lastSent[i] != buff[i]) {
									error = TransmitError.ReflectionError;
									break;
								}
							}
						}
					}
					Entry entry = queue.Peek();
					
					if(entry.a != null) {
						byte[] answerBuff = null;
						Message msgAnswer = new Message();
						
						if( error == TransmitError.NoError ) {
							answerBuff = new byte[buff.Length-lastSent.Length];
							for(int i=0; i<answerBuff.Length; i++) {
								answerBuff[i] = buff[i+lastSent.Length];
							}
							// The checksum is tested only for replies longer than one byte whose
							// request uses the standard format.
							if(answerBuff.Length>1 && entry.m.StartByte.StdFormat && !Message.TestCheckSum( answerBuff ))
								error = TransmitError.ChecksumError;
							msgAnswer.SetBytes(answerBuff);
						}
						
						CallbackData cd = new CallbackData(entry.m, msgAnswer, entry.o, error);
						// True from the callback removes the head. False keeps it for another
						// Send, unless it has reached the maximum send count, in which case it is
						// removed; either way the call then returns false.
						if( entry.a.Invoke( cd ) ) {
							Remove();
							lastSent = null;
						} else {
							if( nSentCount == nMaxSentCount)
								Remove();
							return false;
						}
					}
					else
						Remove();
				}
				return true;
			}
		}
		
		public byte[] Send() {
			Message m = Peek();
			if(m != null) {
				lastSent = m.GetBytes();
				nSentCount++;
				return lastSent;
			}
			return null;
		}
		
		private bool AnswerEqualsLastSent(byte[] answer) {
			if(lastSent == null)
				return false;
			if(lastSent.Length != answer.Length)
				return false;
			for(int i=0; i<lastSent.Length; i++) {
				if(lastSent[i] != answer[i])
					return false;
			}
			return true;
		}
		
		public bool MaxSentReached() {
			return nSentCount == nMaxSentCount;
		}

	}
}
