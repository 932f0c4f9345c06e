// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// How areas aligned with another area line up; Vertical gives their plots the same left and
    /// right edge.
    /// </summary>
    public enum AreaAlignOrientation
    {
        Vertical
    }
}
