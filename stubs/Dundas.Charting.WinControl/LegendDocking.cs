// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Which side of the chart a legend sits on.
    /// </summary>
    public enum LegendDocking
    {
        Right
    }
}
