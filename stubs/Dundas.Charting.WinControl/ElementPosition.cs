// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Where an element is placed; Auto lets the chart lay it out, which is the only placement
    /// the stand-in does.
    /// </summary>
    public class ElementPosition
    {
        private bool m_Auto = true;

        public bool Auto
        {
            get { return m_Auto; }
            set { m_Auto = value; }
        }
    }
}
