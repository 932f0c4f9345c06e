/*
 * Builds a synthetic flash dump for a freshly created plant, runs it through StreamConverter and
 * then BCImportDataLoggerMultiThread, and checks what the import wrote by reading it back through
 * the DAO factory. Flash assembles a header that carries the unit byte and a per-test serial,
 * followed by records from Clock, Inverter, SensorData and SensorError. Import converts the dump,
 * waits for the converter's finished event, passes Header, Values and ValuesDataset to the
 * importer and collects each ImportFinishedEvent. SetUp saves the plant whose datalogger ID the
 * dump's unit and serial must match, and TearDown clears it together with everything the import
 * attached. NHibernate sessions are closed after each import and around the teardown so that reads
 * see the rows the import committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Tests;
using Torvavel.Solar.DatCom.BLDataImport;
using Torvavel.Solar.DatCom.BLDataImport.Args;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Converter.Args;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Database.Utils;

namespace Torvavel.Solar.DatCom.Tests
{
    /// <summary>
    /// The log import of 003 (BCImportDataLoggerMultiThread, as frmDownload runs it) against the
    /// MariaDB database of `./solaraccess setup`: a flash dump (layout in 005's LogDataReader) of
    /// an inverter and a sensor box, converted by StreamConverter, goes into a plant of its own
    /// that each test deletes again through ClearDatabase.
    /// </summary>
    [TestFixture]
    public class ImportTests
    {
        /// <summary>
        /// Sector size in bytes: the header is padded to one sector and the whole dump to a
        /// multiple of it, and the same value is also written into the header.
        /// </summary>
        private const int SECTOR = 32;
        /// <summary>
        /// Unit byte written into the dump header and used as the part before the dot in the
        /// plant's datalogger ID; the unknown-datalogger test uses UNIT + 1 so that no plant
        /// matches.
        /// </summary>
        private const byte UNIT = 0x07;
        /// <summary>
        /// The day every Clock(15, …) record falls on, as the detail-row timestamps assert;
        /// Day.AddDays(1) is the day of Clock(16, …).
        /// </summary>
        private static readonly DateTime Day = new DateTime(2025, 6, 15);

        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        /// <summary>
        /// Created per test in CreatePlant; its ID is what every read-back and the teardown look
        /// up.
        /// </summary>
        private DBPVSystem plant;
        /// <summary>
        /// Three big-endian bytes of the per-test number, copied into the dump header so that the
        /// dump's datalogger ID equals the plant's.
        /// </summary>
        private byte[] serial;

        [SetUp]
        public void CreatePlant()
        {
            // a datalogger ID of its own ("7.<serial>"), so that leftovers can't match it
            int number = (int)(DateTime.Now.Ticks / 10000 % 0xFFFFFF);
            // Ticks / 10000 gives milliseconds, and modulo 0xFFFFFF keeps the number below 2^24 so
            // it fits in three bytes, e.g. 0x123456 gives { 0x12, 0x34, 0x56 }.
            serial = new byte[] { (byte)(number >> 16), (byte)(number >> 8), (byte)number };

            // UNIT is a byte, so the concatenation renders it in decimal: with number 1193046 the
            // ID becomes "7.1193046", the same value the serial bytes encode.
            plant = TestPlant.Create(UNIT + "." + number, "Import test");
            plant.YieldFactor = 500;
            TestPlant.Save(plant);
        }

        [TearDown]
        public void DeletePlant()
        {
            // Drops the session that still holds the plant as saved in SetUp, so the GetById below
            // loads it from the database.
            NHibernateSessionManager.Instance.CloseSession();
            // read again: the import added the devices and channels
            new ClearDatabase().ClearPVSystem(factory.GetPVSystemDao().GetById(plant.ID, false));
            // Closed again so the next test starts without the deleted plant's objects in the
            // session.
            NHibernateSessionManager.Instance.CloseSession();
        }

        /// <summary>
        /// Returns the dump: a one-sector header, then the records back to back, padded with 0xFF
        /// to a whole number of sectors.
        /// </summary>
        private byte[] Flash(byte unit, params byte[][] records)
        {
            // The unit byte and the three serial bytes sit at offsets 13 to 16 of the header, and
            // the rest of the sector is filled with 0xFF.
            List<byte> flash = new List<byte> { 0x01, 0x00, 0x00, SECTOR, 0, 0, 0, 0, 0, 0, 0, 0, 0, unit, serial[0], serial[1], serial[2] };
            while (flash.Count < SECTOR) flash.Add(0xFF);
            // Records are not aligned to sectors; only the end of the last one is padded, so an
            // empty record list yields exactly one sector.
            foreach (byte[] record in records) flash.AddRange(record);
            while (flash.Count % SECTOR != 0) flash.Add(0xFF);
            return flash.ToArray();
        }

        /// <summary>
        /// Time-stamp record for the records after it: its day, hour and minute become the LogDate
        /// of those rows, e.g. Clock(15, 12, 5) yields Day plus 12 h 5 min in the first test.
        /// </summary>
        private static byte[] Clock(int day, int hour, int minute)
        {
            return new byte[] { 0x08, 0x00, 25, 6, (byte)day, (byte)hour, (byte)minute, 0 };
        }

        // inverter NT 60 DT FC (IG 30), data every 5 min, valid, 300 s, the energy in Ws, 230 V AC, 300 V DC, 5 A, 25 °C
        private static byte[] Inverter(int energy)
        {
            // The energy parameter is stored big-endian in the four bytes after the 300 s
            // duration; the status byte at index 5 is what the standby test overwrites.
            return new byte[] { 0x13, 0x60, 0xFC, 0x00, 0x25, 0x01, 0x01, 0x2C,
                (byte)(energy >> 24), (byte)(energy >> 16), (byte)(energy >> 8), (byte)energy,
                0x00, 0xE6, 0x01, 0x2C, 0x00, 0x05, 0x19 };
        }

        // sensor box NT 33 DT 02, data: 300 s, channel mask 01 (temperature 1): 250, unit 14 (°C), exponent 3 (1/10)
        private static readonly byte[] SensorData = { 0x0D, 0x33, 0x02, 0x00, 0x25, 0x01, 0x01, 0x2C, 0x01, 0x00, 0xFA, 0x14, 0x03 };

        // sensor box error record: flags 07 (kind, type, send), group 21 (sub device 2, class 1), number 05
        private static readonly byte[] SensorError = { 0x08, 0x33, 0x02, 0x00, 0x40, 0x07, 0x21, 0x05 };

        /// <summary>
        /// Converts the dump and imports it as frmDownload does (it runs build on a pool thread;
        /// here it runs on the test's thread), the plant found by the dump's datalogger ID, and
        /// returns the finished events. Cancelled: started on a pool thread and cancelled at once,
        /// as frmDownload's Cancel while the data are saved.
        /// </summary>
        private static List<ImportDataloggerFinishedEventArgs> Import(byte[] flash, bool cancelled = false)
        {
            // Set by the converter's finished handler and read only after done has been signalled.
            StreamConverterFinishedEventArgs converted = null;
            // The converter reports its end through an event, so the helper blocks on this until
            // the handler runs or 10 s pass.
            ManualResetEvent done = new ManualResetEvent(false);
            StreamConverter converter = new StreamConverter(flash, "test");
            converter.ConverterProgressEvent += delegate { };
            converter.ConverterFinishedEvent += delegate(object sender, StreamConverterFinishedEventArgs e)
            {
                converted = e;
                done.Set();
            };
            converter.startDataConvert();
            // A timeout fails the test here, before converted could be read while still null.
            Assert.That(done.WaitOne(10000), "no converter finished event");
            Assert.That(converted.success, Is.True);

            // Every ImportFinishedEvent is collected, so the tests can assert how many were
            // raised.
            List<ImportDataloggerFinishedEventArgs> finished = new List<ImportDataloggerFinishedEventArgs>();
            BCImportDataLoggerMultiThread import = new BCImportDataLoggerMultiThread();
            import.ImportProgressEvent += delegate { };
            import.ImportFinishedEvent += delegate(object sender, ImportDataloggerFinishedEventArgs e) { finished.Add(e); };
            import.ImportCulture = Thread.CurrentThread.CurrentCulture;
            import.Header = converted.Header;
            import.Values = converted.Values;
            import.ValuesDS = converted.ValuesDataset;
            // The cancelled path uses the importer's own thread start so that CancelImport can
            // reach a run in progress; the normal path calls build directly and returns when it is
            // done.
            if (cancelled)
            {
                import.startDataImport();
                import.CancelImport();
                // There is no event to wait on here, so a fixed 5 s gives the pool thread time to
                // end and raise its finished event before the list is returned.
                Thread.Sleep(5000);
            }
            else
                import.build();
            // Closes the import's session so the test's reads go through a new session and see the
            // committed rows.
            NHibernateSessionManager.Instance.CloseSession();
            return finished;
        }

        [Test]
        public void Import_WritesDetailDayMinMaxMonthYearAndErrorRows()
        {
            // Three intervals: two on Day five minutes apart and one on the next day, with the
            // sensor data and the error stamped by the first clock.
            List<ImportDataloggerFinishedEventArgs> finished = Import(Flash(UNIT,
                Clock(15, 12, 0), Inverter(3000), SensorData, SensorError,
                Clock(15, 12, 5), Inverter(6000),
                Clock(16, 8, 0), Inverter(3000)));

            Assert.That(finished.Count, Is.EqualTo(1));
            Assert.That(finished[0].success, Is.True, finished[0].errorMessage);

            DBPVSystem read = factory.GetPVSystemDao().GetById(plant.ID, false);
            DBDevice inverter = read.FindDeviceByNodeType("60");
            DBDevice sensor = read.FindDeviceByNodeType("33");
            Assert.That(inverter.DeviceGroup, Is.EqualTo("Wechselrichter"));
            Assert.That(sensor.DeviceGroup, Is.EqualTo("Sensorkarte"));

            // power (channel 5) = energy / duration: 3000 Ws / 300 s = 10 W
            DBChannelDescription power = inverter.GetChannelDescription(5, "detail");
            // The query range spans two days so the 16th's row is included, giving three power
            // rows in time order.
            IList<DBLogDetailValues> powers = factory.GetLogDetailValuesDao().QueryDeviceWerte(power.ID, Day, Day.AddDays(2));
            Assert.That(powers.Count, Is.EqualTo(3));
            Assert.That(powers[1].ID.LogDate, Is.EqualTo(Day.AddHours(12).AddMinutes(5)));
            // 6000 Ws over 300 s = 20 W for the 12:05 interval; the duration is stored as 5, in
            // minutes.
            Assert.That(powers[1].Value, Is.EqualTo(20));
            Assert.That(powers[1].Status, Is.EqualTo("GFD_Valid"));
            Assert.That(powers[1].LogDuration, Is.EqualTo(5));
            Assert.That(powers[1].XMLChannelID, Is.EqualTo(5));
            Assert.That(powers[1].PVSystem.ID, Is.EqualTo(plant.ID));

            DBLogMinMaxValues minMax = factory.GetLogMinMaxValuesDao().GetByConstraint(
                new QueryParameter("ChannelID", power.ID, QueryParameterType.Int))[0];
            // Min and max over the three detail values 10, 20 and 10.
            Assert.That(minMax.MinValue, Is.EqualTo(10));
            Assert.That(minMax.MaxValue, Is.EqualTo(20));

            // energy (channel 0) per day in Wh: 9000 Ws = 2.5 Wh, 3000 Ws = 0.8333 Wh
            DBChannelDescription energy = inverter.GetChannelDescription(0, "sum");
            Assert.That(DayValue(energy, Day).SumValue, Is.EqualTo(2.5));
            Assert.That(DayValue(energy, Day.AddDays(1)).SumValue, Is.EqualTo(0.8333));

            DBLogMonthValuesID monthID = new DBLogMonthValuesID();
            monthID.ChannelID = energy.ID;
            monthID.LogDate = new DateTime(2025, 6, 1);
            // The month sum adds the two day sums, 2.5 + 0.8333 = 3.3333 Wh; the year sum is the
            // same because all the data fall in June.
            Assert.That(factory.GetLogMonthValuesDao().GetById(monthID, false).SumValue, Is.EqualTo(3.3333));
            DBLogYearValuesID yearID = new DBLogYearValuesID();
            yearID.ChannelID = energy.ID;
            yearID.LogDate = new DateTime(2025, 1, 1);
            Assert.That(factory.GetLogYearValuesDao().GetById(yearID, false).SumValue, Is.EqualTo(3.3333));

            // sensor box temperature 1 (channel 340): 250 * 1/10 °C
            DBChannelDescription temperature = sensor.GetChannelDescription(340, "detail");
            Assert.That(temperature.UnitID, Is.EqualTo("14"));
            // 250 × 1/10 = 25 °C; with a single sample, the detail value and the day average are
            // equal.
            Assert.That(factory.GetLogDetailValuesDao().QueryDeviceWerte(temperature.ID, Day, Day.AddDays(1))[0].Value, Is.EqualTo(25));
            Assert.That(DayValue(sensor.GetChannelDescription(340, "sum"), Day).AvgValue, Is.EqualTo(25));

            // sensor error: class 1 * 100 + number 5, sub device 2
            IList<DBLogError> errors = factory.GetLogErrorDao().QueryDeviceErrors(sensor.ID);
            Assert.That(errors.Count, Is.EqualTo(1));
            // Error ID = class 1 × 100 + number 5 = 105, the sub device comes out as "2", and the
            // LogDate is that of the 12:00 clock before the record.
            Assert.That(errors[0].ID.ErrorID, Is.EqualTo(105));
            Assert.That(errors[0].ID.ErrorSubdevice, Is.EqualTo("2"));
            Assert.That(errors[0].ID.LogDate, Is.EqualTo(Day.AddHours(12)));
            Assert.That(errors[0].DataloggerID, Is.EqualTo(plant.DataloggerID));
            Assert.That(errors[0].ErrorDeviceType, Is.EqualTo("Sensorkarte"));
        }

        [Test]
        public void Import_OfStandbyRecordsOnly_KeepsTheStoredMinMax()
        {
            // The first import leaves min = max = 10 W from a single 3000 Ws record.
            Import(Flash(UNIT, Clock(15, 12, 0), Inverter(3000)));
            // Same energy as the first import; only the status byte is changed below.
            byte[] standby = Inverter(3000);
            // status 0A: manual standby, no valid value
            standby[5] = 0x0A;
            List<ImportDataloggerFinishedEventArgs> finished = Import(Flash(UNIT, Clock(15, 12, 5), standby));

            Assert.That(finished[0].success, Is.True, finished[0].errorMessage);
            DBChannelDescription power = factory.GetPVSystemDao().GetById(plant.ID, false).FindDeviceByNodeType("60").GetChannelDescription(5, "detail");
            DBLogMinMaxValues minMax = factory.GetLogMinMaxValuesDao().GetByConstraint(
                new QueryParameter("ChannelID", power.ID, QueryParameterType.Int))[0];
            // The standby record carries no valid value, so the stored 10/10 stays.
            Assert.That(minMax.MinValue, Is.EqualTo(10));
            Assert.That(minMax.MaxValue, Is.EqualTo(10));
        }

        [Test]
        public void Import_OfTheSameTimesAgain_RewritesChangedRowsWidensMinMaxAndKeepsOneErrorRow()
        {
            // The first import stores 10 W at 12:00 and one sensor error.
            Import(Flash(UNIT, Clock(15, 12, 0), Inverter(3000), SensorError));
            // The second import repeats 12:00 with twice the energy and the same error, and adds
            // 12:05 with half the original energy.
            List<ImportDataloggerFinishedEventArgs> finished = Import(Flash(UNIT,
                Clock(15, 12, 0), Inverter(6000), SensorError, Clock(15, 12, 5), Inverter(1500)));

            Assert.That(finished[0].success, Is.True, finished[0].errorMessage);
            DBPVSystem read = factory.GetPVSystemDao().GetById(plant.ID, false);
            DBDevice inverter = read.FindDeviceByNodeType("60");

            DBChannelDescription power = inverter.GetChannelDescription(5, "detail");
            IList<DBLogDetailValues> powers = factory.GetLogDetailValuesDao().QueryDeviceWerte(power.ID, Day, Day.AddDays(1));
            Assert.That(powers.Count, Is.EqualTo(2));
            // 12:00 is rewritten to 6000 / 300 = 20 W, and 12:05 is 1500 / 300 = 5 W.
            Assert.That(powers[0].Value, Is.EqualTo(20));
            Assert.That(powers[1].Value, Is.EqualTo(5));

            DBLogMinMaxValues minMax = factory.GetLogMinMaxValuesDao().GetByConstraint(
                new QueryParameter("ChannelID", power.ID, QueryParameterType.Int))[0];
            // The bounds cover both new values, 5 and 20.
            Assert.That(minMax.MinValue, Is.EqualTo(5));
            Assert.That(minMax.MaxValue, Is.EqualTo(20));

            // the larger day sum wins: 7500 Ws = 2.0833 Wh over 3000 Ws = 0.8333 Wh
            DBChannelDescription energy = inverter.GetChannelDescription(0, "sum");
            Assert.That(DayValue(energy, Day).SumValue, Is.EqualTo(2.0833));
            DBLogMonthValuesID monthID = new DBLogMonthValuesID();
            monthID.ChannelID = energy.ID;
            monthID.LogDate = new DateTime(2025, 6, 1);
            Assert.That(factory.GetLogMonthValuesDao().GetById(monthID, false).SumValue, Is.EqualTo(2.0833));

            // The repeated error record does not add a second row.
            Assert.That(factory.GetLogErrorDao().QueryDeviceErrors(read.FindDeviceByNodeType("33").ID).Count, Is.EqualTo(1));
        }

        [Test]
        public void Import_CancelledWhileRunning_EndsWithTheCancelsFailureAlone()
        {
            // Cancelled right after the start; Import then waits 5 s before returning the events.
            List<ImportDataloggerFinishedEventArgs> finished = Import(Flash(UNIT, Clock(15, 12, 0), Inverter(3000)), true);

            // Exactly one finished event, and it reports failure.
            Assert.That(finished.Select(f => f.success), Is.EqualTo(new[] { false }));
        }

        [Test]
        public void Import_OfUnknownDatalogger_FinishesWithoutSuccessAndWritesNothing()
        {
            // UNIT + 1 gives "8.<number>", an ID that no saved plant has.
            List<ImportDataloggerFinishedEventArgs> finished = Import(Flash((byte)(UNIT + 1), Clock(15, 12, 0), Inverter(3000)));

            Assert.That(finished.Count, Is.EqualTo(1));
            Assert.That(finished[0].success, Is.False);
            // Nothing was attached to the test's plant.
            Assert.That(factory.GetPVSystemDao().GetById(plant.ID, false).Devices, Is.Empty);
        }

        /// <summary>
        /// Loads a channel's day row by its composite ID of channel and day.
        /// </summary>
        private DBLogDayValues DayValue(DBChannelDescription channel, DateTime day)
        {
            DBLogDayValuesID id = new DBLogDayValuesID();
            id.ChannelID = channel.ID;
            id.LogDate = day;
            return factory.GetLogDayValuesDao().GetById(id, false);
        }
    }
}
