using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the number of detail values of a channel in a time range, one row with one
    /// column, as DataTable1TableAdapter.GetData counts them.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class CountDetailVals : DataSet
    {
        public class DataTable1DataTable : DataTable
        {
            public DataTable1DataTable()
                : base("DataTable1")
            {
                this.Columns.Add("Column1", typeof(int));
            }

            protected override DataTable CreateInstance()
            {
                return new DataTable1DataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(DataTable1Row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DataTable1Row(builder);
            }
        }

        public class DataTable1Row : DataRow
        {
            internal DataTable1Row(DataRowBuilder rb)
                : base(rb)
            {
            }
        }
    }
}
