using System;
using System.Data;
using MySqlConnector;

namespace Torvavel.Solar.DatCom.BLDataImport.DSErrorValuesTableAdapters
{
    /// <summary>
    /// TableAdapter of DSErrorValues.LOG_ERROR, against MariaDB through MySqlConnector (MariaDB
    /// takes SQL Server's place). It connects with the setting AdoDBConnection
    /// (Properties.Settings). GetDataByDateRange loads the errors of one device in a time range;
    /// Update inserts the added rows and rewrites the modified ones, found by their original key.
    /// </summary>
    public class LOG_ERRORTableAdapter
    {
        private static readonly string[] ColumnNames = new string[] {
            "FK_DEVICE_ID", "LOG_DATUM", "FEHLER_NUMMER", "FEHLER_SUBDEVICE", "STRINGCONTROL_SUBNT",
            "KANAL_ID", "FEHLER_TYP", "FEHLER_GERAETE_TYP", "FEHLER_MSG_SENDEN", "FEHLER_MSG_SENDEDATUM",
            "FEHLER_ZUSATZINFO", "DATALOGGER_ID", "FEHLER_ART", "FEHLER_ZUSATZINFO_TYP", "LOGFILE_POSITION",
            "RES_ID", "FEHLER_ERRORMESSAGE_EX" };

        private static readonly string[] KeyNames = new string[] {
            "FK_DEVICE_ID", "LOG_DATUM", "FEHLER_NUMMER", "FEHLER_SUBDEVICE", "STRINGCONTROL_SUBNT" };

        private MySqlDataAdapter m_Adapter;
        private MySqlConnection m_Connection;

        public MySqlConnection Connection
        {
            get
            {
                if (m_Connection == null)
                {
                    m_Connection = new MySqlConnection(Properties.Settings.Default.AdoDBConnection);
                }
                return m_Connection;
            }
        }

        private MySqlDataAdapter Adapter
        {
            get
            {
                if (m_Adapter == null)
                {
                    m_Adapter = new MySqlDataAdapter();
                    m_Adapter.InsertCommand = TableAdapterCommands.Insert("LOG_ERROR", ColumnNames, Connection);
                    m_Adapter.UpdateCommand = TableAdapterCommands.Update("LOG_ERROR", ColumnNames, KeyNames, Connection);
                }
                return m_Adapter;
            }
        }

        /// <summary>
        /// The error rows of one device with from &lt;= LOG_DATUM &lt;= to.
        /// </summary>
        public DSErrorValues.LOG_ERRORDataTable GetDataByDateRange(DateTime from, DateTime to, decimal deviceID)
        {
            MySqlCommand select = new MySqlCommand(
                "SELECT " + string.Join(", ", ColumnNames) + " FROM LOG_ERROR" +
                " WHERE LOG_DATUM >= @from AND LOG_DATUM <= @to AND FK_DEVICE_ID = @deviceID", Connection);
            select.Parameters.AddWithValue("@from", from);
            select.Parameters.AddWithValue("@to", to);
            select.Parameters.AddWithValue("@deviceID", deviceID);

            DSErrorValues.LOG_ERRORDataTable table = new DSErrorValues.LOG_ERRORDataTable();
            Adapter.SelectCommand = select;
            Adapter.Fill(table);
            return table;
        }

        public int Update(DSErrorValues.LOG_ERRORDataTable dataTable)
        {
            return Adapter.Update(dataTable);
        }
    }
}
