using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.DeviceDsTableAdapters
{
    /// <summary>
    /// TableAdapter of DeviceDs.DEVICE (MySqlTableAdapter): one device, or the devices of a plant.
    /// </summary>
    public class DEVICETableAdapter : MySqlTableAdapter
    {
        private const string Columns = "ID, FK_ANLAGE_ID, NODETYPE, DEVICETYPE, PEAKLEISTUNG, RES_ID, WIRD_UEBERWACHT, NAME_INDEX, " +
            "DEVICEGROUP, WIRD_VERGLICHEN, AKTUELL_VERGLEICH, TEXT";

        public virtual DeviceDs.DEVICEDataTable GetDevice(decimal ID)
        {
            return Fill(new DeviceDs.DEVICEDataTable(), "SELECT " + Columns + " FROM DEVICE WHERE ID = @ID", "@ID", ID);
        }

        /// <summary>
        /// The devices of the plant in the order they were saved (by ID). The import of a new
        /// plant pairs the channels it reads back through them by position with the archive's.
        /// </summary>
        public virtual DeviceDs.DEVICEDataTable GetDevicesBySystemId(decimal systemID)
        {
            return Fill(new DeviceDs.DEVICEDataTable(), "SELECT " + Columns + " FROM DEVICE WHERE FK_ANLAGE_ID = @systemID ORDER BY ID",
                "@systemID", systemID);
        }
    }
}
