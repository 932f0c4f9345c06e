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
    /// database actions on the LogYearValues table
    /// </summary>
    public class LogYearValuesNHibernate : GenericNHibernateDao<DBLogYearValues, DBLogYearValuesID>, ILogYearValuesDao
    {
        /// <summary>
        /// Query for one channel in a specified period of time
        /// </summary>
        /// <param name="ChannelID">ID of the channel</param>
        /// <param name="LogStart">timestamp of the start</param>
        /// <param name="LogEnd">timestamp of the end</param>
        /// <returns></returns>
        public IList<DBLogYearValues> QueryDeviceWerte(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // Named query for year rows of one channel between LogStart and LogEnd.
            IQuery q = session.GetNamedQuery("DBLogYearValues.queryForOneChannel");
            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);
            IList objects = q.List();

            return ConvertToGenericList(objects);
        }

      
        /// <summary>
        /// Queries the date of the oldest entry in the table
        /// </summary>
        /// <returns></returns>
        public DateTime QueryMinYearDate(int ChannelID)
        {
            // CustomType.DBNULL is returned when the channel has no year values.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMinYearDate");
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
        /// Queries the date of the most recently entry in the table
        /// </summary>
        /// <returns></returns>
        public DateTime QueryMaxYearDate(int ChannelID)
        {
            // CustomType.DBNULL is returned when the channel has no year values.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMaxYearDate");
            q.SetParameter("channelID", ChannelID);
            IList objects = q.List();
            if (objects.Count == 1)
            {
                if (objects[0] != null)
                    returnValue = (DateTime)objects[0];
            }
            return returnValue;
        }

        public List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // ChartValuesObject properties are filled by column alias, so the aliases must match
            // the property names.
            IQuery q = session.GetNamedQuery("DBLogYearValues.queryChartValues");
            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);
            List<ChartValuesObject> objects = q.SetResultTransformer(new NHibernate.Transform.AliasToBeanResultTransformer(typeof(ChartValuesObject))).List<ChartValuesObject>();
            return objects;
        }

        /// <summary>
        /// Queries the min value of all year values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the minimum value </returns>
        public double QueryMinValue(int ChannelID)
        {
            // 0 is returned when no row or a null comes back. It is parsed through the string form
            // because the numeric type of the aggregate can vary.
            double returnValue = 0;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMinValue");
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
        /// Queries the date of min value
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the date of the min value </returns>
        public DateTime QueryMinDate(int ChannelID)
        {
            // CustomType.DBNULL is returned when no date is found.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMinDate");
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
        /// Queries the max value of all year values for a specific channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the maximum value </returns>
        public double QueryMaxValue(int ChannelID)
        {
            // 0 is returned when no row or a null comes back.
            double returnValue = 0;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMaxValue");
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
        /// Queries the date of max value
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the date of the max value </returns>
        public DateTime QueryMaxDate(int ChannelID)
        {
            // CustomType.DBNULL is returned when no date is found.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMaxDate");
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
        public DateTime QueryMinDateOfAllYearValues(int ChannelID)
        {
            // CustomType.DBNULL is returned when the channel has no year values.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMinDateOfAllYearValues");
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
        /// Queries the "newest" datetime of all time values for one channel
        /// </summary>
        /// <param name="ChannelID">Channel for which values are searched for</param>
        /// <returns>Returns the "newest" datetime value </returns>
        public DateTime QueryMaxDateOfAllYearValues(int ChannelID)
        {
            // CustomType.DBNULL is returned when the channel has no year values.
            DateTime returnValue = CustomType.DBNULL;

            IQuery q = session.GetNamedQuery("DBLogYearValues.queryMaxDateOfAllYearValues");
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
        /// Looks up the report for the year of Date. The key is 1 January of that year, so the
        /// month, day and time of Date are ignored.
        /// </summary>
        public YearValuesReport QueryYearReport(int ChannelID, DateTime Date)
        {
            YearValuesReport report;
            IQuery q = session.GetNamedQuery("DBLogYearValues.queryYearValue");
            q.SetParameter("channelID", ChannelID);
            // For example, 17 Aug 2007 14:00 becomes 1 Jan 2007 00:00.
            q.SetParameter("logDate", new DateTime(Date.Year, 1, 1));
            IList objects = q.List();
            // The query result must already be a YearValuesReport object.
            if (objects.Count == 1)
                report = (YearValuesReport)objects[0];
            else
            {
                // When there is no single row, an all-zero report is returned, never null.
                report = new YearValuesReport();
                report.Sum = 0.0;
                report.Max = 0.0;
                report.Min = 0.0;
                report.Avg = 0.0;
                report.Count = 0;
            }
            return report;
        }
    }
}
