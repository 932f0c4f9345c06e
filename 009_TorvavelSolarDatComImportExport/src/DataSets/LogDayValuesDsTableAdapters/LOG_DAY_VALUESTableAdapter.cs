using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.LogDayValuesDsTableAdapters
{
    /// <summary>
    /// TableAdapter of LogDayValuesDs.LOG_DAY_VALUES (MySqlTableAdapter). The export reads the day
    /// values of a channel, the import inserts them under the new channel ID or, for a day the
    /// channel already has, updates that row; DeleteSystem deletes them.
    /// </summary>
    public class LOG_DAY_VALUESTableAdapter : MySqlTableAdapter
    {
        private const string Columns = "LOG_DATE, FK_CHANNEL_ID, VALUE_SUM, VALUE_AVG, VALUE_MIN, VALUE_MAX";

        /// <summary>
        /// The day values of one channel with begin &lt;= LOG_DATE &lt;= end, in date order.
        /// </summary>
        public virtual LogDayValuesDs.LOG_DAY_VALUESDataTable GetDayValues(DateTime begin, DateTime end, decimal channelID)
        {
            return Fill(new LogDayValuesDs.LOG_DAY_VALUESDataTable(),
                "SELECT " + Columns + " FROM LOG_DAY_VALUES WHERE FK_CHANNEL_ID = @channelID AND LOG_DATE >= @begin AND LOG_DATE <= @end ORDER BY LOG_DATE",
                "@channelID", channelID, "@begin", begin, "@end", end);
        }

        public virtual int Insert(DateTime LOG_DATE, decimal FK_CHANNEL_ID, decimal? VALUE_SUM, decimal? VALUE_AVG, decimal? VALUE_MIN, decimal? VALUE_MAX)
        {
            return Execute("INSERT INTO LOG_DAY_VALUES (" + Columns + ") VALUES (@LOG_DATE, @FK_CHANNEL_ID, @VALUE_SUM, @VALUE_AVG, @VALUE_MIN, @VALUE_MAX)",
                "@LOG_DATE", LOG_DATE, "@FK_CHANNEL_ID", FK_CHANNEL_ID, "@VALUE_SUM", VALUE_SUM, "@VALUE_AVG", VALUE_AVG,
                "@VALUE_MIN", VALUE_MIN, "@VALUE_MAX", VALUE_MAX);
        }

        /// <summary>
        /// Writes the row's values into the stored row of its day and channel (LOG_DATE,
        /// FK_CHANNEL_ID). The import passes a row it has built but not added to a table.
        /// </summary>
        public virtual int Update(LogDayValuesDs.LOG_DAY_VALUESRow row)
        {
            return Execute("UPDATE LOG_DAY_VALUES SET VALUE_SUM = @VALUE_SUM, VALUE_AVG = @VALUE_AVG, VALUE_MIN = @VALUE_MIN, VALUE_MAX = @VALUE_MAX " +
                "WHERE LOG_DATE = @LOG_DATE AND FK_CHANNEL_ID = @FK_CHANNEL_ID",
                "@VALUE_SUM", row["VALUE_SUM"], "@VALUE_AVG", row["VALUE_AVG"], "@VALUE_MIN", row["VALUE_MIN"], "@VALUE_MAX", row["VALUE_MAX"],
                "@LOG_DATE", row.LOG_DATE, "@FK_CHANNEL_ID", row.FK_CHANNEL_ID);
        }

        /// <summary>
        /// Deletes the row given by its original values, found by its key (LOG_DATE, FK_CHANNEL_ID).
        /// </summary>
        public virtual int Delete(DateTime Original_LOG_DATE, decimal Original_FK_CHANNEL_ID, decimal? Original_VALUE_SUM,
            decimal? Original_VALUE_AVG, decimal? Original_VALUE_MIN, decimal? Original_VALUE_MAX)
        {
            return Execute("DELETE FROM LOG_DAY_VALUES WHERE LOG_DATE = @LOG_DATE AND FK_CHANNEL_ID = @FK_CHANNEL_ID",
                "@LOG_DATE", Original_LOG_DATE, "@FK_CHANNEL_ID", Original_FK_CHANNEL_ID);
        }
    }
}
