using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Tests
{
    /// <summary>
    /// The rules of the LocalNet bus (002) that every device job rests on: the wire frame, the bus
    /// init that gives the server's nodes their node types, and a transfer's timeout and retry;
    /// beside them the job queue that runs the modem line's events (Tapi).
    /// </summary>
    [TestFixture]
    public class LocalNetTests
    {
        [Test]
        public void FrameWithMarkerBytesRoundTripsAndBadCrcIsCaught()
        {
            // Sender '1', receiver '2' and data holding BS, BE and AESC must be escaped on the wire.
            LnMessage msg = new LnMessage((byte)'1', (byte)'2', 0x1B, 0x31, 0x32, 0x1B, 0x00, 0xFF);
            LnMessageEncoder encoder = new LnMessageEncoder();
            encoder.Add(msg);
            byte[] frame = encoder.GetBytes();

            Assert.AreEqual(LnMessage.BS, frame[0]);
            Assert.AreEqual(LnMessage.BE, frame[frame.Length - 1]);
            for (int i = 1; i < frame.Length - 1; i++)
                Assert.AreNotEqual(LnMessage.BS, frame[i], "unescaped BS inside the frame");

            LnMessageDecoder decoder = new LnMessageDecoder();
            decoder.AddRange(frame);
            Assert.AreEqual(1, decoder.Count);
            LnDecoderEvent e = decoder.Dequeue();
            Assert.AreEqual(LnDecoderEvent.Events.NewMessage, e.Event);
            Assert.AreEqual(msg.Sender, e.Message.Sender);
            Assert.AreEqual(msg.Receiver, e.Message.Receiver);
            Assert.AreEqual(msg.MsgId, e.Message.MsgId);
            CollectionAssert.AreEqual(msg.Data.ToArray(), e.Message.Data.ToArray());

            // One flipped payload byte (0x00 -> 0x01) no longer matches the CRC8.
            int zero = Array.IndexOf(frame, (byte)0x00);
            frame[zero] = 0x01;
            decoder.AddRange(frame);
            Assert.AreEqual(LnDecoderEvent.Events.CrcError, decoder.Dequeue().Event);
        }

        [Test]
        public void RetrierStopsAtFirstOkAndGivesUpAfterTries()
        {
            int calls = 0;
            ReturnValue<int> rv = Retrier.Retry<int>(delegate
            {
                calls++;
                return new ReturnValue<int>(calls < 3 ? ReturnCode.Timeout : ReturnCode.Ok, calls);
            }, 5);
            Assert.AreEqual(ReturnCode.Ok, rv.ReturnCode);
            Assert.AreEqual(3, calls);

            calls = 0;
            rv = Retrier.Retry<int>(delegate { calls++; return new ReturnValue<int>(ReturnCode.Timeout, 0); }, 3);
            Assert.AreEqual(ReturnCode.TIMEOUT, rv.ReturnCode);
            Assert.AreEqual(3, calls);
        }

        [Test]
        public void TapiJobQueueRunsTheNextJobAfterOneThrows()
        {
            using (Torvavel.Tapi.Threading.JobQueue jobs = new Torvavel.Tapi.Threading.JobQueue("Test jobs"))
            {
                bool ran = false;
                jobs.Enqueue(delegate { throw new InvalidOperationException("line event failed"); });
                jobs.EnqueueAndWait(delegate { ran = true; });
                Assert.IsTrue(ran);
            }
        }

        /// <summary>
        /// An lnloop net: before any bus init a node is inactive, sends nothing and its transfer
        /// waits out every try; with the dummy bus master the bus init goes round the ring, each
        /// node claims the first free node type and forwards it, and the bus master's answer
        /// makes the nodes active.
        /// </summary>
        [Test]
        public void TransferTimesOutPerTryAndBusInitGivesEachNodeAFreeNodeType()
        {
            LnServer server = new LnServer();
            ILnNet net = server.GetNet("lnloop://businit");
            try
            {
                ILnNode lm1 = net.CreateNode(typeof(ILicenceManager));
                ILnNode lm2 = net.CreateNode(typeof(ILicenceManager));

                SimpleTransfer transfer = new SimpleTransfer((LnNode)lm1);
                Stopwatch sw = Stopwatch.StartNew();
                LnMessage answer = transfer.Start(new LnMessage(lm1.NodeInfo.NodeType, 1, 0xFE, 0), TimeSpan.FromMilliseconds(150), 2, -1);
                Assert.IsNull(answer);
                Assert.AreEqual(ReturnCode.Timeout, transfer.ReturnCode);
                Assert.GreaterOrEqual(sw.ElapsedMilliseconds, 3 * 150 - 20);

                net.StartDummyBusMaster(100, 100);
                sw = Stopwatch.StartNew();
                while (!(net.IsActive && lm1.IsActive && lm2.IsActive) && sw.ElapsedMilliseconds < 10000)
                    Thread.Sleep(50);

                Assert.IsTrue(net.IsActive && lm1.IsActive && lm2.IsActive, "nodes not active");
                Assert.AreEqual(WindowsPcNode.NodeTypes[0], net.CommonNode.NodeInfo.NodeType);
                // Both licence managers take from 16..20; the second finds 16 taken.
                Assert.AreEqual(16, lm1.NodeInfo.NodeType);
                Assert.AreEqual(17, lm2.NodeInfo.NodeType);
            }
            finally
            {
                net.Dispose();
                server.Dispose();
            }
        }

        /// <summary>
        /// An lntcp net (the way the device jobs run here): the router connects to the peer, a
        /// bus init frame from the peer goes through the server's node and comes back with the
        /// node's (node type, device type) pair appended.
        /// </summary>
        [Test]
        public void LntcpNetPassesBusInitFromPeerBackWithItsNodeAppended()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            LnServer server = new LnServer();
            ILnNet net = server.GetNet("lntcp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    NetworkStream stream = peer.GetStream();
                    stream.ReadTimeout = 5000;
                    LnMessageEncoder encoder = new LnMessageEncoder();
                    encoder.Add(new LnMessage(1, 0, 0, 0, 1, 20));
                    byte[] frame = encoder.GetBytes();
                    stream.Write(frame, 0, frame.Length);

                    LnMessageDecoder decoder = new LnMessageDecoder();
                    byte[] buffer = new byte[64];
                    while (decoder.Count == 0)
                    {
                        int n = stream.Read(buffer, 0, buffer.Length);
                        Assert.Greater(n, 0, "peer connection closed");
                        decoder.AddRange(buffer, 0, n);
                    }
                    LnDecoderEvent e = decoder.Dequeue();

                    Assert.AreEqual(LnDecoderEvent.Events.NewMessage, e.Event);
                    CollectionAssert.AreEqual(new byte[] { 0, 1, 20, WindowsPcNode.NodeTypes[0], WindowsPcNode.DeviceType }, e.Message.Data.ToArray());
                    Assert.AreEqual(ConnectState.Connected, net.GetCurrentConnectState().State);
                }
            }
            finally
            {
                net.Dispose();
                server.Dispose();
                listener.Stop();
            }
        }
    }
}
