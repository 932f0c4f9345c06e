/*
 * Sends a byte array to one receiver node as a series of acknowledged steps. First a start message
 * carries the total length, then blocks of up to 128 data messages of 9 bytes each, then an end
 * message carries a CRC16 over the whole array. Each control message goes through sendMessage,
 * which sends up to three times and waits about one second per try for an answer the given handler
 * accepts. Start stores receiver, msgId and data in fields that every later step reads, so one
 * instance runs one transfer at a time.
 */
using System;
using System.Threading;
using Torvavel.LocalNetV3.Shared.Algorithms;
using Torvavel.LocalNetV3.Shared.Timers;

namespace Torvavel.LocalNetV3.Shared {
	/// <summary>
	/// This class transfers Big Data (size > 255 Bytes) to a node in the same net
	/// </summary>
	public class BigDataSender : LnTransfer {
		/// <summary>
		/// Creates a new BigDataSender for the given node
		/// </summary>
		/// <param name="node">The node to send big data through</param>
		public BigDataSender(LnNode node) : base(node) {
		}
		/// <summary>
		/// Start the transfer of the data to a specified receiver with a specified MsgId
		/// </summary>
		/// <param name="receiver">The node number of the receiving node</param>
		/// <param name="msgId">ALS MsgId used during the transferf</param>
		/// <param name="data">The data to send</param>
		/// <returns>A value indicating the result of the operation</returns>
		public ReturnCode Start(byte receiver, byte msgId, byte[] data) {
			this.receiver = receiver;
			this.msgId = msgId;
			this.data = data;
			start();
			ReturnCode result = doTransfer();
			stop(result);
			return result;
		}

		#region Private members
		private byte receiver;
		private byte msgId;
		private byte[] data = null;
		private ushort blockNr = 0;
		private System.Collections.Queue toSend = new System.Collections.Queue();
		#region transfer processing
		private ReturnCode doTransfer() {
			ReturnCode result = ReturnCode.Running;
			if (result == ReturnCode.Running)
				result = doStart();
			if (result == ReturnCode.Running)
				result = doSendData();
			if (result == ReturnCode.Running)
				result = doEnd();
			// Running after all three steps means every answer arrived, so it becomes Ok;
			// otherwise the first failing code stops the later steps and is returned.
			return (result == ReturnCode.Running)? ReturnCode.Ok : result;
		}

		private ReturnCode doStart() {
			LnMessage msg = createStartMessage();
			return sendMessage(msg, new messageHandler(receiveStartAnswer));
		}

		private LnMessage createStartMessage() {
			LnMessage result = new LnMessage(node.NodeType, this.receiver, msgId);
			result.Data.Add(new byte[]{128});
			// The length goes out as four bytes in the machine byte order used by BitConverter.
			result.Data.Add(BitConverter.GetBytes((UInt32) data.Length));
			return result;
		}

		private static bool receiveStartAnswer(LnMessage msg) {
			return (msg.Data.Count == 1 && msg.Data[0] == 128);
		}

		private ReturnCode doEnd() {
			LnMessage msg = createEndMessage();
			return sendMessage(msg, new messageHandler(receiveEndAnswer));
		}

		private LnMessage createEndMessage() {
			LnMessage result = createMessage();
			result.Data.Add(new byte[]{131});
			Crc16 crc = new Crc16();
			crc.Add(data);
			result.Data.Add(BitConverter.GetBytes((ushort) crc.Value));
			return result;
		}

		private static bool receiveEndAnswer(LnMessage msg) {
			return (msg.Data.Count == 1 && msg.Data[0] == 131);
		}

		private ReturnCode doSendData() {
			ReturnCode result = ReturnCode.Running;
			blockNr = 0;
			// Blocks run while their start offset lies inside the data; for example, 2000 bytes
			// gives blocks 0 and 1 (offsets 0 and 1152), and an empty array sends no block.
			while (result == ReturnCode.Running && blockOffset(blockNr) < data.Length) {
				result = doSendBlock();
				blockNr++;
			}
			return result;
		}

		private ReturnCode doSendBlock() {
			ReturnCode result = ReturnCode.Running;
			fireProgress(blockNr);
			if (result == ReturnCode.Running)
				result = doSendBlockStart();
			for (byte msgNr = 0; msgNr < messagesInBlock(blockNr); msgNr++)
				toSend.Enqueue(msgNr);
			// Each pass sends every queued message number and then a block end; the block end
			// answer enqueues only the missing numbers, so the loop repeats until the receiver
			// reports none.
			while (toSend.Count > 0 && result == ReturnCode.Running) {
				if (result == ReturnCode.Running)
					result = doSendBlockData();
				if (result == ReturnCode.Running)
					result = doSendBlockEnd();
			}
			return result;
		}

		private ReturnCode doSendBlockStart() {
			LnMessage msg = createBlockStartMessage(blockNr);
			return sendMessage(msg, new messageHandler(receiveBlockStartAnswer));
		}

		private LnMessage createBlockStartMessage(ushort blockNr) {
			LnMessage result = createMessage();
			result.Data.Add(new Byte[]{129});
			result.Data.Add(BitConverter.GetBytes(blockNr));
			result.Data.Add(new Byte[]{messagesInBlock(blockNr)});
			return result;
		}

