using System;

namespace Torvavel.Solar.DatCom.LocalNetv3TCP.Common.EvtArgs
{
	/// <summary>
	/// Args of ISecuredTcpClient.SecureSocketConnected: whether the socket verification succeeded.
	/// </summary>
	[Serializable]
	public class ConnectionVerificationFinishedEventArgs : EventArgs
	{
		private readonly bool successful;

		public ConnectionVerificationFinishedEventArgs(bool successful)
		{
			this.successful = successful;
		}

		public bool Successful
		{
			get { return successful; }
		}
	}
}
