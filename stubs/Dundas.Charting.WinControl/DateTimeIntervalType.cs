// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The unit of a date interval on an axis, a strip line or a cursor. NotSet and Auto let the
    /// axis choose from its range.
    /// </summary>
    public enum DateTimeIntervalType
    {
        Auto,
        NotSet,
        Years,
        Months,
        Days,
        Hours
    }
}
