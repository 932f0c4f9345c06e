using System;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.LocalNetv3TCP.Client.Interfaces;

namespace Torvavel.Solar.DatCom.LocalNetv3TCP.Client
{
	/// <summary>
	/// The well-known object "TcpClientService" of the LocalNet server. LnServer.Start registers
	/// it through TcpClientServicePlugin (this assembly is one of the server's plugins).
	/// </summary>
	[MarshalByRef]
	public class SecuredTcpClientService : ISecuredTcpClientService
	{
		public const string WellKnownName = "TcpClientService";

		public ISecuredTcpClient CreateNewClient()
		{
			return new SecuredTcpClient();
		}
	}

	/// <summary>
	/// Registers the TcpClientService when the LocalNet server starts.
	/// </summary>
	public class TcpClientServicePlugin : IPluginInit
	{
		public void OnStart(LnServer server)
		{
			server.RemotingServer.Environment.RegisterWellKnownObject(SecuredTcpClientService.WellKnownName, new SecuredTcpClientService());
		}
	}
}
