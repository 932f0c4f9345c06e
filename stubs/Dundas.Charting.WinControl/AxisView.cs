// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Collections.Generic;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The part of an axis' range that is shown. Selecting a range with the mouse in an area
    /// whose CursorX.UserSelection is on zooms the X axis to it when Zoomable is set; each zoom
    /// is kept on a stack, and ZoomReset goes back one step.
    /// </summary>
    public class AxisView
    {
        private readonly Axis m_Axis;
        private readonly Stack<double[]> m_Zooms = new Stack<double[]>();

        internal AxisView(Axis axis)
        {
            m_Axis = axis;
        }

        public bool Zoomable { get; set; }

        public bool IsZoomed
        {
            get { return m_Zooms.Count > 0; }
        }

        /// <summary>
        /// Goes back to the range shown before the last zoom.
        /// </summary>
        public void ZoomReset()
        {
            if (m_Zooms.Count > 0)
            {
                m_Zooms.Pop();
                m_Axis.Changed();
            }
        }

        internal void Zoom(double from, double to)
        {
            m_Zooms.Push(new double[] { from, to });
            m_Axis.Changed();
        }

        /// <summary>
        /// The shown range, or null when not zoomed.
        /// </summary>
        internal double[] Range
        {
            get { return m_Zooms.Count > 0 ? m_Zooms.Peek() : null; }
        }
    }
}
