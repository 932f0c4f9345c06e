using System;

namespace Torvavel.LocalNetV3.Shared.Routers {

	/// <summary>
	/// Router of an lnloop net: there is no wire, every message the net hands to the router
	/// comes straight back into the net (as a copy, as if read from a wire), so the local nodes
	/// form a closed ring.
	/// </summary>
	public class LocalLoopRouter : NetRouter {

		public LocalLoopRouter(LnNet net)
			: base(net) {
			logger.Debug("Create LocalLoopRouter");
			fireConnectStateChanged(ConnectState.Connected, ConnectStateDetail.None);
		}

		public override void ProcessMessage(LnMessage msg) {
			logger.Debug("Loop: " + msg);
			OutQueue.Enqueue(msg.Clone());
		}
	}
}
