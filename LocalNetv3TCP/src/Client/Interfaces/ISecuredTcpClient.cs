using System;
using System.Collections;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.Solar.DatCom.LocalNetv3TCP.Client.Interfaces
{
	/// <summary>
	/// A TCP client of the LocalNet server for one datalogger reached by IP.
	/// </summary>
	public interface ISecuredTcpClient
	{
		/// <summary>
		/// Raised once the socket to the datalogger has been verified; the args are a
		/// Common.EvtArgs.ConnectionVerificationFinishedEventArgs that tells whether it succeeded.
		/// </summary>
		event RemotingEventHandler SecureSocketConnected;

		/// <summary>
		/// Opens the socket to host:port and starts the verification.
		/// </summary>
		void ConnectTo(string host, int port);

		/// <summary>
		/// Creates the LocalNet net over the verified socket on the given server.
		/// </summary>
		ILnNet CreateSecuredNet(ILnServer server, IDictionary netOpts);
	}
}
