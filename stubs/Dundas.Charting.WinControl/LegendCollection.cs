// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The legends of a chart; names must be unique, and adding a second legend of a name
    /// throws ArgumentException.
    /// </summary>
    public class LegendCollection : Collection<Legend>
    {
        private readonly Chart m_Chart;

        internal LegendCollection(Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>
        /// The legend with that name; an unknown name throws ArgumentException.
        /// </summary>
        public Legend this[string name]
        {
            get
            {
                int index = GetIndex(name);
                if (index < 0)
                {
                    throw new ArgumentException("No legend named '" + name + "' in the chart.");
                }
                return this[index];
            }
        }

        /// <summary>
        /// Adds a new legend with that name and returns it.
        /// </summary>
        public Legend Add(string name)
        {
            Legend legend = new Legend(name);
            Add(legend);
            return legend;
        }

        /// <summary>
        /// Index of the legend with that name, or -1.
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

        protected override void InsertItem(int index, Legend item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (GetIndex(item.Name) >= 0)
            {
                throw new ArgumentException("A legend named '" + item.Name + "' is already in the chart.");
            }
            base.InsertItem(index, item);
            m_Chart.InvalidateChart();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_Chart.InvalidateChart();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_Chart.InvalidateChart();
        }
    }
}
