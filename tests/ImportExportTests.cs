/*
 * Runs plant export and import end to end on test data and checks what arrives in the database.
 * SetUp makes a unique work folder. CreatePlant writes a plant with its day, detail and error rows
 * and records it for cleanup. Export, then the two Unzip stages, then Import each start an
 * asynchronous run and block on a ManualResetEvent until its ended or finished event fires. The
 * ImportSystem returned by the first Unzip stage is the instance Import must receive. TearDown
 * removes the import log rows before clearing the plants, then deletes the folders, even if a
 * deletion throws.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using MySqlConnector;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Database.Utils;
using Torvavel.Solar.DatCom.ImportExport.Classes;

namespace Tests
{
    /// <summary>
    /// Plant export and import (009) against the MariaDB database of `./solaraccess setup`, run as
    /// the forms run them: ExportSystem as frmExportSolarAccess, the two unzip stages as
    /// frmUnzipFiles, ImportSystem as frmImportSolarAccessDatas. The plants (inverters NT 60/61
    /// DT FC with a day-sum channel 1 and a detail channel 5, their values of the last two days
    /// and an error each) are written through 007's DAOs; every plant a test makes or imports is
    /// deleted again through ClearDatabase; one export runs in the program after its start
    /// (TestProgram). The archive lies in workFolder/archive: on Mono the import's folders joined
    /// with "\\" are plain names in workFolder, which TearDown deletes.
    /// </summary>
    [TestFixture]
    public class ImportExportTests
    {
        /// <summary>
        /// The outer archive is unpacked with this password and the unzip must report success; the
        /// inner per-plant zips are unpacked with an empty password.
        /// </summary>
        private const string ArchivePassword = "ZIP_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Both days are taken relative to today once, when the class loads, and are shared by
        /// every test; they can fall in different months, which the month-table check allows for.
        /// </summary>
        private static readonly DateTime Day1 = DateTime.Today.AddDays(-2);
        private static readonly DateTime Day2 = DateTime.Today.AddDays(-1);

        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        /// <summary>
        /// Holds every plant a test creates or imports; TearDown clears each one and then empties
        /// the list.
        /// </summary>
        private readonly List<int> plantIds = new List<int>();
        /// <summary>
        /// Holds one folder per created plant, named after the plant, which TearDown deletes if it
        /// exists.
        /// </summary>
        private readonly List<string> exportFolders = new List<string>();
        private string workFolder;

        [SetUp]
        public void CreateWorkFolder()
        {
            // The ticks make the folder unique for each test run.
            workFolder = Path.Combine(Path.GetTempPath(), "importexport." + DateTime.Now.Ticks);
            Directory.CreateDirectory(Path.Combine(workFolder, "archive"));
        }

        [TearDown]
        public void DeletePlantsAndFiles()
        {
            try
            {
                // For each plant, its IMPORT_LOG rows are deleted by plain SQL first, then
                // ClearPVSystem removes the plant itself.
                foreach (int id in plantIds)
                {
                    // ClearDatabase leaves a plant's imports (the import of a new plant writes one)
                    using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings[
                        "Torvavel.Solar.DatCom.BLDataImport.Properties.Settings.AdoDBConnection"].ConnectionString))
                    {
                        connection.Open();
                        MySqlCommand delete = new MySqlCommand("DELETE FROM IMPORT_LOG WHERE FK_ANLAGE_ID = @id", connection);
                        delete.Parameters.AddWithValue("@id", id);
                        delete.ExecuteNonQuery();
                    }
                    // Drops the session the test used, so GetById loads the plant in a new
                    // session.
                    NHibernateSessionManager.Instance.CloseSession();
                    new ClearDatabase().ClearPVSystem(factory.GetPVSystemDao().GetById(id, false));
                }
            }
            finally
            {
                // In the finally block, so that a failed deletion still leaves the session closed,
                // the lists empty and the files gone for the next test.
                NHibernateSessionManager.Instance.CloseSession();
                plantIds.Clear();
                Directory.Delete(workFolder, true);
                // the export writes its loose files below ProgramFiles ("" on Mono: the root)
                exportFolders.ForEach(folder => { if (Directory.Exists(folder)) Directory.Delete(folder, true); });
                exportFolders.Clear();
            }
        }

        [Test]
        public void ExportedPlantsImportAsNewPlantsWithTheirValues()
        {
            // Plant A gets two inverters, node types 60 and 61, with the default connection type
            // "3".
            DBPVSystem plantA = CreatePlant("IE A", 1000, "60", "61");
            // a plant reached over TCP/IP, connection type 5 as frmSystemInstall stores it
            DBPVSystem plantB = CreatePlant("IE B", 2000, "5", new[] { "60" });

            // Two default dates export all data; a null path puts the archive at
            // workFolder/archive/plants.zip.
            string archive = Export(true, new DateTime(), new DateTime(), null, plantA, plantB);
            ImportSystem imp;
            List<string> folders = Unzip(archive, out imp);
            Assert.AreEqual(2, folders.Count);

            List<ExtendedAppendSystem> systems = new List<ExtendedAppendSystem>();
            for (int row = 0; row < folders.Count; row++)
            {
                // False and -1 import the folder as a new plant; the append test passes true and
                // the target's ID instead. The row index is the loop position.
                systems.Add(new ExtendedAppendSystem(Name(folders[row]), false, -1, folders[row], row));
            }
            // The imported IDs go into plantIds so that TearDown also removes the new plants.
            int[] ids = Import(imp, systems);
            plantIds.AddRange(ids);
            Assert.AreEqual(2, ids.Length);

            // Closes the session so the checks read what the import wrote, not objects held from
            // before.
            NHibernateSessionManager.Instance.CloseSession();
            foreach (DBPVSystem source in new DBPVSystem[] { plantA, plantB })
            {
                int dayBase = source == plantA ? 1000 : 2000;
                // The names carry ticks, so Single finds exactly the copy of this source, or
                // fails.
                DBPVSystem imported = ids.Select(id => factory.GetPVSystemDao().GetById(id, false)).Single(p => p.Name == source.Name);
                Assert.AreNotEqual(source.ID, imported.ID);
                Assert.AreEqual(source.DataloggerID, imported.DataloggerID);
                Assert.AreEqual("lntcp://127.0.0.1:50100", ((DBConnection)imported.ConnectionStrings[0]).ConnectionObject);
                Assert.AreEqual(((DBConnection)source.ConnectionStrings[0]).ConnectionType, ((DBConnection)imported.ConnectionStrings[0]).ConnectionType);
                // The node types are compared in order, so the devices must keep their order; the
                // loop below then pairs source and imported devices by index.
                Assert.AreEqual(source.Devices.Select(d => d.NodeType).ToArray(), imported.Devices.Select(d => d.NodeType).ToArray());
                for (int i = 0; i < source.Devices.Count; i++)
                {
                    DBDevice device = imported.Devices[i];
                    Assert.AreNotEqual(source.Devices[i].ID, device.ID);
                    Assert.AreEqual(new[] { "1 sum", "5 detail" }, device.ChannelDescriptions.Cast<DBChannelDescription>().Select(c => c.ChannelID + " " + c.ChannelLevel).ToArray());
                    // the values came in under the new channels, each on its own channel
                    AssertValuesOf(device, DaySum(dayBase, i, Day1), DaySum(dayBase, i, Day2), imported.ID);
                    // This is error 101, which CreatePlant wrote for the source device.
                    Assert.AreEqual(101, factory.GetLogErrorDao().QueryDeviceErrors(device.ID).Single().ID.ErrorID);
                }

                // month table rebuilt from the day values
                DBLogMonthValuesID month = new DBLogMonthValuesID();
                // The month row is keyed by the first device's sum channel and the first day of
                // Day2's month.
                month.ChannelID = imported.Devices[0].GetChannelDescription(1, "sum").ID;
                month.LogDate = new DateTime(Day2.Year, Day2.Month, 1);
                // For dayBase 1000 the sums are 1000 on Day1 and 1001 on Day2, giving 2001 when
                // both days share a month. If Day2 is the first of a month, Day1 falls in the
                // previous month and only 1001 counts.
                double monthSum = (Day1.Month == Day2.Month ? DaySum(dayBase, 0, Day1) : 0) + DaySum(dayBase, 0, Day2);
                Assert.AreEqual(monthSum, factory.GetLogMonthValuesDao().GetById(month, false).SumValue, 0.001);
                // three-day table: the plant's detail sums of channel 5 per time
                List<DBThreeDaysDetail> threeDays = factory.GetThreeDaysDetailDao().GetByConstraint(new QueryParameter("PVSystem.ID", imported.ID, QueryParameterType.Equals));
                // There is one row per detail time: Day1 12:00, Day1 12:15 and Day2 12:00.
                Assert.AreEqual(3, threeDays.Count);
                // At the earliest time each device i writes 100 + i. Plant A gives 100 + 101 = 201
                // and plant B gives 100, matching Count * 100 plus the sum of the indexes.
                Assert.AreEqual(source.Devices.Count * 100.0 + Enumerable.Range(0, source.Devices.Count).Sum(), threeDays.OrderBy(t => t.LogDate).First().SumValue, 0.001);
            }
        }

        [Test]
        public void ImportAppendsToTheExistingPlantKeepingTheLargerDaySums()
        {
            DBPVSystem source = CreatePlant("IE source", 1000, "60");
            // the plant appended to: same inverter and channels, Day1 with less, Day2 with more energy than the archive
            DBPVSystem target = CreatePlant("IE target", 0, "60");
            int targetSum = target.Devices[0].GetChannelDescription(1, "sum").ID;
            // The target gets 1 on Day1, below the archive's 1000, and 99999 on Day2, above the
            // archive's 1001.
            TestPlant.InTransaction(() =>
            {
                SaveDayValue(targetSum, Day1, 1);
                SaveDayValue(targetSum, Day2, 99999);
            });

            string archive = Export(true, new DateTime(), new DateTime(), null, source);
            ImportSystem imp;
            List<string> folders = Unzip(archive, out imp);
            int[] ids = Import(imp, new List<ExtendedAppendSystem> { new ExtendedAppendSystem(Name(folders[0]), true, target.ID, folders[0], 0) });
            // The import reports only the target's ID and creates no new plant.
            Assert.AreEqual(new[] { target.ID }, ids);

            NHibernateSessionManager.Instance.CloseSession();
            DBPVSystem appended = factory.GetPVSystemDao().GetById(target.ID, false);
            DBDevice device = appended.Devices.Single();
            // The import reuses the existing device and adds no second one.
            Assert.AreEqual(target.Devices[0].ID, device.ID);
            // The channels are matched to the existing two; no duplicates are added.
            Assert.AreEqual(2, device.ChannelDescriptions.Count);
            // Day1 takes the archive's 1000 and Day2 keeps the target's 99999.
            AssertValuesOf(device, DaySum(1000, 0, Day1), 99999, target.ID);
            // The target had no error of its own, so the single error is the one brought in from
            // the archive.
            DBLogError error = factory.GetLogErrorDao().QueryDeviceErrors(device.ID).Single();
            Assert.AreEqual(101, error.ID.ErrorID);
            Assert.AreEqual(Day1.AddHours(10), error.ID.LogDate);
        }

        [Test]
        public void ExportIntoAMissingFolderEndsWithoutSuccess()
        {
            DBPVSystem plant = CreatePlant("IE missing", 1000, "60");
            // The "missing" folder is never created, so Export asserts a false outcome and that no
            // archive file exists. The plant is still cleaned up through plantIds.
            Export(false, new DateTime(), new DateTime(), Path.Combine(workFolder, "missing", "plants.zip"), plant);
        }

        [Test]
        public void ExportOfADateRangeCarriesOnlyTheValuesOfThoseDays()
        {
            DBPVSystem plant = CreatePlant("IE range", 1000, "60");
            // Begin and end are both Day2, so only that day's rows should travel.
            string archive = Export(true, Day2, Day2, null, plant);
            ImportSystem imp;
            List<string> folders = Unzip(archive, out imp);
            int[] ids = Import(imp, new List<ExtendedAppendSystem> { new ExtendedAppendSystem(Name(folders[0]), false, -1, folders[0], 0) });
            plantIds.AddRange(ids);

            NHibernateSessionManager.Instance.CloseSession();
            DBDevice device = factory.GetPVSystemDao().GetById(ids[0], false).Devices.Single();
            IList<DBLogDayValues> days = factory.GetLogDayValuesDao().QueryDeviceWerte(device.GetChannelDescription(1, "sum").ID, Day1, Day2);
            Assert.AreEqual(new[] { Day2 }, days.Select(d => d.ID.LogDate).ToArray());
            IList<DBLogDetailValues> details = factory.GetLogDetailValuesDao().QueryDeviceWerte(device.GetChannelDescription(5, "detail").ID, Day1, Day2.AddDays(1));
            // Of the three detail times, only Day2 12:00 falls in the range.
            Assert.AreEqual(new[] { Day2.AddHours(12) }, details.Select(d => d.ID.LogDate).ToArray());
            // The only error lies at Day1 10:00, outside the range.
            Assert.AreEqual(0, factory.GetLogErrorDao().QueryDeviceErrors(device.ID).Count, "the error of Day1");
        }

        [Test]
        public void TheProgramExportsAPlantInTheRunWhoseStartWroteTheConnectionEntry()
        {
            DBPVSystem plant = CreatePlant("IE start", 1000, "60");
            // the config as a build leaves it: the start adds the entry after the config was first read
            string config = Path.Combine(TestProgram.OutFolder(), TestProgram.ExeName + ".config");
            // Descendants finds every connectionStrings element wherever it sits; the result is
            // saved over the file the program reads.
            XDocument doc = XDocument.Load(config);
            doc.Descendants("connectionStrings").Remove();
            doc.Save(config);

            string archive = Path.Combine(workFolder, "archive", "plants.zip");
            // The probe's result comes back as is: true or false from the export ended event, or
            // null if Shown never ran.
            bool? success = TestProgram.Run((ExportProbe probe, string exe) => probe.Run(exe, plant.ID, archive));
            Assert.That(success, Is.True, "the export did not end with success (null: the main window did not open)");
            FileAssert.Exists(archive);
        }

        /// <summary>
        /// Lives in the program's domain: starts the program and, once its main window shows,
        /// exports the plant as frmExportSolarAccess does and closes the window.
        /// </summary>
        public class ExportProbe : ProgramProbe
        {
            /// <summary>
            /// Run sets these fields before Start; Shown reads them.
            /// </summary>
            private int plantID;
            private string archive;
            /// <summary>
            /// Stays null unless the export ended event fires.
            /// </summary>
            private bool? success;

            public bool? Run(string exePath, int plantID, string archive)
            {
                this.plantID = plantID;
                this.archive = archive;
                Start(exePath);
                // Read after Start returns; it holds whatever Shown's ended handler stored.
                return success;
            }

            protected override void Shown(object main)
            {
                // Blocks Shown until the export reports its end.
                ManualResetEvent done = new ManualResetEvent(false);
                // A new factory is made here because the probe runs in the program's domain, not
                // the test's.
                DBPVSystem plant = new NHibernateDaoFactory().GetPVSystemDao().GetById(plantID, false);
                ExportSystem exp = new ExportSystem(new DateTime(), new DateTime(), new List<DBPVSystem> { plant }, archive);
                // Empty handlers, so the export runs with all three of its events subscribed.
                exp.ExportProgressEvent += delegate { };
                exp.ExportOneSystemFinishedEvent += delegate { };
                exp.ExportEndedEvent += delegate(object s, ExportSolarAccessEndedEventArgs ended)
                {
                    success = ended.success;
                    done.Set();
                };
                exp.startSolarAccessExport();
                // Waits at most two minutes; on a timeout Shown returns and success keeps its
                // value.
                done.WaitOne(120000);
            }
        }

        // the day sum CreatePlant writes for the plant's device on Day1 or Day2
        private static double DaySum(int dayBase, int device, DateTime day)
        {
            // For example, dayBase 2000, device 1 and Day2 give 2000 + 10 + 1 = 2011.
            return dayBase + 10 * device + (day == Day2 ? 1 : 0);
        }

        /// <summary>
        /// The day values of the device's sum channel and the three detail values of its detail
        /// channel (100 + the device's index, then +1, +2), belonging to the plant.
        /// </summary>
        private void AssertValuesOf(DBDevice device, double day1Sum, double day2Sum, int plantId)
        {
            int sum = device.GetChannelDescription(1, "sum").ID;
            IList<DBLogDayValues> days = factory.GetLogDayValuesDao().QueryDeviceWerte(sum, Day1, Day2);
            // The rows are ordered by date, so the Day1 value must come first.
            Assert.AreEqual(new[] { day1Sum, day2Sum }, days.OrderBy(d => d.ID.LogDate).Select(d => d.SumValue).ToArray());

            int detail = device.GetChannelDescription(5, "detail").ID;
            // The end is Day2 plus one day, so the detail at Day2 12:00 lies inside the range.
            IList<DBLogDetailValues> details = factory.GetLogDetailValuesDao().QueryDeviceWerte(detail, Day1, Day2.AddDays(1));
            // CreatePlant writes 100 + i + t. Comparing against NameIndex requires the device to
            // carry the index it was created with.
            double first = 100 + device.NameIndex;
            Assert.AreEqual(new[] { first, first + 1, first + 2 }, details.OrderBy(d => d.ID.LogDate).Select(d => d.Value).ToArray());
            // The detail rows must point to the given plant, which for an import is the new or
            // appended plant, not the source.
            Assert.That(details.All(d => d.PVSystem.ID == plantId && d.XMLChannelID == 5 && d.Status == "GFD_Valid"));
        }

        /// <summary>
        /// A plant with one inverter per node type; its values start at dayBase (none for 0).
        /// </summary>
        private DBPVSystem CreatePlant(string name, int dayBase, params string[] nodeTypes)
        {
            // Plants made through this overload get connection type "3".
            return CreatePlant(name, dayBase, "3", nodeTypes);
        }

        private DBPVSystem CreatePlant(string name, int dayBase, string connectionType, string[] nodeTypes)
        {
            // Both arguments carry the current ticks, so plants from earlier runs cannot clash by
            // name.
            DBPVSystem plant = TestPlant.Create("ie." + DateTime.Now.Ticks, name + " " + DateTime.Now.Ticks);
            TestPlant.AddConnection(plant, connectionType, "lntcp://127.0.0.1:50100");
            for (int i = 0; i < nodeTypes.Length; i++)
            {
                DBDevice inverter = TestPlant.AddInverter(plant, nodeTypes[i], "FC", i, 3000);
                inverter.IsMonitored = true;
                AddChannel(inverter, 1, "sum");
                AddChannel(inverter, 5, "detail");
            }

            TestPlant.InTransaction(() =>
            {
                // The plant is saved first so its devices and channels have the IDs the value rows
                // use.
                factory.GetPVSystemDao().Save(plant);
                // Recorded right after Save, before any values are written, so TearDown still
                // removes the plant if a later write throws.
                plantIds.Add(plant.ID);
                exportFolders.Add("/Torvavel Austria/Solar.access/" + plant.Name);
                // Returns only from the lambda: the plant stays saved, but without values.
                if (dayBase == 0) return;
                for (int i = 0; i < plant.Devices.Count; i++)
                {
                    DBDevice inverter = plant.Devices[i];
                    SaveDayValue(inverter.GetChannelDescription(1, "sum").ID, Day1, DaySum(dayBase, i, Day1));
                    SaveDayValue(inverter.GetChannelDescription(1, "sum").ID, Day2, DaySum(dayBase, i, Day2));
                    // The first two times lie 15 minutes apart on Day1 and the third falls on
                    // Day2.
                    DateTime[] times = { Day1.AddHours(12), Day1.AddHours(12.25), Day2.AddHours(12) };
                    for (int t = 0; t < times.Length; t++)
                    {
                        DBLogDetailValues detail = new DBLogDetailValues();
                        detail.ID = new DBLogDetailValuesID();
                        detail.ID.ChannelID = inverter.GetChannelDescription(5, "detail").ID;
                        detail.ID.LogDate = times[t];
                        // For example, device 1 at the third time gets 100 + 1 + 2 = 103.
                        detail.Value = 100 + i + t;
                        detail.Status = "GFD_Valid";
                        detail.LogInterval = 15;
                        detail.LogDuration = 900;
                        detail.InsertDate = Day2;
                        detail.PVSystem = plant;
                        detail.XMLChannelID = 5;
                        detail.LogFilePosition = "0";
                        factory.GetLogDetailValuesDao().Save(detail);
                    }
                    DBLogError error = new DBLogError();
                    error.ID = new DBLogErrorID();
                    error.ID.DeviceID = inverter.ID;
                    // The append test checks this time, and the Day2 range export leaves it out.
                    error.ID.LogDate = Day1.AddHours(10);
                    error.ID.ErrorID = 101;
                    error.ID.ErrorSubdevice = "0";
                    error.ErrorDeviceType = "IG";
                    error.SendErrorMessage = 1;
                    error.ErrorMessageSentDate = Day1;
                    error.InsertTimestamp = Day1;
                    error.UpdateTimestamp = Day1;
                    error.ErrorAdditionalInfo = "info";
                    error.DataloggerID = plant.DataloggerID;
                    error.ErrorVariety = 1;
                    error.ErrorAdditionalInfoType = "0";
                    error.LogFilePosition = "0";
                    factory.GetLogErrorDao().Save(error);
                }
            });
            // Reloads the plant by ID, so callers get it with the IDs the save assigned.
            return factory.GetPVSystemDao().GetById(plant.ID, false);
        }

        private static void AddChannel(DBDevice device, int channelId, string level)
        {
            DBChannelDescription channel = TestPlant.AddChannel(device, channelId, level, "1");
            channel.ResID = "Energy";
            channel.DateChanged = Day1;
        }

        private void SaveDayValue(int channelId, DateTime day, double sum)
        {
            // Writes one sum for a channel and day; it opens no transaction, so callers wrap it in
            // InTransaction.
            DBLogDayValues value = new DBLogDayValues();
            value.ID = new DBLogDayValuesID();
            value.ID.ChannelID = channelId;
            value.ID.LogDate = day;
            value.SumValue = sum;
            factory.GetLogDayValuesDao().Save(value);
        }

        /// <summary>
        /// Exports the plants' data of the days from begin to end (all data for two default dates)
        /// into the password-protected archive (into the work folder unless a path is given) and
        /// checks the ended event's outcome.
        /// </summary>
        private string Export(bool success, DateTime begin, DateTime end, string archive, params DBPVSystem[] plants)
        {
            archive = archive ?? Path.Combine(workFolder, "archive", "plants.zip");
            ExportSolarAccessEndedEventArgs ended = null;
            ManualResetEvent done = new ManualResetEvent(false);
            ExportSystem exp = new ExportSystem(begin, end, plants.ToList(), archive);
            exp.ExportProgressEvent += delegate { };
            exp.ExportOneSystemFinishedEvent += delegate { };
            exp.ExportEndedEvent += delegate(object sender, ExportSolarAccessEndedEventArgs e)
            {
                ended = e;
                done.Set();
            };
            exp.startSolarAccessExport();
            // WaitOne returns false on a timeout, so the test fails here before reading ended
            // while it is still null.
            Assert.That(done.WaitOne(120000), "no export ended event");
            Assert.AreEqual(success, ended.success);
            // The file must exist exactly when the export reports success; a failed export leaves
            // no archive.
            Assert.AreEqual(success, File.Exists(archive));
            // Closes the session so the unzip, import and later reads start with a fresh one.
            NHibernateSessionManager.Instance.CloseSession();
            return archive;
        }

        /// <summary>
        /// Unpacks the archive into one folder per plant as frmImportSolarAccessDatas does with
        /// frmUnzipFiles: the archive with its password, then each plant's zip in its folder.
        /// </summary>
        private static List<string> Unzip(string archive, out ImportSystem imp)
        {
            // The first stage unpacks the archive into its own folder, with the password and
            // extract set to true. This ImportSystem holds ZipFiles and is the one later passed to
            // Import.
            imp = Unzip(archive, Path.GetDirectoryName(archive), ArchivePassword, true);
            foreach (string folder in imp.ZipFiles)
            {
                // Each folder holds a zip named after the folder; it is unpacked in place with an
                // empty password and extract set to false.
                Unzip(folder + @"\" + Name(folder) + ".zip", folder, "", false);
            }
            return imp.ZipFiles;
        }

        private static ImportSystem Unzip(string file, string folder, string password, bool extract)
        {
            UnzipFilesFinishedEventArgs finished = null;
            ManualResetEvent done = new ManualResetEvent(false);
            ImportSystem imp = new ImportSystem(file, folder, false);
            imp.UnzipProgressEvent += delegate { };
            imp.UnzipFinishedEvent += delegate(object sender, UnzipFilesFinishedEventArgs e)
            {
                finished = e;
                done.Set();
            };
            imp.starUnzipFiles(password, extract, file);
            // Waits up to one minute; a timeout or an unsuccessful unzip fails the test.
            Assert.That(done.WaitOne(60000), "no unzip finished event for " + file);
            Assert.That(finished.success, Is.True);
            return imp;
        }

        // the plant's name as the import grid shows it: the folder's last part
        private static string Name(string folder)
        {
            // For example, "x\\IE A 5" gives "IE A 5". With no backslash, LastIndexOf returns -1
            // and the whole string is kept.
            return folder.Substring(folder.LastIndexOf("\\") + 1);
        }

        private static int[] Import(ImportSystem imp, List<ExtendedAppendSystem> systems)
        {
            ImportSolarAccessFinishedEventArgs finished = null;
            ManualResetEvent done = new ManualResetEvent(false);
            imp.ImportProgressEvent += delegate { };
            imp.ImportOneSystemFinishedEvent += delegate { };
            imp.ImportFinishedEvent += delegate(object sender, ImportSolarAccessFinishedEventArgs e)
            {
                finished = e;
                done.Set();
            };
            imp.startSolarAccessImport(systems);
            Assert.That(done.WaitOne(120000), "no import finished event");
            // The import's errorText becomes the failure message.
            Assert.That(finished.success, Is.True, finished.errorText);
            // The finished event can fire while ImportIsRunning still reports true. This polls for
            // at most 100 × 100 ms, about 10 seconds, then returns anyway.
            for (int i = 0; i < 100 && imp.ImportIsRunning(); i++) Thread.Sleep(100);
            return finished.systemIDs;
        }
    }
}
