using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.ChannelDsTableAdapters
{
    /// <summary>
    /// TableAdapter of ChannelDs.CHANNELS (MySqlTableAdapter): one channel, or the channels of a
    /// device.
    /// </summary>
    public class CHANNELSTableAdapter : MySqlTableAdapter
    {
        private const string Columns = "ID, FK_DEVICE_ID, CHANNEL_ID, NAME, CHANNEL_LEVEL, UNIT_ID, DATE_CHANGED, HAS_CHANGED, RES_ID, " +
            "IMAGE_PATH, TEXT";

        public virtual ChannelDs.CHANNELSDataTable GetChannel(decimal ID)
        {
            return Fill(new ChannelDs.CHANNELSDataTable(), "SELECT " + Columns + " FROM CHANNELS WHERE ID = @ID", "@ID", ID);
        }

        /// <summary>
        /// The channels of the device in the order they were saved (by ID); see
        /// DEVICETableAdapter.GetDevicesBySystemId.
        /// </summary>
        public virtual ChannelDs.CHANNELSDataTable GetChannelsByDeviceId(decimal deviceID)
        {
            return Fill(new ChannelDs.CHANNELSDataTable(), "SELECT " + Columns + " FROM CHANNELS WHERE FK_DEVICE_ID = @deviceID ORDER BY ID",
                "@deviceID", deviceID);
        }
    }
}
