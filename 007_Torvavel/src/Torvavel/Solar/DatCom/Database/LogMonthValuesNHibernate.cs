/*
 * Reads month-level log aggregates for one channel through named NHibernate queries on the session
 * inherited from the generic DAO. Each method fetches a named query, binds the channel, an
 * optional PV system and a date range, and then returns the rows or folds them into one number or
 * report. QueryYearReport and QueryDeviceValues widen the given date to its whole calendar year,
 * while the chart and park methods use the caller's range as given. The three single-value methods
 * share one pattern: -1 as the default, the last row wins, and any failure surfaces as
 * NotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;

namespace Torvavel.Solar.DatCom.Database
{
    public class LogMonthValuesNHibernate : GenericNHibernateDao<DBLogMonthValues, DBLogMonthValuesID>, ILogMonthValuesDao
    {
        /// <summary>
        /// Struct für die Graph-Werte
        /// </summary>
        /// <returns>YearValuesReport</returns>
        /// <exception cref="NHibernate.HibernateException"></exception>        
        public YearValuesReport QueryYearReport(int ChannelID, DateTime Date)
        {
            // The range covers the whole calendar year of Date: a date anywhere in year Y gives 1
            // January Y as start and, one year later minus one day, 31 December Y as end.
            DateTime myStartDate = new DateTime(Date.Year, 1, 1);
            DateTime myEndDate = myStartDate.AddYears(1).AddDays(-1);
            YearValuesReport myReturn = new YearValuesReport();

            try
            {
                IQuery myQuery = session.GetNamedQuery("DBLogMonthValues.queryYearReport");
                myQuery.SetParameter("channelID", ChannelID);
                myQuery.SetParameter("logDatumStart", myStartDate);
                myQuery.SetParameter("logDatumEnde", myEndDate);

                System.Collections.IList myList = myQuery.List();
                // The aggregate query is read as one row of five columns in the order sum, min,
                // max, avg, count. An empty result, a null column or a column of another type
                // throws here and sends control to the catch block.
                object[] myObjectArray = (object[])myList[0];

                myReturn.Sum = (double)myObjectArray[0];
                myReturn.Min = (double)myObjectArray[1];
                myReturn.Max = (double)myObjectArray[2];
                myReturn.Avg = (double)myObjectArray[3];
                // Convert accepts whatever boxed integer type the database returns for the count,
                // where a direct cast would need exactly Int32.
                myReturn.Count = Convert.ToInt32(myObjectArray[4]);
            }
            catch (Exception)
            {
                // Fallback that computes the same figures in memory from the month entities of the
                // year; an exception thrown in this block is not caught and reaches the caller.
                IQuery myQuery = session.GetNamedQuery("DBLogMonthValues.queryMonthValues");
                myQuery.SetParameter("channelID", ChannelID);
                myQuery.SetParameter("logDatumStart", myStartDate);
                myQuery.SetParameter("logDatumEnde", myEndDate);

                IList<DBLogMonthValues> myList = myQuery.List<DBLogMonthValues>();
                myReturn = new YearValuesReport();
                if (myList.Count > 0)
                {
                    // Min and Max start from the first entry, so the comparisons below begin at a
                    // real value rather than at 0.
                    myReturn.Min = myList[0].MinValue;
                    myReturn.Max = myList[0].MaxValue;
                }

                foreach (DBLogMonthValues myEntry in myList)
                {
                    myReturn.Sum += myEntry.SumValue;
                    myReturn.Avg += myEntry.AvgValue;

                    if (myReturn.Min > myEntry.MinValue)
                    {
                        myReturn.Min = myEntry.MinValue;
                    }

                    if (myReturn.Max < myEntry.MaxValue)
                    {
                        myReturn.Max = myEntry.MaxValue;
                    }

                }
                // Avg is the mean of the monthly averages: monthly averages 2.0, 4.0 and 6.0 give
                // 12.0 / 3 = 4.0. With no rows, Sum, Min and Max stay 0, Count is 0 and the
                // division 0/0 yields NaN.
                myReturn.Avg = (myReturn.Avg / (myList.Count) + 0.0);
                myReturn.Count = myList.Count;
            }
            return myReturn;
        }

        /// <summary>
        /// QueryDeviceValues
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <param name="LogStart"></param>
        /// <returns>IList<DBLogMonthValues></returns>
        /// <exception cref="NHibernate.HibernateException"></exception>        
        public IList<DBLogMonthValues> QueryDeviceValues(int ChannelID, DateTime LogStart)
        {
            // Same whole-year range as in QueryYearReport, derived from LogStart.
            DateTime myStartDate = new DateTime(LogStart.Year, 1, 1);
            DateTime myEndDate = myStartDate.AddYears(1).AddDays(-1);

            IQuery myQuery = session.GetNamedQuery("DBLogMonthValues.queryDeviceValues");
            myQuery.SetParameter("channelID", ChannelID);
            myQuery.SetParameter("logDatumStart", myStartDate);
            myQuery.SetParameter("logDatumEnde", myEndDate);

            System.Collections.IList myList = myQuery.List();
            // The untyped result is passed to the base class helper, which builds the typed list.
            return ConvertToGenericList(myList);
        }

        public List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            IQuery myQuery;
            // -1 selects the single-channel query; any other value queries a park and also binds
            // PVSystemID.
            if (PVSystemID == -1)
            {
                myQuery = session.GetNamedQuery("DBLogMonthValues.queryChartValues");
            }
            else // Es wird ein Park abgefragt, um die Rückverkabelungs ID heraus zu finden
            {
                myQuery = session.GetNamedQuery("DBLogMonthValues.queryParkChartValues");
                myQuery.SetParameter("PVSystemID", PVSystemID);
            }
            myQuery.SetParameter("channelID", ChannelID);
            myQuery.SetParameter("logDatumStart", LogStart);
            myQuery.SetParameter("logDatumEnde", LogEnd);
            List<ChartValuesObject> myList = new List<ChartValuesObject>();
            // Each row is cast to ChartValuesObject, so the named query must yield objects of that
            // type or the loop throws InvalidCastException.
            foreach (ChartValuesObject entry in myQuery.List())
            {
                myList.Add(entry);
            }
            return myList;
        }
        /// <param name="ChannelID"></param>
        /// <param name="LogStart">Start LogDate</param>
        /// <param name="LogEnd">Ende LogDate</param>
        /// <returns>List<ChartValuesObject></returns>
        /// <exception cref="NHibernate.HibernateException"></exception>
        public List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // -1 is the value QueryChartValues treats as "no PV system".
            return QueryChartValues(-1, ChannelID, LogStart, LogEnd);
        }
        /// <summary>
        /// Liefert den max Wert im Monatsbereich
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <returns>double</returns>
        /// <exception cref="NHibernate.HibernateException"></exception>
        public double QueryMaxValue(int ChannelID)
        {
            // -1 is returned when the query yields no rows.
            double myReturn = -1;
            IQuery query = session.GetNamedQuery("DBLogMonthValues.queryMaxValue");
            query.SetParameter("channelID", ChannelID);

            try
            {
                System.Collections.IList myList = query.List();
                // Every row overwrites the result, so with several rows the last one is returned;
                // a null row throws on unboxing to double and ends up as NotFoundException.
                foreach (double entry in myList)
                {
                    myReturn = entry;
                }
            }
            catch (Exception)
            {
                // Only the query text goes into the message; the caught exception is not attached
                // as inner exception.
                throw new NotFoundException("No values for the query found! Query: " + query.ToString());
            }

            return myReturn;
        }

        /// <summary>
        /// QueryMaxAvgValue
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <returns>double</returns>
        public double QueryMaxAvgValue(int ChannelID)
        {
            double myReturn = -1;
            // Same pattern as QueryMaxValue: -1 on no rows, last row wins, failures become
            // NotFoundException.
            IQuery query = session.GetNamedQuery("DBLogMonthValues.queryMaxAVGValue");
            query.SetParameter("channelID", ChannelID);

            try
            {
                System.Collections.IList myList = query.List();
                foreach (double entry in myList)
                {
                    myReturn = entry;
                }
            }
            catch (Exception)
            {
                throw new NotFoundException("No values for the query found! Query: " + query.ToString());
            }

            return myReturn;
        }

        public double QueryMinAvgValue(int ChannelID)
        {
            double myReturn = -1;
            // Same pattern again, with the minimum-average query.
            IQuery query = session.GetNamedQuery("DBLogMonthValues.queryMinAVGValue");
            query.SetParameter("channelID", ChannelID);

            try
            {
                System.Collections.IList myList = query.List();
                foreach (double entry in myList)
                {
                    myReturn = entry;
                }
            }
            catch (Exception)
            {
                throw new NotFoundException("No values for the query found! Query: " + query.ToString());
            }

            return myReturn;
        }


        /// <param name="PVSystemID"></param>
        /// <param name="ChannelID"></param>
        /// <param name="LogStart">Start LogDate</param>
        /// <param name="LogEnd">Ende LogDate</param>
        /// <returns>IList</returns>
        /// <exception cref="NHibernate.HibernateException"></exception>
        public System.Collections.IList QueryParkMonthValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            IQuery myQuery = session.GetNamedQuery("DBLogMonthValues.queryParkMonthValues");
            myQuery.SetParameter("PVSystemID", PVSystemID);
            // This query binds the channel as "ChannelID", where the other queries here use
            // "channelID"; the name must match the one declared in this named query.
            myQuery.SetParameter("ChannelID", ChannelID);
            myQuery.SetParameter("logDatumStart", LogStart);
            myQuery.SetParameter("logDatumEnde", LogEnd);
            // The raw untyped list is returned; its element type is whatever the named query
            // projects.
            System.Collections.IList myList = myQuery.List();
            return myList;
        }
    }
}
