using System;
using Torvavel.LocalNetV3.Shared.Threading;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Service that passes every message addressed to its node from one of the given senders
	/// with one of the given message ids to MessageReceived. The event runs on the job queue
	/// of the net, in the order the messages came.
	/// </summary>
	public class SimpleService : LnService
	{
		private readonly byte[] senders;
		private readonly byte[] msgIds;

		/// <summary>
		/// Creates the service; Start attaches it to the node.
		/// </summary>
		/// <param name="node">The node</param>
		/// <param name="name">Debug name</param>
		/// <param name="senders">Accepted sender node types</param>
		/// <param name="msgIds">Accepted message ids</param>
		public SimpleService(LnNode node, string name, byte[] senders, byte[] msgIds)
			: base(node, name)
		{
			this.senders = senders;
			this.msgIds = msgIds;
		}

		/// <summary>
		/// Raised for each accepted message.
		/// </summary>
		public event MessageHandler MessageReceived;

		protected override bool isMyMessage(LnMessage msg)
		{
			return msg.Receiver == node.NodeType
				&& Array.IndexOf(senders, msg.Sender) >= 0
				&& Array.IndexOf(msgIds, msg.MsgId) >= 0;
		}

		protected override void processMessage(LnMessage msg)
		{
			node.Net.JobQueuePool.Enqueue(this, delegate
			{
				MessageHandler handler = MessageReceived;
				if (handler != null)
					handler(this, new LnMessageHandlerArgs(msg));
			});
		}
	}
}
