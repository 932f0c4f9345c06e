/*
 * Builds, on first use, one MySqlDataAdapter whose INSERT command for ANLAGE lists every column of
 * InsertColumns, each with a parameter named "@" plus the column. GetPvSystem reads a plant by ID
 * through the same adapter, giving it a new SELECT command on each call. Both commands run on the
 * one lazily created connection. Insert depends on the parameters being in InsertColumns order,
 * and Dispose releases only that connection.
 */
using System;
using MySqlConnector;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.PVSystemDsTableAdapters {

    /// <summary>
    /// The rest of the TableAdapter of PVSystemDs.ANLAGE beside its Insert: the data adapter with
    /// the INSERT command whose parameters Insert fills by position, the connection (setting
    /// AdoDBConnection, as MySqlTableAdapter) and GetPvSystem, against MariaDB through
    /// MySqlConnector. OFFSET is a reserved word in MariaDB and is quoted.
    /// </summary>
    public partial class ANLAGETableAdapter {

        /// <summary>
        /// Order is the contract with Insert: parameter i of the INSERT command is column i here,
        /// so inserting or moving a column shifts the position of every later value Insert sets.
        /// GetPvSystem selects these same columns followed by ID.
        /// </summary>
        private static readonly string[] InsertColumns = new string[] {
            "DATALOGGER_ID", "NAME", "STRASSE", "ORT", "FK_STATE_ID", "FK_COUNTRY_ID", "INBETRIEBNAHMEDATUM", "UPDATE_DATUM",
            "UPDATE_USERID", "ERTRAG_FAKTOR", "MODULHERSTELLER", "MODULTYP", "MODULNEIGUNG", "AUSRICHTUNG", "TELEFONNUMMER",
            "BETREIBER", "EMAIL", "FK_ZEITZONE_ID", "BILDPFAD", "STATUS_ERTRAGSVERGLEICH", "STATUS_SERVICEMAIL",
            "STATUS_ENERGIEREPORT", "SERVICE_SMS", "SERVICE_FAX", "ERTRAGSABWEICHUNG", "SCHWELLWERT", "FK_WAEHRUNG_ID",
            "TELEFONNUMMER_VORWAHL", "SERVICE_FAX_VORWAHL", "TELEFONNUMMER_LAND", "SERVICE_FAX_LAND", "SERVICE_SMS_VORWAHL",
            "SERVICE_SMS_LAND", "FK_SERVICE_LANGUAGE_ID", "MULTIPLIKATOR", "OFFSET", "PLZ", "IS_DELETED", "DELETEDATE",
            "MASTERPASSWORD", "SETTINGSPASSWORD", "AUTO_DOWNLOAD", "STATUS_SOLARWEB", "SOLARWEB_MAIL", "TEXT" };

        private MySqlDataAdapter _adapter;

        private MySqlConnection _connection;

        public MySqlConnection Connection {
            get {
                if ((this._connection == null)) {
                    this._connection = new MySqlConnection(Properties.Settings.Default.AdoDBConnection);
                }
                return this._connection;
            }
        }

        private MySqlDataAdapter Adapter {
            get {
                // Built only on the first access; later accesses return the same adapter with the
                // same INSERT command and parameter list.
                if ((this._adapter == null)) {
                    this._adapter = new MySqlDataAdapter();
                    // E.g. "NAME" gives "@NAME"; this one array supplies both the VALUES list and
                    // the parameter names, so the two stay in column order.
                    string[] parameters = new string[InsertColumns.Length];
                    for (int i = 0; i < InsertColumns.Length; i++) {
                        parameters[i] = "@" + InsertColumns[i];
                    }
                    this._adapter.InsertCommand = new MySqlCommand("INSERT INTO ANLAGE (" + ColumnList(InsertColumns) + ") VALUES (" +
                        string.Join(", ", parameters) + ")", this.Connection);
                    foreach (string parameter in parameters) {
                        // Each parameter starts without a value; Insert assigns the values by
                        // position before the command runs.
                        this._adapter.InsertCommand.Parameters.Add(new MySqlParameter(parameter, null));
                    }
                }
                return this._adapter;
            }
        }

        /// <summary>
        /// The plant row with this ID (none if there is no such plant).
        /// </summary>
        public virtual PVSystemDs.ANLAGEDataTable GetPvSystem(decimal ID) {
            // The SELECT replaces whatever SelectCommand the adapter had; with no plant of this
            // ID, Fill adds no rows and the returned table is empty.
            MySqlCommand select = new MySqlCommand("SELECT " + ColumnList(InsertColumns) + ", ID FROM ANLAGE WHERE ID = @ID", this.Connection);
            select.Parameters.AddWithValue("@ID", ID);
            this.Adapter.SelectCommand = select;
            PVSystemDs.ANLAGEDataTable dataTable = new PVSystemDs.ANLAGEDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        private static string ColumnList(string[] columns) {
            // E.g. "MULTIPLIKATOR, OFFSET, PLZ" becomes "MULTIPLIKATOR, `OFFSET`, PLZ".
            return string.Join(", ", columns).Replace("OFFSET", "`OFFSET`");
        }

        protected override void Dispose(bool disposing) {
            // The field is cleared, so a later Connection access creates a new connection.
            if ((disposing && (this._connection != null))) {
                this._connection.Dispose();
                this._connection = null;
            }
            base.Dispose(disposing);
        }
    }
}
