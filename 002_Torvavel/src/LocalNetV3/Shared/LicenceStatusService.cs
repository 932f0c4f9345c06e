namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Answers the licence manager's status request (LN_LM_LICCODEACKNOWLEDGE, empty data) with
	/// the status last set: the request comes back with the status byte as its data
	/// (0 error, 1 ok, 2 busy, 4 no key, 5 write error; see LicenceCodeSetArgs).
	/// </summary>
	public class LicenceStatusService : LnService
	{
		private const byte LN_LM_LICCODEACKNOWLEDGE = 3;

		private volatile byte status = 0;

		public LicenceStatusService(LnNode node)
			: base(node, "Licence status service")
		{
		}

		/// <summary>
		/// Sets the status the next request is answered with.
		/// </summary>
		public void SetStatus(byte status)
		{
			this.status = status;
		}

		protected override bool isMyMessage(LnMessage msg)
		{
			return msg.Receiver == node.NodeType && msg.MsgId == LN_LM_LICCODEACKNOWLEDGE && msg.Data.Count == 0;
		}

		protected override void processMessage(LnMessage msg)
		{
			LnMessage reply = msg.Clone();
			reply.Data.Add(status);
			send(reply);
		}
	}
}
