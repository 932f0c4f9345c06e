// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Settings of the scroll bar of a zoomed axis. The stand-in keeps them but draws no scroll
    /// bar; a zoomed axis is moved back with AxisView.ZoomReset.
    /// </summary>
    public class AxisScrollBar
    {
        public bool PositionInside { get; set; }
    }
}
