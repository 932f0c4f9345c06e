/*
 * Accepts IPv4 TCP connections on a port and hands each accepted socket to ClientConnected
 * subscribers, who then own it. Start binds to all local addresses, listens with a backlog of 5
 * and issues one asynchronous accept. Each completed accept raises the event and only then issues
 * the next, so the listener waits on one accept at a time. Dispose closes the listener, which
 * makes the pending accept fail with ObjectDisposedException and ends the loop. One lock object
 * guards the flags, the listener setup and the handler list.
 */
using System;
using System.Net;
using System.Net.Sockets;
using log4net;

namespace Torvavel.LocalNetV3.Shared.Networking
{
    /// <summary>
    /// Super basic TCP server class
    /// </summary>
    public sealed class TcpServer : IDisposable
    {
        private Object lockObj = new Object();
        private Socket listener = null;
        private bool started = false;
        private bool disposed = false;
        private static ILog logger = LogManager.GetLogger(typeof(TcpServer));

        /// <param name="port">port number</param>
        public void Start(int port)
        {
            lock (lockObj)
            {
                throwIfDisposed();

                // Start succeeds at most once per instance, even after the listener has stopped.
                if (started)
                {
                    throw new InvalidOperationException("Already started.");
                }
                started = true;

                listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp); 
                listener.Bind(new IPEndPoint(IPAddress.Any, port)); 
                listener.Listen(5);
                // The first accept is issued while the lock is held; later accepts are issued from
                // AcceptCallback without it.
                this.Accept();
            } // lock
        }

        private void Accept()
        {
            try {
                listener.BeginAccept(new AsyncCallback(this.AcceptCallback), null);
            } catch (ObjectDisposedException) {
                logger.Debug("listening socket has been disposed. stopping.");
            } catch (Exception ex) {
                logger.Error(ex);
            }
           
        }

        ~TcpServer() {
            // Passing false skips closing the listener and only marks the instance disposed.
            Dispose(false);
        }

        /// <summary>
        /// Close listening socket
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing) {
            lock (lockObj) {
                if (disposed == false) {
                    if (disposing == true) {
                        if (listener != null) {
                            listener.Close();
                        }
                    }
                }
                // This is set on both paths, and repeated Dispose calls just set it again.
                disposed = true;
            }
        } // Dispose(bool)

        private void throwIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            } 
        }

        private void AcceptCallback(IAsyncResult ar)
        {
            try
            {
                // Once Dispose has closed the listener, this throws ObjectDisposedException, and
                // the loop stops without re-arming.
                Socket s = listener.EndAccept(ar);
                fireClientConnected(s);
                // The next accept starts only after all handlers return, so a slow handler delays
                // every later client.
                Accept();
            }
            catch (ObjectDisposedException)
            {
                logger.Debug("listening socket has been disposed. stopping.");
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        } // AcceptCallback

        /// <summary>
        /// Invoked when a new connection is made to this server
        /// <br>The socket must be closed by whoever implements this.</br>
        /// </summary>
        public event ClientConnectedHandler ClientConnected
        {
            add
            {
                lock (lockObj)
                {
                    clientConnected += value;
                }
            }
            remove
            {
                lock (lockObj)
                {
                    clientConnected -= value;
                }
            }
        } // ClientConnected
        private ClientConnectedHandler clientConnected;
        public delegate void ClientConnectedHandler(TcpServer sender, Socket s);

        private void fireClientConnected(Socket s)
        {
            ClientConnectedHandler clientConnectedClone;

            lock (lockObj)
            {
                // The handler list is copied under the lock and invoked outside it, so handlers
                // can subscribe or unsubscribe during the call without blocking on the lock.
                clientConnectedClone = clientConnected;
            }

            try
            {
                if (clientConnectedClone != null)
                {
                    clientConnectedClone(this, s);
                }
            }
            catch (Exception ex)
            {
                // Handler exceptions are logged and swallowed here, so AcceptCallback still issues
                // the next accept.
                logger.Error(ex);
            }
        } // fireClientConnected
    } // class
} // namespace
