using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Receives the bus configuration a bus master sends to this node (bus init frames
	/// addressed to the node instead of broadcast) and raises BusConfigChanged with the nodes
	/// once a configuration is complete. It runs from its creation on.
	/// </summary>
	public class BusConfigService : LnService
	{
		private readonly BusInitDecoder decoder = new BusInitDecoder();
		private BusConfigChangedHandler busConfigChanged;

		public BusConfigService(LnNode node)
			: base(node, "BusConfig service")
		{
			Start();
		}

		public event BusConfigChangedHandler BusConfigChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { busConfigChanged += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { busConfigChanged -= value; }
		}

		protected override bool isMyMessage(LnMessage msg)
		{
			return msg.Receiver == node.NodeType && msg.MsgId == LNConstants.LnBusinit && msg.Data.Count > 0
				&& Array.IndexOf(LNConstants.NtBusmaster, msg.Sender) >= 0;
		}

		protected override void processMessage(LnMessage msg)
		{
			if (decoder.Add(msg) && decoder.Finished)
			{
				BusConfigChangedArgs args = new BusConfigChangedArgs(decoder.Nodes.ToArray());
				node.Net.JobQueuePool.Enqueue(this, delegate
				{
					BusConfigChangedHandler handler = busConfigChanged;
					if (handler != null)
						handler(this, args);
				});
			}
		}
	}
}
