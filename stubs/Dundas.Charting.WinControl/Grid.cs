// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Grid lines drawn across the plot at each interval of an axis.
    /// </summary>
    public class Grid
    {
        private bool m_Enabled;
        private Color m_LineColor = Color.Gray;

        internal Grid(bool enabled)
        {
            m_Enabled = enabled;
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Color LineColor
        {
            get { return m_LineColor; }
            set { m_LineColor = value; }
        }
    }
}
