/*
 * Reads logged values through NHibernate-backed DAOs and turns them into ValuesDataSet tables, and
 * also computes scalar bounds (highest and lowest values, earliest and latest dates) over sets of
 * channels. Every public method builds its own NHibernateDaoFactory and DAO, and the class has no
 * instance fields, so calls share no state apart from the static logger. The table methods add one
 * ValuesDataSet row per park or channel, each holding a nested day or detail table. When
 * alltogether is true they instead add a single row whose nested table has one merged row per log
 * date, built with DataTable.Compute and the private filter helpers. Optional kwp scaling divides
 * sums by a peak rating over 1000, and the bound helpers round maximums up and minimums down to
 * whole numbers.
 */
using System;
using System.Data;
using Torvavel.Solar.DatCom.Database;
using System.Collections;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.ChartBL
{

    /// <summary>
    /// The type Chart values.
    /// </summary>
    [Serializable]
    public class ChartValues : IChartValues
    {
        /// <summary>
        /// Static logger shared by all instances; here it is used only for Debug messages about
        /// merged-date groups whose aggregate could not be written.
        /// </summary>
        private static readonly log4net.ILog log
            = log4net.LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

        /// <summary>
        /// Divisor that turns TotalWp and KWPeak into the scaling factor used when kwp is set; for
        /// example, TotalWp 5000 gives a divisor of 5.
        /// </summary>
        private const double thousand = 1000.0;

        #region ThreeDays

        /// <summary>
        /// Gets the park three days values.
        /// </summary>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="park">The park.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetParkThreeDaysValues( DateTime logStart, DateTime logEnd, params DBPVSystem[] park )
        {
            IThreeDaysDetailDao dao;
            // A new factory and DAO are built on each call, so nothing carries over between calls.
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetThreeDaysDetailDao();

            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DetailValueDataSet.ValueDataTable table;
            // Holds each park's query result by index; only the loop below reads it.
            IList[] results = new IList[park.Length];
            // When park is empty the loop never runs and this is the row that gets filled and
            // added below; otherwise the loop replaces it.
            ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
            // One detail table gathers the values of all parks, so rows from different parks can
            // share a log_date before grouping.
            table = new DetailValueDataSet.ValueDataTable();
            for ( int i = 0; i < park.Length; ++i )
            {
                results[i] = dao.QueryPVSystemThreeDayValues( park[i].ID, logStart, logEnd );
                // Each pass makes a new row and drops the previous one, so only the row from the
                // last pass is filled and added.
                row = ret.NewMyDataRow();
                foreach ( ChartValuesObject result in results[i] )
                {
                    // Each query item becomes a detail row with its YValue and LogDate;
                    // log_intervall is fixed at 1.
                    DetailValueDataSet.ValueDataRow dv = table.NewValueDataRow();
                    dv["value"] = result.YValue;
                    dv["log_date"] = result.LogDate;
                    dv["log_intervall"] = 1;
                    table.AddMyDataRow( dv );
                }
            }
            DataSetHelper helper = new DataSetHelper();
            // Asks DataSetHelper for a table named ChartValues that holds, per distinct log_date,
            // the date as LogDate and the sum of value as YValue. For example, two parks each
            // logging 3.0 at the same instant give one row with YValue 6.0.
            DataTable grouped = helper.SelectGroupByInto( "ChartValues", table, "log_date LogDate, sum(value) YValue", "", "log_date" );
            DetailValueDataSet.ValueDataTable newTable = new DetailValueDataSet.ValueDataTable();
            // Copies the grouped rows back into a typed detail table under the original column
            // names, again with log_intervall 1.
            foreach ( DataRow dr in grouped.Rows )
            {
                DetailValueDataSet.ValueDataRow dvr = newTable.NewValueDataRow();
                dvr["value"] = dr["YValue"];
                dvr["log_date"] = dr["LogDate"];
                dvr["log_intervall"] = 1;
                newTable.AddMyDataRow( dvr );
            }

            // Any exception while attaching the table or adding the row is swallowed, and ret is
            // returned without that row.
            try
            {
                row["detail_value_data_table"] = newTable;
                ret.AddMyDataRow( row );
            }
            catch ( Exception ) { }
            return ret;
        }

        #endregion ThreeDays

        #region park

        /// <summary>
        /// Gets the park day values.
        /// </summary>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="channelID">The channel id.</param>
        /// <param name="park">The park.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetParkDayValues( bool kwp, DateTime logStart, DateTime logEnd, int channelID, params DBPVSystem[] park )
        {
            ILogDayValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDayValuesDao();
            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DayValueDataSet.ValueDataTable table;
            IList results;

            // One ValuesDataSet row per park, in the order given, each with its own day table.
            for ( int i = 0; i < park.Length; ++i )
            {
                results = dao.QueryParkDayValues( park[i].ID, channelID, logStart, logEnd );
                ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                table = new DayValueDataSet.ValueDataTable();
                double divKwp = 1.0;
                // Scaling applies only when kwp is set and channelID is 0. For example, TotalWp
                // 5000 gives divKwp 5, so a stored sum of 20 becomes 4.
                if ( kwp && channelID == 0 )
                {
                    divKwp = ( park[i].TotalWp / thousand );
                }
                // A park with TotalWp 0 would give divKwp 0, so the divisor falls back to 1 and
                // the sums stay unscaled.
                if ( divKwp == 0.0 )
                {
                    divKwp = 1.0;
                }
                // A null result leaves this park's table empty, but its row is still added to ret.
                if ( results != null )
                {
                    foreach ( DBParkDayValues res in results )
                    {
                        DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                        dayRow["sum"] = ( res.SumValue / divKwp );
                        dayRow["log_date"] = res.LogDate;
                        table.AddMyDataRow( dayRow );
                    }
                }
                row["day_value_data_table"] = table;
                ret.AddMyDataRow( row );
            }
            return ret;
        }

        /// <summary>
        /// Gets the park month values.
        /// </summary>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="channelID">The channel id.</param>
        /// <param name="park">The park.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetParkMonthValues( bool kwp, DateTime logStart, DateTime logEnd, int channelID, params DBPVSystem[] park )
        {
            ILogMonthValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogMonthValuesDao();

            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DayValueDataSet.ValueDataTable table;
            IList results;

            for ( int i = 0; i < park.Length; ++i )
            {
                // Same shape as GetParkDayValues, but it reads month aggregates from the month
                // DAO; each result item is read as ParkValues.
                results = dao.QueryParkMonthValues( park[i].ID, channelID, logStart, logEnd );
                ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                table = new DayValueDataSet.ValueDataTable();
                double divKwp = 1.0;
                // Same rule as the day method: the divisor is used only with kwp set and channelID
                // 0. For example, TotalWp 2500 gives 2.5.
                if ( kwp && channelID == 0 )
                {
                    divKwp = ( park[i].TotalWp / thousand );
                }
                if ( divKwp == 0.0 )
                {
                    divKwp = 1.0;
                }

                // Each month sum is divided by divKwp, and the month's LogDate goes into log_date
                // of the day-shaped table.
                foreach ( ParkValues res in results )
                {
                    DayValueDataSet.ValueDataRow monthRow = table.NewValueDataRow();
                    monthRow["sum"] = ( res.SumValue / divKwp );
                    monthRow["log_date"] = res.LogDate;
                    table.AddMyDataRow( monthRow );
                }
                row["day_value_data_table"] = table;
                ret.AddMyDataRow( row );
            }
            return ret;
        }

        /// <summary>
        /// Gets the park year values.
        /// </summary>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="channelID">The channel id.</param>
        /// <param name="park">The park.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetParkYearValues( bool kwp, DateTime logStart, DateTime logEnd, int channelID, params DBPVSystem[] park )
        {
            ILogYearValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogYearValuesDao();

            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DayValueDataSet.ValueDataTable table;
            IList results;

            for ( int i = 0; i < park.Length; ++i )
            {
                // Mirrors GetParkMonthValues against the year DAO; the output rows use the same
                // day table layout.
                results = dao.QueryParkYearValues( park[i].ID, channelID, logStart, logEnd );
                ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                table = new DayValueDataSet.ValueDataTable();
                double divKwp = 1.0;
                // For example, TotalWp 10000 gives divKwp 10, so a yearly sum of 9000 is stored as
                // 900.
                if ( kwp && channelID == 0 )
                {
                    divKwp = ( park[i].TotalWp / thousand );
                }
                if ( divKwp == 0.0 )
                {
                    divKwp = 1.0;
                }

                foreach ( ParkValues res in results )
                {
                    DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                    dayRow["sum"] = ( res.SumValue / divKwp );
                    dayRow["log_date"] = res.LogDate;
                    table.AddMyDataRow( dayRow );
                }
                row["day_value_data_table"] = table;
                ret.AddMyDataRow( row );
            }
            return ret;
        }

        /// <summary>
        /// Gets the park details values.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="channelID">The channel id.</param>
        /// <param name="park">The park.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetParkDetailsValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, int channelID, params DBPVSystem[] park )
        {
            ILogDetailValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDetailValuesDao();
            IList results;
            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DetailValueDataSet.ValueDataTable table;

            // Per-park mode: one row per park, each with its own detail table.
            if ( !alltogether )
            {
                for ( int i = 0; i < park.Length; ++i )
                {
                    double divKwp = 1.0;
                    // Detail scaling is tied to channelID 5, whereas the park day, month and year
                    // methods use 0.
                    if ( kwp && channelID == 5 )
                    {
                        divKwp = ( park[i].TotalWp / thousand );
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }

                    results = dao.QueryParkDetailValues( park[i].ID, channelID, logStart, logEnd );
                    ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                    table = new DetailValueDataSet.ValueDataTable();
                    foreach ( DBParkDetailValues res in results )
                    {
                        DetailValueDataSet.ValueDataRow dv = table.NewValueDataRow();
                        // Each item is read through DBParkDayValues for SumValue and LogDate and
                        // divided by this park's divisor; log_intervall is fixed at 1.
                        dv["value"] = ( (DBParkDayValues)res ).SumValue / divKwp;
                        dv["log_date"] = ( (DBParkDayValues)res ).LogDate;
                        dv["log_intervall"] = 1;
                        table.AddMyDataRow( dv );
                    }
                    row["detail_value_data_table"] = table;
                    ret.AddMyDataRow( row );
                }
            }
            else
            {
                // Combined mode: all parks feed one table, and its rows are then merged per
                // log_date.
                IList[] allResults = new IList[park.Length];
                table = new DetailValueDataSet.ValueDataTable();
                ValuesDataSet.MyDataRow row = null;
                for ( int i = 0; i < park.Length; ++i )
                {
                    allResults[i] = dao.QueryParkDetailValues( park[i].ID, channelID, logStart, logEnd );
                    // A new row is made on each pass, and only the last one receives the merged
                    // table. With no parks it stays null, the assignment below throws, and the
                    // catch returns ret with no rows.
                    row = ret.NewMyDataRow();
                    foreach ( DBParkDetailValues res in allResults[i] )
                    {
                        DetailValueDataSet.ValueDataRow dv = table.NewValueDataRow();
                        // No kwp division happens in combined mode; values enter the sum as
                        // stored.
                        dv["value"] = ( (DBParkDayValues)res ).SumValue;
                        dv["log_date"] = ( (DBParkDayValues)res ).LogDate;
                        dv["log_intervall"] = 1;
                        table.AddMyDataRow( dv );
                    }
                }
                DetailValueDataSet.ValueDataTable newTable = new DetailValueDataSet.ValueDataTable();
                ArrayList contains = new ArrayList();
                // Select() with no filter returns every row. The first row seen for a date
                // triggers the group sum, and later rows with that date are skipped.
                foreach ( DataRow dr in table.Select() )
                {
                    DetailValueDataSet.ValueDataRow dvr = (DetailValueDataSet.ValueDataRow)dr;
                    // checkIfDateIsAlreadyIn returns true when the date is not yet in contains, so
                    // this branch runs for the first row of each distinct date.
                    if ( checkIfDateIsAlreadyIn( contains, dvr.logDate ) )
                    {
                        DetailValueDataSet.ValueDataRow dvrSumGroup = newTable.NewValueDataRow();
                        // Sums value over the rows whose log_date matches a filter built from the
                        // date and time. For example, 2.0 and 3.5 at the same instant give 5.5.
                        object groupSum = table.Compute( "Sum(value)", MergeStringForDetailValues( dvr.logDate ) );
                        try
                        {
                            // If Compute yields DBNull because nothing matched, the cast throws
                            // and the exception is logged. The date is then not added to contains,
                            // so a later row with the same date tries again.
                            dvrSumGroup["value"] = (double)groupSum;
                            dvrSumGroup["log_date"] = dvr.logDate;
                            dvrSumGroup["log_intervall"] = 1;
                            newTable.AddMyDataRow( dvrSumGroup );
                            contains.Add( dvr.logDate );
                        }

                        catch ( Exception e )
                        {
                            log.Debug( "No result for some queries: " + e.Message, e );
                        }
                    }
                }


                // Any exception here, including one from a null row, is swallowed.
                try
                {
                    row["detail_value_data_table"] = newTable;
                    ret.AddMyDataRow( row );
                }
                catch ( Exception ) { }
            }
            return ret;
        }

        #endregion park

        #region year


        /// <summary>
        /// Gets the year min date.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="channels">The channels.</param>
        /// <returns>The DateTime<value>.</value></returns>
        public DateTime GetYearMinDate( bool alltogether, params DBChannelDescription[] channels )
        {
            ILogYearValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogYearValuesDao();
            DateTime ret;
            int i = 0;
            // Slots stay at default(DateTime) for null channels and are left out of the sort
            // below. An empty array throws IndexOutOfRangeException at values[0].
            DateTime[] values = new DateTime[ channels.Length ];
            try
            {
                // Null channels are skipped without advancing i, which keeps the filled slots
                // packed at the front.
                foreach ( DBChannelDescription chan in channels )
                {
                    if ( chan != null )
                    {
                        // Any DAO exception is rethrown to the caller from the catch below.
                        values[i] = dao.QueryMinDate( chan.ID );
                        i++;
                    }
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            // Ascending sort of the filled slots, so values[0] is the earliest first date.
            Array.Sort( values, 0, i );
            // With at least one non-null channel this is the earliest first date. If every channel
            // is null, i is 0 and the default DateTime is returned.
            ret = values[0];
            return ret;
        }

        /// <summary>
        /// Gets the year max date.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="channels">The channels.</param>
        /// <returns>The DateTime<value>.</value></returns>
        public DateTime GetYearMaxDate( bool alltogether, params DBChannelDescription[] channels )
        {
            ILogYearValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogYearValuesDao();
            DateTime ret;
            int i = 0;
            // Slots for null channels keep default(DateTime), the smallest DateTime value, so
            // after the reverse they sit at the end and never win.
            DateTime[] values = new DateTime[ channels.Length ];
            try
            {
                foreach ( DBChannelDescription chan in channels )
                {
                    if ( chan != null )
                    {
                        values[i] = dao.QueryMaxDate( chan.ID );
                        i++;
                    }
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            // The whole array is sorted ascending and then reversed, so values[0] is the latest
            // date. For example, dates A < B plus one default slot end up ordered B, A, default.
            Array.Sort( values );
            Array.Reverse( values );
            // An empty channels array throws IndexOutOfRangeException here; if every channel is
            // null, the default DateTime is returned.
            ret = values[0];
            return ret;
        }


        /// <summary>
        /// Gets the year values.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetYearValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals )
        {
            ILogYearValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogYearValuesDao();
            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DayValueDataSet.ValueDataTable table;
            IList<DBLogYearValues> results;
            // In per-channel mode divKwp is reset for each channel; in combined mode it is
            // replaced by one divisor for all channels.
            double divKwp = 1.0;

            if ( !alltogether )
            {
                // Per-channel mode: one row per channel. Only sum is scaled; avg, min and max are
                // copied unchanged.
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    divKwp = 1.0;
                    // Only channel ID 0 is divided, by its device's KWPeak over 1000. For example,
                    // KWPeak 4500 gives 4.5.
                    if ( kwp && QueriedVals[i].ChannelID == 0 )
                    {
                        divKwp = QueriedVals[i].Device.KWPeak / thousand;
                    }
                    // Year records for this channel between logStart and logEnd; the row date
                    // comes from the record's composite ID.
                    results = dao.QueryDeviceValues( QueriedVals[i].ID, logStart, logEnd );
                    ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                    table = new DayValueDataSet.ValueDataTable();
                    foreach ( DBLogYearValues res in results )
                    {
                        DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                        dayRow["avg"] = res.AvgValue;
                        dayRow["sum"] = ( res.SumValue / divKwp );
                        dayRow["min"] = res.MinValue;
                        dayRow["max"] = res.MaxValue;
                        dayRow["log_date"] = res.ID.LogDate;
                        table.AddMyDataRow( dayRow );
                    }
                    row["day_value_data_table"] = table;
                    ret.AddMyDataRow( row );
                }
            }
            else
            {
                IList<DBLogYearValues>[] allResults = new IList<DBLogYearValues>[ QueriedVals.Length ];
                table = new DayValueDataSet.ValueDataTable();
                ValuesDataSet.MyDataRow row = null;
                // The combined divisor adds up KWPeak / 1000 over every channel-0 entry, so 3000
                // and 2000 give 3 + 2 = 5. If no entry contributes, it falls back to 1.
                if ( kwp )
                {
                    divKwp = 0.0;
                    for ( int i = 0; i < QueriedVals.Length; ++i )
                    {
                        if ( QueriedVals[i].ChannelID == 0 )
                        {
                            divKwp += QueriedVals[i].Device.KWPeak / thousand;
                        }
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }
                }
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    allResults[i] = dao.QueryDeviceValues( QueriedVals[i].ID, logStart, logEnd );
                    // Only the row from the last pass is filled below.
                    row = ret.NewMyDataRow();
                    foreach ( DBLogYearValues res in allResults[i] )
                    {
                        DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                        dayRow["avg"] = res.AvgValue;
                        // Sums go in unscaled here; the combined divisor is applied once per
                        // merged date.
                        dayRow["sum"] = res.SumValue;
                        dayRow["min"] = res.MinValue;
                        dayRow["max"] = res.MaxValue;
                        dayRow["log_date"] = res.ID.LogDate;
                        table.AddMyDataRow( dayRow );
                    }
                }
                DayValueDataSet.ValueDataTable newTable = new DayValueDataSet.ValueDataTable();
                ArrayList contains = new ArrayList();
                // For each distinct date, four aggregates are computed over all channels: the sum
                // of sums, the mean of avgs, the smallest min and the largest max.
                foreach ( DataRow dr in table.Select() )
                {
                    DayValueDataSet.ValueDataRow dvr = (DayValueDataSet.ValueDataRow)dr;
                    if ( checkIfDateIsAlreadyIn( contains, dvr.logDate ) )
                    {
                        DayValueDataSet.ValueDataRow dvrSumGroup = newTable.NewValueDataRow();
                        // MergeString filters on the date part only. For example, sums 10 and 15
                        // on the same date with divKwp 5 give 25 / 5 = 5.
                        object sumGroup = table.Compute( "Sum(sum)", MergeString( dvr.logDate ) );
                        object avgGroup = table.Compute( "Avg(avg)", MergeString( dvr.logDate ) );
                        object minGroup = table.Compute( "Min(min)", MergeString( dvr.logDate ) );
                        object maxGroup = table.Compute( "Max(max)", MergeString( dvr.logDate ) );
                        // The date is marked before the casts, so a date whose aggregates fail is
                        // logged once and not retried.
                        contains.Add( dvr.logDate );
                        try
                        {
                            // When no row matches the filter, Compute returns DBNull and the cast
                            // throws. The catch logs at Debug level and leaves that date out of
                            // newTable.
                            dvrSumGroup["sum"] = (double)sumGroup / divKwp;
                            dvrSumGroup["avg"] = (double)avgGroup;
                            dvrSumGroup["min"] = (double)minGroup;
                            dvrSumGroup["max"] = (double)maxGroup;
                            dvrSumGroup["log_date"] = dvr.logDate;
                            newTable.AddMyDataRow( dvrSumGroup );
                        }

                        catch ( Exception e )
                        {
                            log.Debug( "No result for some queries: " + e.Message, e );
                        }
                    }
                }


                // With no channels, row is still null; the resulting exception is swallowed and
                // ret comes back with no rows.
                try
                {
                    row["day_value_data_table"] = newTable;
                    ret.AddMyDataRow( row );
                }
                catch ( Exception ) { }
            }
            return ret;
        }

        #endregion year

        #region detail

        /// <summary>
        /// Gets the details values.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetDetailsValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals )
        {
            ILogDetailValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDetailValuesDao();
            IList<DBLogDetailValues> results;
            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DetailValueDataSet.ValueDataTable table;
            double divKwp = 1.0;
            // Per-channel mode: null entries are skipped, and each other channel gets its own row.
            if ( !alltogether )
            {
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    if ( QueriedVals[i] != null )
                    {
                        divKwp = 1.0;
                        // Detail values are scaled only for channel ID 5. For example, KWPeak 6000
                        // gives divKwp 6, and a value of 1200 becomes 200.
                        if ( kwp && QueriedVals[i].ChannelID == 5 )
                        {
                            divKwp = QueriedVals[i].Device.KWPeak / thousand;
                        }
                        // Reads this channel's detail log records between logStart and logEnd.
                        results = dao.QueryDeviceWerte( QueriedVals[i].ID, logStart, logEnd );
                        ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                        table = new DetailValueDataSet.ValueDataTable();
                        foreach ( DBLogDetailValues res in results )
                        {
                            DetailValueDataSet.ValueDataRow dv = table.NewValueDataRow();
                            // Every column of the record is copied, and only value is scaled.
                            dv["value"] = res.Value / divKwp;
                            dv["log_duration"] = res.LogDuration;
                            dv["log_intervall"] = res.LogInterval;
                            dv["logfile_pos"] = res.LogFilePosition;
                            dv["log_status"] = res.Status;
                            dv["ins_timestamp"] = res.InsertDate;
                            dv["log_date"] = res.ID.LogDate;
                            table.AddMyDataRow( dv );
                        }
                        row["detail_value_data_table"] = table;
                        ret.AddMyDataRow( row );
                    }
                }
            }
            else
            {
                IList<DBLogDetailValues>[] allResults = new IList<DBLogDetailValues>[ QueriedVals.Length ];
                table = new DetailValueDataSet.ValueDataTable();
                ValuesDataSet.MyDataRow row = null;
                // Combined divisor: KWPeak / 1000 is added up over channel-5 entries, falling back
                // to 1 when none contributes.
                if ( kwp )
                {
                    divKwp = 0.0;
                    for ( int i = 0; i < QueriedVals.Length; ++i )
                    {
                        if ( QueriedVals[i].ChannelID == 5 )
                        {
                            divKwp += QueriedVals[i].Device.KWPeak / thousand;
                        }
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }
                }
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    allResults[i] = dao.QueryDeviceWerte( QueriedVals[i].ID, logStart, logEnd );
                    row = ret.NewMyDataRow();
                    foreach ( DBLogDetailValues res in allResults[i] )
                    {
                        DetailValueDataSet.ValueDataRow dv = table.NewValueDataRow();
                        // Values go in unscaled; scaling is applied once per merged instant.
                        dv["value"] = res.Value;
                        dv["log_duration"] = res.LogDuration;
                        dv["log_intervall"] = res.LogInterval;
                        dv["logfile_pos"] = res.LogFilePosition;
                        dv["log_status"] = res.Status;
                        dv["ins_timestamp"] = res.InsertDate;
                        dv["log_date"] = res.ID.LogDate;
                        table.AddMyDataRow( dv );
                    }
                }
                DetailValueDataSet.ValueDataTable newTable = new DetailValueDataSet.ValueDataTable();
                ArrayList contains = new ArrayList();
                foreach ( DataRow dr in table.Select() )
                {
                    DetailValueDataSet.ValueDataRow dvr = (DetailValueDataSet.ValueDataRow)dr;
                    if ( checkIfDateIsAlreadyIn( contains, dvr.logDate ) )
                    {
                        DetailValueDataSet.ValueDataRow dvrSumGroup = newTable.NewValueDataRow();
                        // The detail filter includes the time part, so rows merge only when their
                        // log_date text matches down to the time given by
                        // MergeStringForDetailValues.
                        object groupSum = table.Compute( "Sum(value)", MergeStringForDetailValues( dvr.logDate ) );
                        try
                        {
                            dvrSumGroup["value"] = (double)groupSum / divKwp;
                            // Duration, interval, file position, status and insert time are taken
                            // from the first row seen for that instant; only value is aggregated.
                            dvrSumGroup["log_duration"] = dvr.LogDuration;
                            dvrSumGroup["log_intervall"] = dvr.LogIntervall;
                            dvrSumGroup["log_date"] = dvr.logDate;
                            dvrSumGroup["logfile_pos"] = dvr.LogfilePos;
                            dvrSumGroup["log_status"] = dvr.LogStatus;
                            dvrSumGroup["ins_timestamp"] = dvr.insTimestamp;
                            newTable.AddMyDataRow( dvrSumGroup );
                            // contains is updated only after a successful add, so an instant that
                            // failed is tried again on its next matching row.
                            contains.Add( dvr.logDate );
                        }
                        catch ( Exception e )
                        {
                            log.Debug( "No result for some queries: " + e.Message, e );
                        }
                    }
                }


                // As in the other combined paths, an exception while attaching newTable, for
                // example from a null row, is swallowed.
                try
                {
                    row["detail_value_data_table"] = newTable;
                    ret.AddMyDataRow( row );
                }
                catch ( Exception ) { }
            }
            return ret;
        }

        #endregion detail

        #region day

        /// <summary>
        /// Gets the day values.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetDayValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals )
        {
            ILogDayValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDayValuesDao();
            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DayValueDataSet.ValueDataTable table;
            IList<DBLogDayValues> results;
            double divKwp = 1.0;

            // The session manager is cleared before any DAO query in this method; GetMonthValues
            // does the same.
            NHibernateSessionManager.Instance.Clear();

            if ( !alltogether )
            {
                // Per-channel mode returns early, so the code after this block runs only when
                // alltogether is true.
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    divKwp = 1.0;
                    // Channel ID 0 is scaled by KWPeak / 1000. For example, 2500 gives 2.5, so a
                    // sum of 10 becomes 4.
                    if ( kwp && QueriedVals[i].ChannelID == 0 )
                    {
                        divKwp = QueriedVals[i].Device.KWPeak / thousand;
                    }
                    results = dao.QueryDeviceWerte( QueriedVals[i].ID, logStart, logEnd );
                    ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                    table = new DayValueDataSet.ValueDataTable();
                    foreach ( DBLogDayValues res in results )
                    {
                        DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                        dayRow["avg"] = res.AvgValue;
                        dayRow["sum"] = ( res.SumValue / divKwp );
                        dayRow["min"] = res.MinValue;
                        dayRow["max"] = res.MaxValue;
                        dayRow["log_date"] = res.ID.LogDate;
                        table.AddMyDataRow( dayRow );
                    }
                    row["day_value_data_table"] = table;
                    ret.AddMyDataRow( row );
                }
                return ret;
            }

            // Combined mode builds one merged table; row1 ends up as the row made in the last
            // channel pass.
            IList<DBLogDayValues>[] allResults = new IList<DBLogDayValues>[ QueriedVals.Length ];
            table = new DayValueDataSet.ValueDataTable();
            ValuesDataSet.MyDataRow row1 = null;
            // For example, two channel-0 devices with KWPeak 1000 each give divKwp 2; with no
            // channel-0 entry the divisor falls back to 1.
            if ( kwp )
            {
                divKwp = 0.0;
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    if ( QueriedVals[i].ChannelID == 0 )
                    {
                        divKwp += QueriedVals[i].Device.KWPeak / thousand;
                    }
                }
                if ( divKwp == 0.0 )
                {
                    divKwp = 1.0;
                }
            }
            for ( int i = 0; i < QueriedVals.Length; ++i )
            {
                allResults[i] = dao.QueryDeviceWerte( QueriedVals[i].ID, logStart, logEnd );
                row1 = ret.NewMyDataRow();
                foreach ( DBLogDayValues res in allResults[i] )
                {
                    DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                    dayRow["avg"] = res.AvgValue;
                    dayRow["sum"] = res.SumValue;
                    dayRow["min"] = res.MinValue;
                    dayRow["max"] = res.MaxValue;
                    dayRow["log_date"] = res.ID.LogDate;
                    table.AddMyDataRow( dayRow );
                }
            }
            DayValueDataSet.ValueDataTable newTable = new DayValueDataSet.ValueDataTable();
            ArrayList contains = new ArrayList();
            // Same per-date merge as GetYearValues: one output row per distinct date, with the
            // summed value divided by the combined divisor.
            foreach ( DataRow dr in table.Select() )
            {
                DayValueDataSet.ValueDataRow dvr = (DayValueDataSet.ValueDataRow)dr;
                if ( checkIfDateIsAlreadyIn( contains, dvr.logDate ) )
                {
                    DayValueDataSet.ValueDataRow dvrSumGroup = newTable.NewValueDataRow();
                    // For example, sums 8 and 4 with avgs 2 and 4 on one date and divKwp 2 give
                    // sum 6 and avg 3.
                    object sumGroup = table.Compute( "Sum(sum)", MergeString( dvr.logDate ) );
                    object avgGroup = table.Compute( "Avg(avg)", MergeString( dvr.logDate ) );
                    object minGroup = table.Compute( "Min(min)", MergeString( dvr.logDate ) );
                    object maxGroup = table.Compute( "Max(max)", MergeString( dvr.logDate ) );
                    contains.Add( dvr.logDate );
                    try
                    {
                        dvrSumGroup["sum"] = (double)sumGroup / divKwp;
                        dvrSumGroup["avg"] = (double)avgGroup;
                        dvrSumGroup["min"] = (double)minGroup;
                        dvrSumGroup["max"] = (double)maxGroup;
                        dvrSumGroup["log_date"] = dvr.logDate;
                        newTable.AddMyDataRow( dvrSumGroup );
                    }

                    catch ( Exception e )
                    {
                        log.Debug( "No result for some queries: " + e.Message, e );
                    }
                }
            }


            // A null row1 (no channels) makes this throw, the exception is swallowed, and ret is
            // returned with no rows.
            try
            {
                row1["day_value_data_table"] = newTable;
                ret.AddMyDataRow( row1 );
            }
            catch ( Exception ) { }
            return ret;
        }

        /// <summary>
        /// Gets the month values.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="logStart">The log start.</param>
        /// <param name="logEnd">The log end.</param>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The MyDataTable<value>.</value></returns>
        public ValuesDataSet.MyDataTable GetMonthValues( bool alltogether, bool kwp, DateTime logStart, DateTime logEnd, params DBChannelDescription[] QueriedVals )
        {
            ILogMonthValuesDao dao;

            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogMonthValuesDao();
            ValuesDataSet.MyDataTable ret = new ValuesDataSet.MyDataTable();
            DayValueDataSet.ValueDataTable table;
            IList<DBLogMonthValues> results;

            double divKwp = 1.0;

            // Cleared before querying, as in GetDayValues.
            NHibernateSessionManager.Instance.Clear();

            if ( !alltogether )
            {
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    divKwp = 1.0;
                    // For example, KWPeak 5000 gives 5, so a monthly sum of 600 becomes 120.
                    if ( kwp && QueriedVals[i].ChannelID == 0 )
                    {
                        divKwp = QueriedVals[i].Device.KWPeak / thousand;
                    }
                    // The month DAO is queried with logStart only; logEnd is not passed.
                    results = dao.QueryDeviceValues( QueriedVals[i].ID, logStart );
                    ValuesDataSet.MyDataRow row = ret.NewMyDataRow();
                    table = new DayValueDataSet.ValueDataTable();
                    foreach ( DBLogMonthValues res in results )
                    {
                        DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                        dayRow["avg"] = res.AvgValue;
                        dayRow["sum"] = ( res.SumValue / divKwp );
                        dayRow["min"] = res.MinValue;
                        dayRow["max"] = res.MaxValue;
                        dayRow["log_date"] = res.ID.LogDate;
                        table.AddMyDataRow( dayRow );
                    }
                    row["day_value_data_table"] = table;
                    ret.AddMyDataRow( row );
                }
            }
            else
            {
                IList<DBLogMonthValues>[] allResults = new IList<DBLogMonthValues>[ QueriedVals.Length ];
                table = new DayValueDataSet.ValueDataTable();
                ValuesDataSet.MyDataRow row = null;
                // Combined divisor over channel-0 entries, with the same fall back to 1 when it
                // stays zero.
                if ( kwp )
                {
                    divKwp = 0.0;
                    for ( int i = 0; i < QueriedVals.Length; ++i )
                    {
                        if ( QueriedVals[i].ChannelID == 0 )
                        {
                            divKwp += QueriedVals[i].Device.KWPeak / thousand;
                        }
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }
                }
                for ( int i = 0; i < QueriedVals.Length; ++i )
                {
                    allResults[i] = dao.QueryDeviceValues( QueriedVals[i].ID, logStart );
                    row = ret.NewMyDataRow();
                    foreach ( DBLogMonthValues res in allResults[i] )
                    {
                        DayValueDataSet.ValueDataRow dayRow = table.NewValueDataRow();
                        dayRow["avg"] = res.AvgValue;
                        dayRow["sum"] = res.SumValue;
                        dayRow["min"] = res.MinValue;
                        dayRow["max"] = res.MaxValue;
                        dayRow["log_date"] = res.ID.LogDate;
                        table.AddMyDataRow( dayRow );
                    }
                }
                DayValueDataSet.ValueDataTable newTable = new DayValueDataSet.ValueDataTable();
                ArrayList contains = new ArrayList();
                foreach ( DataRow dr in table.Select() )
                {
                    DayValueDataSet.ValueDataRow dvr = (DayValueDataSet.ValueDataRow)dr;
                    if ( checkIfDateIsAlreadyIn( contains, dvr.logDate ) )
                    {
                        DayValueDataSet.ValueDataRow dvrSumGroup = newTable.NewValueDataRow();
                        // Per-date merge as in the day and year methods. The date is marked before
                        // the casts, so a failing date is logged once and then skipped.
                        object sumGroup = table.Compute( "Sum(sum)", MergeString( dvr.logDate ) );
                        object avgGroup = table.Compute( "Avg(avg)", MergeString( dvr.logDate ) );
                        object minGroup = table.Compute( "Min(min)", MergeString( dvr.logDate ) );
                        object maxGroup = table.Compute( "Max(max)", MergeString( dvr.logDate ) );
                        contains.Add( dvr.logDate );
                        try
                        {
                            dvrSumGroup["sum"] = (double)sumGroup / divKwp;
                            dvrSumGroup["avg"] = (double)avgGroup;
                            dvrSumGroup["min"] = (double)minGroup;
                            dvrSumGroup["max"] = (double)maxGroup;
                            dvrSumGroup["log_date"] = dvr.logDate;
                            newTable.AddMyDataRow( dvrSumGroup );
                        }

                        catch ( Exception e )
                        {
                            log.Debug( "No result for some queries: " + e.Message, e );
                        }
                    }
                }


                try
                {
                    row["day_value_data_table"] = newTable;
                    ret.AddMyDataRow( row );
                }
                catch ( Exception ) { }
            }
            return ret;
        }

        #endregion day

        #region HelperMethods

        /// <summary>
        /// Check if date is already in.
        /// </summary>
        /// <param name="dates">The dates.</param>
        /// <param name="NewDate">The new date.</param>
        /// <returns>The bool<value>.</value></returns>
        private bool checkIfDateIsAlreadyIn( ArrayList dates, DateTime NewDate )
        {
            // Scans every stored date in turn and returns false at the first equal one. It returns
            // true when NewDate is absent, so callers read true as a first occurrence.
            foreach ( DateTime dt in dates )
            {
                if ( NewDate.Equals( dt ) )
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Merge string for detail values.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>The string<value>.</value></returns>
        private string MergeStringForDetailValues( DateTime date )
        {
            // Builds a DataTable filter on log_date from the "G" general format, which includes
            // the time, so detail rows merge per instant. The text follows the current culture.
            System.Text.StringBuilder newString = new System.Text.StringBuilder( "log_date = '" + date.ToString( "G" ) + "'" );
            return newString.ToString();
        }


        /// <summary>
        /// Merge string.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>The string<value>.</value></returns>
        private string MergeString( DateTime date )
        {
            // Uses only the short date text, so the filter carries no time part; like the "G"
            // form, it follows the current culture.
            System.Text.StringBuilder newString = new System.Text.StringBuilder( "log_date = '" + date.ToShortDateString() + "'" );

            return newString.ToString();
        }
        #endregion HelperMethods

        #region HelperMethodsForChartDescription

        /// <summary>
        /// Gets the detail max value.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="channels">The channels.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetDetailMaxValue( bool alltogether, bool kwp, params DBChannelDescription[] channels )
        {
            ILogDetailValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDetailValuesDao();
            double divKwp = 1.0;
            double res = 0.0;
            int i = 0;
            // Per-channel mode: the highest of the per-channel maximums, each after its own
            // scaling.
            if ( !alltogether )
            {
                double[] values = new double[ channels.Length ];
                try
                {
                    foreach ( DBChannelDescription chan in channels )
                    {
                        divKwp = 1.0;
                        // Only channel ID 5 is scaled. For example, a maximum of 4200 with KWPeak
                        // 6000 becomes 700.
                        if ( kwp && chan.ChannelID == 5 )
                        {
                            divKwp = chan.Device.KWPeak / thousand;
                        }
                        values[i] = dao.QueryMaxValue( chan.ID ) / divKwp;
                        i++;
                    }
                }
                catch ( Exception e )
                {
                    throw e;
                }
                // Sorted ascending and then reversed, so values[0] is the largest; an empty array
                // throws IndexOutOfRangeException.
                Array.Sort( values );
                Array.Reverse( values );
                res = values[0];
            }
            else
            {
                // Combined mode: the maximums are added across channels and divided by the
                // combined channel-5 divisor. For example, 3.2 + 4.5 = 7.7 with divisor 1 gives 8
                // after rounding.
                if ( kwp )
                {
                    divKwp = 0.0;
                    foreach ( DBChannelDescription chan in channels )
                    {
                        if ( chan.ChannelID == 5 )
                        {
                            divKwp += chan.Device.KWPeak / thousand;
                        }
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }
                }
                try
                {
                    foreach ( DBChannelDescription chan in channels )
                    {
                        res += dao.QueryMaxValue( chan.ID );
                    }
                    res = res / divKwp;
                }
                catch ( Exception e )
                {
                    throw e;
                }
            }

            // Rounded up to the next whole number: 7.1 becomes 8, while 7.0 stays 7.
            res = Math.Ceiling( res );
            return res;
        }

        /// <summary>
        /// Gets the detail min value.
        /// </summary>
        /// <param name="channels">The channels.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetDetailMinValue( params DBChannelDescription[] channels )
        {
            ILogDetailValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDetailValuesDao();
            double res;
            int i = 0;
            double[] values = new double[ channels.Length ];
            try
            {
                // Collects each channel's minimum; no kwp scaling is applied here.
                foreach ( DBChannelDescription chan in channels )
                {
                    values[i] = dao.QueryMinValue( chan.ID );
                    i++;
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            // Sorted descending, so the last entry is the smallest of the per-channel minimum
            // values, which is returned rounded down.
            Array.Sort( values );
            Array.Reverse( values );
            res = values[ values.Length - 1 ];
            // For example, minimums 2.7 and -1.2 give -1.2, which is floored to -2.
            res = Math.Floor( res );
            return res;
        }

        /// <summary>
        /// Gets the day max value.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="channels">The channels.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetDayMaxValue( bool alltogether, bool kwp, params DBChannelDescription[] channels )
        {
            ILogDayValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDayValuesDao();
            double divKwp = 1.0;
            double res = 0.0;
            int i = 0;
            // Same two modes as GetDetailMaxValue, but over day values with scaling tied to
            // channel ID 0.
            if ( !alltogether )
            {
                double[] values = new double[ channels.Length ];
                try
                {
                    foreach ( DBChannelDescription chan in channels )
                    {
                        divKwp = 1.0;
                        if ( kwp && chan.ChannelID == 0 )
                        {
                            divKwp = chan.Device.KWPeak / thousand;
                        }
                        // For example, a maximum of 30 with KWPeak 5000 gives 30 / 5 = 6.
                        values[i] = dao.QueryMaxValue( chan.ID ) / divKwp;
                        i++;
                    }
                }
                catch ( Exception e )
                {
                    throw e;
                }
                Array.Sort( values );
                Array.Reverse( values );
                res = values[0];
            }
            else
            {
                if ( kwp )
                {
                    divKwp = 0.0;
                    foreach ( DBChannelDescription chan in channels )
                    {
                        if ( chan.ChannelID == 0 )
                        {
                            divKwp += chan.Device.KWPeak / thousand;
                        }
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }
                }
                try
                {
                    foreach ( DBChannelDescription chan in channels )
                    {
                        // Null entries are skipped when the maximums are added up.
                        if ( chan != null )
                        {
                            res += dao.QueryMaxValue( chan.ID );
                        }
                    }
                    res = res / divKwp;
                }
                catch ( Exception e )
                {
                    throw e;
                }
            }

            // Rounded up, so a combined 12.2 is returned as 13.
            res = Math.Ceiling( res );
            return res;
        }

        /// <summary>
        /// Gets the day max avg value.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetDayMaxAvgValue( params DBChannelDescription[] QueriedVals )
        {
            ILogDayValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDayValuesDao();
            double res;
            int i = 0;
            double[] values = new double[ QueriedVals.Length ];
            try
            {
                // Collects each channel's largest average from the day DAO.
                foreach ( DBChannelDescription chan in QueriedVals )
                {
                    values[i] = dao.QueryMaxAVGValue( chan.ID );
                    i++;
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            Array.Sort( values );
            Array.Reverse( values );
            res = values[0];
            // A non-negative maximum rounds up, so 2.1 becomes 3; a negative maximum is replaced
            // by 0.
            if ( res >= 0 )
            {
                res = Math.Ceiling( res );
            }
            else
            {
                res = 0.0;
            }

            return res;
        }

        /// <summary>
        /// Gets the day min avg value.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetDayMinAvgValue( params DBChannelDescription[] QueriedVals )
        {
            ILogDayValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDayValuesDao();
            double res;
            int i = 0;
            double[] values = new double[ QueriedVals.Length ];
            try
            {
                foreach ( DBChannelDescription chan in QueriedVals )
                {
                    // Collects each channel's smallest average from the day DAO.
                    values[i] = dao.QueryMinAVGValue( chan.ID );
                    i++;
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            Array.Sort( values );
            Array.Reverse( values );
            // Last after the reverse, so this is the smallest minimum average; it is floored, so
            // 1.8 becomes 1 and -0.3 becomes -1.
            res = values[ values.Length - 1 ];
            res = Math.Floor( res );
            return res;
        }

        /// <summary>
        /// Gets the month max value.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetMonthMaxValue( bool alltogether, bool kwp, params DBChannelDescription[] QueriedVals )
        {
            ILogMonthValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogMonthValuesDao();
            double divKwp = 1.0;
            double res = 0.0;
            int i = 0;
            // Same two modes as GetDayMaxValue, over month values; in combined mode every entry
            // adds to the sum.
            if ( !alltogether )
            {
                double[] values = new double[ QueriedVals.Length ];
                try
                {
                    foreach ( DBChannelDescription chan in QueriedVals )
                    {
                        divKwp = 1.0;
                        if ( kwp && chan.ChannelID == 0 )
                        {
                            divKwp = chan.Device.KWPeak / thousand;
                        }
                        // For example, a maximum of 900 with KWPeak 3000 gives 900 / 3 = 300.
                        values[i] = dao.QueryMaxValue( chan.ID ) / divKwp;
                        i++;
                    }
                }
                catch ( Exception e )
                {
                    throw e;
                }
                Array.Sort( values );
                Array.Reverse( values );
                res = values[0];
            }
            else
            {
                if ( kwp )
                {
                    divKwp = 0.0;
                    foreach ( DBChannelDescription chan in QueriedVals )
                    {
                        if ( chan.ChannelID == 0 )
                        {
                            divKwp += chan.Device.KWPeak / thousand;
                        }
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }
                }
                try
                {
                    foreach ( DBChannelDescription chan in QueriedVals )
                    {
                        // The summed maximums are divided once by the combined divisor, then
                        // rounded up below.
                        res += dao.QueryMaxValue( chan.ID );
                    }
                    res = res / divKwp;
                }
                catch ( Exception e )
                {
                    throw e;
                }
            }

            res = Math.Ceiling( res );
            return res;
        }

        /// <summary>
        /// Gets the month max avg value.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetMonthMaxAvgValue( params DBChannelDescription[] QueriedVals )
        {
            ILogMonthValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogMonthValuesDao();
            double res;
            int i = 0;
            double[] values = new double[ QueriedVals.Length ];
            try
            {
                foreach ( DBChannelDescription chan in QueriedVals )
                {
                    // Collects each channel's largest monthly average.
                    values[i] = dao.QueryMaxAvgValue( chan.ID );
                    i++;
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            Array.Sort( values );
            Array.Reverse( values );
            res = values[0];
            // Rounds away from zero: 2.1 becomes 3 and -0.4 becomes -1. The day version returns 0
            // for negatives instead.
            if ( res >= 0 )
            {
                res = Math.Ceiling( res );
            }
            else
            {
                res = Math.Floor( res );
            }
            return res;
        }

        /// <summary>
        /// Gets the month min avg value.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetMonthMinAvgValue( params DBChannelDescription[] QueriedVals )
        {
            ILogMonthValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogMonthValuesDao();
            double res;
            int i = 0;
            double[] values = new double[ QueriedVals.Length ];
            try
            {
                foreach ( DBChannelDescription chan in QueriedVals )
                {
                    values[i] = dao.QueryMinAvgValue( chan.ID );
                    i++;
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            Array.Sort( values );
            Array.Reverse( values );
            // Smallest per-channel minimum average, floored; for example, 0.6 becomes 0.
            res = values[ values.Length - 1 ];
            res = Math.Floor( res );
            return res;
        }

        /// <summary>
        /// Gets the year max value.
        /// </summary>
        /// <param name="alltogether">The alltogether.</param>
        /// <param name="kwp">The kwp.</param>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetYearMaxValue( bool alltogether, bool kwp, params DBChannelDescription[] QueriedVals )
        {
            ILogYearValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogYearValuesDao();
            double divKwp = 1.0;
            double res = 0.0;
            int i = 0;
            if ( !alltogether )
            {
                double[] values = new double[ QueriedVals.Length ];
                try
                {
                    foreach ( DBChannelDescription chan in QueriedVals )
                    {
                        divKwp = 1.0;
                        if ( kwp && chan.ChannelID == 0 )
                        {
                            divKwp = chan.Device.KWPeak / thousand;
                        }
                        // Year maximums are divided per channel when scaled. For example, 12000
                        // with KWPeak 4000 gives 3000.
                        values[i] = dao.QueryMaxvalue( chan.ID ) / divKwp;
                        i++;
                    }
                }
                catch ( Exception e )
                {
                    throw e;
                }
                Array.Sort( values );
                Array.Reverse( values );
                res = values[0];
            }
            else
            {
                // Combined divisor over channel-0 entries, falling back to 1 when it stays zero.
                if ( kwp )
                {
                    divKwp = 0.0;
                    foreach ( DBChannelDescription chan in QueriedVals )
                    {
                        if ( chan.ChannelID == 0 )
                        {
                            divKwp += chan.Device.KWPeak / thousand;
                        }
                    }
                    if ( divKwp == 0.0 )
                    {
                        divKwp = 1.0;
                    }
                }
                try
                {
                    foreach ( DBChannelDescription chan in QueriedVals )
                    {
                        res += dao.QueryMaxvalue( chan.ID );
                    }
                    // For example, maximums 100 and 200 with divisor 3 give 100, which is returned
                    // unchanged by the ceiling.
                    res = res / divKwp;
                }
                catch ( Exception e )
                {
                    throw e;
                }
            }
            res = Math.Ceiling( res );
            return res;
        }

        /// <summary>
        /// Gets the year max avg value.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetYearMaxAvgValue( params DBChannelDescription[] QueriedVals )
        {
            ILogYearValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogYearValuesDao();
            double res;
            int i = 0;
            double[] values = new double[ QueriedVals.Length ];
            try
            {
                foreach ( DBChannelDescription chan in QueriedVals )
                {
                    // Collects each channel's largest yearly average.
                    values[i] = dao.QueryMaxAvgValue( chan.ID );
                    i++;
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            Array.Sort( values );
            Array.Reverse( values );
            res = values[0];
            // Always rounded up, including negative values, so -1.6 becomes -1.
            res = Math.Ceiling( res );
            return res;
        }

        /// <summary>
        /// Gets the year min avg value.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The double<value>.</value></returns>
        public double GetYearMinAvgValue( params DBChannelDescription[] QueriedVals )
        {
            ILogYearValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogYearValuesDao();
            double res;
            int i = 0;
            double[] values = new double[ QueriedVals.Length ];
            try
            {
                foreach ( DBChannelDescription chan in QueriedVals )
                {
                    // Collects each channel's smallest yearly average.
                    values[i] = dao.QueryMinAvgValue( chan.ID );
                    i++;
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            Array.Sort( values );
            Array.Reverse( values );
            // Smallest minimum average, floored; for example, 4.9 becomes 4.
            res = values[ values.Length - 1 ];
            res = Math.Floor( res );
            return res;
        }

        /// <summary>
        /// Gets the day min date.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The DateTime<value>.</value></returns>
        public DateTime GetDayMinDate( params DBChannelDescription[] QueriedVals )
        {
            ILogDayValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDayValuesDao();
            DateTime ret;
            int i = 0;
            DateTime[] values = new DateTime[ QueriedVals.Length ];
            foreach ( DBChannelDescription chan in QueriedVals )
            {
                // A failing query is skipped, including a null channel whose chan.ID access
                // throws. i is not advanced, so the next successful query reuses the slot.
                try
                {
                    values[i] = dao.QueryMinDate( chan.ID );
                }
                catch ( Exception )
                {
                    continue;
                }
                i++;
            }
            // Slots left unfilled because a query threw keep default(DateTime). Only the filled
            // slots are sorted ascending.
            Array.Sort( values, 0, i );
            // If every query fails, i is 0 and the default DateTime is returned; an empty array
            // throws IndexOutOfRangeException.
            ret = values[0];
            return ret;
        }

        /// <summary>
        /// Gets the day max date.
        /// </summary>
        /// <param name="QueriedVals">The queried vals.</param>
        /// <returns>The DateTime<value>.</value></returns>
        public DateTime GetDayMaxDate( params DBChannelDescription[] QueriedVals )
        {
            ILogDayValuesDao dao;
            IDaoFactory daoFactory = new NHibernateDaoFactory();
            dao = daoFactory.GetLogDayValuesDao();
            DateTime ret;
            int i = 0;
            DateTime[] values = new DateTime[ QueriedVals.Length ];
            try
            {
                foreach ( DBChannelDescription chan in QueriedVals )
                {
                    // Null channels are skipped; their slots keep default(DateTime), which sorts
                    // last after the reverse.
                    if ( chan != null )
                    {
                        values[i] = dao.QueryMaxDate( chan.ID );
                        i++;
                    }
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            // Sorted ascending and reversed, so values[0] is the latest maximum date among the
            // queried channels.
            Array.Sort( values );
            Array.Reverse( values );
            // An empty array makes values[0] throw IndexOutOfRangeException, and that exception is
            // rethrown to the caller.
            try
            {
                ret = values[0];
            }
            catch ( IndexOutOfRangeException e )
            {
                throw e;
            }
            return ret;
        }
        #endregion HelperMethodsForChartDescription
    }
}
