// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The colours given in turn to series without a colour of their own.
    /// </summary>
    public enum ChartColorPalette
    {
        None,
        Custom,
        Excel,
        Pastel
    }
}
