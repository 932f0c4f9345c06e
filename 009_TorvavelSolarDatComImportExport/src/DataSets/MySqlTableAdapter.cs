using System;
using System.ComponentModel;
using System.Data;
using MySqlConnector;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Common part of the TableAdapters of the typed DataSets, against MariaDB through
    /// MySqlConnector (MariaDB takes SQL Server's place). The connection string is the setting
    /// AdoDBConnection (Properties.Settings). Queries and commands take their values as
    /// parameters, given as name/value pairs; a null value is sent as NULL.
    /// </summary>
    public abstract class MySqlTableAdapter : Component
    {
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

        /// <summary>
        /// Fills the table with the rows the query returns and gives it back.
        /// </summary>
        protected T Fill<T>(T table, string sql, params object[] parameters) where T : DataTable
        {
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(Command(sql, parameters)))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Runs the command and gives the number of rows it changed. A connection that was closed
        /// before is closed again, also when the command throws.
        /// </summary>
        protected int Execute(string sql, params object[] parameters)
        {
            MySqlCommand command = Command(sql, parameters);
            ConnectionState previousConnectionState = Connection.State;
            if (previousConnectionState != ConnectionState.Open)
            {
                Connection.Open();
            }
            try
            {
                return command.ExecuteNonQuery();
            }
            finally
            {
                if (previousConnectionState == ConnectionState.Closed)
                {
                    Connection.Close();
                }
            }
        }

        private MySqlCommand Command(string sql, object[] parameters)
        {
            MySqlCommand command = new MySqlCommand(sql, Connection);
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            }
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_Connection != null)
            {
                m_Connection.Dispose();
                m_Connection = null;
            }
            base.Dispose(disposing);
        }
    }
}
