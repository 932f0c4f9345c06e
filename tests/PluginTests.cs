using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using NUnit.Framework;
using Tests;
using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.SolarAccess;
using Torvavel.Solar.DatCom.SolarAccess.Forms;

namespace Torvavel.Solar.DatCom.Tests
{
    /// <summary>
    /// The device plugin (011) on an lntcp net to the device stand-in (stubs/devices), created the
    /// way the LocalNet server creates plugin nodes (LnNet.CreateNode over the NetNode types it
    /// found in plugins/): one job per device kind, the data download, a device that does not
    /// answer and the inverter compare of an old datalogger (the lntcp port's by default).
    /// </summary>
    [TestFixture]
    public class PluginTests
    {
        private const byte StringControl = 3;
        private const byte PublicDisplay = 32;
        private const byte SensorCard = 51;
        private const byte Inverter = 96;
        private const string Password = "solar";

        private readonly ArrayList standIns = new ArrayList();
        private readonly ArrayList nets = new ArrayList();
        private LnServer server;
        private ILnNet net;
        private ISolarAccessPlugin plugin;

        [OneTimeSetUp]
        public void OpenNetOnStandIn()
        {
            server = new LnServer();
            // LnServer.ParseAssembly adds every NetNode type found in plugins/.
            if (!server.nodeTypes.Contains(typeof(SolarAccessPlugin)))
                server.nodeTypes.Add(typeof(SolarAccessPlugin));
            plugin = OpenPlugin("--password " + Password + " --dalo-id 5.66051", out net);
        }

        [OneTimeTearDown]
        public void CloseNet()
        {
            try
            {
                foreach (ILnNet n in nets)
                    n.Dispose();
                if (server != null)
                    server.Dispose();
            }
            finally
            {
                foreach (Process p in standIns)
                {
                    if (!p.HasExited)
                        p.Kill();
                    p.WaitForExit(10000);
                    p.Dispose();
                }
            }
        }

        [Test]
        public void InverterSetThenGetAndNowData()
        {
            ArrayList receivers = new ArrayList();
            receivers.Add(new LnNodeInfo(Inverter, 0));
            Assert.IsTrue(plugin.SetIgAcVoltCfg(receivers, 190, 260));
            CollectionAssert.AreEqual(new int[] { 190, 260 }, plugin.GetIgAcVoltCfg(Inverter));
            // The stand-in's ENS time stamp: hour 10, day 15, month 6, year byte 9
            Assert.AreEqual(new DateTime(2009, 6, 15, 10, 0, 0), plugin.GetIgEnsTimestamp(Inverter));

            // The values frmNowInv asks of a central inverter, by bit: 0 to 8 and 31 to 43 (bit 31
            // opens the mask bytes 4 and 5); the inverter answers them in bit order.
            IgCurrentData now = new IgCurrentData();
            ArrayList bits = new ArrayList();
            for (int bit = 0; bit <= 43; bit++)
            {
                if (bit <= 8 || bit >= 31)
                    bits.Add((BitField.Flag)(1L << bit));
            }
            now.AddRange(bits.ToArray());
            now.StartLnMessage(plugin, Inverter);
            Assert.AreEqual("W", now.PAC.Unit.Name);
            Assert.AreEqual("Hz", now.FAC.Unit.Name);
            Assert.IsNotNull(now.IGSTATUS);
            Assert.AreEqual(3, now.ISOLATION.Length);
            Assert.AreEqual("Ohm", now.IMPEDANCE.Unit.Name);
            Assert.AreEqual("A", now.IAC_L3.Unit.Name);
            Assert.AreEqual("V", now.UAC_L1.Unit.Name);
            Assert.AreEqual("°C", now.T_AMBIENT.Unit.Name);
            Assert.AreEqual("1/min", now.ROTATION_SPEED_FAN_FL.Unit.Name);
        }

        [Test]
        public void PublicDisplaySetThenGet()
        {
            Assert.IsTrue(plugin.PdCurrencySetconfig(PublicDisplay, "CHF"));
            Assert.AreEqual("CHF", plugin.PdCurrencyGetconfig(PublicDisplay));
        }

        [Test]
        public void SensorCardSetThenGet()
        {
            SensorcardChannel channel = plugin.ScGetSensor(SensorCard, 2);
            channel.CalibratingFactor = 12.5f;
            channel.MeteringRange = 3;
            Assert.IsTrue(plugin.ScSetSensor(SensorCard, channel));

            SensorcardChannel read = plugin.ScGetSensor(SensorCard, 2);
            Assert.AreEqual(12.5f, read.CalibratingFactor);
            Assert.AreEqual(3, read.MeteringRange);
            Assert.AreEqual(channel.Unit.unitID, read.Unit.unitID);
        }

