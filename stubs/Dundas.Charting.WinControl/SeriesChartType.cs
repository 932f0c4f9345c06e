// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// How a series is drawn.
    /// Column (the default) and StackedColumn draw bars; Line, FastLine and Spline join the points.
    /// </summary>
    public enum SeriesChartType
    {
        Column,
        Line,
        FastLine,
        Spline,
        StackedColumn
    }
}
