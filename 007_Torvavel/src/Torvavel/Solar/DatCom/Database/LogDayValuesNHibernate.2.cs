using System;
using NHibernate;

using Torvavel.Solar.DatCom.Database;
using System.Collections;
using Torvavel.Solar.DatCom.Resource;
using log4net;
using Torvavel.Solar.DatCom.Utils;
using System.Collections.Generic;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// NHibernate specific Dao for handling 
    /// database actions on the LogDayValues table
    /// </summary>
    public class LogDayValuesNHibernate : GenericNHibernateDao<DBLogDayValues, DBLogDayValuesID>, ILogDayValuesDao
    {

        /// <summary>
        /// Query for one channel in a specified period of time
        /// </summary>
        /// <param name="ChannelID">ID of the channel</param>
        /// <param name="LogStart">timestamp of the start</param>
        /// <param name="LogEnd">timestamp of the end</param>
        /// <returns>A List of <see cref="DBLogDayValues"/></returns>
        public IList<DBLogDayValues> QueryDeviceWerte(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // The parameter names logDatumStart and logDatumEnde must match the names in the named
            // query mapping.
            IQuery q = session.GetNamedQuery("DBLogDayValues.queryForOneChannel");
            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);
            IList objects = q.List();

            return ConvertToGenericList(objects);
        }

        /// <summary>
        /// Query for a list of <see cref="ChartValuesObject"/> with the sum of the values
        /// </summary>
        /// <param name="ChannelID">ID for one channel</param>
        /// <param name="LogStart">Logging startTime</param>
        /// <param name="LogEnd">Logging endTime</param>
        /// <returns>A List of <see cref="ChartValuesObject"/></returns>
        public List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // AliasToBeanResultTransformer fills ChartValuesObject properties by column alias, so
            // the aliases in the query must match the property names.
            IQuery q = session.GetNamedQuery("DBLogDayValues.queryChartValues");
            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);
            List<ChartValuesObject> objects = q.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(ChartValuesObject))).List<ChartValuesObject>();
            return objects;
        }

        /// <summary>
        /// Query for a list of <see cref="ChartValuesObject"/> with the sum of all values
        /// </summary>
        /// <param name="PVSystemID">Id for a PVSystem</param>
        /// <param name="LogStart">Start Time</param>
        /// <param name="LogEnd">End Time</param>
        /// <returns>A List of <see cref="ChartValuesObject"/></returns>
        public List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // This overload adds up values over a whole PV system. The query takes the parameters
            // PVSystemID and ChannelID with capital letters, unlike the one-channel query.
            IQuery q = session.GetNamedQuery("DBLogDayValues.queryPVSystemSumChartValues");
            q.SetParameter("PVSystemID", PVSystemID);
            q.SetParameter("ChannelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);
            List<ChartValuesObject> objects = q.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(ChartValuesObject))).List<ChartValuesObject>();
            return objects;
        }

        /// <summary>
        /// Queries the min date and the max date of the values within the given range
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <param name="LogStart">start of the range</param>
        /// <param name="LogEnd">End of the range</param>
        /// <returns>Returns <see cref="MinMaxDate"/> which contains the minimum and the maximum date</returns>
        public MinMaxDate QueryMinMaxDateFromRange(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            
            // Expects the query to return exactly one MinMaxDate row.
            IQuery q = session.GetNamedQuery("DBLogDayValues.queryMinMaxDateFromRange");
            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);
            IList objects = q.List();
            // Zero rows, or more than one, give null, so callers must check for null.
            if (objects.Count == 1)
                return (MinMaxDate)objects[0];
            return null;
        }

        /// <summary>
        /// Queries the max value of all day values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the maximum value </returns>
        public double QueryMaxValue(int ChannelID)
        {
            // 0 is returned when no row comes back or the aggregate is null, for example when the
            // channel has no values.
            double returnValue = 0;

            IQuery q = session.GetNamedQuery("DBLogDayValues.queryMaxValue");
            q.SetParameter("channelID", ChannelID);
            IList objects = q.List();
            if (objects.Count == 1)
            {
                if (objects[0] != null)
                    returnValue = (double.Parse(objects[0].ToString()));
            }
            return returnValue;
        }

        /// <summary>
        /// Queries the max AVG value of all day values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the maximum avg value </returns>
        public double QueryMaxAVGValue(int ChannelID)
        {
            // 0 is returned when no row comes back or the aggregate is null.
            double returnValue = 0;

            IQuery q = session.GetNamedQuery("DBLogDayValues.queryMaxAVGValue");
            q.SetParameter("channelID", ChannelID);
            IList objects = q.List();
            if (objects.Count == 1)
            {
                if (objects[0] != null)
                    returnValue = (double.Parse(objects[0].ToString()));
            }
            return returnValue;
        }

        /// <summary>
        /// Queries the min AVG value of all day values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the minimum avg value </returns>
        public double QueryMinAVGValue(int ChannelID)
        {
            // 0 is returned when no row comes back or the aggregate is null. A real minimum of 0
            // therefore cannot be told apart from "no data".
            double returnValue = 0;

            IQuery q = session.GetNamedQuery("DBLogDayValues.queryMinAVGValue");
            q.SetParameter("channelID", ChannelID);
            IList objects = q.List();
            if (objects.Count == 1)
            {
                if (objects[0] != null)
                    returnValue = (double.Parse(objects[0].ToString()));
            }
            return returnValue;
        }

        /// <summary>
        /// Queries the date of tye max value
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the date of the max value </returns>
        public DateTime QueryMaxDate(int ChannelID)
        {
            // CustomType.DBNULL marks "no date found". It is returned when the query yields no row
            // or a null.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogDayValues.queryMaxDate");
            q.SetParameter("channelID", ChannelID);
            IList objects = q.List();
            if (objects.Count == 1)
            {
                if (objects[0] != null)
                    returnValue = (DateTime)objects[0];
            }
            return returnValue;

        }

        /// <summary>
        /// Queries the "oldest" datetime of all time values for one channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the "oldest" datetime value </returns>
        public DateTime QueryMinDate(int ChannelID)
        {
            // CustomType.DBNULL is returned when the channel has no day values.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogDayValues.queryMinDate");
            q.SetParameter("channelID", ChannelID);
            IList objects = q.List();
            if (objects.Count == 1)
            {
                if (objects[0] != null)
                    returnValue = (DateTime)objects[0];
            }
            return returnValue;
        }

        /// <summary>
        /// Queries the sum of the day value beginning by the start date
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <param name="LogStart">start datetime of the summating</param>
        /// <returns>Returns the sum of the day values</returns>
        public Double QuerySumValue(int ChannelID, DateTime LogStart)
        {
            // 0 is returned when no row comes back or the sum is null.
            double returnValue = 0;
            IQuery q = session.GetNamedQuery("DBLogDayValues.querySumValue");
            q.SetParameter("channelID", ChannelID);
            // The parameter here is named logDateStart, not logDatumStart as in the range queries.
            q.SetParameter("logDateStart", LogStart);
            IList objects = q.List();
            if (objects.Count == 1)
            {
                if (objects[0] != null)
                    returnValue = (double.Parse(objects[0].ToString()));
            }
            return returnValue;
        }

        /// <summary>
        /// Builds the report for the whole calendar month that contains Date, with a start and an
        /// end that both fall at midnight.
        /// </summary>
        public MonthValuesReport QueryMonthReport(int ChannelID, DateTime Date)
        {
            DateTime monthStart = new System.DateTime(Date.Year, Date.Month, 1);
            // The same value as monthStart. It is built with an explicit midnight time.
            DateTime start = new DateTime(Date.Year, Date.Month, 1, 0, 0, 0);
            // The last day of the month at midnight. For example, 15 Feb 2008 gives 1 Feb to 29
            // Feb. Whether day values on the last day are included depends on how the query
            // compares the dates.
            DateTime end = monthStart.AddMonths(1).AddDays(-1);
            IQuery q = session.GetNamedQuery("DBLogDayValues.queryMonthValue");
            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDateStart", start);
            q.SetParameter("logDateEnd", end);
            IList objects = q.List();
            MonthValuesReport report = null;
            // The query result must already be a MonthValuesReport object.
            if (objects.Count == 1)
                report = (MonthValuesReport)objects[0];
            else
            {
                // When there is no single row, an all-zero report is returned instead of null, so
                // callers never get null.
                report = new MonthValuesReport();
                report.Sum = 0.0;
                report.Max = 0.0;
                report.Min = 0.0;
                report.Avg = 0.0;
                // Count is a long here, unlike the int Count in YearValuesReport.
                report.Count = 0l;
            }
            return report;
        }

        /// <summary>
        /// Queries the day values for all the channels of a pVSystem for one day
        /// </summary>
        /// <param name="PVSystemID">PVSystem, for which should be queried</param>
        /// <param name="LogStart">Start timestamp</param>
        /// <param name="LogEnd">End timestamp</param>
        /// <returns>The List of objects contains <see cref="Object"/> arrays which contain:
        /// <see cref="int"/>: ChannelID
        /// <see cref="Double"/>: SumValue
        /// <see cref="String"/>: ChannelDescriptionText
        /// <see cref="String"/>: SemanticUnitDescription
        /// <see cref="int?"/>: SortOrder
        /// <see cref="int"/>: CountType
        /// </returns>
        public IList QueryParkDayValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // Returns raw object arrays in the column order listed in the doc comment, so callers
            // index into them by position.
            IQuery q = session.GetNamedQuery("DBLogDayValues.queryParkDay");
            q.SetParameter("PVSystemID", PVSystemID);
            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);
            IList objects = q.List();
            return objects;
        }
    }
}
