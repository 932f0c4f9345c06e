// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The chart areas of a chart; names must be unique.
    /// </summary>
    public class ChartAreaCollection : Collection<ChartArea>
    {
        private readonly Chart m_Chart;

        internal ChartAreaCollection(Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>
        /// The area with that name; an unknown name throws ArgumentException.
        /// </summary>
        public ChartArea this[string name]
        {
            get
            {
                int index = GetIndex(name);
                if (index < 0)
                {
                    throw new ArgumentException("No chart area named '" + name + "' in the chart.");
                }
                return this[index];
            }
        }

        /// <summary>
        /// Adds a new area with that name and returns it.
        /// </summary>
        public ChartArea Add(string name)
        {
            ChartArea area = new ChartArea();
            area.Name = name;
            Add(area);
            return area;
        }

        /// <summary>
        /// Removes the area with that name, if there is one.
        /// </summary>
        public void Remove(string name)
        {
            int index = GetIndex(name);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Index of the area with that name, or -1.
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

        protected override void InsertItem(int index, ChartArea item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (GetIndex(item.Name) >= 0)
            {
                throw new ArgumentException("A chart area named '" + item.Name + "' is already in the chart.");
            }
            item.Chart = m_Chart;
            base.InsertItem(index, item);
            m_Chart.InvalidateChart();
        }

        protected override void SetItem(int index, ChartArea item)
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
            foreach (ChartArea a in this)
            {
                a.Chart = null;
            }
            base.ClearItems();
            m_Chart.InvalidateChart();
        }
    }
}
