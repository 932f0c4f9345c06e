using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table LOG_DAY_VALUES (schema: 007's DBLogDayValues.hbm.xml):
    /// the day values of the sum channels; LOG_DAY_VALUESTableAdapter reads those of a channel in a
    /// date range and writes the imported ones.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class LogDayValuesDs : DataSet
    {
        public class LOG_DAY_VALUESDataTable : DataTable
        {
            public LOG_DAY_VALUESDataTable()
                : base("LOG_DAY_VALUES")
            {
                this.Columns.Add("LOG_DATE", typeof(DateTime));
                this.Columns.Add("FK_CHANNEL_ID", typeof(decimal));
                this.Columns.Add("VALUE_SUM", typeof(decimal));
                this.Columns.Add("VALUE_AVG", typeof(decimal));
                this.Columns.Add("VALUE_MIN", typeof(decimal));
                this.Columns.Add("VALUE_MAX", typeof(decimal));
            }

            public LOG_DAY_VALUESRow NewLOG_DAY_VALUESRow()
            {
                return (LOG_DAY_VALUESRow)this.NewRow();
            }

            protected override DataTable CreateInstance()
            {
                return new LOG_DAY_VALUESDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(LOG_DAY_VALUESRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LOG_DAY_VALUESRow(builder);
            }
        }

        public class LOG_DAY_VALUESRow : DataRow
        {
            internal LOG_DAY_VALUESRow(DataRowBuilder rb)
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

            public decimal VALUE_SUM
            {
                get { return (decimal)this["VALUE_SUM"]; }
                set { this["VALUE_SUM"] = value; }
            }

            public decimal VALUE_AVG
            {
                get { return (decimal)this["VALUE_AVG"]; }
                set { this["VALUE_AVG"] = value; }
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
