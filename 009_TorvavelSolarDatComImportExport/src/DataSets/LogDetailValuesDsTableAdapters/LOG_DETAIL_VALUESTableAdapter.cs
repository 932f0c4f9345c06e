using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.LogDetailValuesDsTableAdapters
{
    /// <summary>
    /// TableAdapter of LogDetailValuesDs.LOG_DETAIL_VALUES (MySqlTableAdapter). The export reads
    /// the detail values of a channel, the import inserts them under the new channel ID,
    /// DeleteSystem deletes them.
    /// </summary>
    public class LOG_DETAIL_VALUESTableAdapter : MySqlTableAdapter
    {
        private const string Columns = "LOG_DATE, FK_CHANNEL_ID, LOG_INTERVAL, LOG_VALUE, LOG_STATUS, INSERT_TIMESTAMP, LOG_DURATION, " +
            "LOGFILE_POSITION, FK_PVSYSTEM_ID, XML_CHANNEL_ID";

        /// <summary>
        /// The detail values of one channel with begin &lt;= LOG_DATE &lt; end (the callers pass the
        /// day after the last day as end), in time order.
        /// </summary>
        public virtual LogDetailValuesDs.LOG_DETAIL_VALUESDataTable GetDetailVals(decimal channelID, DateTime begin, DateTime end)
        {
            return Fill(new LogDetailValuesDs.LOG_DETAIL_VALUESDataTable(),
                "SELECT " + Columns + " FROM LOG_DETAIL_VALUES WHERE FK_CHANNEL_ID = @channelID AND LOG_DATE >= @begin AND LOG_DATE < @end ORDER BY LOG_DATE",
                "@channelID", channelID, "@begin", begin, "@end", end);
        }

        public virtual int Insert(DateTime LOG_DATE, decimal FK_CHANNEL_ID, decimal? LOG_INTERVAL, decimal? LOG_VALUE, string LOG_STATUS,
            DateTime? INSERT_TIMESTAMP, decimal? LOG_DURATION, string LOGFILE_POSITION, decimal? FK_PVSYSTEM_ID, decimal? XML_CHANNEL_ID)
        {
            return Execute("INSERT INTO LOG_DETAIL_VALUES (" + Columns + ") VALUES (@LOG_DATE, @FK_CHANNEL_ID, @LOG_INTERVAL, @LOG_VALUE, " +
                "@LOG_STATUS, @INSERT_TIMESTAMP, @LOG_DURATION, @LOGFILE_POSITION, @FK_PVSYSTEM_ID, @XML_CHANNEL_ID)",
                "@LOG_DATE", LOG_DATE, "@FK_CHANNEL_ID", FK_CHANNEL_ID, "@LOG_INTERVAL", LOG_INTERVAL, "@LOG_VALUE", LOG_VALUE,
                "@LOG_STATUS", LOG_STATUS, "@INSERT_TIMESTAMP", INSERT_TIMESTAMP, "@LOG_DURATION", LOG_DURATION,
                "@LOGFILE_POSITION", LOGFILE_POSITION, "@FK_PVSYSTEM_ID", FK_PVSYSTEM_ID, "@XML_CHANNEL_ID", XML_CHANNEL_ID);
        }

        /// <summary>
        /// Deletes the row given by its original values, found by its key (LOG_DATE, FK_CHANNEL_ID).
        /// </summary>
        public virtual int Delete(DateTime Original_LOG_DATE, decimal Original_FK_CHANNEL_ID, decimal? Original_LOG_INTERVAL,
            decimal? Original_LOG_VALUE, string Original_LOG_STATUS, DateTime? Original_INSERT_TIMESTAMP, decimal? Original_LOG_DURATION,
            string Original_LOGFILE_POSITION, decimal? Original_FK_PVSYSTEM_ID, decimal? Original_XML_CHANNEL_ID)
        {
            return Execute("DELETE FROM LOG_DETAIL_VALUES WHERE LOG_DATE = @LOG_DATE AND FK_CHANNEL_ID = @FK_CHANNEL_ID",
                "@LOG_DATE", Original_LOG_DATE, "@FK_CHANNEL_ID", Original_FK_CHANNEL_ID);
        }
    }
}
