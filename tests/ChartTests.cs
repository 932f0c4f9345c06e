/*
 * Checks chart value queries and the Excel day and detail exports against a plant that SetUp
 * writes to the database before each test. The plant has Multiplicator 2 and one inverter with a
 * peak power of 4000. The inverter has channel 0, holding day sums of 10000.125 and 10001.125 on
 * June 1 and 2, 2009, and channel 5, holding detail values 100, 101 and 102 at 12:00, 12:15 and
 * 12:30 of June 1. ChartValues returns its tables directly. DataExport reports through events, so
 * each export test waits on a ManualResetEvent before it reads the workbook back with ReadBack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NUnit.Framework;
using Torvavel.Solar.DatCom.ChartBL;
using Torvavel.Solar.DatCom.Database;

namespace Tests
{
    /// <summary>
    /// Chart values and the Excel data export (004) against the MariaDB database of
    /// `./solaraccess setup`: each test gets a plant of its own (one inverter with a day-sum and a
    /// detail energy channel and their values, written through the DAOs) and deletes it again
    /// through ClearDatabase.
    /// </summary>
    [TestFixture]
    public class ChartTests
    {
        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        private DBPVSystem plant;
        private DBDevice inverter;
        private DBChannelDescription sumChannel;
        private DBChannelDescription detailChannel;
        /// <summary>
        /// Every stored value and every queried range is anchored to this date, so moving it moves
        /// the whole fixture.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2009, 6, 1);

        [SetUp]
        public void CreatePlantWithValues()
        {
            // The ticks make the first argument differ from run to run. The name "Chart test" is
            // what the exported sheet shows in its first cell.
            plant = TestPlant.Create("chart." + DateTime.Now.Ticks, "Chart test");
            // The chart value tests expect the stored sums unscaled, and the export tests expect
            // them doubled, for example 10001.125 * 2 = 20002.25.
            plant.Multiplicator = 2;
            // The 4000 is the peak power that the kWp test divides by, as 4 kWp. "IG" shows up in
            // the export as "Inverter", followed by the inverter number 1.
            inverter = TestPlant.AddInverter(plant, "60", "IG", 1, 4000);
            sumChannel = TestPlant.AddChannel(inverter, 0, "sum", "1");
            detailChannel = TestPlant.AddChannel(inverter, 5, "detail", "1");

            // The plant is saved before the value rows, which use the channel IDs.
            TestPlant.InTransaction(() =>
            {
                factory.GetPVSystemDao().Save(plant);
                // Day sums: i = 0 gives Day with 10000.125, and i = 1 gives Day+1 with 10001.125.
                for (int i = 0; i < 2; i++)
                {
                    DBLogDayValues day = new DBLogDayValues();
                    day.ID = new DBLogDayValuesID();
                    day.ID.ChannelID = sumChannel.ID;
                    day.ID.LogDate = Day.AddDays(i);
                    day.SumValue = 10000.125 + i;
                    factory.GetLogDayValuesDao().Save(day);
                }
                // Three rows 15 minutes apart, matching LogInterval 15: i = 2 gives 12:30 with the
                // value 102.
                for (int i = 0; i < 3; i++)
                {
                    DBLogDetailValues detail = new DBLogDetailValues();
                    detail.ID = new DBLogDetailValuesID();
                    detail.ID.ChannelID = detailChannel.ID;
                    detail.ID.LogDate = Day.AddHours(12).AddMinutes(15 * i);
                    detail.Value = 100 + i;
                    detail.Status = "GFD_Valid";
                    detail.LogInterval = 15;
                    detail.LogDuration = 15;
                    detail.PVSystem = plant;
                    // XMLChannelID 5 matches the detail channel's number.
                    detail.XMLChannelID = 5;
                    detail.LogFilePosition = "0";
                    factory.GetLogDetailValuesDao().Save(detail);
                }
            });
        }

        [TearDown]
        public void DeletePlant()
        {
            TestPlant.Delete(plant);
        }

        [Test]
        public void ChartValuesReturnTheDayAndDetailValuesOfAChannel()
        {
            // The flags are false, false: not combined and not kWp-scaled. The inclusive range
            // Day..Day+1 returns one table row for the one channel, holding both days.
            ValuesDataSet.MyDataTable days = new ChartValues().GetDayValues(false, false, Day, Day.AddDays(1), sumChannel);
            Assert.AreEqual(1, days.Count);
            DayValueDataSet.ValueDataTable dayValues = ((ValuesDataSet.MyDataRow)days.Rows[0]).DayValues;
            Assert.AreEqual(2, dayValues.Count);
            Assert.AreEqual(Day.AddDays(1), ((DayValueDataSet.ValueDataRow)dayValues.Rows[1]).logDate);
            Assert.AreEqual(10001.125, ((DayValueDataSet.ValueDataRow)dayValues.Rows[1]).sumVal);

            // The same range holds all three detail times of June 1.
            ValuesDataSet.MyDataTable details = new ChartValues().GetDetailsValues(false, false, Day, Day.AddDays(1), detailChannel);
            DetailValueDataSet.ValueDataTable detailValues = ((ValuesDataSet.MyDataRow)details.Rows[0]).DetailValues;
            Assert.AreEqual(3, detailValues.Count);
            DetailValueDataSet.ValueDataRow last = (DetailValueDataSet.ValueDataRow)detailValues.Rows[2];
            Assert.AreEqual(Day.AddHours(12).AddMinutes(30), last.logDate);
            Assert.AreEqual(102, last.Value);
            Assert.AreEqual(15, last.LogIntervall);
        }

        [Test]
        public void KwpScalesTheDaySumsOfChannelZeroByThePeakPower()
        {
            // With the kWp flag and a range of Day..Day, only the first day is returned: 10000.125
            // / 4 = 2500.03125.
            ValuesDataSet.MyDataTable days = new ChartValues().GetDayValues(false, true, Day, Day, sumChannel);
            // 10000.125 Wh from 4 kWp
            Assert.AreEqual(2500.03125, ((DayValueDataSet.ValueDataRow)((ValuesDataSet.MyDataRow)days.Rows[0]).DayValues.Rows[0]).sumVal);
        }

        [Test]
        public void CombinedDetailValuesAreSummedPerLogTime()
        {
            // The same channel is passed twice and combined, so each log time holds the sum of two
            // equal values: at 12:15, 101 + 101 = 202.
            ValuesDataSet.MyDataTable details = new ChartValues().GetDetailsValues(true, false, Day, Day.AddDays(1), detailChannel, detailChannel);
            Assert.AreEqual(1, details.Count);
            DetailValueDataSet.ValueDataTable sums = ((ValuesDataSet.MyDataRow)details.Rows[0]).DetailValues;
            Assert.AreEqual(3, sums.Count);
            Assert.AreEqual(202, ((DetailValueDataSet.ValueDataRow)sums.Rows[1]).Value);
        }

        [Test]
        public void DayExportWritesAnXlsWithTheScaledDaySums()
        {
            DataExport export = new DataExport();
            List<int> progress = new List<int>();
            DataExportFinishedEventArgs finished = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The progress values are collected in order, to be compared after the finished event.
            export.ExportProgressHandler += (sender, e) => progress.Add(e.progress);
            export.ExportFinishedHandler += (sender, e) => { finished = e; done.Set(); };

            // The export runs in the background. Its result arrives only through
            // ExportFinishedHandler, which sets done.
            export.doDataExportForDayVals(plant.ID, Day, Day.AddDays(1));

            // After a minute without the finished event the test fails instead of hanging.
            Assert.IsTrue(done.WaitOne(60000), "ExportFinishedHandler not raised");
            CollectionAssert.AreEqual(new[] { 20, 40, 100 }, progress);
            Assert.AreEqual(1, finished.ExcelFiles.Count);
            ISheet sheet = ReadBack(finished.ExcelFiles[0]);
            Assert.AreEqual("Chart test", sheet.GetRow(0).GetCell(0).StringCellValue);
            // The inverter's caption is the English text of "IG", not the key
            Assert.AreEqual("Inverter 1 [Wh]", sheet.GetRow(1).GetCell(1).StringCellValue);
            // Row 2 holds the first day, so row 3 holds the second, Day+1.
            Assert.AreEqual(Day.AddDays(1).ToShortDateString(), sheet.GetRow(3).GetCell(0).StringCellValue);
            // 10001.125 Wh times the plant's Multiplicator 2, rounded to 2 places
            Assert.AreEqual(20002.25, sheet.GetRow(3).GetCell(1).NumericCellValue);
        }

        [Test]
        public void DayExportListsTheDaysOfTwoYearsInDateOrder()
        {
            // This adds a value in the previous year, so the export range spans two years.
            DateTime newYearsEve = new DateTime(2008, 12, 31);
            TestPlant.InTransaction(() =>
            {
                DBLogDayValues day = new DBLogDayValues();
                day.ID = new DBLogDayValuesID();
                day.ID.ChannelID = sumChannel.ID;
                day.ID.LogDate = newYearsEve;
                day.SumValue = 500;
                factory.GetLogDayValuesDao().Save(day);
            });
            DataExport export = new DataExport();
            DataExportFinishedEventArgs finished = null;
            ManualResetEvent done = new ManualResetEvent(false);
            export.ExportProgressHandler += (sender, e) => { };
            export.ExportFinishedHandler += (sender, e) => { finished = e; done.Set(); };

            // In a day-first date format, the text of June 1, 2009 sorts before that of December
            // 31, 2008. An order by text would therefore put the later day first.
            export.doDataExportForDayVals(plant.ID, newYearsEve, Day);

            Assert.IsTrue(done.WaitOne(60000), "ExportFinishedHandler not raised");
            // the first day row is the earliest day, not the first date text
            Assert.AreEqual(newYearsEve.ToShortDateString(), ReadBack(finished.ExcelFiles[0]).GetRow(2).GetCell(0).StringCellValue);
        }

        [Test]
        public void DetailExportWithOneFilePerChannelRaisesTheFileEvent()
        {
            DataExport export = new DataExport();
            DataExportNumOfFilesEventArgs file = null;
            DataExportFinishedEventArgs finished = null;
            ManualResetEvent done = new ManualResetEvent(false);
            export.ExportProgressHandler += (sender, e) => { };
            // The file event reports how many files the export writes and which one is current.
            export.ExportFileHandler += (sender, e) => file = e;
            export.ExportFinishedHandler += (sender, e) => { finished = e; done.Set(); };

            // With the last argument false, the test expects one file per detail channel. The
            // plant has one such channel, so both counts are 1.
            export.doDataExportForDetailVals(plant.ID, Day, Day.AddDays(1), false);

            Assert.IsTrue(done.WaitOne(60000), "ExportFinishedHandler not raised");
            Assert.AreEqual(1, file.NumOfFiles, "one file per detail channel");
            Assert.AreEqual(1, file.ActualFile);
            ISheet sheet = ReadBack(finished.ExcelFiles[0]);
            // Energy (channel 5) is multiplied by the Multiplicator: 101 * 2
            Assert.AreEqual(202, sheet.GetRow(3).GetCell(1).NumericCellValue);
        }

        /// <summary>
        /// Saves the workbook as .xls and reads its first sheet back through NPOI.
        /// </summary>
        private static ISheet ReadBack(GemBox.Spreadsheet.ExcelFile workbook)
        {
            // A GUID in the file name keeps parallel runs apart. The finally block removes the
            // file even when saving or reading fails.
            string file = Path.Combine(Path.GetTempPath(), "ChartTests." + Guid.NewGuid() + ".xls");
            try
            {
                workbook.SaveXls(file);
                using (FileStream stream = File.OpenRead(file))
                {
                    // The HSSFWorkbook is built from the stream when it is constructed, so the
                    // returned sheet stays usable after the stream closes and the file is deleted.
                    return new HSSFWorkbook(stream).GetSheetAt(0);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
