// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// What of an area is aligned with another; All aligns the plot position.
    /// </summary>
    public enum AreaAlignType
    {
        All
    }
}
