/*
 * Defines an in-memory typed table for rows of LOG_DETAIL_VALUES. The outer data set registers no
 * table of its own, and the table adapter creates this table directly. The constructor builds the
 * ten columns and the two-column key. The three overrides make every row the table creates a
 * LOG_DETAIL_VALUESRow, which the casts in NewLOG_DETAIL_VALUESRow and FindByLOG_DATEFK_CHANNEL_ID
 * rely on. Callers create a row, set its columns through the typed properties and then add it.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Typed data set of the database table LOG_DETAIL_VALUES (schema: 007's
    /// DBLogDetailValues.hbm.xml), read and written by
    /// DSLogDetailValuesTableAdapters.LOG_DETAIL_VALUESTableAdapter. The key is LOG_DATE and
    /// FK_CHANNEL_ID; the numbers are decimal as the import assigns them.
    /// </summary>
    public class DSLogDetailValues : DataSet
    {
        public class LOG_DETAIL_VALUESDataTable : DataTable
        {
            public LOG_DETAIL_VALUESDataTable()
                : base("LOG_DETAIL_VALUES")
            {
                // The two key columns are kept in locals so that the constructor can build the
                // primary key from them at its end.
                DataColumn logDate = this.Columns.Add("LOG_DATE", typeof(DateTime));
                DataColumn channelID = this.Columns.Add("FK_CHANNEL_ID", typeof(decimal));
                this.Columns.Add("LOG_INTERVAL", typeof(decimal));
                this.Columns.Add("LOG_VALUE", typeof(decimal));
                this.Columns.Add("LOG_STATUS", typeof(string));
                this.Columns.Add("INSERT_TIMESTAMP", typeof(DateTime));
                this.Columns.Add("LOG_DURATION", typeof(decimal));
                this.Columns.Add("LOGFILE_POSITION", typeof(string));
                this.Columns.Add("FK_PVSYSTEM_ID", typeof(decimal));
                this.Columns.Add("XML_CHANNEL_ID", typeof(decimal));
                // Setting the key makes both columns non-null and unique as a pair. Adding a row
                // with either column left null throws NoNullAllowedException, and a second row
                // with the same date and channel throws ConstraintException.
                this.PrimaryKey = new DataColumn[] { logDate, channelID };
            }

            /// <summary>
            /// Same as Rows.Count, so it also counts rows that were deleted but not yet accepted.
            /// </summary>
            public int Count
            {
                get { return this.Rows.Count; }
            }

            public LOG_DETAIL_VALUESRow NewLOG_DETAIL_VALUESRow()
            {
                // The cast works because NewRowFromBuilder builds typed rows. The row stays
                // detached until AddLOG_DETAIL_VALUESRow adds it.
                return (LOG_DETAIL_VALUESRow)this.NewRow();
            }

            public void AddLOG_DETAIL_VALUESRow(LOG_DETAIL_VALUESRow row)
            {
                this.Rows.Add(row);
            }

            public LOG_DETAIL_VALUESRow FindByLOG_DATEFK_CHANNEL_ID(DateTime LOG_DATE, decimal FK_CHANNEL_ID)
            {
                // Values must follow the key's order, date first and then channel. The method
                // returns null when no row matches, and casting that null to the row type still
                // succeeds.
                return (LOG_DETAIL_VALUESRow)this.Rows.Find(new object[] { LOG_DATE, FK_CHANNEL_ID });
            }

            /// <summary>
            /// Clone and Copy call this, so their result is again a LOG_DETAIL_VALUESDataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new LOG_DETAIL_VALUESDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(LOG_DETAIL_VALUESRow);
            }

            /// <summary>
            /// Every row this table creates comes from here as a LOG_DETAIL_VALUESRow, including
            /// rows that an adapter's Fill loads.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LOG_DETAIL_VALUESRow(builder);
            }
        }

        /// <summary>
        /// Each property reads or writes the column of the same name by casting the stored object.
        /// Reading a column that holds DBNull throws InvalidCastException, so set every column that
        /// will later be read.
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

            /// <summary>
            /// Not part of the key, so any number of rows may share the same XML_CHANNEL_ID.
            /// </summary>
            public decimal XML_CHANNEL_ID
            {
                get { return (decimal)this["XML_CHANNEL_ID"]; }
                set { this["XML_CHANNEL_ID"] = value; }
            }
        }
    }
}
