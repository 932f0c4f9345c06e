// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A hatch drawn over a data point, in the point's BackGradientEndColor.
    /// </summary>
    public enum ChartHatchStyle
    {
        None,
        BackwardDiagonal,
        DashedVertical
    }
}
