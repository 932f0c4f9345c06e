/*
 * Sends service messages, energy reports and test messages through the message factory and checks
 * what a local mail sink received. The fixture starts the sink once, writing to a temporary
 * folder. Each test first counts the mail files already there, then builds a plant with inverters,
 * day values, errors and imports, and has the factory create and send a message. Received and
 * Attachment read the test's n-th mail by the number after that count, and NPOI opens its Excel
 * attachment. Teardown deletes the imports, energy reports and plant, and the Excel files the
 * messages saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.MessageFactory;

namespace Tests
{
    /// <summary>
    /// Service messages, energy reports and test messages (010) for a plant of the MariaDB database
    /// of `./solaraccess setup` with two inverters, sent to an SMTP server on 127.0.0.1:2525
    /// (data/message/mailsink.py, the port of app.config's mailSettings) that saves every mail.
    /// </summary>
    [TestFixture]
    public class MessageTests
    {
        private const string ServiceAddress = "service@plant.example";
        private const string Gateway = "gateway@mail.example";
        /// <summary>
        /// The fixed day the service tests log values and errors for; the send times checked later
        /// must fall after its midnight.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2009, 6, 1);
        /// <summary>
        /// A single DAO factory serves every load, save and delete in the fixture.
        /// </summary>
        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        /// <summary>
        /// Every import a test creates is recorded here so DeletePlant can remove it before the
        /// plant.
        /// </summary>
        private readonly List<DBImport> imports = new List<DBImport>();
        private Process mailServer;
        private string mailDir;
        /// <summary>
        /// Count of mail files from earlier tests; Received and Attachment add n to it to find this
        /// test's mails.
        /// </summary>
        private int mailsBefore;
        private DBLanguage english;
        private DBPVSystem plant;
        private DBDevice inverter1;
        private DBDevice inverter2;

        [OneTimeSetUp]
        public void StartMailServer()
        {
            // The process ID in the folder name keeps two test runs at once from sharing one mail
            // folder.
            mailDir = Path.Combine(Path.GetTempPath(), "messagetests." + Process.GetCurrentProcess().Id);
            mailServer = TestProgram.StartMailSink(2525, mailDir);
            // Language 2 is loaded once and passed to every message the tests create.
            english = factory.GetLanguageDao().GetById(2, false);
        }

        [OneTimeTearDown]
        public void StopMailServer()
        {
            mailServer.Kill();
            // The sink process is waited for after Kill, so it has ended before the folder it
            // wrote to is deleted.
            mailServer.WaitForExit();
            Directory.Delete(mailDir, true);
        }

        [SetUp]
        public void CountMails()
        {
            // Only files ending in .txt are counted, so the saved attachments do not shift the
            // numbering.
            mailsBefore = Directory.GetFiles(mailDir, "*.txt").Length;
        }

        [TearDown]
        public void DeletePlant()
        {
            // Closing the session first means the imports and the plant below are loaded fresh by
            // ID, not taken from objects a test still holds.
            NHibernateSessionManager.Instance.CloseSession();
            TestPlant.InTransaction(() =>
            {
                foreach (DBImport import in imports)
                {
                    DBImport stored = factory.GetImport().GetById(import.ID, false);
                    // The import leaves its plant's ImportLog collection before it is deleted, so
                    // the loaded plant no longer lists a deleted row.
                    stored.PVSystem.ImportLog.Remove(stored);
                    factory.GetImport().Delete(stored);
                }
                // Reports are deleted one at a time until the query returns null, so every report
                // a test created goes before its plant.
                DBEnergyReport report;
                while ((report = factory.GetEnergyReportDao().QueryLastSendDate(plant.ID)) != null) factory.GetEnergyReportDao().Delete(report);
            });
            imports.Clear();
            TestPlant.Delete(factory.GetPVSystemDao().GetById(plant.ID, false));
            // the Excel files the messages attached, where the code saved them (the program, run in
            // out/, there)
            string day = DateTime.Now.ToString("yyMMdd");
            foreach (string root in new string[] { "", TestProgram.OutFolder() })
            {
                string folder = Path.Combine(root, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + plant.Name);
                // The file names follow the patterns the tests pass to Attachment, dated today as
                // yyMMdd.
                foreach (string file in new string[] { folder + "\\Service mails\\" + day + "_" + plant.Name + ".xls", folder + "\\Energy Report\\" + day + "_EnergyReport_" + plant.Name + ".xls" })
                    if (File.Exists(file)) File.Delete(file);
                // Subfolders go before the plant folder; each is deleted with its contents and
                // only if it exists.
                foreach (string dir in new string[] { folder + "\\Service mails", folder + "\\Energy Report", folder })
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Test]
        public void ServiceMessageWithDeviationAndDeviceErrorGoesOutByEmailSmsAndFax()
        {
            CreatePlant(true);
            AddDayValues(Day, 25000, 10000); // 5.0 and 2.0 kWh/kWp: inverter 2 is 43 % below the mean of 3.5
            AddError(inverter1, Day.AddHours(10), 101);
            DBImport import = AddImport();

            // The import passed in ties the day's comparison to it, which the last assert depends
            // on.
            IMessageType message = Create(MessageFactory.SERVICE, Day, Day.AddDays(1), import);
            Assert.IsTrue(message.SendEmail());
            Assert.IsTrue(message.SendSMS());
            Assert.IsTrue(message.SendFax());

            // Mails are numbered in the order sent: e-mail 1, SMS 2, fax 3.
            Dictionary<string, string> mail = Received(1);
            Assert.AreEqual(ServiceAddress, mail["Rcpt"]);
            Assert.AreEqual("Service message of plant " + plant.Name, mail["Subject"]);
            List<string> sheet = Attachment(1, DateTime.Now.ToString("yyMMdd") + "_" + plant.Name + ".xls");
            CollectionAssert.Contains(sheet, "Yield below mean value");
            CollectionAssert.Contains(sheet, "Grid voltage out of range (101)");

            Dictionary<string, string> sms = Received(2);
            Assert.AreEqual(Gateway, sms["Rcpt"]);
            // The number is built from the plant's fields: 00, country 43, area 0660 without its
            // leading 0, then 1234567.
            Assert.AreEqual("SMS=00436601234567", sms["Subject"]);
            StringAssert.StartsWith("\"" + plant.Name + "\"", sms["Body"]);
            StringAssert.Contains("Inverter 2 10 kWh", sms["Body"]);
            StringAssert.Contains("Inverter 1, State 101", sms["Body"]);

            Dictionary<string, string> fax = Received(3);
            Assert.AreEqual(Gateway, fax["Rcpt"]);
            // Built the same way as the SMS number: 00, 43, area 01 as 1, then 7654321.
            Assert.AreEqual("FX3=004317654321", fax["Subject"]);
            StringAssert.Contains("Service message of plant " + plant.Name, fax["Body"]);
            StringAssert.Contains("Yield below mean value", fax["Body"]);
            // Only the body after the Service codes heading is searched, so the 101 must be listed
            // there.
            StringAssert.Contains("101", fax["Body"].Substring(fax["Body"].IndexOf("Service codes")));

            // the day's comparison records when it went out each way
            NHibernateSessionManager.Instance.CloseSession();
            // The comparison is read from a new session, so the send times are the stored ones.
            DBEnergyComparison sent = factory.GetEnergyComparison().GetByDeviceDate(inverter2.ID, Day);
            Assert.IsTrue(sent.EMailSent > Day && sent.SMSSent > Day && sent.FaxSent > Day);

            // the error is marked as sent and the comparison of that day is stored with the import
            Assert.IsFalse(Create(MessageFactory.SERVICE, Day, Day.AddDays(1), import).HasMessage);
        }

        /// <summary>
        /// System monitoring's automatic download (AutoDownloadTests' program run) of the device
        /// stand-in's log into a new plant: the datalogger's daily service message (inverter 97,
        /// state 101) is stored and the service mail goes out with it.
        /// </summary>
        [Test]
        public void AutomaticDownloadStoresTheDataloggersServiceMessageAndMailsIt()
        {
            Process standIn = null, lnServer = null;
            try
            {
                int port = TestProgram.StartDevices("--dalo-id 5.66051 --days 2 --password solar", out standIn, out lnServer);
                plant = AutoDownloadTests.DuePlant("Download" + DateTime.Now.Ticks, "solar", port, p =>
                {
                    p.IsServiceMailActive = true;
                    p.ServiceMails = new List<DBServiceMails> { new DBServiceMails { Name = ServiceAddress, PVSystem = p } };
                });
                // The program run is given the mail sink's port 2525, so its service mail lands in
                // mailDir.
                TestProgram.Run((AutoDownloadTests.AutoDownloadProbe probe, string exe) => probe.Run(exe, plant.ID, plant.ID, 2525));
            }
            finally
            {
                // Stopping in finally ends both processes even when the plant setup or the run
                // throws.
                TestProgram.Stop(lnServer);
                TestProgram.Stop(standIn);
            }

            NHibernateSessionManager.Instance.CloseSession();
            // The inverter is found on the plant as the download stored it, loaded anew after the
            // session is closed.
            DBDevice inverter = factory.GetPVSystemDao().GetById(plant.ID, false).FindDeviceByNodeType("61");
            Assert.That(factory.GetLogErrorDao().QueryDeviceErrors(inverter.ID).Select(e => e.ID.ErrorID), Has.Member(101));
            Assert.AreEqual("Service message of plant " + plant.Name, Received(1)["Subject"]);
            CollectionAssert.Contains(Attachment(1, DateTime.Now.ToString("yyMMdd") + "_" + plant.Name + ".xls"), "Grid voltage out of range (101)");
        }

        [Test]
        public void DailyEnergyReportGoesOutByEmailOncePerPeriod()
        {
            CreatePlant(true);
            DateTime yesterday = DateTime.Today.AddDays(-1);
            // The mean is 4.5 kWh/kWp, so the two inverters are about 11 % above and below it.
            AddDayValues(yesterday, 25000, 20000); // 5.0 and 4.0 kWh/kWp: within 20 % of the mean

            Assert.IsTrue(new MessageFactory().Create(MessageFactory.ENERGIEREPORT, plant, english).SendEmail());

            Dictionary<string, string> mail = Received(1);
            Assert.AreEqual(ServiceAddress, mail["Rcpt"]);
            Assert.AreEqual("Energy report of plant " + plant.Name, mail["Subject"]);
            // The energy report's file name adds _EnergyReport_ between the date and the plant
            // name.
            List<string> sheet = Attachment(1, DateTime.Now.ToString("yyMMdd") + "_EnergyReport_" + plant.Name + ".xls");
            CollectionAssert.Contains(sheet, "OK");
            // 25000 + 20000 Wh is 45 kWh, written as a numeric cell and read back as "45" by
            // Attachment.
            CollectionAssert.Contains(sheet, "45"); // kWh of the whole plant

            NHibernateSessionManager.Instance.CloseSession();
            // A second report in the same period has nothing to send, because the first one was
            // recorded as sent.
            Assert.IsFalse(new MessageFactory().Create(MessageFactory.ENERGIEREPORT, plant, english).HasMessage);
        }

        [Test]
        public void TestMessageGoesOutByEmailSmsAndFax()
        {
            CreatePlant(true);
            IMessageType message = new MessageFactory().Create(MessageFactory.TEST, plant, english);
            // The send results are not checked here; the three received mails show each went out.
            message.SendEmail();
            message.SendSMS();
            message.SendFax();

            Assert.AreEqual("Test message of plant " + plant.Name, Received(1)["Subject"]);
            // The SMS is checked by its body, unlike the e-mail, which is checked by its subject.
            Assert.AreEqual("Test SMS of plant " + plant.Name, Received(2)["Body"]);
            Assert.AreEqual("FX3=004317654321", Received(3)["Subject"]);
        }

        [Test]
        public void PlantWithoutReceiversGetsNoServiceMessage()
        {
            // Without receivers the plant has no mail address, SMS or fax number.
            CreatePlant(false);
            AddDayValues(Day, 25000, 10000);
            IMessageType message = Create(MessageFactory.SERVICE, Day, Day.AddDays(1), AddImport());

            // The deviation still gives the message content, so the false results come from the
            // missing receivers alone.
            Assert.IsTrue(message.HasMessage);
            Assert.IsFalse(message.SendEmail());
            Assert.IsFalse(message.SendSMS());
            Assert.IsFalse(message.SendFax());
            // No new .txt file in the sink folder shows that nothing reached the mail sink.
            Assert.AreEqual(mailsBefore, Directory.GetFiles(mailDir, "*.txt").Length);
        }

        private IMessageType Create(int type, DateTime start, DateTime end, DBImport import)
        {
            return new MessageFactory().Create(type, plant, start, end, english, import);
        }

        /// <summary>
        /// A plant with service mail, yield comparison (20 %) and a daily energy report, two
        /// inverters of 5 kWp, and with receivers an e-mail address, an SMS and a fax number.
        /// </summary>
        private void CreatePlant(bool receivers)
        {
            // The clock ticks make both values differ from one test to the next; the second is cut
            // to at most eight digits.
            plant = TestPlant.Create("test." + DateTime.Now.Ticks, "Msg" + (DateTime.Now.Ticks % 100000000));
            plant.IsServiceMailActive = true;
            plant.IsYieldServiceActive = true;
            // Deviation in percent from the mean specific yield that still counts as normal.
            plant.YieldDeviance = 20;
            // A daily energy report makes the report of yesterday's values due in the energy
            // report test.
            plant.EnergyReportStatus = "Day";
            plant.ServiceMails = new List<DBServiceMails>();
            if (receivers)
            {
                DBServiceMails mail = new DBServiceMails();
                mail.Name = ServiceAddress;
                mail.PVSystem = plant;
                plant.ServiceMails.Add(mail);
                plant.ServiceSMSCountryCode = "43";
                plant.ServiceSMSAreaCode = "0660";
                plant.ServiceSMS = "1234567";
                plant.ServiceFaxCountryCode = "43";
                plant.ServiceFaxAreaCode = "01";
                plant.ServiceFax = "7654321";
            }
            // The inverters are stored in fields so the tests can add values and errors for each
            // one.
            inverter1 = AddInverter("60", 1);
            inverter2 = AddInverter("61", 2);
            // Saved only after both inverters and all receivers are added, so all of them are
            // stored with the plant.
            TestPlant.Save(plant);
        }

        private DBDevice AddInverter(string nodeType, int nameIndex)
        {
            DBDevice inverter = TestPlant.AddInverter(plant, nodeType, "FA", nameIndex, 5000);
            inverter.IsMonitored = true;
            // Channel 0 is the day channel AddDayValues writes the daily sums to.
            TestPlant.AddChannel(inverter, 0, "day", "Wh");
            TestPlant.AddChannel(inverter, 5, "detail", "Wh");
            return inverter;
        }

        /// <summary>
        /// The day's energy in Wh of inverter 1 and 2.
        /// </summary>
        private void AddDayValues(DateTime day, double energy1, double energy2)
        {
            TestPlant.InTransaction(() =>
            {
                // Pairs each inverter with its energy, so each one gets one day value.
                foreach (KeyValuePair<DBDevice, double> value in new Dictionary<DBDevice, double> { { inverter1, energy1 }, { inverter2, energy2 } })
                {
                    DBLogDayValues v = new DBLogDayValues();
                    v.ID = new DBLogDayValuesID();
                    // The day value is keyed by the inverter's channel 0 and the day, so one row
                    // per inverter per day.
                    v.ID.ChannelID = value.Key.GetChannelDescriptionByChannelID(0).ID;
                    v.ID.LogDate = day;
                    v.SumValue = value.Value;
                    factory.GetLogDayValuesDao().Save(v);
                }
            });
        }

        /// <summary>
        /// An error of the device that is still to be sent.
        /// </summary>
        private void AddError(DBDevice device, DateTime time, int errorID)
        {
            DBLogError error = new DBLogError();
            error.ID = new DBLogErrorID();
            error.ID.DeviceID = device.ID;
            error.ID.LogDate = time;
            error.ID.ErrorID = errorID;
            error.ID.ErrorSubdevice = "0";
            error.ErrorType = 1;
            // Set to 1, the error is still to be sent; a sent service message clears this, which
            // the second Create in the first test relies on.
            error.SendErrorMessage = 1;
            TestPlant.InTransaction(() => factory.GetLogErrorDao().Save(error));
        }

        private DBImport AddImport()
        {
            DBImport import = new DBImport();
            import.PVSystem = plant;
            import.ImportEndTime = Day.AddDays(1);
            TestPlant.InTransaction(() => factory.GetImport().Save(import));
            imports.Add(import);
            return import;
        }

        /// <summary>
        /// The n-th mail received in this test: Rcpt (envelope recipients), From, To, Subject and Body.
        /// </summary>
        private Dictionary<string, string> Received(int n)
        {
            // The file is split at the first blank line only, so a blank line in the body stays in
            // the body.
            string[] text = File.ReadAllText(Path.Combine(mailDir, (mailsBefore + n) + ".txt")).Split(new string[] { "\n\n" }, 2, StringSplitOptions.None);
            Dictionary<string, string> mail = new Dictionary<string, string>();
            // Each header is split at its first colon, and the value starts two characters later,
            // skipping the colon and the space.
            foreach (string header in text[0].Split('\n'))
                mail[header.Substring(0, header.IndexOf(':'))] = header.Substring(header.IndexOf(':') + 2);
            // Line ends are made plain \n and trailing newlines dropped, so body asserts can
            // compare whole texts.
            mail["Body"] = text[1].Replace("\r\n", "\n").TrimEnd('\n');
            return mail;
        }

        /// <summary>
        /// The cell texts of the first sheet of the n-th mail's attachment of that name.
        /// </summary>
        private List<string> Attachment(int n, string name)
        {
            List<string> cells = new List<string>();
            // The attachment is stored beside its mail under the same number, followed by its file
            // name.
            using (FileStream stream = File.OpenRead(Path.Combine(mailDir, (mailsBefore + n) + "." + name)))
            {
                ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                // Every cell of every row is read, whatever its column, so asserts can only check
                // that a text occurs somewhere on the sheet.
                foreach (IRow row in sheet)
                    foreach (ICell cell in row)
                        cells.Add(cell.CellType == CellType.Numeric ? cell.NumericCellValue.ToString() : cell.StringCellValue);
            }
            // Numbers become their default string, so 45.0 reads as "45"; any other cell type is
            // read as its string value.
            return cells;
        }
    }
}
