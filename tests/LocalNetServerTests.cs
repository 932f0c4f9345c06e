using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NUnit.Framework;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;

namespace Torvavel.Solar.DatCom.Tests
{
    /// <summary>
    /// The LocalNet server process (LocalNetServer.exe) and the project's own remoting to it: the
    /// client reaches the "LnServer" through LnClientServices, opens a net and disposes it, and
    /// an exception thrown in the server arrives at the client. If a LocalNet server already
    /// listens on its port, the one started here exits and the tests use that one.
    /// </summary>
    [TestFixture]
    public class LocalNetServerTests
    {
        private Process serverProcess;
        private LnClientServices clientServices;
        private ILnServer server;

        [OneTimeSetUp]
        public void StartServerAndConnect()
        {
            string dir = TestContext.CurrentContext.TestDirectory;
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "LocalNetServer.exe") + "\"");
            psi.UseShellExecute = false;
            psi.WorkingDirectory = dir;
            serverProcess = Process.Start(psi);

            ManualResetEvent connected = new ManualResetEvent(false);
            clientServices = new LnClientServices(delegate(ILnServer s)
            {
                if (s != null)
                {
                    server = s;
                    connected.Set();
                }
            });
            Assert.IsTrue(connected.WaitOne(30000), "LnClientServices got no LnServer");
        }

        [OneTimeTearDown]
        public void StopServer()
        {
            if (clientServices != null)
                clientServices.Dispose();
            if (serverProcess != null)
            {
                if (!serverProcess.HasExited)
                    serverProcess.Kill();
                serverProcess.WaitForExit(10000);
                serverProcess.Dispose();
            }
        }

        [Test]
        public void GetNetOpensLoopNetAndDisposeClosesIt()
        {
            const string url = "lnloop://localhost/LocalNetServerTests";
            ILnNet net = server.GetNet(url);
            Assert.AreEqual(url, net.NetUrl);
            CollectionAssert.Contains(server.NetUrls, url);

            ManualResetEvent statusChanged = new ManualResetEvent(false);
            net.StatusChanged += delegate { statusChanged.Set(); };
            // On a loop net the bus init of a dummy bus master makes the net's node active.
            net.StartDummyBusMaster(100, 100);
            Assert.IsTrue(statusChanged.WaitOne(20000), "no StatusChanged from the net");

            // Releasing the client's only proxy disposes the net in the server.
            net.Dispose();
            DateTime end = DateTime.Now.AddSeconds(10);
            while (Array.IndexOf(server.NetUrls, url) >= 0 && DateTime.Now < end)
                Thread.Sleep(100);
            CollectionAssert.DoesNotContain(server.NetUrls, url);
        }

        [Test]
        public void ExceptionInServerArrivesAtClient()
        {
            RemotingException1 e = Assert.Throws<RemotingException1>(delegate { server.GetNet("no net url"); });
            StringAssert.Contains("UriFormatException", e.Message);
        }
    }
}
