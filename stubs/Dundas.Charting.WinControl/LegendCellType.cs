// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// What a legend cell shows: its text or the series' colour.
    /// </summary>
    public enum LegendCellType
    {
        Text,
        SeriesSymbol
    }
}
