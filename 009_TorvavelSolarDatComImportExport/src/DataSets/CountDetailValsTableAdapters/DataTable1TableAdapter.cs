using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.CountDetailValsTableAdapters
{
    /// <summary>
    /// TableAdapter of CountDetailVals.DataTable1 (MySqlTableAdapter): counts the detail values of
    /// a channel in a time range, for the export's progress estimate.
    /// </summary>
    public class DataTable1TableAdapter : MySqlTableAdapter
    {
        /// <summary>
        /// One row whose only column is the number of detail values of the channel with
        /// begin &lt;= LOG_DATE &lt; end.
        /// </summary>
        public virtual CountDetailVals.DataTable1DataTable GetData(decimal channelID, DateTime begin, DateTime end)
        {
            return Fill(new CountDetailVals.DataTable1DataTable(),
                "SELECT COUNT(*) AS Column1 FROM LOG_DETAIL_VALUES WHERE FK_CHANNEL_ID = @channelID AND LOG_DATE >= @begin AND LOG_DATE < @end",
                "@channelID", channelID, "@begin", begin, "@end", end);
        }
    }
}
