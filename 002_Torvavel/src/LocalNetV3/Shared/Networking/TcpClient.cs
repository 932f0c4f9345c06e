/*
 * Wraps one TCP socket, either connected in the background or already accepted, and turns its
 * asynchronous callbacks into two events. Each received chunk is copied into recvQueue and
 * announced with DataAvailable, and the owner pulls it with Dequeue. Connect, receive, send and
 * dispose all serialize on the caller's lock object. The events are raised outside that lock, and
 * the disposed flag is rechecked afterwards. The client is single use: after Start, a second Start
 * throws, and Dispose ends it for good.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using log4net;

namespace Torvavel.LocalNetV3.Shared.Networking
{
    /// <summary>
    /// Basic TCP client: connects (or takes an accepted socket), queues every received chunk and
    /// reports it with DataAvailable. StatusChanged tells of the connect and, once, of the loss of
    /// the connection (also a failed connect). All state is guarded by the lock object handed in.
    /// </summary>
    public sealed class TcpClient : IDisposable
    {
        private static ILog logger = LogManager.GetLogger(typeof(TcpClient));

        /// <summary>
        /// Supplied by the owner, so the owner can guard its own state with the same object. Every
        /// field below is read and written under it.
        /// </summary>
        private object lockObj;
        private Socket s = null;
        private bool started = false;
        private bool connected = false;
        private bool disposed = false;
        /// <summary>
        /// Holds chunks in arrival order, each its own array sized to the bytes received.
        /// </summary>
        private Queue recvQueue = new Queue();
        /// <summary>
        /// The one buffer each posted receive fills; ReceiveCallback copies out of it before
        /// posting the next receive.
        /// </summary>
        private byte[] recvBuffer = new byte[8192];

        public TcpClient(object lockObj)
        {
            this.lockObj = lockObj;
        }

        /// <summary>
        /// The host name is resolved to its first IPv4 address.
        /// </summary>
        public void Start(string hostname, int port)
        {
            Start(IPAddressUtil.GetIPV4Address(Dns.GetHostAddresses(hostname)), port);
        }

        /// <summary>
        /// Connects in the background; StatusChanged tells the result.
        /// </summary>
        public void Start(IPAddress ip, int port)
        {
            lock (lockObj)
            {
                throwIfDisposed();
                throwIfStarted();
                // Set before the socket exists, so a failed connect still blocks any further
                // Start.
                started = true;
                s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                s.NoDelay = true;
                s.BeginConnect(new IPEndPoint(ip, port), new AsyncCallback(this.ConnectCallback), null);
            }
        }

        /// <summary>
        /// Takes a connected socket (from TcpServer) and starts receiving on it.
        /// </summary>
        public void Start(Socket s)
        {
            lock (lockObj)
            {
                throwIfDisposed();
                throwIfStarted();
                started = true;
                this.s = s;
                s.NoDelay = true;
                // An accepted socket is already connected, so this path never raises
                // StatusChanged(true).
                connected = true;
                beginReceive();
            }
        }

        private void throwIfStarted()
        {
            if (started)
            {
                throw new InvalidOperationException("Already started.");
            }
        }

        private void throwIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // On failure, an ObjectDisposedException (the socket was closed by Dispose) is
                // only logged. Any other error reports StatusChanged(false) while connected is
                // still false.
                s.EndConnect(ar);
                lock (lockObj)
                {
                    if (disposed)
                    {
                        return;
                    }
                    connected = true;
                }
                // Raised outside the lock; the handler may dispose the client, hence the disposed
                // check before the first receive is posted.
                fireStatusChanged(true);
                lock (lockObj)
                {
                    if (!disposed)
                    {
                        beginReceive();
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                logger.Debug("socket has been disposed while connecting. stopping.");
            }
            catch (Exception ex)
            {
                logger.Debug(ex.Message);
                fireStatusChanged(false);
            }
        }

        private void beginReceive()
        {
            s.BeginReceive(recvBuffer, 0, recvBuffer.Length, SocketFlags.None, new AsyncCallback(this.ReceiveCallback), null);
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                int count = s.EndReceive(ar);
                if (count == 0)
                {
                    // The peer closed the connection.
                    setDisconnected();
                    return;
                }
                byte[] data = new byte[count];
                // Only one receive is posted at a time, but the next one overwrites recvBuffer.
                Buffer.BlockCopy(recvBuffer, 0, data, 0, count);
                lock (lockObj)
                {
                    recvQueue.Enqueue(data);
                }
                // The handler is expected to drain the queue with Dequeue; nothing here removes
                // chunks.
                fireDataAvailable();
                lock (lockObj)
                {
                    if (!disposed)
                    {
                        // The next receive is posted only after the handler returns, so chunks are
                        // queued and reported strictly one after another.
                        beginReceive();
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                logger.Debug("socket has been disposed while receiving. stopping.");
            }
            catch (Exception ex)
            {
                logger.Debug(ex.Message);
                // Any other receive error counts as a lost connection.
                setDisconnected();
            }
        }

        /// <summary>
        /// Reports the loss once, and not after Dispose.
        /// </summary>
        private void setDisconnected()
        {
            lock (lockObj)
            {
                // A false connected covers both a loss already reported and a client that never
                // connected, so StatusChanged(false) comes at most once from here.
                if (disposed || !connected)
                {
                    return;
                }
                connected = false;
            }
            fireStatusChanged(false);
        }

        /// <summary>
        /// Sends all bytes before it returns.
        /// </summary>
        public void Send(byte[] data)
        {
            lock (lockObj)
            {
                throwIfDisposed();
                if (s == null || !connected)
                {
                    throw new InvalidOperationException("Not connected.");
                }
                int sent = 0;
                while (sent < data.Length)
                {
                    // Socket.Send may accept fewer bytes than asked, so it loops over the rest.
                    // The lock is held throughout, so callbacks and Dequeue wait until all bytes
                    // are out.
                    sent += s.Send(data, sent, data.Length - sent, SocketFlags.None);
                }
            }
        }

        /// <summary>
        /// Returns the next received chunk, or null when none is queued.
        /// </summary>
        public byte[] Dequeue()
        {
            lock (lockObj)
            {
                return (recvQueue.Count > 0) ? (byte[])recvQueue.Dequeue() : null;
            }
        }

        public IPEndPoint LocalEndPoint
        {
            get
            {
                lock (lockObj)
                {
                    return (s != null) ? (IPEndPoint)s.LocalEndPoint : null;
                }
            }
        }

        public IPEndPoint RemoteEndPoint
        {
            get
            {
                lock (lockObj)
                {
                    // Null once the connection is lost, while LocalEndPoint only needs the socket.
                    return (s != null && connected) ? (IPEndPoint)s.RemoteEndPoint : null;
                }
            }
        }

        ~TcpClient()
        {
            // The finalizer only marks the client disposed; the socket is closed only through
            // Dispose().
            Dispose(false);
        }

        /// <summary>
        /// Closes the socket; no event is raised after this.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            lock (lockObj)
            {
                if (disposed == false)
                {
                    if (disposing == true)
                    {
                        if (s != null)
                        {
                            s.Close();
                        }
                    }
                }
                // Set even when not disposing, which silences StatusChanged from then on.
                disposed = true;
            }
        }

        public delegate void StatusChangedHandler(TcpClient sender, bool connected);
        private StatusChangedHandler statusChanged;

        public event StatusChangedHandler StatusChanged
        {
            add
            {
                lock (lockObj)
                {
                    statusChanged += value;
                }
            }
            remove
            {
                lock (lockObj)
                {
                    statusChanged -= value;
                }
            }
        }

        private void fireStatusChanged(bool connected)
        {
            StatusChangedHandler cloned;
            lock (lockObj)
            {
                if (disposed)
                {
                    return;
                }
                // The delegate is copied under the lock, so subscribing or unsubscribing during
                // the call does not change who is invoked. Handler exceptions are logged, not
                // passed back to the socket callback.
                cloned = statusChanged;
            }
            try
            {
                if (cloned != null)
                {
                    cloned(this, connected);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        public delegate void DataAvailableHandler(TcpClient sender);
        private DataAvailableHandler dataAvailable;

        public event DataAvailableHandler DataAvailable
        {
            add
            {
                lock (lockObj)
                {
                    dataAvailable += value;
                }
            }
            remove
            {
                lock (lockObj)
                {
                    dataAvailable -= value;
                }
            }
        }

        private void fireDataAvailable()
        {
            // Unlike fireStatusChanged, this does not check disposed, so a chunk received just
            // before Dispose can still be announced.
            DataAvailableHandler cloned;
            lock (lockObj)
            {
                cloned = dataAvailable;
            }
            // Handler exceptions are logged here so a failing subscriber cannot stop receiving.
            try
            {
                if (cloned != null)
                {
                    cloned(this);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
    }
}
