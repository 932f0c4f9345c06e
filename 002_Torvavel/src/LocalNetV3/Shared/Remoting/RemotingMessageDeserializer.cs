/*
 * Reassembles RemotingMessages from byte chunks that may split or join messages anywhere. Bytes go
 * into whichever buffer dst points at: first the fixed-size header, then a data buffer sized from
 * the header's length field. Each filled buffer triggers OnData, which switches to the other
 * buffer; after the data part it first queues the finished message for Dequeue.
 */
using System;
using System.Collections;
using Torvavel.LocalNetV3.Shared.IO.Serialization;
using Torvavel.LocalNetV3.Shared.Conversion;


namespace Torvavel.LocalNetV3.Shared.Remoting
{
	public class RemotingMessageDeserializer : RemotingMessageFormatterBase
	{
		private byte[] headerBytes;
		private byte[] dataBytes;
		private byte[] dst;
		private int dstOffset;
		private Queue queue;

		public RemotingMessageDeserializer()
		{
			headerBytes = new Byte[HeaderLength];
			dst = headerBytes;
			queue = new Queue();
		}

		public void AddData(byte[] buffer)
		{
			int srcOffset = 0;
			while (srcOffset < buffer.Length)
			{
				// Example: with a 13-byte header of which 5 bytes are already held, a 20-byte
				// chunk copies 8 bytes into the header, then carries the remaining 12 into the
				// data buffer.
				int copyCount = GetCopyCount(buffer.Length, srcOffset, dst.Length, dstOffset);
				Buffer.BlockCopy(buffer, srcOffset, dst, dstOffset, copyCount);
				srcOffset += copyCount;
				dstOffset += copyCount;

				if (dstOffset == dst.Length)
				{
					OnData();
				}
			}
		}

		private void OnData()
		{
			if (dst == headerBytes)
			{
				uint length = BitConverter.ToUInt32(headerBytes, LengthOffset);
				dataBytes = new Byte[length];
				setDst(dataBytes);
			}
			else if (dst == dataBytes)
			{
				byte type = headerBytes[MsgTypeOffset];
				UInt64 tid = BitConverter.ToUInt64(headerBytes, TransIdOffset);

				RemotingMessage msg = new RemotingMessage(type, tid,  dataBytes);

				queue.Enqueue(msg);

				dataBytes = null;

				setDst(headerBytes);
			}
		}

		private void setDst(byte[] dst)
		{
			this.dst = dst;
			dstOffset = 0;
		}

		private int GetCopyCount(int srcLen, int srcOffset, int dstLen, int dstOffset)
		{
			return Math.Min(srcLen - srcOffset, dstLen - dstOffset);
		}

		public int Count
		{
			get { return queue.Count; }
		}

		public RemotingMessage Dequeue()
		{
			RemotingMessage msg = null;

			if (queue.Count > 0)
			{
				msg = (RemotingMessage)queue.Dequeue();
			}

			return msg;
		}
	}
}
