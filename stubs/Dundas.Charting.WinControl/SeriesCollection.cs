// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The series of a chart. A series added without a name is named "Series1", "Series2", ...
    /// (the first such name not in use); names must be unique.
    /// </summary>
    public class SeriesCollection : Collection<Series>
    {
        private readonly Chart m_Chart;

        internal SeriesCollection(Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>
        /// The series with that name; an unknown name throws ArgumentException.
        /// </summary>
        public Series this[string name]
        {
            get
            {
                int index = GetIndex(name);
                if (index < 0)
                {
                    throw new ArgumentException("No series named '" + name + "' in the chart.");
                }
                return this[index];
            }
        }

        /// <summary>
        /// Index of the series with that name, or -1.
        /// </summary>
        public int GetIndex(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        protected override void InsertItem(int index, Series item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item.Name.Length == 0)
            {
                int n = 1;
                while (GetIndex("Series" + n) >= 0)
                {
                    n++;
                }
                item.Name = "Series" + n;
            }
            else if (GetIndex(item.Name) >= 0)
            {
                throw new ArgumentException("A series named '" + item.Name + "' is already in the chart.");
            }
            item.Chart = m_Chart;
            base.InsertItem(index, item);
            m_Chart.InvalidateChart();
        }

        protected override void SetItem(int index, Series item)
        {
            this[index].Chart = null;
            item.Chart = m_Chart;
            base.SetItem(index, item);
            m_Chart.InvalidateChart();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Chart = null;
            base.RemoveItem(index);
            m_Chart.InvalidateChart();
        }

        protected override void ClearItems()
        {
            foreach (Series s in this)
            {
                s.Chart = null;
            }
            base.ClearItems();
            m_Chart.InvalidateChart();
        }
    }
}
