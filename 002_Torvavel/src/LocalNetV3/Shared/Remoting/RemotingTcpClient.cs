/*
 * Turns a byte-stream TCP connection into a queue of RemotingMessage objects and reconnects after
 * a drop. Start creates an inner TcpClient, and its callbacks feed this class. Incoming bytes pass
 * through the deserializer into recvQueue, and MessageReceived fires for each message. Send
 * serializes outgoing messages. On disconnect the inner client is discarded, and a timer later
 * builds a new one for the same host or address. One lock object, optionally supplied by the
 * caller, is shared with every inner TcpClient. Start may run only once.
 */
using log4net;
using Torvavel.LocalNetV3.Shared.Networking;
using Torvavel.LocalNetV3.Shared.Timers;
using System;
using System.Collections;
using System.Net;

namespace Torvavel.LocalNetV3.Shared.Remoting {
	public sealed class RemotingTcpClient : IDisposable {
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemotingTcpClient));

		public delegate void MessageReceivedHandler(RemotingTcpClient sender);
		public delegate void StatusChangedHandler(RemotingTcpClient sender, bool connected);

		private TcpClient client;
		private object lockObj;
		private bool started;
		private string hostname;
		private IPAddress ip;
		private int port;
		private RemotingMessageSerializer msgSerializer = new RemotingMessageSerializer();
		private RemotingMessageDeserializer msgDeserializer = new RemotingMessageDeserializer();
		private bool disposed = false;
		private MessageReceivedHandler messageReceived;
		private StatusChangedHandler statusChanged;
		private Queue recvQueue = new Queue();
		private int reconnectDelay;
		/// <summary>
		/// Id of the pending reconnect timer, or 0 when none; ticks carrying another id are
		/// ignored.
		/// </summary>
		private ulong reconnectTimer = 0;

		public RemotingTcpClient()
			: this(new object())
		{}
		public RemotingTcpClient(object lockObj) {
			this.lockObj = lockObj;
		}

		~RemotingTcpClient() {
			Dispose(false);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// A finalizer call only marks the object disposed; an explicit Dispose also releases the
		/// inner client and clears reconnectTimer so a pending tick does nothing.
		/// </summary>
		private void Dispose(bool disposing) {
			lock (lockObj) {
				if (!disposed) {
					if(disposing) {
						DisposeClient();
						reconnectTimer = 0;
					}
				}
				disposed = true;
			}
		}

		private void throwIfDisposed() {
			if (disposed) {
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		public void Start(string hostname, int port) {
			lock (lockObj) {
				throwIfDisposed();
				ThrowIfStarted();
				started = true;
				CreateClient();
				this.hostname = hostname;
				this.port = port;
				this.ip = null;
				reconnectDelay = 500;
				client.Start(hostname, port);
			}
		}

		public void Start(IPAddress ip, int port) {
			lock (lockObj) {
				throwIfDisposed();
				ThrowIfStarted();
				started = true;
				CreateClient();
				this.hostname = null;
				this.port = port;
				this.ip = ip;
				reconnectDelay = 500;
				client.Start(ip, port);
			}
		}

		/// <summary>
		/// hostname and ip stay null here, so RestartClient after a drop creates a new client but
		/// calls neither Start overload on it.
		/// </summary>
		public void Start(System.Net.Sockets.Socket s) {
			lock (lockObj) {
				throwIfDisposed();
				ThrowIfStarted();
				started = true;
				client = new TcpClient(lockObj);
				client.StatusChanged += new TcpClient.StatusChangedHandler(Client_StatusChanged);
				client.DataAvailable += new TcpClient.DataAvailableHandler(Client_DataAvailable);
				client.Start(s);
			}
		}

		private void ThrowIfStarted() {
			if (started) {
				throw new InvalidOperationException("Already started.");
			}
		}

		private void ThrowIfNotStarted() {
			if (!started) {
				throw new InvalidOperationException("Not started.");
			}
		}

		/// <summary>
		/// Returns false without sending while no inner client exists, e.g. between a disconnect
		/// and the reconnect tick.
		/// </summary>
		public bool Send(RemotingMessage msg) {
			bool retVal = false;
			lock (lockObj) {
				throwIfDisposed();
				ThrowIfNotStarted();
				if (client != null) {
					client.Send(msgSerializer.Serialize(msg));
					retVal = true;
				}
			}
			return retVal;
		}

		public RemotingMessage Dequeue() {
			lock (lockObj) {
				throwIfDisposed();
				ThrowIfNotStarted();
				return (recvQueue.Count > 0) ? (RemotingMessage)recvQueue.Dequeue() : null;
			}
		}

		public IPEndPoint LocalEndPoint {
			get {
				lock (lockObj) {
					throwIfDisposed();
					ThrowIfNotStarted();
					return client.LocalEndPoint;
				}
			}
		}

		public IPEndPoint RemoteEndPoint {
			get {
				lock (lockObj) {
					throwIfDisposed();
					ThrowIfNotStarted();
					return client.RemoteEndPoint;
				}
			}
		}

		/// <summary>
		/// A buffer may hold a partial or several messages, so the deserializer accumulates bytes
		/// and yields zero or more complete messages, each queued and announced in turn.
		/// </summary>
		private void Client_DataAvailable(TcpClient sender) {
			byte[] buffer;
			while ((buffer = sender.Dequeue()) != null) {
				msgDeserializer.AddData(buffer);
				while (msgDeserializer.Count > 0) {
					lock (lockObj) {
						recvQueue.Enqueue(msgDeserializer.Dequeue());
						fireMessageReceived();
					}
				}
			}
		}

		/// <summary>
		/// Handlers hear the change before the client is discarded; the 2000 ms reconnect timer is
		/// armed only if not disposed.
		/// </summary>
		private void Client_StatusChanged(TcpClient sender, bool connected) {
			lock (lockObj) {
				fireStatusChanged(connected);
				if (!connected) {
					DisposeClient();
					if (!disposed) {
						reconnectTimer = Shared.Timers.Timer.Start(2000, new Shared.Timers.Timer.ElapsedHandler(ReconnectTimer_Tick));
					}
				}
			}
		}

		private void ReconnectTimer_Tick(Shared.Timers.Timer.ElapsedEventArgs args) {
			lock (lockObj) {
				if (reconnectTimer == args.TimerId) {
					// Doubles from 500 while below 8000: 500, 1000, 2000, 4000, 8000, then stays.
					if (reconnectDelay < 8000) {
						reconnectDelay *= 2;
					}
					RestartClient();
					reconnectTimer = 0;
				}
			}
		}

		private void RestartClient() {
			DisposeClient();
			CreateClient();
			if (hostname != null) {
				client.Start(hostname, port);
			}
			else if (ip != null) {
				client.Start(ip, port);
			}
		}

		private void CreateClient() {
			client = new TcpClient(lockObj);
			client.StatusChanged += new TcpClient.StatusChangedHandler(Client_StatusChanged);
			client.DataAvailable += new TcpClient.DataAvailableHandler(Client_DataAvailable);
		}

		/// <summary>
		/// Unhooking both handlers first means the discarded client no longer calls back into this
		/// object.
		/// </summary>
		private void DisposeClient() {
			if (client != null) {
				client.StatusChanged -= new TcpClient.StatusChangedHandler(Client_StatusChanged);
				client.DataAvailable -= new TcpClient.DataAvailableHandler(Client_DataAvailable);
				client.Dispose();
				client = null;
			}
		}

		public event MessageReceivedHandler MessageReceived {
			add {
				lock (lockObj) {
					messageReceived += value;
				}
			}
			remove {
				lock (lockObj) {
					messageReceived -= value;
				}
			}
		}

		/// <summary>
		/// The delegate is copied under the lock; a subscriber's exception is logged, not passed
		/// back into the network callback.
		/// </summary>
		private void fireMessageReceived() {
			MessageReceivedHandler handler;
			lock (lockObj) {
				handler = messageReceived;
			}
			try {
				if (handler != null) {
					handler(this);
				}
			}
			catch (Exception e) {
				logger.Error(e);
			}
		}

		public event StatusChangedHandler StatusChanged {
			add {
				lock (lockObj) {
					statusChanged += value;
				}
			}
			remove {
				lock (lockObj) {
					statusChanged -= value;
				}
			}
		}

		/// <summary>
		/// Catching here lets Client_StatusChanged go on to dispose the client and arm the timer
		/// even if a handler throws.
		/// </summary>
		private void fireStatusChanged(bool connected) {
			StatusChangedHandler handler;
			lock (lockObj) {
				handler = statusChanged;
			}
			try {
				if (handler != null) {
					handler(this, connected);
				}
			}
			catch (Exception e) {
				logger.Error(e);
			}
		}
	}
}
