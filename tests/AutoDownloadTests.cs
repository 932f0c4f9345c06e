using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
using static Tests.TestProgram;

namespace Tests
{
    /// <summary>
    /// System monitoring's automatic download (012, frmMain's timerAutoDownload), the program run as
    /// TestProgram runs it: two plants on one datalogger of the device stand-in (a new one, whose id
    /// does not start with 252: on lntcp the connect logs in with the plant's master password) are
    /// due. The first holds no master password: its tries end disconnected and count as failed
    /// trials, and the second plant, which holds the password, is downloaded. The scan timer ticks
    /// every second instead of every minute.
    /// </summary>
    [TestFixture]
    public class AutoDownloadTests
    {
        private const string Password = "solar";
        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        private Process standIn, lnServer, mailSink;
        private DBPVSystem locked, open;

        [TearDown]
        public void StopAll()
        {
            foreach (DBPVSystem plant in new[] { locked, open })
                if (plant != null)
                {
                    TestPlant.Delete(factory.GetPVSystemDao().GetById(plant.ID, false));
                    // the plant's folder, where the program saved the log and the energy report
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + plant.Name;
                    if (Directory.Exists(folder)) Directory.Delete(folder, true);
                }
            locked = open = null;
            TestProgram.Stop(lnServer);
            TestProgram.Stop(standIn);
            TestProgram.Stop(mailSink);
            mailSink = null;
        }

        [Test]
        public void AFailedLoginEndsItsTryAndTheNextDueDownloadRuns()
        {
            int port = StartDevices("--dalo-id 5.66051 --days 1 --password " + Password, out standIn, out lnServer);
            // the plant drop-down, which the timer scans, is sorted by name
            string name = "Auto download " + DateTime.Now.Ticks;
            locked = DuePlant(name + " A", null, port);
            open = DuePlant(name + " B", Password, port);

            int trials = Run((AutoDownloadProbe probe, string exe) => probe.Run(exe, locked.ID, open.ID));

            Assert.That(trials, Is.EqualTo(2), "the failed trials of the first plant when the second one's download ended (-1: it did not)");
            Assert.That(factory.GetPVSystemDao().GetLastDownload(open.ID), Is.Not.Null);
        }

        /// <summary>
        /// A new plant with a daily energy report: its first automatic download imports the devices,
        /// their channels and yesterday's values, and sends the report with them.
        /// </summary>
        [Test]
        public void TheFirstAutomaticDownloadOfANewPlantSendsItsEnergyReport()
        {
            int port = StartDevices("--dalo-id 5.66051 --days 2 --password " + Password, out standIn, out lnServer);
            string mails = Path.Combine(Path.GetTempPath(), "autodownload." + Process.GetCurrentProcess().Id);
            int mailPort = FreePort();
            mailSink = StartMailSink(mailPort, mails);
            string name = "Auto download " + DateTime.Now.Ticks;
            open = DuePlant(name, Password, port, plant =>
            {
                plant.EnergyReportStatus = "Day";
                plant.ServiceMails = new System.Collections.Generic.List<DBServiceMails> { new DBServiceMails { Name = "report@plant.example", PVSystem = plant } };
            });

            Run((AutoDownloadProbe probe, string exe) => probe.Run(exe, open.ID, open.ID, mailPort));

            StringAssert.Contains("Subject: Energy report of plant " + name, File.ReadAllText(Path.Combine(mails, "1.txt")));
            Assert.That(factory.GetEnergyReportDao().QueryLastSendDate(open.ID), Is.Not.Null);
            Directory.Delete(mails, true);
        }

        /// <summary>
        /// A plant whose automatic download is due every hour, since the start of this one; more
        /// sets what else a test needs before it is saved.
        /// </summary>
        internal static DBPVSystem DuePlant(string name, string masterPassword, int port, Action<DBPVSystem> more = null)
        {
            DBPVSystem plant = TestPlant.Create("5.66051", name);
            plant.Multiplicator = 1;
            plant.Masterpassword = masterPassword;
            plant.AutoDownload = true;
            TestPlant.AddConnection(plant, "TCP", "lntcp://127.0.0.1:" + port);
            DBAutoDownload schedule = new DBAutoDownload();
            schedule.PVSystem = plant;
            schedule.DownloadInterval = 2;
            schedule.Hourly = 0xFFFFFF;
            schedule.DownloadTime = DateTime.Today;
            plant.AutoDownloadDetails.Add(schedule);
            more?.Invoke(plant);
            TestPlant.Save(plant);
            return plant;
        }

        /// <summary>
        /// Lives in the program's domain: makes the scan timer tick every second and waits until the
        /// second plant's automatic download has run, then reads the first one's failed trials and
        /// closes the program.
        /// </summary>
        public class AutoDownloadProbe : MarshalByRefObject
        {
            private object main, watch;
            private int first, second, mailPort, trials = -1;
            private object mail;
            private bool secondRuns;
            private readonly Stopwatch clock = Stopwatch.StartNew();

            /// <summary>
            /// With a mailPort, the program's mail configuration points at 127.0.0.1:mailPort
            /// meanwhile.
            /// </summary>
            public int Run(string exePath, int first, int second, int mailPort = 0)
            {
                this.first = first;
                this.second = second;
                this.mailPort = mailPort;
                watch = NewTimer(Watch, 200);
                AppDomain.CurrentDomain.ExecuteAssembly(exePath);
                return trials;
            }

            private void Watch(object sender, EventArgs e)
            {
                if (main == null)
                {
                    main = ShownMainWindow();
                    if (main == null)
                        return;
                    Set(Get(main, "timerAutoDownload"), "Interval", 1000);
                    if (mailPort != 0)
                    {
                        object config = Activator.CreateInstance(main.GetType().Assembly.GetType("Torvavel.Solar.DatCom.SolarAccess.Classes.MailConfig", true));
                        Set(config, "MailServer", "127.0.0.1");
                        Set(config, "SenderAddress", "solaraccess@plant.example");
                        Set(config, "SMTPPort", mailPort);
                        mail = SaveMail(config);
                    }
                }
                bool running = (bool)Get(main, "AutoDownloadIsRunning");
                if (running && (int)Get(Get(main, "PvSystem"), "ID") == second)
                {
                    secondRuns = true;
                    return;
                }
                if (secondRuns && !running)
                {
                    object record = Call(main, "FindExtendedAutodownload", first);
                    trials = record == null ? 0 : (int)Get(record, "Trials");
                }
                else if (clock.Elapsed.TotalSeconds < 90)
                    return;
                Set(watch, "Enabled", false);
                if (mailPort != 0)
                    SaveMail(mail);
                Call(main, "Close");
            }

            /// <summary>Saves the user's mail configuration; returns the one before.</summary>
            private object SaveMail(object config)
            {
                object settings = Activator.CreateInstance(main.GetType().Assembly.GetType("Torvavel.Solar.DatCom.SolarAccess.Properties.Settings", true), true);
                object before = Get(settings, "Mail");
                Set(settings, "Mail", config);
                Call(settings, "Save");
                return before;
            }
        }
    }
}
