/*
 * Holds rows of LOG_DETAIL_VALUES in memory as typed rows, each a value of one channel at one
 * LOG_DATE. LOG_DETAIL_VALUESTableAdapter creates and fills a fresh table per query. The import
 * writes rows back through that adapter's Insert, which takes each column as a separate argument.
 * Rows are made through NewRowFromBuilder, so each one is a LOG_DETAIL_VALUESRow whose properties
 * cast the stored column values.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table LOG_DETAIL_VALUES (schema: 007's
    /// DBLogDetailValues.hbm.xml): the detail values of the channels; LOG_DETAIL_VALUESTableAdapter
    /// reads those of a channel in a time range and writes the imported ones.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class LogDetailValuesDs : DataSet
    {
        public class LOG_DETAIL_VALUESDataTable : DataTable
        {
            public LOG_DETAIL_VALUESDataTable()
                : base("LOG_DETAIL_VALUES")
            {
                // LOG_DATE and FK_CHANNEL_ID together are the key by which the adapter's Delete
                // finds a row. They are also the only columns its Insert takes as non-nullable, so
                // any other column of a stored row may hold NULL. The property casts below rely on
                // these exact column types.
                this.Columns.Add("LOG_DATE", typeof(DateTime));
                this.Columns.Add("FK_CHANNEL_ID", typeof(decimal));
                this.Columns.Add("LOG_INTERVAL", typeof(decimal));
                this.Columns.Add("LOG_VALUE", typeof(decimal));
                this.Columns.Add("LOG_STATUS", typeof(string));
                this.Columns.Add("INSERT_TIMESTAMP", typeof(DateTime));
                this.Columns.Add("LOG_DURATION", typeof(decimal));
                this.Columns.Add("LOGFILE_POSITION", typeof(string));
                this.Columns.Add("FK_PVSYSTEM_ID", typeof(decimal));
                this.Columns.Add("XML_CHANNEL_ID", typeof(decimal));
            }

            /// <summary>
            /// The row stays detached until it is added to Rows. The cast holds because NewRow
            /// builds the row through NewRowFromBuilder.
            /// </summary>
            public LOG_DETAIL_VALUESRow NewLOG_DETAIL_VALUESRow()
            {
                return (LOG_DETAIL_VALUESRow)this.NewRow();
            }

            /// <summary>
            /// Lets Clone and Copy produce a LOG_DETAIL_VALUESDataTable with these ten columns
            /// instead of a plain DataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new LOG_DETAIL_VALUESDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(LOG_DETAIL_VALUESRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LOG_DETAIL_VALUESRow(builder);
            }
        }

        /// <summary>
        /// Only a LOG_DETAIL_VALUESDataTable can create these rows, since the constructor is
        /// internal.
        /// </summary>
        public class LOG_DETAIL_VALUESRow : DataRow
        {
            internal LOG_DETAIL_VALUESRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public DateTime LOG_DATE
            {
                get { return (DateTime)this["LOG_DATE"]; }
                set { this["LOG_DATE"] = value; }
            }

            public decimal FK_CHANNEL_ID
            {
                get { return (decimal)this["FK_CHANNEL_ID"]; }
                set { this["FK_CHANNEL_ID"] = value; }
            }

            public decimal LOG_INTERVAL
            {
                get { return (decimal)this["LOG_INTERVAL"]; }
                set { this["LOG_INTERVAL"] = value; }
            }

            public decimal LOG_VALUE
            {
                get { return (decimal)this["LOG_VALUE"]; }
                set { this["LOG_VALUE"] = value; }
            }

            public string LOG_STATUS
            {
                get { return (string)this["LOG_STATUS"]; }
                set { this["LOG_STATUS"] = value; }
            }

            /// <summary>
            /// The adapter's Insert takes INSERT_TIMESTAMP as DateTime?, so a stored row may lack
            /// it; check IsNull("INSERT_TIMESTAMP") before reading this property.
            /// </summary>
            public DateTime INSERT_TIMESTAMP
            {
                get { return (DateTime)this["INSERT_TIMESTAMP"]; }
                set { this["INSERT_TIMESTAMP"] = value; }
            }

            public decimal LOG_DURATION
            {
                get { return (decimal)this["LOG_DURATION"]; }
                set { this["LOG_DURATION"] = value; }
            }

            public string LOGFILE_POSITION
            {
                get { return (string)this["LOGFILE_POSITION"]; }
                set { this["LOGFILE_POSITION"] = value; }
            }

            public decimal FK_PVSYSTEM_ID
            {
                get { return (decimal)this["FK_PVSYSTEM_ID"]; }
                set { this["FK_PVSYSTEM_ID"] = value; }
            }

            public decimal XML_CHANNEL_ID
            {
                get { return (decimal)this["XML_CHANNEL_ID"]; }
                set { this["XML_CHANNEL_ID"] = value; }
            }
        }
    }
}
