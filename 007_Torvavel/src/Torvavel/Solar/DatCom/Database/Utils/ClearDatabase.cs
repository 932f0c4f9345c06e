/*
 * Deletes a channel, a device or a whole PV system from a MySQL database with raw SQL, inside one
 * transaction per public call. Each public method builds a connection string from a registry
 * value, opens the connection, begins a transaction and stores both in fields that every private
 * helper then uses for its commands. Rows that refer to a record are deleted before the record
 * itself: channel logs first, then channel and error rows, then devices and the rows tied to the
 * system, then the system row. A helper that fails rethrows, so the commit at the end of the
 * public method is not reached.
 */
using System;


using Microsoft.Win32;

using SqlConnection = MySqlConnector.MySqlConnection;
using SqlTransaction = MySqlConnector.MySqlTransaction;
using SqlCommand = MySqlConnector.MySqlCommand;

using Torvavel.Solar.DatCom.Database;



namespace Torvavel.Solar.DatCom.Database.Utils
{
    /// <summary>
    /// Löscht Daten aus der SolarAccess-Datenbank
    /// </summary>
    public class ClearDatabase
    {
        /// <summary>
        /// Objekte für direkten SQL-Befehl
        /// </summary>
        private SqlConnection mySqlConnection;
        /// <summary>
        /// Shared by all helpers; each public method replaces both fields, so the helpers work only
        /// after a public method has opened the connection and begun the transaction.
        /// </summary>
        private SqlTransaction mySqlTransaction;

        /// <summary>
        /// Setzt ADO.NET-Connection-String je nach Registry
        /// </summary>
        private void SetADOConnection()
        {
            // Connection settings come from the local machine registry; OpenSubKey returns null
            // when the key is absent.
            RegistryKey ConfigStorage = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Torvavel\\SolarAccess");

            // Finds the position of the value named "SqlServer" among the key's value names; if no
            // value has that name, myNumber stays 0 and the key's first value is used instead.
            string[] myConnectionStringSource = ConfigStorage.GetValueNames();
            int counter = 0;
            int myNumber = 0;
            foreach (string currentKey in myConnectionStringSource)
            {
                if (currentKey.Equals("SqlServer"))
                {
                    myNumber = counter;
                    break;
                }
                counter++;
            }
            string myDataSource = (string)ConfigStorage.GetValue(myConnectionStringSource[myNumber]);
            // The SQL Server style alias is replaced by a plain host name, so a stored "(local)"
            // becomes "LOCALHOST".
            myDataSource = myDataSource.Replace("(local)", "LOCALHOST");

            // Only the data source comes from the registry; the rest of the connection string is
            // fixed.
            mySqlConnection = new SqlConnection("User ID=solaccess;Password=DB_PASSWORD_PLACEHOLDER;" +
                "Initial Catalog=solarweb;Data Source=" + myDataSource);
        }
        /// <summary>
        /// Löscht Channel incl. ChannelLogs
        /// </summary>
        /// <param name="channel">Channel der gelöscht werden soll</param>
        public void ClearDBChannel(DBChannelDescription channel)
        {
            // The connection and transaction must exist before ClearChannel runs, because it only
            // uses the fields.
            SetADOConnection();
            mySqlConnection.Open();
            mySqlTransaction = mySqlConnection.BeginTransaction();

            // The channel's log rows go first, so none still refer to the channel when its own row
            // is deleted below.
            ClearChannel(channel);

            string cmdText;

            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = mySqlConnection;
            myCommand.Transaction = mySqlTransaction;

            cmdText = " delete from CHANNELS where id = @ID";
            myCommand.CommandText = cmdText;
            myCommand.Parameters.AddWithValue("@ID", channel.ID);
            myCommand.ExecuteNonQuery();

            // Reached only if every delete above succeeded; all deletes become visible together.
            mySqlTransaction.Commit();
            mySqlConnection.Close();
            mySqlTransaction.Dispose();
            mySqlConnection.Dispose();
        }
        /// <summary>
        /// Löscht Device incl. Channels und ChannelLogs
        /// </summary>
        /// <param name="device"></param>
        public void ClearDevice(DBDevice device)
        {
            // Same setup as ClearDBChannel; only channels listed in the passed device object have
            // their logs deleted.
            SetADOConnection();
            mySqlConnection.Open();
            mySqlTransaction = mySqlConnection.BeginTransaction();

            // Order: logs of every channel, then all channel rows of the device, then its error
            // rows, then the device row.
            foreach (DBChannelDescription channel in device.ChannelDescriptions)
            {
                ClearChannel(channel);
            }
            ClearChannels(device);
            ClearError(device);
            {
                {
                    string cmdText;

                    SqlCommand myCommand = new SqlCommand();
                    myCommand.Connection = mySqlConnection;
                    myCommand.Transaction = mySqlTransaction;

                    // The device row goes last, after its channels and error rows.
                    cmdText = " delete from DEVICE where id = @ID";
                    myCommand.CommandText = cmdText;
                    myCommand.Parameters.AddWithValue("@ID", device.ID);
                    myCommand.ExecuteNonQuery();

                    mySqlTransaction.Commit();
                    mySqlConnection.Close();
                    mySqlTransaction.Dispose();
                    mySqlConnection.Dispose();
                }
            }

        }
        /// <summary>
        /// Löscht Anlage incl. Devices, Channels, alle Subtablelogs der Channels, Error und allen User-/PV-Systemverbindungen
        /// </summary>
        public void ClearPVSystem(DBPVSystem pvSystem)
        {
            SetADOConnection();
            mySqlConnection.Open();
            mySqlTransaction = mySqlConnection.BeginTransaction();

            // Logs of every channel of every device are removed first, before any channel or
            // device row is touched.
            foreach (DBDevice device in pvSystem.Devices)
            {
                foreach (DBChannelDescription channel in device.ChannelDescriptions)
                {
                    ClearChannel(channel);
                }
            }
            foreach (DBDevice device in pvSystem.Devices)
            {
                // ClearSystem below deletes the device rows by system ID, so this loop removes
                // only channels and error entries.
                ClearChannels(device);
                ClearError(device);
            }
            ClearSystem(pvSystem);

            mySqlTransaction.Commit();
            mySqlConnection.Close();
            mySqlTransaction.Dispose();
            mySqlConnection.Dispose();
        }

