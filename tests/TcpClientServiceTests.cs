using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using NUnit.Framework;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.LocalNetv3TCP.Client.Interfaces;
using Torvavel.Solar.DatCom.LocalNetv3TCP.Common.EvtArgs;
using Torvavel.Solar.DatCom.SolarAccess;

namespace Tests
{
    /// <summary>
    /// A datalogger reached by its IP address: the LocalNet server's TcpClientService (out/Torvavel/
    /// LocalNetV3, LocalNetv3TCP in its plugins/) connects to the device stand-in's own port, verifies
    /// the socket and opens the net over it, as frmMain does; and the inverter compare of a new
    /// datalogger reads the stand-in's comparedata.xml from its web server on the plant's address.
    /// </summary>
    [TestFixture]
    public class TcpClientServiceTests
    {
        /// <summary>
        /// Filled by Start and emptied after every test by StopProcesses.
        /// </summary>
        private readonly List<Process> processes = new List<Process>();
        private string root;

        [OneTimeSetUp]
        public void FindRoot()
        {
            root = TestContext.CurrentContext.TestDirectory;
            // Stops at the file-system root, where GetDirectoryName returns null; the assertion
            // then reports the missing solution file.
            while (root != null && !File.Exists(Path.Combine(root, "SolarAccess.sln")))
                root = Path.GetDirectoryName(root);
            Assert.IsNotNull(root, "no SolarAccess.sln above the test folder");
        }

        [TearDown]
        public void StopProcesses()
        {
            foreach (Process p in processes)
            {
                // A process that has already exited is only waited for and disposed.
                if (!p.HasExited)
                    p.Kill();
                p.WaitForExit(10000);
                p.Dispose();
            }
            processes.Clear();
        }

        [Test]
        public void ConnectByIpOpensTheNetWithTheStandInsNodes()
        {
            // Three free ports are used: the lntcp port as the first argument without a flag, the
            // --ip-port, and the --http-port.
            int lnPort = TestProgram.FreePort(), ipPort = TestProgram.FreePort();
            StartStandIn(lnPort + " --ip-port " + ipPort + " --http-port " + TestProgram.FreePort());
            string serverDir = Path.Combine(root, "out", "Torvavel", "LocalNetV3");
            // The server runs with its own folder as working directory.
            Start(Path.Combine(serverDir, "LocalNetServer.exe"), "", serverDir);

            ILnServer server = null;
            ManualResetEvent connected = new ManualResetEvent(false);
            // The callback sets the event only for a non-null server, so a null report keeps the
            // test waiting until the 30 s limit.
            using (LnClientServices client = new LnClientServices(delegate(ILnServer s)
            {
                if (s != null)
                {
                    server = s;
                    connected.Set();
                }
            }))
            {
                Assert.IsTrue(connected.WaitOne(30000), "no LocalNet server");
                WaitForPort(lnPort);
                WaitForPort(ipPort);
                ISecuredTcpClientService service = (ISecuredTcpClientService)client.GetWellKnownObject("TcpClientService");

                // The lntcp port plays the bus at once and does not answer the verification.
                Assert.IsFalse(ConnectAndVerify(service, lnPort).Successful);

                // A second client from the same service. Only this verified client is used to open
                // the net.
                ISecuredTcpClient tcpClient = service.CreateNewClient();
                Assert.IsTrue(ConnectAndVerify(tcpClient, ipPort).Successful);
                IDictionary netOpts = new ListDictionary();
                netOpts["BusConfigRefreshInterval"] = 1000;
                ILnNet net = tcpClient.CreateSecuredNet(server, netOpts);
                try
                {
                    List<byte> nodeTypes = new List<byte>();
                    Stopwatch sw = Stopwatch.StartNew();
                    // Polls every 200 ms for up to 30 s until node type 97 appears. The list is
                    // rebuilt on each pass, so it holds one snapshot of Nodes.
                    while (!nodeTypes.Contains(97) && sw.ElapsedMilliseconds < 30000)
                    {
                        Thread.Sleep(200);
                        nodeTypes.Clear();
                        if (net.Nodes != null)
                            foreach (LnNodeInfo n in net.Nodes)
                                nodeTypes.Add(n.NodeType);
                    }
                    Assert.IsTrue(net.IsActive);
                    // Only these types must be present; further nodes are allowed.
                    CollectionAssert.IsSubsetOf(new byte[] { 1, 3, 32, 51, 96, 97 }, nodeTypes);
                }
                finally
                {
                    // The net is disposed even when an assertion fails; the client is disposed by
                    // the using block.
                    net.Dispose();
                }
            }
        }

