using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.LogMinMaxValuesDsTableAdapters
{
    /// <summary>
    /// TableAdapter of LogMinMaxValuesDs.LOG_MIN_MAX_VALUES (MySqlTableAdapter): the min/max rows
    /// of a channel, which DeleteSystem deletes.
    /// </summary>
    public class LOG_MIN_MAX_VALUESTableAdapter : MySqlTableAdapter
    {
        public virtual LogMinMaxValuesDs.LOG_MIN_MAX_VALUESDataTable GetDataByFkChannelID(decimal channelID)
        {
            return Fill(new LogMinMaxValuesDs.LOG_MIN_MAX_VALUESDataTable(),
                "SELECT ID, FK_CHANNEL_ID, VALUE_MIN, VALUE_MAX FROM LOG_MIN_MAX_VALUES WHERE FK_CHANNEL_ID = @channelID",
                "@channelID", channelID);
        }

        /// <summary>
        /// Deletes the row given by its original values, found by its ID.
        /// </summary>
        public virtual int Delete(decimal Original_ID, decimal? Original_FK_CHANNEL_ID, decimal? Original_VALUE_MIN, decimal? Original_VALUE_MAX)
        {
            return Execute("DELETE FROM LOG_MIN_MAX_VALUES WHERE ID = @ID", "@ID", Original_ID);
        }
    }
}
