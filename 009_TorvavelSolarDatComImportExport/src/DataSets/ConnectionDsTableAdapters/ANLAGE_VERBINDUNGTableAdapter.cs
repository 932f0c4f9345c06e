/*
 * Reads the connections of one plant into a new ANLAGE_VERBINDUNGDataTable, ordered by ID, through
 * MySqlTableAdapter's Fill helper.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.ConnectionDsTableAdapters
{
    /// <summary>
    /// TableAdapter of ConnectionDs.ANLAGE_VERBINDUNG (MySqlTableAdapter): the connections of a
    /// plant.
    /// </summary>
    public class ANLAGE_VERBINDUNGTableAdapter : MySqlTableAdapter
    {
        public virtual ConnectionDs.ANLAGE_VERBINDUNGDataTable GetConnection(decimal systemID)
        {
            // systemID goes in under the name @systemID used in the WHERE clause, not as part of
            // the SQL text.
            return Fill(new ConnectionDs.ANLAGE_VERBINDUNGDataTable(),
                "SELECT ID, VERBINDUNGSTYP, VERBINDUNGSOBJEKT, FK_ANLAGE_ID, COMMENT FROM ANLAGE_VERBINDUNG WHERE FK_ANLAGE_ID = @systemID ORDER BY ID",
                "@systemID", systemID);
        }
    }
}