        /// <summary>
        /// frmInverterCompare of a new datalogger (id not 252.x): the values come from
        /// /cgi-bin/coutFile.cgi?fileName=/tmp/comparedata.xml on frmMain's IP address, with the user
        /// password, one per inverter of the stand-in with its Devices.xml entry.
        /// </summary>
        [Test]
        public void InverterCompareReadsTheStandInsCompareData()
        {
            const string password = "sun";
            // No --http-port is given here, because the form reads from port 80, as the wait below
            // expects.
            StartStandIn(TestProgram.FreePort() + " --ip-port " + TestProgram.FreePort() + " --password " + password);
            // Saved so that PvSystem refers to a stored plant, and deleted again in finally.
            DBPVSystem plant = TestPlant.Create("5.66051", "Inverter compare " + DateTime.Now.Ticks);
            TestPlant.Save(plant);
            try
            {
                // The program's assembly is reached through a public type it contains.
                Assembly solarAccess = typeof(InverterCompareStruct).Assembly;
                Type mainType = solarAccess.GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmMain", true);
                // The main window is created only to set its IPAddress property to the loopback
                // address.
                object main = Activator.CreateInstance(mainType);
                // The plant's address: this machine, where the stand-in serves.
                mainType.GetProperty("IPAddress").SetValue(main, IPAddress.Loopback, null);

                Type formType = solarAccess.GetType("Torvavel.Solar.DatCom.SolarAccess.Forms.frmInverterCompare", true);
                object form = Activator.CreateInstance(formType);
                formType.GetProperty("PvSystem").SetValue(form, plant, null);
                formType.GetProperty("AllInverters").SetValue(form, new ArrayList(), null);
                formType.GetProperty("Userpassword").SetValue(form, password, null);
                // The private field newDalo and the private method below are both reached with
                // NonPublic | Instance.
                BindingFlags members = BindingFlags.NonPublic | BindingFlags.Instance;
                formType.GetField("newDalo", members).SetValue(form, true);
                // The stand-in's web server is on port 80 of the plant's address.
                WaitForPort(80);

                // Invoked on the test thread without showing the form. An exception inside it
                // surfaces as a TargetInvocationException.
                List<InverterCompareStruct> values = (List<InverterCompareStruct>)formType.GetMethod("GetValuesToCompare", members).Invoke(form, null);

                Assert.AreEqual(2, values.Count);
                // The values must come in the order 96, then 97.
                Assert.AreEqual(96, values[0].NodeType);
                Assert.AreEqual(97, values[1].NodeType);
                Assert.AreEqual("W", values[0].Unit.Name);
                // The second value's KWPeak must equal the PowerOutput of its Devices.xml entry.
                Assert.AreEqual(values[1].XMLDevice.PowerOutput, values[1].KWPeak);
                // Only a non-negative AC power is required, not a particular value.
                Assert.GreaterOrEqual(values[0].AcutalPac, 0);
            }
            finally
            {
                TestPlant.Delete(plant);
            }
        }

        private static ConnectionVerificationFinishedEventArgs ConnectAndVerify(ISecuredTcpClientService service, int port)
        {
            // Takes a new client from the service for a single connect attempt.
            return ConnectAndVerify(service.CreateNewClient(), port);
        }

        private static ConnectionVerificationFinishedEventArgs ConnectAndVerify(ISecuredTcpClient tcpClient, int port)
        {
            ConnectionVerificationFinishedEventArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The handler fills result before it sets done, so the value is in place once WaitOne
            // returns.
            tcpClient.SecureSocketConnected += delegate(object sender, EventArgs e)
            {
                result = (ConnectionVerificationFinishedEventArgs)e;
                done.Set();
            };
            tcpClient.ConnectTo(IPAddress.Loopback.ToString(), port);
            // Twenty seconds without the event fail the test instead of returning null.
            Assert.IsTrue(done.WaitOne(20000), "no SecureSocketConnected");
            return result;
        }

        private static void WaitForPort(int port)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Tries a TCP connect every 200 ms for up to 20 s. The using block closes each
            // successful connection at once.
            while (sw.ElapsedMilliseconds < 20000)
            {
                try
                {
                    using (TcpClient c = new TcpClient())
                    {
                        c.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            Assert.Fail("the stand-in does not listen on " + port);
        }

        private void StartStandIn(string args)
        {
            Start(Path.Combine(root, "out", "DeviceStandIn.exe"), args, root);
        }

        private void Start(string exe, string args, string workingDirectory)
        {
            // Each executable runs through mono, with its path in quotes so that spaces in it
            // survive.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
            psi.UseShellExecute = false;
            psi.WorkingDirectory = workingDirectory;
            processes.Add(Process.Start(psi));
        }
    }
}
