// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Date arithmetic in the units of DateTimeIntervalType and IntervalType.
    /// </summary>
    internal static class DateSteps
    {
        internal static bool IsDateUnit(DateTimeIntervalType type)
        {
            return type == DateTimeIntervalType.Years || type == DateTimeIntervalType.Months
                || type == DateTimeIntervalType.Days || type == DateTimeIntervalType.Hours;
        }

        internal static DateTimeIntervalType ToDateTimeIntervalType(IntervalType type)
        {
            switch (type)
            {
                case IntervalType.Years: return DateTimeIntervalType.Years;
                case IntervalType.Months: return DateTimeIntervalType.Months;
                case IntervalType.Days: return DateTimeIntervalType.Days;
                default: return DateTimeIntervalType.Hours;
            }
        }

        /// <summary>
        /// Adds count units; fractions of months and years are rounded to whole units.
        /// </summary>
        internal static DateTime Add(DateTime date, double count, DateTimeIntervalType type)
        {
            try
            {
                switch (type)
                {
                    case DateTimeIntervalType.Years: return date.AddYears((int)Math.Round(count));
                    case DateTimeIntervalType.Months: return date.AddMonths((int)Math.Round(count));
                    case DateTimeIntervalType.Days: return date.AddDays(count);
                    case DateTimeIntervalType.Hours: return date.AddHours(count);
                    default: return date.AddDays(count);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                return count < 0 ? DateTime.MinValue : DateTime.MaxValue;
            }
        }

        /// <summary>
        /// The start of the unit the date lies in, e.g. midnight for Days.
        /// </summary>
        internal static DateTime Floor(DateTime date, DateTimeIntervalType type)
        {
            switch (type)
            {
                case DateTimeIntervalType.Years: return new DateTime(date.Year, 1, 1);
                case DateTimeIntervalType.Months: return new DateTime(date.Year, date.Month, 1);
                case DateTimeIntervalType.Hours: return new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0);
                default: return date.Date;
            }
        }
    }
}
