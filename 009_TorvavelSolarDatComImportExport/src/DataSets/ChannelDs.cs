/*
 * Declares the CHANNELS table as a DataTable subclass whose constructor adds its eleven columns,
 * and a DataRow subclass whose properties read and write them by name. The table's overrides make
 * DataTable create CHANNELSRow objects for new, loaded and copied rows, and NewCHANNELSRow lets
 * code build a typed row before adding it to the table.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table CHANNELS (schema: 007's DBChannelDescription.hbm.xml):
    /// the channels of the devices; CHANNELSTableAdapter reads one channel or all channels of a
    /// device.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class ChannelDs : DataSet
    {
        public class CHANNELSDataTable : DataTable
        {
            /// <summary>
            /// The names added here are the ones the row properties index by and the ones
            /// CHANNELSTableAdapter's column list selects; a lookup by any other name throws
            /// ArgumentException.
            /// </summary>
            public CHANNELSDataTable()
                : base("CHANNELS")
            {
                this.Columns.Add("ID", typeof(decimal));
                this.Columns.Add("FK_DEVICE_ID", typeof(decimal));
                this.Columns.Add("CHANNEL_ID", typeof(decimal));
                this.Columns.Add("NAME", typeof(string));
                this.Columns.Add("CHANNEL_LEVEL", typeof(string));
                this.Columns.Add("UNIT_ID", typeof(string));
                this.Columns.Add("DATE_CHANGED", typeof(DateTime));
                this.Columns.Add("HAS_CHANGED", typeof(decimal));
                this.Columns.Add("RES_ID", typeof(string));
                this.Columns.Add("IMAGE_PATH", typeof(string));
                this.Columns.Add("TEXT", typeof(string));
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder returns a CHANNELSRow. The row stays
            /// detached until the caller adds it to Rows, and its columns hold DBNull until set, so
            /// reading, say, NAME before assigning it throws.
            /// </summary>
            public CHANNELSRow NewCHANNELSRow()
            {
                return (CHANNELSRow)this.NewRow();
            }

            /// <summary>
            /// Called by DataTable when the table is cloned or copied, so the copy keeps typed
            /// rows.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new CHANNELSDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(CHANNELSRow);
            }

            /// <summary>
            /// Every row DataTable creates for this table passes through here.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CHANNELSRow(builder);
            }
        }

        public class CHANNELSRow : DataRow
        {
            internal CHANNELSRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public decimal ID
            {
                get { return (decimal)this["ID"]; }
                set { this["ID"] = value; }
            }

            public decimal FK_DEVICE_ID
            {
                get { return (decimal)this["FK_DEVICE_ID"]; }
                set { this["FK_DEVICE_ID"] = value; }
            }

            public decimal CHANNEL_ID
            {
                // The decimal column converts stored values, so a channel number stored as the
                // integer 3 reads back as 3m and the unboxing succeeds.
                get { return (decimal)this["CHANNEL_ID"]; }
                set { this["CHANNEL_ID"] = value; }
            }

            public string NAME
            {
                get { return (string)this["NAME"]; }
                set { this["NAME"] = value; }
            }

            public string CHANNEL_LEVEL
            {
                get { return (string)this["CHANNEL_LEVEL"]; }
                set { this["CHANNEL_LEVEL"] = value; }
            }

            public string UNIT_ID
            {
                get { return (string)this["UNIT_ID"]; }
                set { this["UNIT_ID"] = value; }
            }

            public DateTime DATE_CHANGED
            {
                get { return (DateTime)this["DATE_CHANGED"]; }
                set { this["DATE_CHANGED"] = value; }
            }

            public decimal HAS_CHANGED
            {
                get { return (decimal)this["HAS_CHANGED"]; }
                set { this["HAS_CHANGED"] = value; }
            }

            public string RES_ID
            {
                get { return (string)this["RES_ID"]; }
                set { this["RES_ID"] = value; }
            }

            public string IMAGE_PATH
            {
                get { return (string)this["IMAGE_PATH"]; }
                set { this["IMAGE_PATH"] = value; }
            }

            public string TEXT
            {
                get { return (string)this["TEXT"]; }
                set { this["TEXT"] = value; }
            }
        }
    }
}
