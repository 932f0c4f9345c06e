// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// What HitTest found under a position: nothing, a data point or the plot of an area.
    /// </summary>
    public enum ChartElementType
    {
        Nothing,
        DataPoint,
        PlottingArea
    }
}
