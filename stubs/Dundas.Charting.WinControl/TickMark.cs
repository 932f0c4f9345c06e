// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The short marks drawn on an axis line at each interval.
    /// </summary>
    public class TickMark
    {
        private Color m_LineColor = Color.Black;

        public Color LineColor
        {
            get { return m_LineColor; }
            set { m_LineColor = value; }
        }
    }
}
