// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Data of Chart.PrePaint, which is raised with the chart area about to be drawn as sender.
    /// </summary>
    public class ChartPaintEventArgs : EventArgs
    {
        internal ChartPaintEventArgs()
        {
        }
    }
}
