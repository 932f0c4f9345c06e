using log4net;
using Torvavel.LocalNetV3.Shared.Networking;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Torvavel.LocalNetV3.Shared.Remoting {
	/// <summary>
	/// Listens on a TCP port and serves the objects of its Environment: every accepted
	/// connection gets a RemotingClient sharing that environment. A connection that is lost is
	/// disposed, which releases every object its peer held.
	/// </summary>
	public class RemotingServer {
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemotingServer));

		private readonly object lockObj = new object();
		private readonly RemotingEnvironment environment = new RemotingEnvironment();
		private readonly List<RemotingClient> clients = new List<RemotingClient>();
		private TcpServer tcpServer;

		public void Start(int port) {
			lock (lockObj) {
				if (tcpServer != null) {
					throw new InvalidOperationException("Already started.");
				}
				tcpServer = new TcpServer();
				tcpServer.ClientConnected += new TcpServer.ClientConnectedHandler(TcpServer_ClientConnected);
				tcpServer.Start(port);
			}
		}

		/// <summary>
		/// Stops listening and closes every connection.
		/// </summary>
		public void Stop() {
			List<RemotingClient> closed;
			lock (lockObj) {
				if (tcpServer != null) {
					tcpServer.Dispose();
					tcpServer = null;
				}
				closed = new List<RemotingClient>(clients);
				clients.Clear();
			}
			foreach (RemotingClient client in closed) {
				client.StatusChanged -= new RemotingClient.StatusChangedHandler(Client_StatusChanged);
				client.Dispose();
			}
		}

		public int ClientCount {
			get {
				lock (lockObj) {
					return clients.Count;
				}
			}
		}

		public RemotingEnvironment Environment {
			get { return environment; }
		}

		private void TcpServer_ClientConnected(TcpServer sender, Socket s) {
			logger.Debug("Client connected from " + s.RemoteEndPoint);
			RemotingClient client = new RemotingClient(environment);
			client.StatusChanged += new RemotingClient.StatusChangedHandler(Client_StatusChanged);
			lock (lockObj) {
				clients.Add(client);
			}
			client.Start(s);
		}

		private void Client_StatusChanged(RemotingClient client, bool connected) {
			if (!connected) {
				bool removed;
				lock (lockObj) {
					removed = clients.Remove(client);
				}
				if (removed) {
					logger.Debug("Client disconnected");
					// Disposed on another thread: this handler runs on the connection's own thread,
					// and releasing the client's objects may take a while.
					ThreadPool.QueueUserWorkItem(delegate { client.Dispose(); });
				}
			}
		}
	}
}