		/// <summary>
		/// The answer must equal exactly code 129 plus the block number, without the message count
		/// that the request carried.
		/// </summary>
		private bool receiveBlockStartAnswer(LnMessage msg) {
			LnMessage expected = createMessage();
			expected.Data.Add(new Byte[]{129});
			expected.Data.Add(BitConverter.GetBytes(blockNr));
			return msg.Equals(expected);
		}

		private ReturnCode doSendBlockEnd() {
			LnMessage msg = createBlockEndMessage(blockNr);
			return sendMessage(msg, new messageHandler(receiveBlockEndAnswer));
		}

		private LnMessage createBlockEndMessage(ushort blockNr) {
			LnMessage result = createMessage();
			result.Data.Add(new Byte[]{130});
			result.Data.Add(BitConverter.GetBytes(blockNr));
			return result;
		}

		private bool receiveBlockEndAnswer(LnMessage msg) {
			bool result = false;
			// More than three bytes means the code, two block-number bytes and at least one list
			// entry.
			if (msg.Data.Count > 3) {
				byte[] bytes = msg.Data.ToArray();
				if (bytes[0] == 130) {
					ushort answeredBlockNr = BitConverter.ToUInt16(bytes, 1);
					if (blockNr == answeredBlockNr) {
						// the answer lists the missing messages, terminated by 255
						for (int i = 3; i < bytes.Length; i++) {
							if (bytes[i] == 255) {
								result = true;
								break;
							}
							toSend.Enqueue(bytes[i]);
						}
					}
				}
			}
			return result;
		}

		private ReturnCode doSendBlockData() {
			int offset = blockOffset(blockNr);
			while (toSend.Count > 0) {
				// With 128 messages queued, this pauses 30 ms at counts 120, 110, … 10, twelve
				// pauses in all.
				if (toSend.Count % 10 == 0)
					Thread.Sleep(30);
				byte msgNr = (byte) toSend.Dequeue();
				// Message n covers 9 bytes at block offset + n*9; with 2000 bytes, block 1 message
				// 94 starts at 1998 and carries only 2 bytes.
				int dataOffset = offset + msgNr * 9;
				int count = Math.Min(9, data.Length - dataOffset);
				LnMessage msg = createMessage(msgNr);
				msg.Data.Add(data, dataOffset, count);
				send(msg);
			}
			return ReturnCode.Running;
		}

		private ReturnCode sendMessage(LnMessage toSend, messageHandler handler) {
			bool received;
			const int maxSendCount = 3;
			const int timeout = 1000;
			int sendCount = 0;
			HiPerfTimer timer = new HiPerfTimer();
			do {
				sendCount++;
				send(toSend);
				double sentAt = timer.ElapsedMilliseconds;
				int remaining = timeout;
				do {
					// The remaining time shrinks by the time since the send, so messages the
					// handler rejects do not extend the one-second wait.
					LnMessage msg = msgQueue.Dequeue(remaining);
					received = msg != null && handler(msg);
					remaining = timeout - (int) (timer.ElapsedMilliseconds - sentAt);
				} while (! received && remaining > 0);
			} while (! received && sendCount < maxSendCount);
			return received ? ReturnCode.Running : ReturnCode.Timeout;
		}
		#endregion

		#region FireProgress (Progress)
		#region Events
		/// <summary>
		/// This event is fired whenever the progress state changes
		/// </summary>
		public event BigDataProgressHandler BigDataProgress;
		#endregion

		/// <summary>
		/// Progress is the offset of the block about to be sent, so it never reports the full
		/// length.
		/// </summary>
		private void fireProgress(ushort blockNr) {
			if (BigDataProgress != null) {
				BigDataProgressArgs e = new BigDataProgressArgs();
				e.MaxProgress = (ulong) data.Length;
				e.Progress = (ulong) blockOffset(blockNr);
				BigDataProgress(this, e);
			}
		}
		#endregion
		#region helperstuff

		private LnMessage createMessage(params byte[] data) {
			return new LnMessage(node.NodeType, receiver, msgId, data);
		}

		#endregion
		#endregion

		#region helperFunctions
		private static int blockOffset(int blockNumber) {
			// 1152 is 128 messages of 9 bytes each.
			return blockNumber * 1152;
		}

		private byte messagesInBlock(ushort blockNumber) {
			int remainingData = data.Length - blockOffset(blockNumber);
			byte result = 0;
			if (remainingData > 0) {
				int messages = (int) Math.Ceiling(remainingData / 9d);
				// Capping at 128 keeps a full block at 1152 bytes, which is what blockOffset
				// assumes, and keeps message numbers below the 255 list terminator.
				result = (byte) Math.Min(messages, 128);
			}
			return result;
		}
		#endregion

		protected override bool isMyMessage(LnMessage msg) {
			// Only messages with this transfer's own sender, receiver and msgId are accepted, so
			// answers must echo those header fields.
			return (msg.Sender == node.NodeType && msg.Receiver == receiver && msg.MsgId == msgId);
		}

		private delegate bool messageHandler(LnMessage msg);
	}
}
