using System;
using System.Data;
using MySqlConnector;

namespace Torvavel.Solar.DatCom.BLDataImport.DSLogDetailValuesTableAdapters
{
    /// <summary>
    /// TableAdapter of DSLogDetailValues.LOG_DETAIL_VALUES, against MariaDB through MySqlConnector
    /// (MariaDB takes SQL Server's place). It connects with the setting AdoDBConnection
    /// (Properties.Settings). GetDataByDateRange loads the rows of one channel in a time range;
    /// Update inserts the added rows and rewrites the modified ones, found by their original key.
    /// </summary>
    public class LOG_DETAIL_VALUESTableAdapter
    {
        private static readonly string[] ColumnNames = new string[] {
            "LOG_DATE", "FK_CHANNEL_ID", "LOG_INTERVAL", "LOG_VALUE", "LOG_STATUS", "INSERT_TIMESTAMP",
            "LOG_DURATION", "LOGFILE_POSITION", "FK_PVSYSTEM_ID", "XML_CHANNEL_ID" };

        private static readonly string[] KeyNames = new string[] { "LOG_DATE", "FK_CHANNEL_ID" };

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
                    m_Adapter.InsertCommand = TableAdapterCommands.Insert("LOG_DETAIL_VALUES", ColumnNames, Connection);
                    m_Adapter.UpdateCommand = TableAdapterCommands.Update("LOG_DETAIL_VALUES", ColumnNames, KeyNames, Connection);
                }
                return m_Adapter;
            }
        }

        /// <summary>
        /// The rows of one channel with from &lt;= LOG_DATE &lt;= to.
        /// </summary>
        public DSLogDetailValues.LOG_DETAIL_VALUESDataTable GetDataByDateRange(DateTime from, DateTime to, decimal channelID)
        {
            MySqlCommand select = new MySqlCommand(
                "SELECT " + string.Join(", ", ColumnNames) + " FROM LOG_DETAIL_VALUES" +
                " WHERE LOG_DATE >= @from AND LOG_DATE <= @to AND FK_CHANNEL_ID = @channelID", Connection);
            select.Parameters.AddWithValue("@from", from);
            select.Parameters.AddWithValue("@to", to);
            select.Parameters.AddWithValue("@channelID", channelID);

            DSLogDetailValues.LOG_DETAIL_VALUESDataTable table = new DSLogDetailValues.LOG_DETAIL_VALUESDataTable();
            Adapter.SelectCommand = select;
            Adapter.Fill(table);
            return table;
        }

        public int Update(DSLogDetailValues.LOG_DETAIL_VALUESDataTable dataTable)
        {
            return Adapter.Update(dataTable);
        }
    }
}
