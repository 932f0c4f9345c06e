// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The background gradient of a series' bars; the stand-in draws solid fills only.
    /// </summary>
    public enum GradientType
    {
        None
    }
}