        [Test]
        public void StringControlSetThenGet()
        {
            ArrayList elements = plugin.StrctrlBusinit(StringControl);
            Assert.IsNotEmpty(elements);
            byte subNT = (byte)((StrctrlSubNT)elements[0]).SubNT;

            Assert.IsTrue(plugin.StrctrlLinesSetconfig(subNT, new byte[] { 1, 2, 3, 2, 1 }));
            CollectionAssert.AreEqual(new int[] { 1, 2, 3, 2, 1 }, plugin.StrctrlLinesGetconfig(subNT));
        }

        [Test]
        public void DataloggerSetThenGet()
        {
            DateTime time = new DateTime(2024, 3, 5, 14, 30, 9);
            try
            {
                plugin.DaloSetRtcTime(time);
                ReturnValue<DateTime> read = plugin.DaLoGetRtcTime();
                Assert.AreEqual(ReturnCode.Ok, read.ReturnCode);
                // The datalogger's clock runs on from the time set.
                Assert.That(read.Value, Is.EqualTo(time).Within(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // The download serves the days up to the datalogger's clock.
                plugin.DaloSetRtcTime(DateTime.Now);
            }
        }

        /// <summary>
        /// A datalogger whose id starts with 252 sends in the old big data protocol.
        /// </summary>
        [TestCase(false)]
        [TestCase(true)]
        public void DownloadReportsProgressAndFinishesWithTheData(bool oldDatalogger)
        {
            ILnNet oldNet;
            ISolarAccessPlugin node = oldDatalogger ? OpenPlugin("--dalo-id 252.77", out oldNet) : plugin;
            int progress = 0;
            DownloadFinishedEventArgs finished = null;
            ManualResetEvent done = new ManualResetEvent(false);
            RemotingEventHandler onProgress = delegate { Interlocked.Increment(ref progress); };
            RemotingEventHandler onFinished = delegate(object sender, EventArgs e)
            {
                finished = (DownloadFinishedEventArgs)e;
                done.Set();
            };
            node.DownloadProgress += onProgress;
            node.DownloadFinished += onFinished;
            try
            {
                node.StartDataDownload(DateTime.Today.AddDays(-1), node.DaLoGetId());
                Assert.IsTrue(done.WaitOne(120000), "no DownloadFinished");
            }
            finally
            {
                node.DownloadProgress -= onProgress;
                node.DownloadFinished -= onFinished;
            }
            Assert.IsTrue(finished.Success);
            Assert.Greater(progress, 0);
            Assert.Greater(finished.DataSize, 0UL);
            Assert.AreEqual(finished.DataSize, (ulong)finished.Data.Length);
        }

        /// <summary>
        /// frmInverterCompare of an old datalogger (its id 252.x): each inverter's present power is
        /// asked over the bus and compared with its Devices.xml entry.
        /// </summary>
        [Test]
        public void InverterCompareOfTheOldDataloggerReadsTheBus()
        {
            ILnNet oldNet;
            ISolarAccessPlugin old = OpenPlugin("", out oldNet);
            DBPVSystem plant = TestPlant.Create(old.DaLoGetId(), "Inverter compare " + DateTime.Now.Ticks);
            TestPlant.Save(plant);
            try
            {
                frmInverterCompare form = new frmInverterCompare();
                form.PvSystem = plant;
                form.Node = old;
                form.AllInverters = new ArrayList();
                foreach (LnNodeInfo info in oldNet.Nodes)
                    if (info.NodeType >= Inverter && info.NodeType <= 0xC3)
                        form.AllInverters.Add(info);
                MethodInfo compare = typeof(frmInverterCompare).GetMethod("GetValuesToCompare", BindingFlags.NonPublic | BindingFlags.Instance);
                List<InverterCompareStruct> values = (List<InverterCompareStruct>)compare.Invoke(form, null);

                Assert.AreEqual(2, values.Count);
                Assert.AreEqual(96, values[0].NodeType);
                Assert.AreEqual(97, values[1].NodeType);
                Assert.AreEqual("W", values[1].Unit.Name);
                Assert.AreEqual(values[1].XMLDevice.PowerOutput, values[1].KWPeak);
            }
            finally
            {
                TestPlant.Delete(plant);
            }
        }

        /// <summary>
        /// Cancelling ends the download at once; it finishes without success. The old datalogger's
        /// download thread reports its end as well, once its receiver is gone.
        /// </summary>
        [TestCase(false)]
        [TestCase(true)]
        public void CancelledDownloadFinishesWithoutData(bool oldDatalogger)
        {
            ILnNet oldNet;
            ISolarAccessPlugin node = oldDatalogger ? OpenPlugin("--dalo-id 252.78", out oldNet) : plugin;
            ArrayList finished = ArrayList.Synchronized(new ArrayList());
            RemotingEventHandler onFinished = delegate(object sender, EventArgs e) { finished.Add(e); };
            node.DownloadFinished += onFinished;
            try
            {
                node.StartDataDownload(default(DateTime), node.DaLoGetId());
                Stopwatch sw = Stopwatch.StartNew();
                while (!node.IsDataDownloadRunning() && !node.IsDataDownloadOldDaloRunning() && sw.ElapsedMilliseconds < 10000)
                    Thread.Sleep(10);
                Assert.IsTrue(node.IsDataDownloadRunning() || node.IsDataDownloadOldDaloRunning());
                node.CancelDataDownload();
                Assert.IsFalse(node.IsDataDownloadRunning() || node.IsDataDownloadOldDaloRunning());
                sw.Restart();
                while (oldDatalogger && finished.Count < 2 && sw.ElapsedMilliseconds < 10000)
                    Thread.Sleep(10);
                Thread.Sleep(1000);
            }
            finally
            {
                node.DownloadFinished -= onFinished;
            }
            Assert.IsNotEmpty(finished);
            if (oldDatalogger)
                Assert.AreEqual(2, finished.Count);
            foreach (DownloadFinishedEventArgs e in finished)
                Assert.IsFalse(e.Success);
        }

        /// <summary>
        /// The datalogger asks a plugin node that has not logged in for the password; a reset logs
        /// every node out, and the check service, started again, hears the next request.
        /// </summary>
        [Test]
        public void PasswordRequestRaisesEventUntilLoggedIn()
        {
            AutoResetEvent asked = new AutoResetEvent(false);
            RemotingEventHandler onAsked = delegate { asked.Set(); };
            plugin.IsPasswordRequired += onAsked;
            try
            {
                plugin.StartPwCheckService();
                Assert.IsTrue(asked.WaitOne(20000), "no IsPasswordRequired");
                plugin.StopPwCheckService();
                Assert.AreEqual(0x15, plugin.DaLoPassword("wrong"));
                Assert.AreEqual(0x06, plugin.DaLoPassword(Password));

                plugin.StartPwCheckService();
                plugin.DaLoReset();
                Assert.IsTrue(asked.WaitOne(20000), "no IsPasswordRequired after the reset");
            }
            finally
            {
                plugin.StopPwCheckService();
                plugin.IsPasswordRequired -= onAsked;
            }
        }

        /// <summary>
        /// No device has node type 41 (a public display): the requests go unanswered and the
        /// decoders report it by their return code.
        /// </summary>
        [Test]
        public void DeviceThatDoesNotAnswerGivesTimeoutCode()
        {
            Assert.IsFalse(HasNode(41));
            Assert.AreEqual(ReturnCode.Timeout, plugin.GetDeviceVersion(41).ReturnCode);

            ReturnValue<byte> type = plugin.PdDisplaytypGetconfig(41);
            Assert.AreEqual(ReturnCode.Error, type.ReturnCode);
        }

        /// <summary>
        /// A stand-in of its own and an lntcp net on it, with the plugin node on the net.
        /// </summary>
        private ISolarAccessPlugin OpenPlugin(string standInArgs, out ILnNet net)
        {
            int port = TestProgram.FreePort();
            standIns.Add(StartStandIn(port + " " + standInArgs));
            net = server.GetNet("lntcp://127.0.0.1:" + port);
            nets.Add(net);
            ISolarAccessPlugin node = (ISolarAccessPlugin)net.GetNode(typeof(ISolarAccessPlugin));

            // The stand-in's bus master gives the plugin its node type in the next bus init.
            Stopwatch sw = Stopwatch.StartNew();
            while (!(node.IsActive && HasNode(net, Inverter)) && sw.ElapsedMilliseconds < 30000)
                Thread.Sleep(100);
            Assert.IsTrue(node.IsActive, "the plugin node got no node type from the stand-in's bus init");
            return node;
        }

        private bool HasNode(byte nodeType)
        {
            return HasNode(net, nodeType);
        }

        private static bool HasNode(ILnNet net, byte nodeType)
        {
            // Null until the first bus init.
            foreach (LnNodeInfo info in net.Nodes ?? new LnNodeInfo[0])
            {
                if (info.NodeType == nodeType)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The stand-in is built to out/ beside the program.
        /// </summary>
        private static Process StartStandIn(string args)
        {
            DirectoryInfo dir = new DirectoryInfo(TestContext.CurrentContext.TestDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "out/DeviceStandIn.exe")))
                dir = dir.Parent;
            Assert.IsNotNull(dir, "out/DeviceStandIn.exe not built");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir.FullName, "out/DeviceStandIn.exe") + "\" " + args);
            psi.UseShellExecute = false;
            // The net's TcpRouter connects again until the stand-in listens.
            return Process.Start(psi);
        }
    }
}
