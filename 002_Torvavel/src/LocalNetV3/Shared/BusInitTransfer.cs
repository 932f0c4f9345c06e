using System;
using Torvavel.LocalNetV3.Shared.DataStructures;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Waits for the next complete bus init of the bus master passing the node and reads the
	/// nodes it lists (BusInitDecoder). The first frame must come within the net option
	/// "BusInitTransferTimeout", each further frame within "BusInitMsgTimeout" (ms).
	/// </summary>
	public class BusInitTransfer : LnTransfer
	{
		private const byte Broadcast = 0;
		private const int DefaultTransferTimeout = 3000;
		private const int DefaultMsgTimeout = 500;

		private readonly BusInitDecoder decoder = new BusInitDecoder();
		private readonly int transferTimeout;
		private readonly int msgTimeout;
		private LnNodeInfo[] nodes = new LnNodeInfo[0];

		public BusInitTransfer(LnNode node)
			: base(node, "BusInit transfer")
		{
			transferTimeout = node.Net.GetOption(NetOptions.BusInitTransferTimeout, DefaultTransferTimeout);
			msgTimeout = node.Net.GetOption(NetOptions.BusInitMsgTimeout, DefaultMsgTimeout);
		}

		/// <summary>
		/// Nodes of the last successful transfer.
		/// </summary>
		public LnNodeInfo[] Nodes
		{
			get { return nodes; }
		}

		/// <summary>
		/// Blocks until a bus init was read or the timeout passed.
		/// </summary>
		public ReturnCode Start()
		{
			start();
			decoder.Reset();
			int timeout = transferTimeout;
			while (ReturnCode == ReturnCode.Running)
			{
				LnMessage msg = msgQueue.Dequeue(timeout);
				if (msg == null)
				{
					stop(ReturnCode.Timeout);
				}
				else if (decoder.Add(msg))
				{
					if (decoder.Finished)
					{
						nodes = decoder.Nodes.ToArray();
						stop(ReturnCode.Ok);
					}
					timeout = msgTimeout;
				}
			}
			return ReturnCode;
		}

		protected override bool isMyMessage(LnMessage msg)
		{
			return msg.Receiver == Broadcast && msg.MsgId == LNConstants.LnBusinit && msg.Data.Count > 0
				&& Array.IndexOf(LNConstants.NtBusmaster, msg.Sender) >= 0;
		}
	}
}
