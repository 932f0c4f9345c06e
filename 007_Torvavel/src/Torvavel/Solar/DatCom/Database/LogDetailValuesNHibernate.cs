/*
 * Data access for logged channel values, built on GenericNHibernateDao. Each method fetches a
 * named query from the inherited session, binds the channel, the date range and optionally a PV
 * system, then converts the raw result. The chart and detail queries return rows, while the
 * min/max queries reduce their result to a single double and wrap any query failure in
 * NotFoundException.
 */
using NHibernate.Criterion;
using System.Collections;
using System.Collections.Generic;
using System;
using NHibernate;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
    public class LogDetailValuesNHibernate : GenericNHibernateDao<DBLogDetailValues, DBLogDetailValuesID>, ILogDetailValuesDao
    {


        #region ILogDetailValuesDao Members

        public System.Collections.Generic.IList<DBLogDetailValues> QueryDeviceWerte(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            IQuery q = session.GetNamedQuery("DBLogDetailValues.queryDeviceWerte");

            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);

            IList tempList = q.List();

            // ConvertToGenericList comes from the base class and turns the untyped NHibernate
            // result into an IList<DBLogDetailValues>.
            return base.ConvertToGenericList(tempList);
        }

        public System.Collections.Generic.List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // Passing -1 as PVSystemID selects the plain chart query rather than the park query.
            return QueryChartValues(-1,ChannelID,LogStart,LogEnd);
        }

        /// <summary>
        /// Grand Query for Charts.
        /// -PVSystemID: 
        ///     -1 to isgnore ParkUnits
        ///     else ParkUnits watched
        /// </summary>
        public System.Collections.Generic.List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            IQuery q;
            // The sentinel -1 picks the query that has no PVSystemID parameter; any other value,
            // including 0, runs the park query and binds the ID to it.
            if (PVSystemID == -1)
            {
                q = session.GetNamedQuery("DBLogDetailValues.queryChartValues");
            }
            else
            {
                q = session.GetNamedQuery("DBLogDetailValues.queryParkChartValues");
                q.SetParameter("PVSystemID", PVSystemID);
            }

            q.SetParameter("channelID", ChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);

            System.Collections.Generic.List<ChartValuesObject> tempList=new System.Collections.Generic.List<ChartValuesObject>();
            foreach (Object o in q.List())
            {
                // Each row is cast directly, so a row of another type raises InvalidCastException
                // here instead of being skipped.
                tempList.Add((ChartValuesObject)o);
            }

            return tempList;
        }
             

        public double QueryMaxValue(int ChannelID)
        {
            // Stays -1 when the query returns no rows. With several rows, the loop keeps the
            // MaxValue of the last one: rows with 4.2 and then 7.0 give 7.0.
            double erg = -1;
            IQuery q = session.GetNamedQuery("DBLogMinMaxValues.queryMaxValue");

            q.SetParameter("channelID", ChannelID);
            try
            {
                IList result = q.List();
                foreach (DBLogMinMaxValues i in result)
                {
                    erg = i.MaxValue;
                }
            }
            catch (Exception)
            {
                // Both query execution errors and cast failures inside the loop end up here; only
                // the query's ToString text goes into the new exception, not the original
                // exception.
                throw new NotFoundException("No values for the query found! Query: " + q);
            }


            return erg;
        }

        public double QueryMinValue(int ChannelID)
        {
            // Same pattern as QueryMaxValue but with MinValue: -1 on an empty result, otherwise
            // the last row wins.
            double erg = -1;
            IQuery q = session.GetNamedQuery("DBLogMinMaxValues.queryMinValue");

            q.SetParameter("channelID", ChannelID);
            try
            {
                IList result = q.List();
                foreach (DBLogMinMaxValues i in result)
                {
                    erg = i.MinValue;
                }
            }
            catch (Exception)
            {
                throw new NotFoundException("No values for the query found! Query: " + q);
            }

            return erg;
        }

        #endregion

        #region Chart

        public IList QueryParkDetailValues(int PVSystemID, int XMLChannelID, DateTime LogStart, DateTime LogEnd)
        {

            IQuery q = session.GetNamedQuery("DBLogDetailValues.queryParkDetailValues");

            q.SetParameter("PVSystemID", PVSystemID);
            q.SetParameter("XMLChannelID", XMLChannelID);
            q.SetParameter("logDatumStart", LogStart);
            q.SetParameter("logDatumEnde", LogEnd);

            // Returned untyped, so callers cast the rows themselves, as the unit test does with
            // DBParkDetailValues.
            IList tempList = q.List();

            return tempList;
        }

        #endregion


    }
}
