using System;

namespace Torvavel.Solar.DatCom.LocalNetv3TCP.Client.Interfaces
{
	/// <summary>
	/// The well-known object "TcpClientService" of the LocalNet server: it hands out clients that
	/// reach a datalogger by IP over a verified (secured) TCP socket.
	/// </summary>
	public interface ISecuredTcpClientService
	{
		/// <summary>
		/// Creates a new, not yet connected client.
		/// </summary>
		ISecuredTcpClient CreateNewClient();
	}
}
