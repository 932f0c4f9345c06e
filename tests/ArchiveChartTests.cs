using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.SolarAccess;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Forms;

namespace Tests
{
    /// <summary>
    /// The archive and park charts (012's ChartStuff, DrawChannelObject, DrawParkObject, the
    /// archive and park forms) against the MariaDB database of `./solaraccess setup`: each test's
    /// plants (one inverter with an energy sum channel and a power detail channel, with day,
    /// month, year and detail rows written through the DAOs) are deleted again through
    /// ClearDatabase.
    /// </summary>
    [TestFixture]
    public class ArchiveChartTests
    {
        private readonly IDaoFactory factory = new NHibernateDaoFactory();
        private readonly List<DBPVSystem> plants = new List<DBPVSystem>();
        // The first of the current month: the park form starts in that month.
        private static readonly DateTime Month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

        [TearDown]
        public void DeletePlants()
        {
            foreach (DBPVSystem plant in plants)
                TestPlant.Delete(plant);
            plants.Clear();
        }

        /// <summary>
        /// A plant whose inverter logged the given day sums on the first days of the month (in Wh,
        /// each day's largest record 630 Wh), their month sum, their year sum and three power
        /// values (W) on the first day with their extremes.
        /// </summary>
        private DBPVSystem CreatePlant(params double[] daySums)
        {
            DBPVSystem plant = TestPlant.Create("archivechart." + DateTime.Now.Ticks, "Archive chart test " + DateTime.Now.Ticks);
            plant.Multiplicator = 1;
            DBDevice inverter = TestPlant.AddInverter(plant, "60", "IG", 1, 4000);
            DBChannelDescription sum = TestPlant.AddChannel(inverter, 0, "sum", "1");
            DBChannelDescription detail = TestPlant.AddChannel(inverter, 5, "detail", "2");
            TestPlant.InTransaction(() =>
            {
                factory.GetPVSystemDao().Save(plant);
                for (int i = 0; i < daySums.Length; i++)
                {
                    DBLogDayValues day = new DBLogDayValues();
                    day.ID = new DBLogDayValuesID();
                    day.ID.ChannelID = sum.ID;
                    day.ID.LogDate = Month.AddDays(i);
                    day.SumValue = daySums[i];
                    day.MaxValue = 630;
                    factory.GetLogDayValuesDao().Save(day);
                }
                DBLogMonthValues month = new DBLogMonthValues();
                month.ID = new DBLogMonthValuesID();
                month.ID.ChannelID = sum.ID;
                month.ID.LogDate = Month;
                month.SumValue = daySums.Sum();
                month.MaxValue = 630;
                factory.GetLogMonthValuesDao().Save(month);
                DBLogYearValues year = new DBLogYearValues();
                year.ID = new DBLogYearValuesID();
                year.ID.ChannelID = sum.ID;
                year.ID.LogDate = new DateTime(Month.Year, 1, 1);
                year.SumValue = daySums.Sum();
                year.MaxValue = 630;
                factory.GetLogYearValuesDao().Save(year);
                for (int i = 0; i < 3; i++)
                {
                    DBLogDetailValues value = new DBLogDetailValues();
                    value.ID = new DBLogDetailValuesID();
                    value.ID.ChannelID = detail.ID;
                    value.ID.LogDate = Month.AddHours(12).AddMinutes(15 * i);
                    value.Value = 100 + i;
                    value.Status = "GFD_Valid";
                    value.LogInterval = 15;
                    value.LogDuration = 15;
                    value.PVSystem = plant;
                    value.XMLChannelID = 5;
                    value.LogFilePosition = "0";
                    factory.GetLogDetailValuesDao().Save(value);
                }
                // The import keeps each detail channel's extremes beside its values.
                DBLogMinMaxValues minMax = new DBLogMinMaxValues();
                minMax.ChannelID = detail.ID;
                minMax.MinValue = 100;
                minMax.MaxValue = 102;
                factory.GetLogMinMaxValuesDao().Save(minMax);
            });
            plants.Add(plant);
            return plant;
        }

        private DBChannelDescription Channel(DBPVSystem plant, string level)
        {
            return factory.GetPVSystemDao().GetById(plant.ID, false).InverterDevices[0].GetChannelDescription(level == "sum" ? 0 : 5, level);
        }

