// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// How the values at an axis' intervals are written.
    /// </summary>
    public class LabelStyle
    {
        private string m_Format = "";

        /// <summary>
        /// .NET format string for the values (dates on a date axis, e.g. "HH:mm"); empty uses
        /// the general format.
        /// </summary>
        public string Format
        {
            get { return m_Format; }
            set { m_Format = value ?? ""; }
        }
    }
}
