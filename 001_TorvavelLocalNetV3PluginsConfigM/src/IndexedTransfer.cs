/*
 * Sends a byte array to one receiver as a burst of messages, each prefixed by a running index byte
 * and filled up to its capacity. A message holding only the next index marks the end. Start then
 * blocks for a single reply, and isMyMessage accepts replies that carry the same sender, receiver
 * and message id as the outgoing messages.
 */
using System;

using Torvavel.LocalNetV3.Shared;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
	public class IndexedTransfer : LnTransfer
	{
		byte receiver;
		byte msgId;
		byte[] data;

		public IndexedTransfer(LnNode node) : base(node)
		{
		}
    
		public IndexedTransfer(LnNode node, string debugName) : base(node, debugName) 
		{ 
		}

		public byte Receiver { get { return receiver; } set { receiver = value; } }
		public byte MsgId { get { return msgId; } set { msgId = value; } }
		public byte[] Data { get { return data; } set { data = value; } }

		// filter callback
		protected override bool isMyMessage(LnMessage msg)
		{
			return (msg.MsgId == this.msgId && msg.Sender == this.node.NodeType && msg.Receiver == receiver);
		}

		/// <summary>
		/// Data must be set before this is called. With empty data only the finish message, index
		/// 0, is sent. Any reply within the timeout gives Ok, whatever its content.
		/// </summary>
		public ReturnCode Start(int timeout)
		{
			start();

			int bytesSent = 0;
			// The index is a byte, so after 255 it wraps to 0.
			byte Index = 0;
			while (bytesSent < data.Length)
			{
				// Data: Index, Data
				LnMessage Msg = new LnMessage(this.node.NodeType, receiver, msgId, new byte[0]);
				Msg.Data.Add(new byte[] { Index });
				Index++;
				// After the index byte, each message takes as much data as the rest of its
				// capacity allows, and the last message carries whatever remains.
				int Count = Math.Min(Msg.Data.MaxCount - Msg.Data.Count, data.Length - bytesSent);
				Msg.Data.Add(data, bytesSent, Count);
				bytesSent += Count;
				
				node.SendMessage(Msg);
			}

			// Finish: next Index without data
			node.SendMessage(new LnMessage(this.node.NodeType, receiver, msgId, new byte[] { Index }));
			
			// get back the reply
			LnMessage msg = this.msgQueue.Dequeue(timeout);
			if (msg == null)
				stop(ReturnCode.Timeout);
			else
				stop(ReturnCode.Ok);

			return this.ReturnCode;
		}
	}
}
