// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The titles of a chart, drawn top to bottom.
    /// </summary>
    public class TitleCollection : Collection<Title>
    {
        private readonly Chart m_Chart;

        internal TitleCollection(Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>
        /// Adds a new title with that text and returns it.
        /// </summary>
        public Title Add(string text)
        {
            Title title = new Title(text);
            Add(title);
            return title;
        }

        protected override void InsertItem(int index, Title item)
        {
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
