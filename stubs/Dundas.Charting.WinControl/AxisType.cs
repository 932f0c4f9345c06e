// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Which of an area's two X or Y axes a series is scaled on.
    /// </summary>
    public enum AxisType
    {
        Primary,
        Secondary
    }
}