        /// <summary>
        /// Löscht alle Channels
        /// </summary>
        /// <param name="currentDevice">Device aus dem Channels gelöscht werden</param>
        private int ClearChannels(DBDevice currentDevice)
        {
                // Deletes all channel rows of the device in one statement and returns the affected
                // row count, which the callers ignore.
                string cmdText = " delete from CHANNELS where fk_device_ID = @deviceID";
                SqlCommand myCommand = new SqlCommand();
                myCommand.CommandText = cmdText;
                myCommand.Parameters.AddWithValue("@deviceID", currentDevice.ID);
                myCommand.Connection = mySqlConnection;
                myCommand.Transaction = mySqlTransaction;
                try
                {
                    return myCommand.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    // A failure is passed on to the caller, so the transaction is not committed.
                    throw;
                }
        }

        /// <summary>
        /// Löscht die aktuelle Anlage
        /// </summary>
        /// <param name="currentSystem"></param>
        private void ClearSystem(DBPVSystem currentSystem)
        {
            string cmdText;

            // One command serves all seven statements: the parameter is added once and only
            // CommandText changes between executions.
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = mySqlConnection;
            myCommand.Transaction = mySqlTransaction;
            myCommand.Parameters.AddWithValue("@systemID", currentSystem.ID);

            cmdText = " delete from DEVICE where fk_anlage_ID = @systemID"; //normale Devices
            myCommand.CommandText = cmdText;
            myCommand.ExecuteNonQuery();

            cmdText = " delete from ANLAGE_SERVICEMAILS where fk_anlage_ID = @systemID";
            myCommand.CommandText = cmdText;
            myCommand.ExecuteNonQuery();

            cmdText = " delete from ANLAGE_VERBINDUNG where fk_anlage_ID = @systemID";
            myCommand.CommandText = cmdText;
            myCommand.ExecuteNonQuery();

            cmdText = " delete from USER_ANLAGE where fk_anlage_ID = @systemID";
            myCommand.CommandText = cmdText;
            myCommand.ExecuteNonQuery();

            cmdText = " delete from THREE_DAYS_DETAIL where fk_pvsystem_ID = @systemID";
            myCommand.CommandText = cmdText;
            myCommand.ExecuteNonQuery();

            cmdText = " delete from ANLAGE_AUTODOWNLOAD where fk_anlage_ID = @systemID";
            myCommand.CommandText = cmdText;
            myCommand.ExecuteNonQuery();

            // The system row is deleted last, after its devices and every table keyed by its ID.
            cmdText = " delete from ANLAGE where ID = @systemID";
            myCommand.CommandText = cmdText;
            myCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Löscht die Fehlereinträge des aktuellen Devices
        /// </summary>
        /// <param name="currentDevice"></param>
        private int ClearError(DBDevice currentDevice)
        {
                // Deletes all error rows of the device and returns the affected row count, which
                // the callers ignore.
                string cmdText = " delete from LOG_ERROR where fk_device_ID = @deviceID";
                SqlCommand myCommand = new SqlCommand();
                myCommand.CommandText = cmdText;
                myCommand.Parameters.AddWithValue("@deviceID", currentDevice.ID);
                myCommand.Connection = mySqlConnection;
                myCommand.Transaction = mySqlTransaction;
                try
                {
                    return myCommand.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    // Same as ClearChannels: a failure is passed on to the caller.
                    throw;
                }
        }

        private int Clear_LOG_MIN_MAX_VALUES(int channelID)
        {
            string cmdText = " delete from LOG_MIN_MAX_VALUES where fk_channel_ID = @channelID";
            SqlCommand myCommand = new SqlCommand();
            // CommandTimeout is in seconds, so this delete may run for up to five minutes.
            myCommand.CommandTimeout = 300;
            myCommand.CommandText = cmdText;
            myCommand.Parameters.AddWithValue("@channelID", channelID);
            myCommand.Connection = mySqlConnection;
            myCommand.Transaction = mySqlTransaction;
            try
            {
                return myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // The exception is written to the console and then rethrown unchanged with its
                // stack trace, so the caller's commit is skipped.
                Console.Write(e);
                throw;
            }

        }

        private int Clear_LOG_YEAR_VALUES(int channelID)
        {
            string cmdText = " delete from LOG_YEAR_VALUES where fk_channel_ID = @channelID";
            SqlCommand myCommand = new SqlCommand();
            // Same five-minute timeout and log-then-rethrow handling as Clear_LOG_MIN_MAX_VALUES.
            myCommand.CommandTimeout = 300;
            myCommand.CommandText = cmdText;
            myCommand.Parameters.AddWithValue("@channelID", channelID);
            myCommand.Connection = mySqlConnection;
            myCommand.Transaction = mySqlTransaction;
            try
            {
                return myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.Write(e);
                throw;
            }

        }

        private int Clear_LOG_MONTH_VALUES(int channelID)
        {
            string cmdText = " delete from LOG_MONTH_VALUES where fk_channel_ID = @channelID";
            SqlCommand myCommand = new SqlCommand();
            // Same five-minute timeout and log-then-rethrow handling as the other log deletes.
            myCommand.CommandTimeout = 300;
            myCommand.CommandText = cmdText;
            myCommand.Parameters.AddWithValue("@channelID", channelID);
            myCommand.Connection = mySqlConnection;
            myCommand.Transaction = mySqlTransaction;
            try
            {
                return myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.Write(e);
                throw;
            }

        }

        private int Clear_LOG_DAY_VALUES(int channelID)
        {
            string cmdText = " delete from LOG_DAY_VALUES where fk_channel_ID = @channelID";
            SqlCommand myCommand = new SqlCommand();
            // Same five-minute timeout and log-then-rethrow handling as the other log deletes.
            myCommand.CommandTimeout = 300;
            myCommand.CommandText = cmdText;
            myCommand.Parameters.AddWithValue("@channelID", channelID);
            myCommand.Connection = mySqlConnection;
            myCommand.Transaction = mySqlTransaction;
            try
            {
                return myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.Write(e);
                throw;
            }

        }

        private int Clear_LOG_DETAIL_VALUES(int channelID)
        {
            string cmdText = " delete from LOG_DETAIL_VALUES where fk_channel_ID = @channelID";
            SqlCommand myCommand = new SqlCommand();
            // Same five-minute timeout and log-then-rethrow handling; this is the last of the five
            // log tables cleared per channel.
            myCommand.CommandTimeout = 300;
            myCommand.CommandText = cmdText;
            myCommand.Parameters.AddWithValue("@channelID", channelID);
            myCommand.Connection = mySqlConnection;
            myCommand.Transaction = mySqlTransaction;
            try
            {
                return myCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.Write(e);
                throw;
            }
        }

        /// <summary>
        /// Löscht die Logs des übergebenen Channels
        /// </summary>
        /// <param name="currentChannel"></param>
        private void ClearChannel(DBChannelDescription currentChannel)
        {
                   // Return values are ignored. A failed delete is passed on to the caller, so
                   // the transaction is not committed.
                   Clear_LOG_MIN_MAX_VALUES(currentChannel.ID);
                   // The five log tables are cleared in a fixed order (min/max, year, month, day,
                   // detail), all inside the caller's transaction.
                   Clear_LOG_YEAR_VALUES(currentChannel.ID);
                   Clear_LOG_MONTH_VALUES(currentChannel.ID);
                   Clear_LOG_DAY_VALUES(currentChannel.ID);
                   Clear_LOG_DETAIL_VALUES(currentChannel.ID);
            
        }
    }
}
