/*
 * Wraps an IPv4 UDP socket that sends datagrams asynchronously and receives them in an endless
 * chain of asynchronous receives. Start must run once before SendTo or LocalEndPoint. It creates
 * the socket, sets its options, binds it and posts the first receive. Each finished receive copies
 * its bytes out of a shared buffer, raises PacketReceived and then posts the next receive, so only
 * one receive is pending at a time. Dispose closes the socket, and the pending receive then ends
 * with ObjectDisposedException, which stops the chain.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using log4net;

namespace Torvavel.LocalNetV3.Shared.Networking
{
    public class UdpClient : IDisposable
    {
        #region static members

        /// <summary>
        /// One logger is shared by every instance.
        /// </summary>
        private static ILog logger = LogManager.GetLogger(typeof(UdpClient));

        #endregion

        /// <summary>
        /// Guards the packetReceived delegate field during add, remove and the snapshot taken
        /// before raising the event.
        /// </summary>
        private object lockObj = new object();
        private Socket s;
        /// <summary>
        /// This buffer is reused by every receive; that works because the next receive is posted
        /// only after the previous callback has copied its bytes out.
        /// </summary>
        private byte[] recvBuffer = new byte[65536];

        #region members

        #endregion

        #region methods

        public void Start(int port)
        {
            // A second Start on the same instance throws rather than replacing the bound socket.
            if (s != null)
                throw new InvalidOperationException("Client already started.");
                
            s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            //disable WSAECONNRESET; http://support.microsoft.com/kb/263823
            
            const uint IOC_IN = 0x80000000;
            const uint IOC_VENDOR = 0x18000000;
            // The OR gives 0x80000000 | 0x18000000 | 12 = 0x9800000C; because the high bit is set,
            // the cast to int below must be unchecked.
            const uint IOC_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
            // Without this, an ICMP port-unreachable caused by an earlier send makes
            // EndReceiveFrom throw, and that ends the receive loop.
            // SIO_UDP_CONNRESET is a Winsock control; other systems refuse it.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                s.IOControl(unchecked((int)IOC_UDP_CONNRESET), new byte[] { Convert.ToByte(false) }, null);

            //enable port reuse, http://msdn.microsoft.com/en-us/library/system.net.sockets.sockoptionname.aspx
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);



            // With port 0 the OS picks a free port, which LocalEndPoint then reports.
            s.Bind(new IPEndPoint(IPAddress.Any, port));

            beginReceiveFrom();
        }

        public IPEndPoint LocalEndPoint
        {
            // Before Start, s is null, so this getter throws.
            get { return (IPEndPoint)s.LocalEndPoint; }
        }

        //when data is huge keep object in scope until Callback has been called
        public void SendTo(System.Net.IPEndPoint remoteEP, byte[] data)
        {
            try
            {
                // The clone lets the caller reuse its array once SendTo returns; errors thrown
                // synchronously are only logged, so the caller gets no failure signal.
                s.BeginSendTo((byte[])data.Clone(), 0, data.Length, SocketFlags.None, remoteEP, beginSendToCallback, null);  
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        private void beginSendToCallback(IAsyncResult ar)
        {
            try
            {
                s.EndSendTo(ar);
            }
            catch (ObjectDisposedException)
            {
                logger.Debug("socket was disposed while sending. stopping.");
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        private void beginReceiveFrom()
        {
            // This endpoint only fixes the address family for the receive; the real sender is read
            // in the callback.
            IPEndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);
            EndPoint rep = remoteEp;

            s.BeginReceiveFrom(recvBuffer, 0, recvBuffer.Length, SocketFlags.None, ref rep, beginReceiveFromCallback, null);

        }

        private void beginReceiveFromCallback(IAsyncResult ar)
        {
            try
            {
                IPEndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);
                EndPoint rep = remoteEp;

                // EndReceiveFrom overwrites rep with the sender's address and port.
                int receivedBytes = s.EndReceiveFrom(ar, ref rep);

                logger.Debug("UdpClient received: " + receivedBytes);

                // Handlers get their own array because recvBuffer is overwritten by the next
                // receive; a 12-byte datagram yields a 12-byte array.
                byte[] data = new byte[receivedBytes];
                Buffer.BlockCopy(recvBuffer, 0, data, 0, data.Length);

                firePacketReceived((IPEndPoint)rep, data);

                logger.Debug("BeginReceiveFrom");
                // Any exception before this point skips the re-post and ends receiving. Handler
                // exceptions are the exception, since firePacketReceived catches them.
                beginReceiveFrom();
            }
            catch (ObjectDisposedException)
            {
                logger.Debug("socket was disposed while receiving. stopping.");
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        #endregion
        #region events

        public delegate void PacketReceivedHandler(UdpClient sender, System.Net.IPEndPoint remoteEP, byte[] data);
        public event PacketReceivedHandler PacketReceived
        {
            add { lock(lockObj) packetReceived += value; }
            remove { lock(lockObj) packetReceived -= value; }
        }

        private PacketReceivedHandler packetReceived;

        private void firePacketReceived(System.Net.IPEndPoint remoteEP, byte[] data)
        {
            PacketReceivedHandler cloned;
            // Handlers are invoked on a snapshot outside the lock, so they may subscribe or
            // unsubscribe without blocking, and such changes do not affect the current dispatch.
            lock (lockObj)
                cloned = packetReceived;

            // Catching here keeps a failing handler from stopping the receive loop.
            try
            {
                if (cloned != null)
                    cloned(this, remoteEP, data);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        #endregion

        #region IDisposable Members

        private bool disposed = false;

        ~UdpClient()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path closes the socket; the finalizer path leaves it untouched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (s != null)
                        s.Close();
                }
            }

            disposed = true;
        }

        #endregion
    }
}
