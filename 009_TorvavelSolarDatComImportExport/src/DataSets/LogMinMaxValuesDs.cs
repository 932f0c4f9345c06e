using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table LOG_MIN_MAX_VALUES (schema: 007's
    /// DBLogMinMaxValues.hbm.xml): the lowest and highest detail value of the channels;
    /// LOG_MIN_MAX_VALUESTableAdapter reads and deletes those of a channel.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class LogMinMaxValuesDs : DataSet
    {
        public class LOG_MIN_MAX_VALUESDataTable : DataTable
        {
            public LOG_MIN_MAX_VALUESDataTable()
                : base("LOG_MIN_MAX_VALUES")
            {
                this.Columns.Add("ID", typeof(decimal));
                this.Columns.Add("FK_CHANNEL_ID", typeof(decimal));
                this.Columns.Add("VALUE_MIN", typeof(decimal));
                this.Columns.Add("VALUE_MAX", typeof(decimal));
            }

            protected override DataTable CreateInstance()
            {
                return new LOG_MIN_MAX_VALUESDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(LOG_MIN_MAX_VALUESRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LOG_MIN_MAX_VALUESRow(builder);
            }
        }

        public class LOG_MIN_MAX_VALUESRow : DataRow
        {
            internal LOG_MIN_MAX_VALUESRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public decimal ID
            {
                get { return (decimal)this["ID"]; }
                set { this["ID"] = value; }
            }

            public decimal FK_CHANNEL_ID
            {
                get { return (decimal)this["FK_CHANNEL_ID"]; }
                set { this["FK_CHANNEL_ID"] = value; }
            }

            public decimal VALUE_MIN
            {
                get { return (decimal)this["VALUE_MIN"]; }
                set { this["VALUE_MIN"] = value; }
            }

            public decimal VALUE_MAX
            {
                get { return (decimal)this["VALUE_MAX"]; }
                set { this["VALUE_MAX"] = value; }
            }
        }
    }
}
