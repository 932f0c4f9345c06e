// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The line drawn beside a custom axis label: none, or marks at both ends of its span.
    /// </summary>
    public enum LabelMark
    {
        None,
        LineSideMark
    }
}
