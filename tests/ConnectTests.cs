using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using NUnit.Framework;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Database;
using static Tests.TestProgram;

namespace Tests
{
    /// <summary>
    /// The connect of a plant (012, frmMain), the program run as TestProgram runs it: its net
    /// reports itself active once, as a net kept since the datalogger went offline did when it was
    /// handed out again while its release was on its way to the server, but never turns active,
    /// nor does the node the connect takes from it (no datalogger listens on the plant's port). The
    /// connect ends at its timeout (5 s here instead of 60 s): "Connecting..." closes.
    /// </summary>
    [TestFixture]
    public class ConnectTests
    {
        private Process standIn, lnServer;
        private DBPVSystem plant;

        [TearDown]
        public void StopAll()
        {
            if (plant != null)
                TestPlant.Delete(plant);
            TestProgram.Stop(lnServer);
            TestProgram.Stop(standIn);
        }

        [Test]
        public void AConnectWhoseNetNeverTurnsActiveEndsAtTheTimeout()
        {
            // the LocalNet server; the stand-in beside it is not on the plant's port
            StartDevices("", out standIn, out lnServer);
            plant = TestPlant.Create("252.66051", "Connect " + DateTime.Now.Ticks);
            plant.Multiplicator = 1;
            TestPlant.AddConnection(plant, "TCP", "lntcp://127.0.0.1:" + FreePort());
            TestPlant.Save(plant);

            string outcome = Run((ConnectProbe probe, string exe) => probe.Run(exe, plant.Name));

            Assert.That(outcome, Is.EqualTo("ended"));
        }

        /// <summary>
        /// Lives in the program's domain: once the main window shows, shortens the connect timeout,
        /// connects the plant, tells the program that its net is active as soon as it has one, and
        /// lets the window's messages run until the connect ends, 20 s at the most.
        /// </summary>
        public class ConnectProbe : ProgramProbe
        {
            private string plantName, outcome = "no net";

            public string Run(string exePath, string plantName)
            {
                this.plantName = plantName;
                Start(exePath);
                return outcome;
            }

            protected override void Shown(object main)
            {
                Set(Get(main, "timerTimeoutConnect"), "Interval", 5000);
                foreach (object item in (IEnumerable)Get(Get(main, "toolStripDropDownBtnSystem"), "DropDownItems"))
                    if (plantName.Equals(Get(item, "Text")))
                        Call(item, "PerformClick");
                MethodInfo doEvents = Type.GetType(string.Format(Forms, "Application"), true).GetMethod("DoEvents");
                Stopwatch clock = Stopwatch.StartNew();
                while (outcome != "ended" && clock.Elapsed.TotalSeconds < 20)
                {
                    doEvents.Invoke(null, null);
                    Thread.Sleep(100);
                    object net = Get(main, "net");
                    if (outcome == "no net" && net != null)
                    {
                        Call(main, "myNet_onStatusChanged", net, new StatusChangedArgs(true));
                        outcome = "still connecting";
                        clock.Restart();
                    }
                    else if (outcome == "still connecting" && Get(main, "ConnectingToNet") == null)
                        outcome = "ended";
                }
            }
        }
    }
}
