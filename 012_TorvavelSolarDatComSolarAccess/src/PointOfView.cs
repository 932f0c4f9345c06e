namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// The time span a chart shows. The start page and the draw objects use Day (a day's detail
    /// values), Month, Year, Total, Interday and HourLastDay; the archive form walks
    /// Minutes -> Month -> Year -> Overall; the park form uses Daily, Monthly, Yearly, Total and
    /// ThreeDays. The names of one view are one value, so ChartStuff's switches know them all.
    /// </summary>
    public enum PointOfView
    {
        Day,
        Month,
        Year,
        Total,
        Interday,
        HourLastDay,
        ThreeDays,

        // Names the archive and park forms use for the views above.
        Minutes = Day, Daily = Day,
        Monthly = Month,
        Yearly = Year,
        Overall = Total
    }
}
