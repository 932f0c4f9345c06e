// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The unit of the step DataManipulator.InsertEmptyPoints walks in.
    /// </summary>
    public enum IntervalType
    {
        Years,
        Months,
        Days,
        Hours
    }
}
