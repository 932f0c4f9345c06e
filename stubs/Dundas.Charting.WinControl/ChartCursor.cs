// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Mouse selection along one axis of an area. With UserSelection on, dragging over the plot
    /// selects a range (rounded to IntervalType units on a date axis), which zooms the axis when
    /// its View is Zoomable.
    /// </summary>
    public class ChartCursor
    {
        public bool UserEnabled { get; set; }

        public bool UserSelection { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }
    }
}
