// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The strip lines of one axis.
    /// </summary>
    public class StripLinesCollection : Collection<StripLine>
    {
        private readonly Axis m_Axis;

        internal StripLinesCollection(Axis axis)
        {
            m_Axis = axis;
        }

        protected override void InsertItem(int index, StripLine item)
        {
            base.InsertItem(index, item);
            m_Axis.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_Axis.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_Axis.Changed();
        }
    }
}
