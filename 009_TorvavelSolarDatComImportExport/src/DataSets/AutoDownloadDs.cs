/*
 * Declares the ANLAGE_AUTODOWNLOAD table as a DataTable subclass whose constructor adds its seven
 * columns, and a DataRow subclass whose properties read and write those columns by name. The
 * table's three overrides make DataTable build ANLAGE_AUTODOWNLOADRow objects for the rows it
 * creates and for its copies, so code can cast any row of the table and use the typed properties.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table ANLAGE_AUTODOWNLOAD (schema: 007's
    /// DBAutoDownload.hbm.xml): the automatic download settings of the plants;
    /// ANLAGE_AUTODOWNLOADTableAdapter reads those of a plant.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class AutoDownloadDs : DataSet
    {
        public class ANLAGE_AUTODOWNLOADDataTable : DataTable
        {
            /// <summary>
            /// These names are the ones the row properties index by and the ones the adapter's
            /// SELECT lists; a row lookup by a name not added here throws ArgumentException.
            /// </summary>
            public ANLAGE_AUTODOWNLOADDataTable()
                : base("ANLAGE_AUTODOWNLOAD")
            {
                this.Columns.Add("ID", typeof(decimal));
                this.Columns.Add("FK_ANLAGE_ID", typeof(decimal));
                this.Columns.Add("DOWNLOAD_TIME", typeof(DateTime));
                this.Columns.Add("DOWNLOAD_INTERVAL", typeof(decimal));
                this.Columns.Add("WEEKLY", typeof(decimal));
                this.Columns.Add("DAILY", typeof(decimal));
                this.Columns.Add("HOURLY", typeof(decimal));
            }

            /// <summary>
            /// DataTable calls this when it clones the table, and Copy clones too, so the result is
            /// again this typed table.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new ANLAGE_AUTODOWNLOADDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(ANLAGE_AUTODOWNLOADRow);
            }

            /// <summary>
            /// DataTable makes every row through this override, both on NewRow and when rows are
            /// loaded, so each row is an ANLAGE_AUTODOWNLOADRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ANLAGE_AUTODOWNLOADRow(builder);
            }
        }

        public class ANLAGE_AUTODOWNLOADRow : DataRow
        {
            /// <summary>
            /// Internal, so code outside this assembly gets rows only through the table, which
            /// passes its builder here.
            /// </summary>
            internal ANLAGE_AUTODOWNLOADRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public decimal ID
            {
                // The decimal column converts what is stored in it, so an integer 7 stored in ID
                // reads back as 7m and this unboxing cast succeeds.
                get { return (decimal)this["ID"]; }
                set { this["ID"] = value; }
            }

            public decimal FK_ANLAGE_ID
            {
                get { return (decimal)this["FK_ANLAGE_ID"]; }
                set { this["FK_ANLAGE_ID"] = value; }
            }

            public DateTime DOWNLOAD_TIME
            {
                get { return (DateTime)this["DOWNLOAD_TIME"]; }
                set { this["DOWNLOAD_TIME"] = value; }
            }

            public decimal DOWNLOAD_INTERVAL
            {
                get { return (decimal)this["DOWNLOAD_INTERVAL"]; }
                set { this["DOWNLOAD_INTERVAL"] = value; }
            }

            public decimal WEEKLY
            {
                get { return (decimal)this["WEEKLY"]; }
                set { this["WEEKLY"] = value; }
            }

            public decimal DAILY
            {
                get { return (decimal)this["DAILY"]; }
                set { this["DAILY"] = value; }
            }

            public decimal HOURLY
            {
                get { return (decimal)this["HOURLY"]; }
                set { this["HOURLY"] = value; }
            }
        }
    }
}
