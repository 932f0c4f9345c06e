/*
 * Receives one large byte array from a peer. The transfer starts with a length message, then sends
 * blocks of up to 128 indexed data messages with nine bytes each, and ends with a CRC-16 trailer.
 * Each command is acknowledged, and every block end is answered with the message indices still
 * missing. A watchdog timer restarts on every accepted message, and silence ends the transfer as a
 * timeout. Progress and the outcome are reported through the BigDataProgress and BigDataFinished
 * events.
 */
using System;
using System.Diagnostics;

using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Conversion;
using Torvavel.LocalNetV3.Shared.Algorithms;
using Torvavel.LocalNetV3.Shared.Timers;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
	public class BigDataReceiverAsync : LnTransferAsync
	{
		/// <summary>
		/// Watchdog period armed by Start, before any message has arrived.
		/// </summary>
		private const int startTimeout = 1000;
		/// <summary>
		/// Watchdog period re-armed on every accepted message, so the transfer fails if any gap
		/// between messages grows longer than this.
		/// </summary>
		private const int msgTimeout = 500;
		// largest data set addressable by the transfer: 16-bit block counter,
		// 128 messages per block, 9 data bytes per message
		private const long maxDataLength = 65536L * 128 * 9;

		private byte sender;
		private byte receiver;
		private byte msgId;

		object lockObject = new object();
		/// <summary>
		/// Id of the most recently started watchdog timer, guarded by lockObject because both
		/// message processing and the timer callback touch it.
		/// </summary>
		ulong timerId = 0;

		private byte[] data;

		HiPerfTimeout blocktransmissionTimeout = new HiPerfTimeout();
		int blockTimout = 11000;

		/// <summary>
		/// Block being received; dataStart sets it to -1 so that block 0 passes the greater-than
		/// test in blockStart.
		/// </summary>
		int currentBlock;
		/// <summary>
		/// One flag per message index of the current block; it is null until the first accepted
		/// BlockStart, and while null no data messages are stored.
		/// </summary>
		bool[] msgReceived = null;

		public BigDataReceiverAsync(LnNode node, byte sender, byte receiver, byte msgId)	: base(node)
		{
			this.sender = sender;
			this.receiver = receiver;
			this.msgId = msgId;
		}

		public BigDataReceiverAsync(LnNode node, string debugName, byte sender, byte receiver, byte msgId) : base(node, debugName) 
		{
			this.sender = sender;
			this.receiver = receiver;
			this.msgId = msgId;
		}

		public void Start()
		{
			start();
			this.timerId = Timer.Start(startTimeout, OnTimeout);
		}

		public byte[] Data 
		{ 
			get { return this.data; }
		}

		/// <summary>
		/// Every processed message starts a fresh timer and overwrites timerId, so an older timer's
		/// expiry fails the id comparison and is ignored; only the latest timer can end the
		/// transfer.
		/// </summary>
		private void OnTimeout(Timer.ElapsedEventArgs args)
		{
			ulong localTimerId;
			lock (lockObject)
			{
				localTimerId = this.timerId;
			}

			if (localTimerId == args.TimerId)
			{
				stop(ReturnCode.Timeout);
				fireFinished(false, null);
			}
		}

		protected override bool isMyMessage(LnMessage msg)
		{
			return (msg.Sender == this.sender && msg.Receiver == this.receiver && msg.MsgId == this.msgId);
		}

		protected override void processMessage(LnMessage msg)
		{
			Debug.WriteLine("Received: " + msg);
			lock (lockObject)
			{
				this.timerId = Timer.Start(msgTimeout, OnTimeout);
			}

			if (msg.Data.Count > 0)
			{
				// A set high bit marks a command byte; otherwise the first byte is a message index
				// within the current block, from 0 to 127.
				if ((msg.Data[0] & 0x80) != 0)
				{
					switch ((DataTransferCommands)msg.Data[0])
					{
						case DataTransferCommands.Start:
							dataStart(msg);
							break;
						case DataTransferCommands.BlockStart:
							blockStart(msg);
							break;
						case DataTransferCommands.BlockEnd:
							blockEnd(msg);
							break;
						case DataTransferCommands.End:
							dataEnd(msg);
							break;
					}
				}
				else
				{
					// data message
					gotData(msg);
				}
			}
		}


		/// <summary>
		/// Expects command, little-endian 16-bit block counter and message count. Only a higher
		/// counter is accepted, so a repeated BlockStart neither resets the received flags nor is
		/// acknowledged again. The reply echoes the two counter bytes.
		/// </summary>
		private void blockStart(LnMessage Message)
		{
			if (Message.Data.Count == 4)
			{
				UInt16 BlockCounter = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);
				
				int Count = Message.Data[3];
				// don't use currentBlock == BlockCounter, but the method below
				// so this function is idempotent
				if (Count <= 128 && BlockCounter > this.currentBlock)
				{
					blocktransmissionTimeout.Start(blockTimout);
					this.currentBlock = BlockCounter;
					this.msgReceived = new bool[Message.Data[3]];

					LnMessage ReturnMessage = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new[] { (byte)DataTransferCommands.BlockStart, Message.Data[1], Message.Data[2] });
					Debug.WriteLine("Send: " + ReturnMessage);
					this.send(ReturnMessage);
				}
			}
		}

		/// <summary>
		/// Replies with the missing indices after the echoed counter, closed by 0xff. A reply that
		/// reaches 10 bytes (3 header plus 7 indices) is sent and a new one begun. For example, if
		/// messages 2 and 5 are missing, the reply is BlockEnd, lo, hi, 2, 5, 0xff.
		/// </summary>
		private void blockEnd(LnMessage Message)
		{
			if (Message.Data.Count == 3)
			{
				UInt16 BlockCounter = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);
				if (BlockCounter == this.currentBlock && msgReceived != null)
				{
					LnMessage ReturnMessage = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new[] { (byte)DataTransferCommands.BlockEnd, Message.Data[1], Message.Data[2] });
					bool received = true;
					for (int i = 0; i < msgReceived.Length; i++)
					{
						if (!msgReceived[i])
						{
							received = false;
							ReturnMessage.Data.Add(new[] { (byte)i });
							if (ReturnMessage.Data.Count == 10)
							{
								Debug.WriteLine("Send: " + ReturnMessage);
								this.send(ReturnMessage);
								ReturnMessage = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new[] { (byte)DataTransferCommands.BlockEnd, Message.Data[1], Message.Data[2] });
							}
						}
					}

					ReturnMessage.Data.Add(new[] { (byte)0xff });
					Debug.WriteLine("Send: " + ReturnMessage);
					this.send(ReturnMessage);

					if (received)
					{
						// Progress is the block counter times 1152 bytes, so completing block 2
						// reports 2304.
						fireProgress(((UInt64)(this.currentBlock)) * 128 * 9);
					}
				}
			}
		}

		/// <summary>
		/// Expects command plus a 32-bit little-endian length of at most 75497472 bytes. It
		/// allocates the buffer, resets block state, acknowledges with a bare Start and reports
		/// zero progress.
		/// </summary>
		private void dataStart(LnMessage Message)
		{
			if (Message.Data.Count == 5)
			{
				UInt32 Len = EndianBitConverter.Little.ToUInt32(Message.Data.Bytes, 1);
				if (Len <= maxDataLength)
				{
					blocktransmissionTimeout.Start(blockTimout);
					this.data = new byte[Len];
					this.currentBlock = -1;
					this.msgReceived = null;

					LnMessage ReturnMessage = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new byte[] { (byte)DataTransferCommands.Start });
					Debug.WriteLine("Send: " + ReturnMessage);
					this.send(ReturnMessage);
					fireProgress(0);
				}
			}
		}

		/// <summary>
		/// The trailer holds a little-endian CRC-16 over the whole buffer. On a match the End reply
		/// goes out before the finished event; on a mismatch no reply is sent and the transfer
		/// stops with FailField0.
		/// </summary>
		private void dataEnd(LnMessage Message)
		{
			if ((Message.Data.Count == 3) && (data != null))
			{
				UInt16 valCrc = EndianBitConverter.Little.ToUInt16(Message.Data.Bytes, 1);
				
				Crc16 crc = new Crc16();
				crc.Add(data);
				if (crc.Value == valCrc)
				{
					LnMessage ReturnMessage = new LnMessage(Message.Sender, Message.Receiver, Message.MsgId, new byte[] { (byte)DataTransferCommands.End });
					Debug.WriteLine("Send: " + ReturnMessage);
					this.send(ReturnMessage);
					fireFinished(true, data);
					stop(ReturnCode.Ok);
				}
				else
				{
					// error crc
					fireFinished(false, null);
					stop(ReturnCode.FailField0);
				}
			}
		}

		private void gotData(LnMessage Message)
		{
			if (Message.Data.Count > 1 && data != null && currentBlock >= 0 && msgReceived != null)
			{
				// Each message owns a fixed nine-byte slot, so block 1, index 3 starts at (128 +
				// 3) * 9 = 1179. The bounds test admits a shorter final message but drops any that
				// would run past the buffer.
				int Start = (currentBlock * 128 + Message.Data[0]) * 9;
				// copy data
				if (Start + Message.Data.Count - 1 <= this.data.Length)
				{
					msgReceived[Message.Data[0]] = true;
					Array.Copy(Message.Data.Bytes, 1, data, Start, Message.Data.Count - 1);
				}
			}
		}

		public event BigDataProgressHandler BigDataProgress;
		public event BigDataFinishedHandler BigDataFinished;

		void fireProgress(UInt64 receivedData)
		{
			if(this.BigDataProgress != null && this.data != null)
			{
				BigDataProgressArgs msg = new BigDataProgressArgs();
				// The maximum is the total length announced in dataStart.
				msg.MaxProgress = (UInt64)(this.data.Length);
				msg.Progress = receivedData;
				this.BigDataProgress(this, msg);
			}
		}
	
		void fireFinished(bool ok, byte[] data)
		{
			if(this.BigDataFinished != null)
			{
				BigDataFinishedArgs args = new BigDataFinishedArgs(ok, data);
				this.BigDataFinished(this, args);
			}
		}
		
		public override void NodeStatusChanged(bool active)
		{
		}
  }
}
