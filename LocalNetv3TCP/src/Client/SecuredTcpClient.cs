using System;
using System.Collections;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using log4net;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.LocalNetv3TCP.Client.Interfaces;
using Torvavel.Solar.DatCom.LocalNetv3TCP.Common.EvtArgs;

namespace Torvavel.Solar.DatCom.LocalNetv3TCP.Client
{
	/// <summary>
	/// A TCP client of the LocalNet server for one datalogger reached by IP. ConnectTo opens the
	/// socket on a thread of its own and verifies it: the client sends Hello and a random
	/// challenge of ChallengeLength bytes, the datalogger answers Hello and the same challenge.
	/// SecureSocketConnected then tells whether that succeeded, and CreateSecuredNet hands the
	/// verified socket to the TcpRouter of a new lntcp net (RouterOptions.UseExistingSocket).
	/// </summary>
	[MarshalByRef]
	public class SecuredTcpClient : ISecuredTcpClient
	{
		/// <summary>
		/// The datalogger's own port, taken when the address names none (a bare IP address).
		/// </summary>
		public const int DataloggerPort = 50011;

		public const int ChallengeLength = 8;
		private const int VerificationTimeout = 10000;
		private static readonly byte[] Hello = new byte[] { (byte)'L', (byte)'N', (byte)'V', (byte)'3' };

		private static readonly ILog log = LogManager.GetLogger(typeof(SecuredTcpClient));

		private Socket socket;
		private string host;
		private int port;

		public event RemotingEventHandler SecureSocketConnected;

		public void ConnectTo(string host, int port)
		{
			this.host = host;
			this.port = port > 0 ? port : DataloggerPort;
			Thread thread = new Thread(new ThreadStart(connectAndVerify));
			thread.Name = "SecuredTcpClient " + host + ":" + this.port;
			thread.IsBackground = true;
			thread.Start();
		}

		public ILnNet CreateSecuredNet(ILnServer server, IDictionary netOpts)
		{
			if (socket == null)
				throw new InvalidOperationException("No verified socket to " + host + ":" + port);
			IDictionary routerOpts = new ListDictionary();
			routerOpts[RouterOptions.UseExistingSocket] = socket;
			socket = null;
			return server.GetNet("lntcp://" + host + ":" + port, netOpts, routerOpts);
		}

		private void connectAndVerify()
		{
			Socket s = null;
			bool successful = false;
			try
			{
				IPAddress address = IPAddress.Parse(host);
				s = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				s.Connect(new IPEndPoint(address, port));
				s.NoDelay = true;
				s.ReceiveTimeout = VerificationTimeout;

				byte[] challenge = new byte[ChallengeLength];
				new Random().NextBytes(challenge);
				byte[] request = new byte[Hello.Length + ChallengeLength];
				Buffer.BlockCopy(Hello, 0, request, 0, Hello.Length);
				Buffer.BlockCopy(challenge, 0, request, Hello.Length, ChallengeLength);
				s.Send(request);

				byte[] answer = new byte[request.Length];
				int n = 0;
				while (n < answer.Length)
				{
					int r = s.Receive(answer, n, answer.Length - n, SocketFlags.None);
					if (r <= 0)
						break;
					n += r;
				}
				successful = n == answer.Length;
				for (int i = 0; successful && i < answer.Length; i++)
					successful = answer[i] == request[i];
				s.ReceiveTimeout = 0;
			}
			catch (Exception ex)
			{
				log.Info("Connection to " + host + ":" + port + " failed: " + ex.Message);
			}
			if (successful)
				socket = s;
			else if (s != null)
				s.Close();

			RemotingEventHandler handler = SecureSocketConnected;
			if (handler != null)
				handler(this, new ConnectionVerificationFinishedEventArgs(successful));
		}
	}
}
