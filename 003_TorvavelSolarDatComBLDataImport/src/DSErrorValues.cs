/*
 * Typed ADO.NET data set for error log rows. LOG_ERRORDataTable builds its seventeen columns and a
 * five-column primary key in its constructor. LOG_ERRORRow gives each column a typed property over
 * the row indexer. The overrides of CreateInstance, GetRowType and NewRowFromBuilder make the
 * table create LOG_ERRORRow objects, so NewRow, Clone and Rows.Find hand back rows that the casts
 * in the helpers rely on. Getters cast the stored object directly, so a column must hold a value
 * before its property is read.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Typed data set of the database table LOG_ERROR (schema: 007's DBLogError.hbm.xml), read
    /// and written by DSErrorValuesTableAdapters.LOG_ERRORTableAdapter, with the columns the
    /// import sets. The key is FK_DEVICE_ID, LOG_DATUM, FEHLER_NUMMER, FEHLER_SUBDEVICE and
    /// STRINGCONTROL_SUBNT; the numbers are decimal as the import assigns them.
    /// </summary>
    public class DSErrorValues : DataSet
    {
        public class LOG_ERRORDataTable : DataTable
        {
            /// <summary>
            /// The table name given to the base constructor is the one the table is known by in a
            /// DataSet.
            /// </summary>
            public LOG_ERRORDataTable()
                : base("LOG_ERROR")
            {
                // The five key columns are kept in locals so the primary key can be built from
                // them at the end.
                DataColumn deviceID = this.Columns.Add("FK_DEVICE_ID", typeof(decimal));
                DataColumn logDate = this.Columns.Add("LOG_DATUM", typeof(DateTime));
                DataColumn errorNumber = this.Columns.Add("FEHLER_NUMMER", typeof(decimal));
                DataColumn subdevice = this.Columns.Add("FEHLER_SUBDEVICE", typeof(string));
                DataColumn stringControl = this.Columns.Add("STRINGCONTROL_SUBNT", typeof(decimal));
                this.Columns.Add("KANAL_ID", typeof(decimal));
                this.Columns.Add("FEHLER_TYP", typeof(decimal));
                this.Columns.Add("FEHLER_GERAETE_TYP", typeof(string));
                this.Columns.Add("FEHLER_MSG_SENDEN", typeof(decimal));
                this.Columns.Add("FEHLER_MSG_SENDEDATUM", typeof(DateTime));
                this.Columns.Add("FEHLER_ZUSATZINFO", typeof(string));
                this.Columns.Add("DATALOGGER_ID", typeof(string));
                this.Columns.Add("FEHLER_ART", typeof(decimal));
                this.Columns.Add("FEHLER_ZUSATZINFO_TYP", typeof(string));
                this.Columns.Add("LOGFILE_POSITION", typeof(string));
                this.Columns.Add("RES_ID", typeof(string));
                this.Columns.Add("FEHLER_ERRORMESSAGE_EX", typeof(decimal));
                // With this key, each of the five columns refuses DBNull and the five values
                // together must be unique; adding a second row with the same five values throws a
                // ConstraintException. Rows.Find also needs this key.
                this.PrimaryKey = new DataColumn[] { deviceID, logDate, errorNumber, subdevice, stringControl };
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder makes NewRow return a LOG_ERRORRow.
            /// </summary>
            public LOG_ERRORRow NewLOG_ERRORRow()
            {
                return (LOG_ERRORRow)this.NewRow();
            }

            /// <summary>
            /// Rows.Add checks the key constraint here, so a duplicate or a key column left empty
            /// fails at this call rather than later.
            /// </summary>
            public void AddLOG_ERRORRow(LOG_ERRORRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Values must come in key order; Find returns null when no row matches. For example,
            /// Find(12, d, 3, "A", 0) finds the row whose FK_DEVICE_ID is 12, LOG_DATUM is d,
            /// FEHLER_NUMMER is 3, FEHLER_SUBDEVICE is "A" and STRINGCONTROL_SUBNT is 0.
            /// </summary>
            public LOG_ERRORRow FindByFK_DEVICE_IDLOG_DATUMFEHLER_NUMMERFEHLER_SUBDEVICESTRINGCONTROL_SUBNT(decimal FK_DEVICE_ID, DateTime LOG_DATUM, decimal FEHLER_NUMMER, string FEHLER_SUBDEVICE, decimal STRINGCONTROL_SUBNT)
            {
                return (LOG_ERRORRow)this.Rows.Find(new object[] { FK_DEVICE_ID, LOG_DATUM, FEHLER_NUMMER, FEHLER_SUBDEVICE, STRINGCONTROL_SUBNT });
            }

            /// <summary>
            /// Clone and Copy call this, so the copies stay LOG_ERRORDataTable with the same
            /// columns and key.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new LOG_ERRORDataTable();
            }

            /// <summary>
            /// Tells the table which row class it holds, so its row arrays are typed as
            /// LOG_ERRORRow.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(LOG_ERRORRow);
            }

            /// <summary>
            /// The single place where rows are created; every other typed cast depends on it.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LOG_ERRORRow(builder);
            }
        }

        public class LOG_ERRORRow : DataRow
        {
            /// <summary>
            /// Internal, so outside code gets rows only from the table's NewRow or NewLOG_ERRORRow.
            /// </summary>
            internal LOG_ERRORRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public decimal FK_DEVICE_ID
            {
                // Casting the stored object throws InvalidCastException if the column holds
                // DBNull, which the key columns cannot do once the row is in the table.
                get { return (decimal)this["FK_DEVICE_ID"]; }
                set { this["FK_DEVICE_ID"] = value; }
            }

            public DateTime LOG_DATUM
            {
                get { return (DateTime)this["LOG_DATUM"]; }
                set { this["LOG_DATUM"] = value; }
            }

            public decimal FEHLER_NUMMER
            {
                get { return (decimal)this["FEHLER_NUMMER"]; }
                set { this["FEHLER_NUMMER"] = value; }
            }

            public string FEHLER_SUBDEVICE
            {
                get { return (string)this["FEHLER_SUBDEVICE"]; }
                set { this["FEHLER_SUBDEVICE"] = value; }
            }

            public decimal STRINGCONTROL_SUBNT
            {
                get { return (decimal)this["STRINGCONTROL_SUBNT"]; }
                set { this["STRINGCONTROL_SUBNT"] = value; }
            }

            /// <summary>
            /// Non-key columns may hold DBNull, and then this getter throws; check
            /// row.IsNull("KANAL_ID") before reading a column that may not have been set.
            /// </summary>
            public decimal KANAL_ID
            {
                get { return (decimal)this["KANAL_ID"]; }
                set { this["KANAL_ID"] = value; }
            }

            public decimal FEHLER_TYP
            {
                get { return (decimal)this["FEHLER_TYP"]; }
                set { this["FEHLER_TYP"] = value; }
            }

            public string FEHLER_GERAETE_TYP
            {
                get { return (string)this["FEHLER_GERAETE_TYP"]; }
                set { this["FEHLER_GERAETE_TYP"] = value; }
            }

            public decimal FEHLER_MSG_SENDEN
            {
                get { return (decimal)this["FEHLER_MSG_SENDEN"]; }
                set { this["FEHLER_MSG_SENDEN"] = value; }
            }

            /// <summary>
            /// A DateTime column that was never set holds DBNull, and this getter throws just as
            /// the decimal ones do.
            /// </summary>
            public DateTime FEHLER_MSG_SENDEDATUM
            {
                get { return (DateTime)this["FEHLER_MSG_SENDEDATUM"]; }
                set { this["FEHLER_MSG_SENDEDATUM"] = value; }
            }

            public string FEHLER_ZUSATZINFO
            {
                get { return (string)this["FEHLER_ZUSATZINFO"]; }
                set { this["FEHLER_ZUSATZINFO"] = value; }
            }

            public string DATALOGGER_ID
            {
                get { return (string)this["DATALOGGER_ID"]; }
                set { this["DATALOGGER_ID"] = value; }
            }

            public decimal FEHLER_ART
            {
                get { return (decimal)this["FEHLER_ART"]; }
                set { this["FEHLER_ART"] = value; }
            }

            public string FEHLER_ZUSATZINFO_TYP
            {
                get { return (string)this["FEHLER_ZUSATZINFO_TYP"]; }
                set { this["FEHLER_ZUSATZINFO_TYP"] = value; }
            }

            public string LOGFILE_POSITION
            {
                get { return (string)this["LOGFILE_POSITION"]; }
                set { this["LOGFILE_POSITION"] = value; }
            }

            public string RES_ID
            {
                get { return (string)this["RES_ID"]; }
                set { this["RES_ID"] = value; }
            }

            /// <summary>
            /// Like the other getters, this casts straight to decimal, so a DBNull value throws.
            /// </summary>
            public decimal FEHLER_ERRORMESSAGE_EX
            {
                get { return (decimal)this["FEHLER_ERRORMESSAGE_EX"]; }
                set { this["FEHLER_ERRORMESSAGE_EX"] = value; }
            }
        }
    }
}