        private static object Field(object form, string name)
        {
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Call(object form, string name, params object[] args)
        {
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        private static double[][] Points(DrawChannelObject drawn)
        {
            return drawn.SeriesPoints.Select(p => new[] { p.XValue, p.YValues[0] }).ToArray();
        }

        private static double[] Point(DateTime date, double value)
        {
            return new[] { date.ToOADate(), value };
        }

        [Test]
        public void AnArchiveEntryOpensInTheMonthViewWithItsDaySums()
        {
            DBPVSystem plant = CreatePlant(12000, 15500);
            DBChannelDescription sum = Channel(plant, "sum");
            using (frmArchiveInverter form = new frmArchiveInverter())
            {
                form.CurDevice = sum.Device;
                form.Channels = new List<DBChannelDescription> { sum };
                Call(form, "frmArchiveInverter_Load", form, EventArgs.Empty);

                DrawChannelObject drawn = ((ChartStuff)Field(form, "cStuff")).ListDrawObjects[0];
                Assert.AreEqual(PointOfView.Month, drawn.View);
                // Wh in kWh, the unit that suits the largest day sum
                CollectionAssert.AreEqual(new[] { Point(Month, 12), Point(Month.AddDays(1), 15.5) }, Points(drawn));
                Assert.AreEqual("kWh", drawn.MinMaxValsAndUnit.Unit.Name);
            }
        }

        [Test]
        public void DayMonthAndYearViewsOfAChannelDrawItsStoredRows()
        {
            DBPVSystem plant = CreatePlant(12000, 15500, 800000);
            Chart chart = new Chart();
            chart.ChartAreas.Add("Default");
            ChartStuff cStuff = new ChartStuff(chart);
            // The archive form's view names, as it sets them on its draw objects, and the X labels
            // of each view: its step and the format its dates are written in
            var views = new[]
            {
                new { View = PointOfView.Minutes, Level = "detail", Expected = new[] { Point(Month.AddHours(12), 100), Point(Month.AddHours(12.25), 101), Point(Month.AddHours(12.5), 102) }, Labels = "Hours t" },
                new { View = PointOfView.Month, Level = "sum", Expected = new[] { Point(Month, 12), Point(Month.AddDays(1), 15.5), Point(Month.AddDays(2), 800) }, Labels = "Days dd" },
                new { View = PointOfView.Year, Level = "sum", Expected = new[] { Point(Month, 827.5) }, Labels = "Months MMM yyyy" },
            };
            foreach (var view in views)
            {
                DrawChannelObject drawn = new DrawChannelObject(Channel(plant, view.Level)) { View = view.View };
                cStuff.ListDrawObjects.Clear();
                cStuff.ListDrawObjects.Add(drawn);
                cStuff.SetStartAndEndDate(Month);
                cStuff.DrawChart(false, false, false, true);

                CollectionAssert.AreEqual(view.Expected, Points(drawn), view.View.ToString());
                Assert.GreaterOrEqual(chart.ChartAreas["Default"].AxisY.Maximum, view.Expected.Max(p => p[1]), view.View + ": the axis holds the values");
                Axis x = chart.ChartAreas["Default"].AxisX;
                Assert.AreEqual(view.Labels, x.IntervalType + " " + x.LabelStyle.Format, view.View + ": the X labels");
            }
        }

        [Test]
        public void TheParkTotalViewDrawsEachPlantsSumsInEveryView()
        {
            DBPVSystem first = CreatePlant(12000, 15500);
            DBPVSystem second = CreatePlant(30000);
            int scaled = CreatePlant(30000).ID;
            TestPlant.InTransaction(() => factory.GetPVSystemDao().GetById(scaled, false).Multiplicator = 2);
            using (frmPark form = new frmPark())
            {
                form.pView = ParkView.TotalView;
                form.ListSystems = new List<DBPVSystem> { factory.GetPVSystemDao().GetById(first.ID, false), factory.GetPVSystemDao().GetById(second.ID, false), factory.GetPVSystemDao().GetById(scaled, false) };
                Call(form, "frmPark_Load", form, EventArgs.Empty);
                List<DrawParkObject> park = ((ChartStuff)Field(form, "cStuff")).Park;

                // The form starts in the month view: the day sums in kWh
                CollectionAssert.AreEqual(new[] { Point(Month, 12), Point(Month.AddDays(1), 15.5) }, Points(park[0]));
                CollectionAssert.AreEqual(new[] { Point(Month, 30) }, Points(park[1]));
                CollectionAssert.AreEqual(new[] { Point(Month, 60) }, Points(park[2]));

                // Two right clicks lead up to the year and then the total view: the year sums
                MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0);
                Call(form, "chartPark_MouseClick", form, right);
                Call(form, "chartPark_MouseClick", form, right);
                DateTime year = new DateTime(Month.Year, 1, 1);
                CollectionAssert.AreEqual(new[] { Point(year, 27.5) }, Points(park[0]));
                CollectionAssert.AreEqual(new[] { Point(year, 30) }, Points(park[1]));
                // each redraw scales a plant's values by its multiplicator once
                CollectionAssert.AreEqual(new[] { Point(year, 60) }, Points(park[2]));
                // labelled by years
                Axis x = ((ChartStuff)Field(form, "cStuff")).ChartArchive.ChartAreas["Default"].AxisX;
                Assert.AreEqual("Years yyyy", x.IntervalType + " " + x.LabelStyle.Format);
            }
        }
    }
}
