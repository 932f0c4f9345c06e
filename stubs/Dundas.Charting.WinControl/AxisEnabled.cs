// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Whether an axis is drawn. Auto draws it when a series uses it.
    /// </summary>
    public enum AxisEnabled
    {
        Auto,
        True,
        False
    }
}
