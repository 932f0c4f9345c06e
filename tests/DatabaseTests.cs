using System;
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Database.Utils;

namespace Tests
{
    /// <summary>
    /// The database layer (007) against the MariaDB database of `./solaraccess setup`: each test
    /// gets a plant of its own (one inverter with a day and a detail channel, one connection) and
    /// deletes it again through ClearDatabase.
    /// </summary>
    [TestFixture]
    public class DatabaseTests
    {
        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        private DBPVSystem plant;
        private DBDevice inverter;
        private DBChannelDescription dayChannel;
        private DBChannelDescription detailChannel;
        private static readonly DateTime Day = new DateTime(2009, 6, 1);

        [SetUp]
        public void CreatePlant()
        {
            plant = TestPlant.Create("test." + DateTime.Now.Ticks, "Database test");
            inverter = TestPlant.AddInverter(plant, "2", "IG", 0, 5000);
            dayChannel = TestPlant.AddChannel(inverter, 0, "day", "Wh");
            detailChannel = TestPlant.AddChannel(inverter, 5, "detail", "Wh");
            TestPlant.AddConnection(plant, "lntcp", "lntcp://127.0.0.1:50100");
            TestPlant.Save(plant);
        }

        [TearDown]
        public void DeletePlant()
        {
            TestPlant.Delete(plant);
        }

        [Test]
        public void SavedPlantReadsBackWithDeviceChannelsAndConnection()
        {
            DBPVSystem read = factory.GetPVSystemDao().GetByDataloggerID(plant.DataloggerID);

            Assert.AreEqual(plant.ID, read.ID);
            Assert.AreEqual(162, read.Country.ID);
            Assert.AreEqual("lntcp://127.0.0.1:50100", ((DBConnection)read.ConnectionStrings[0]).ConnectionObject);
            Assert.AreEqual(1, read.InverterDevices.Count);
            Assert.AreEqual(2, factory.GetChannelDescriptionDao().QueryChannelDesc(read.Devices[0].ID).Count);
            Assert.AreEqual(detailChannel.ID, read.Devices[0].GetChannelDescription(5, "detail").ID);
        }

        [Test]
        public void LastDownloadIsTheImportWithTheLatestLogRange()
        {
            List<DBImport> imports = new List<DBImport>();
            TestPlant.InTransaction(() =>
            {
                foreach (int days in new int[] { 3, 5, 1 })
                {
                    DBImport import = new DBImport();
                    import.PVSystem = plant;
                    import.LogRangeEndTime = Day.AddDays(days);
                    imports.Add(factory.GetImport().Save(import));
                }
            });
            try
            {
                Assert.AreEqual(Day.AddDays(5), factory.GetPVSystemDao().GetLastDownload(plant.ID).LogRangeEndTime);
            }
            finally
            {
                // ClearDatabase leaves a plant's imports
                TestPlant.InTransaction(() => imports.ForEach(import => factory.GetImport().Delete(import)));
            }
        }

        [Test]
        public void GetByIdOfMissingRowThrowsNotFoundException()
        {
            Assert.Throws<NotFoundException>(() => factory.GetPVSystemDao().GetById(-1, false));
            DBLogDayValuesID key = new DBLogDayValuesID();
            key.ChannelID = dayChannel.ID;
            key.LogDate = Day;
            Assert.Throws<NotFoundException>(() => factory.GetLogDayValuesDao().GetById(key, false));
        }

        [Test]
        public void DayValueQueries()
        {
            ILogDayValuesDao dao = factory.GetLogDayValuesDao();
            Assert.AreEqual(-1, dao.QueryMaxValue(dayChannel.ID), "no values yet");
            TestPlant.InTransaction(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    DBLogDayValues v = new DBLogDayValues();
                    v.ID = new DBLogDayValuesID();
                    v.ID.ChannelID = dayChannel.ID;
                    v.ID.LogDate = Day.AddDays(i);
                    v.SumValue = 10 * (i + 1);
                    v.MinValue = i;
                    v.MaxValue = 100 + i;
                    v.AvgValue = 2;
                    dao.Save(v);
                }
            });

