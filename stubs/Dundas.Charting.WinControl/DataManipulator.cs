// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Collections.Generic;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Operations on the data of a chart's series.
    /// </summary>
    public class DataManipulator
    {
        private readonly Chart m_Chart;

        internal DataManipulator(Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>
        /// Inserts an empty point (not drawn) into each named series (names separated by commas)
        /// at every step from fromX to toX that has no point yet, so bars keep their place for
        /// missing values. Steps start offset offsetType units after fromX and are interval
        /// intervalType units apart; X values are OLE dates. The points stay sorted by X.
        /// </summary>
        public void InsertEmptyPoints(double interval, IntervalType intervalType, double offset, IntervalType offsetType, double fromX, double toX, string seriesName)
        {
            foreach (string name in (seriesName ?? "").Split(','))
            {
                if (name.Trim().Length > 0)
                {
                    InsertEmptyPoints(interval, intervalType, offset, offsetType, fromX, toX, m_Chart.Series[name.Trim()]);
                }
            }
        }

        /// <summary>
        /// As above, for one series.
        /// </summary>
        public void InsertEmptyPoints(double interval, IntervalType intervalType, double offset, IntervalType offsetType, double fromX, double toX, Series series)
        {
            if (series == null)
            {
                throw new ArgumentNullException("series");
            }
            if (interval <= 0 || double.IsNaN(fromX) || double.IsNaN(toX))
            {
                return;
            }
            DateTimeIntervalType unit = DateSteps.ToDateTimeIntervalType(intervalType);
            // Points count as present at a step when their X lies within a second of it.
            double tolerance = 1.0 / 86400.0;
            List<DataPoint> points = new List<DataPoint>(series.Points);
            DateTime step = DateSteps.Add(DateTime.FromOADate(fromX), offset, DateSteps.ToDateTimeIntervalType(offsetType));
            for (int n = 0; n < 100000 && step.ToOADate() <= toX + tolerance; n++)
            {
                double x = step.ToOADate();
                if (!points.Exists(delegate(DataPoint p) { return Math.Abs(p.XValue - x) < tolerance; }))
                {
                    DataPoint empty = new DataPoint(x, 0);
                    empty.IsEmpty = true;
                    points.Add(empty);
                }
                step = DateSteps.Add(step, interval, unit);
            }
            // Stable sort by X.
            List<KeyValuePair<int, DataPoint>> keyed = new List<KeyValuePair<int, DataPoint>>();
            for (int i = 0; i < points.Count; i++)
            {
                keyed.Add(new KeyValuePair<int, DataPoint>(i, points[i]));
            }
            keyed.Sort(delegate(KeyValuePair<int, DataPoint> a, KeyValuePair<int, DataPoint> b)
            {
                int c = a.Value.XValue.CompareTo(b.Value.XValue);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            series.Points.Clear();
            foreach (KeyValuePair<int, DataPoint> kv in keyed)
            {
                series.Points.Add(kv.Value);
            }
        }
    }
}
