// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The points of one series, in the order they are drawn. Every change redraws the chart.
    /// </summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series m_Series;

        internal DataPointCollection(Series series)
        {
            m_Series = series;
        }

        /// <summary>
        /// Adds a point. A numeric or DateTime X is stored as the X value (dates as OLE dates). Any
        /// other X (a text) becomes the point's AxisLabel and the point is placed by its index.
        /// </summary>
        public int AddXY(object xValue, double yValue)
        {
            DataPoint point = new DataPoint(0, yValue);
            if (xValue is DateTime)
            {
                point.XValue = ((DateTime)xValue).ToOADate();
            }
            else if (xValue is IConvertible && !(xValue is string))
            {
                point.XValue = Convert.ToDouble(xValue, CultureInfo.InvariantCulture);
            }
            else if (xValue != null)
            {
                point.AxisLabel = xValue.ToString();
            }
            Add(point);
            return Count - 1;
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            item.Series = m_Series;
            base.InsertItem(index, item);
            m_Series.Changed();
        }

        protected override void SetItem(int index, DataPoint item)
        {
            item.Series = m_Series;
            base.SetItem(index, item);
            m_Series.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_Series.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_Series.Changed();
        }
    }
}