            Assert.AreEqual(3, dao.QueryDeviceWerte(dayChannel.ID, Day, Day.AddDays(2)).Count);
            Assert.AreEqual(20, dao.QueryChartValues(dayChannel.ID, Day, Day.AddDays(2))[1].YValue);
            Assert.AreEqual(30, dao.QueryMaxValue(dayChannel.ID), "the largest day sum");
            Assert.AreEqual(Day.AddDays(2), dao.QueryMaxDate(dayChannel.ID));
            Assert.AreEqual(30, dao.QuerySumValue(dayChannel.ID, Day.AddDays(2)));
            Assert.AreEqual(Day.AddDays(1), dao.QueryMinMaxDateFromRange(dayChannel.ID, Day.AddDays(1), Day.AddDays(5)).MinDate);
            MonthValuesReport month = dao.QueryMonthReport(dayChannel.ID, Day);
            Assert.AreEqual(60, month.Sum);
            Assert.AreEqual(3, month.Count);
            IList park = dao.QueryParkDayValues(plant.ID, 0, Day, Day.AddDays(2));
            Assert.AreEqual(3, park.Count);
            Assert.AreEqual(10, ((DBParkDayValues)park[0]).SumValue);
        }

        [Test]
        public void MonthAndYearValueQueries()
        {
            TestPlant.InTransaction(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    DBLogMonthValues m = new DBLogMonthValues();
                    m.ID = new DBLogMonthValuesID();
                    m.ID.ChannelID = dayChannel.ID;
                    m.ID.LogDate = Day.AddMonths(i);
                    m.SumValue = 300 + i;
                    m.MaxValue = 7 + i;
                    factory.GetLogMonthValuesDao().Save(m);
                }
                DBLogYearValues y = new DBLogYearValues();
                y.ID = new DBLogYearValuesID();
                y.ID.ChannelID = dayChannel.ID;
                y.ID.LogDate = new DateTime(2009, 1, 1);
                y.SumValue = 601;
                factory.GetLogYearValuesDao().Save(y);
            });

            ILogMonthValuesDao months = factory.GetLogMonthValuesDao();
            Assert.AreEqual(2, months.QueryDeviceValues(dayChannel.ID, Day).Count);
            Assert.AreEqual(601, months.QueryYearReport(dayChannel.ID, Day).Sum);
            Assert.AreEqual(301, months.QueryMaxValue(dayChannel.ID), "the largest month sum");
            IList parkMonths = months.QueryParkMonthValues(plant.ID, 0, Day, Day.AddMonths(1));
            Assert.AreEqual(301, ((DBParkMonthValues)parkMonths[1]).SumValue);

            ILogYearValuesDao years = factory.GetLogYearValuesDao();
            Assert.AreEqual(1, years.QueryDeviceValues(dayChannel.ID, Day.AddYears(-1), Day).Count);
            Assert.AreEqual(new DateTime(2009, 1, 1), years.QueryMaxDate(dayChannel.ID));
            IList parkYears = years.QueryParkYearValues(plant.ID, 0, Day.AddYears(-1), Day);
            Assert.AreEqual(601, ((DBParkYearValues)parkYears[0]).SumValue);
        }

        [Test]
        public void DetailAndMinMaxValueQueries()
        {
            ILogDetailValuesDao dao = factory.GetLogDetailValuesDao();
            TestPlant.InTransaction(() =>
            {
                for (int i = 0; i < 4; i++)
                {
                    DBLogDetailValues v = new DBLogDetailValues();
                    v.ID = new DBLogDetailValuesID();
                    v.ID.ChannelID = detailChannel.ID;
                    v.ID.LogDate = Day.AddHours(12).AddMinutes(15 * i);
                    v.Value = 1000 + i;
                    v.Status = "GFD_Valid";
                    v.LogInterval = 15;
                    v.LogDuration = 15;
                    v.PVSystem = plant;
                    v.XMLChannelID = 5;
                    dao.Save(v);
                }
                DBLogMinMaxValues minMax = new DBLogMinMaxValues();
                minMax.ChannelID = detailChannel.ID;
                minMax.MinValue = 1000;
                minMax.MaxValue = 1003;
                factory.GetLogMinMaxValuesDao().Save(minMax);
            });

            Assert.AreEqual(4, dao.QueryDeviceWerte(detailChannel.ID, Day, Day.AddDays(1)).Count);
            List<ChartValuesObject> chart = dao.QueryChartValues(detailChannel.ID, Day, Day.AddDays(1));
            Assert.AreEqual(ChartValuesObjectType.Detail, chart[3].ObjectType);
            Assert.AreEqual(1003, chart[3].YValue);
            IList park = dao.QueryParkDetailValues(plant.ID, 5, Day, Day.AddDays(1));
            Assert.AreEqual(4, park.Count);
            Assert.AreEqual(1001, ((DBParkDetailValues)park[1]).SumValue);
            Assert.AreEqual(1003, dao.QueryMaxValue(detailChannel.ID));
            Assert.AreEqual(1000, dao.QueryMinValue(detailChannel.ID));
        }

        [Test]
        public void ClearDatabaseDeletesPlantWithItsValues()
        {
            TestPlant.InTransaction(() =>
            {
                DBLogDayValues v = new DBLogDayValues();
                v.ID = new DBLogDayValuesID();
                v.ID.ChannelID = dayChannel.ID;
                v.ID.LogDate = Day;
                factory.GetLogDayValuesDao().Save(v);
            });

            new ClearDatabase().ClearPVSystem(plant);

            NHibernateSessionManager.Instance.CloseSession();
            Assert.Throws<NotFoundException>(() => factory.GetPVSystemDao().GetById(plant.ID, false));
            Assert.AreEqual(0, factory.GetLogDayValuesDao().QueryDeviceWerte(dayChannel.ID, Day, Day).Count);
            Assert.AreEqual(0, factory.GetChannelDescriptionDao().QueryChannelDesc(inverter.ID).Count);
        }
    }
}
