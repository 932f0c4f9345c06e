namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// The time span a chart shows. The start page and the draw objects use Day, Month, Year,
    /// Total, Interday (a day's detail values) and HourLastDay; the archive form walks
    /// Minutes -> Month -> Year -> Overall; the park form uses Daily, Monthly, Yearly, Total and
    /// ThreeDays.
    /// </summary>
    public enum PointOfView
    {
        Day,
        Month,
        Year,
        Total,
        Interday,
        HourLastDay,
        Minutes,
        Overall,
        Daily,
        Monthly,
        Yearly,
        ThreeDays
    }
}
