/*
 * Reads the automatic download settings of one plant into a new ANLAGE_AUTODOWNLOADDataTable,
 * ordered by ID, through the Fill helper of MySqlTableAdapter.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.AutoDownloadDsTableAdapters
{
    /// <summary>
    /// TableAdapter of AutoDownloadDs.ANLAGE_AUTODOWNLOAD (MySqlTableAdapter): the automatic
    /// download settings of a plant.
    /// </summary>
    public class ANLAGE_AUTODOWNLOADTableAdapter : MySqlTableAdapter
    {
        public virtual AutoDownloadDs.ANLAGE_AUTODOWNLOADDataTable GetAutoDownloadDetails(decimal systemID)
        {
            // systemID is passed under the name @systemID that the WHERE clause uses, not written
            // into the SQL text.
            return Fill(new AutoDownloadDs.ANLAGE_AUTODOWNLOADDataTable(),
                "SELECT ID, FK_ANLAGE_ID, DOWNLOAD_TIME, DOWNLOAD_INTERVAL, WEEKLY, DAILY, HOURLY FROM ANLAGE_AUTODOWNLOAD WHERE FK_ANLAGE_ID = @systemID ORDER BY ID",
                "@systemID", systemID);
        }
    }
}
