/*
 * Holds rows of the LOG_ERROR table in memory as typed rows, one per logged device error.
 * LOG_ERRORTableAdapter creates and fills a fresh LOG_ERRORDataTable per query, and the import
 * writes rows back through its Insert column by column. Rows come from NewRowFromBuilder, so each
 * one is a LOG_ERRORRow. Its 23 properties read and write the 23 columns by name, with a cast to
 * the column type. The table does no checks or conversions of its own.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table LOG_ERROR (schema: 007's DBLogError.hbm.xml): the
    /// device error log; LOG_ERRORTableAdapter reads the errors of a device in a date range for the
    /// export and writes the imported ones.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class LogErrorDs : DataSet
    {
        public class LOG_ERRORDataTable : DataTable
        {
            public LOG_ERRORDataTable()
                : base("LOG_ERROR")
            {
                // FK_DEVICE_ID, LOG_DATUM, FEHLER_NUMMER, FEHLER_SUBDEVICE and STRINGCONTROL_SUBNT
                // together form the key that the adapter's Delete matches on. In Insert,
                // FK_DEVICE_ID, LOG_DATUM, FEHLER_NUMMER and STRINGCONTROL_SUBNT are non-nullable.
                // FEHLER_SUBDEVICE is a string there like the other strings, and the remaining
                // numbers and times are nullable.
                this.Columns.Add("FK_DEVICE_ID", typeof(decimal));
                this.Columns.Add("LOG_DATUM", typeof(DateTime));
                this.Columns.Add("FEHLER_NUMMER", typeof(decimal));
                this.Columns.Add("KANAL_ID", typeof(decimal));
                // LOG_JAHR, LOG_MONAT and LOG_TAG are columns in their own right. Nothing here
                // derives them from LOG_DATUM, so they are set separately from it.
                this.Columns.Add("LOG_JAHR", typeof(decimal));
                this.Columns.Add("LOG_MONAT", typeof(decimal));
                this.Columns.Add("LOG_TAG", typeof(decimal));
                this.Columns.Add("FEHLER_TYP", typeof(decimal));
                this.Columns.Add("FEHLER_GERAETE_TYP", typeof(string));
                this.Columns.Add("FEHLER_SUBDEVICE", typeof(string));
                this.Columns.Add("FEHLER_MSG_SENDEN", typeof(decimal));
                this.Columns.Add("FEHLER_MSG_SENDEDATUM", typeof(DateTime));
                this.Columns.Add("INSERT_TIMESTAMP", typeof(DateTime));
                this.Columns.Add("UPDATE_TIMESTAMP", typeof(DateTime));
                this.Columns.Add("UPDATE_USERID", typeof(decimal));
                this.Columns.Add("FEHLER_ZUSATZINFO", typeof(string));
                this.Columns.Add("DATALOGGER_ID", typeof(string));
                this.Columns.Add("FEHLER_ART", typeof(decimal));
                this.Columns.Add("FEHLER_ZUSATZINFO_TYP", typeof(string));
                this.Columns.Add("LOGFILE_POSITION", typeof(string));
                this.Columns.Add("RES_ID", typeof(string));
                // STRINGCONTROL_SUBNT is non-nullable decimal in both Insert and Delete of the
                // adapter, so a row passed on to either must carry a value here.
                this.Columns.Add("STRINGCONTROL_SUBNT", typeof(decimal));
                this.Columns.Add("FEHLER_ERRORMESSAGE_EX", typeof(decimal));
            }

            /// <summary>
            /// Returns a detached row of this schema that is not in Rows until it is added. NewRow
            /// builds it through NewRowFromBuilder, which is why the cast holds.
            /// </summary>
            public LOG_ERRORRow NewLOG_ERRORRow()
            {
                return (LOG_ERRORRow)this.NewRow();
            }

            /// <summary>
            /// Clone and Copy call this, so they yield a LOG_ERRORDataTable with the same 23
            /// columns instead of a plain DataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new LOG_ERRORDataTable();
            }

            /// <summary>
            /// Tells DataTable which row class to use when it creates typed arrays of rows.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(LOG_ERRORRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LOG_ERRORRow(builder);
            }
        }

        /// <summary>
        /// The internal constructor means rows only come from a LOG_ERRORDataTable. Every property
        /// goes straight to the row's current column value and caches nothing.
        /// </summary>
        public class LOG_ERRORRow : DataRow
        {
            internal LOG_ERRORRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            /// <summary>
            /// An unboxing cast like this needs the column type to stay decimal; declaring the
            /// column as int would make every read throw.
            /// </summary>
            public decimal FK_DEVICE_ID
            {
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

            public decimal KANAL_ID
            {
                get { return (decimal)this["KANAL_ID"]; }
                set { this["KANAL_ID"] = value; }
            }

            public decimal LOG_JAHR
            {
                get { return (decimal)this["LOG_JAHR"]; }
                set { this["LOG_JAHR"] = value; }
            }

            public decimal LOG_MONAT
            {
                get { return (decimal)this["LOG_MONAT"]; }
                set { this["LOG_MONAT"] = value; }
            }

            public decimal LOG_TAG
            {
                get { return (decimal)this["LOG_TAG"]; }
                set { this["LOG_TAG"] = value; }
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

            public string FEHLER_SUBDEVICE
            {
                get { return (string)this["FEHLER_SUBDEVICE"]; }
                set { this["FEHLER_SUBDEVICE"] = value; }
            }

            public decimal FEHLER_MSG_SENDEN
            {
                get { return (decimal)this["FEHLER_MSG_SENDEN"]; }
                set { this["FEHLER_MSG_SENDEN"] = value; }
            }

            /// <summary>
            /// The adapter's Insert takes FEHLER_MSG_SENDEDATUM, INSERT_TIMESTAMP and
            /// UPDATE_TIMESTAMP as DateTime?, so stored rows may leave them empty. Check IsNull on
            /// the column before reading any of these properties.
            /// </summary>
            public DateTime FEHLER_MSG_SENDEDATUM
            {
                get { return (DateTime)this["FEHLER_MSG_SENDEDATUM"]; }
                set { this["FEHLER_MSG_SENDEDATUM"] = value; }
            }

            public DateTime INSERT_TIMESTAMP
            {
                get { return (DateTime)this["INSERT_TIMESTAMP"]; }
                set { this["INSERT_TIMESTAMP"] = value; }
            }

            public DateTime UPDATE_TIMESTAMP
            {
                get { return (DateTime)this["UPDATE_TIMESTAMP"]; }
                set { this["UPDATE_TIMESTAMP"] = value; }
            }

            public decimal UPDATE_USERID
            {
                get { return (decimal)this["UPDATE_USERID"]; }
                set { this["UPDATE_USERID"] = value; }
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

            public decimal STRINGCONTROL_SUBNT
            {
                get { return (decimal)this["STRINGCONTROL_SUBNT"]; }
                set { this["STRINGCONTROL_SUBNT"] = value; }
            }

            public decimal FEHLER_ERRORMESSAGE_EX
            {
                get { return (decimal)this["FEHLER_ERRORMESSAGE_EX"]; }
                set { this["FEHLER_ERRORMESSAGE_EX"] = value; }
            }
        }
    }
}
