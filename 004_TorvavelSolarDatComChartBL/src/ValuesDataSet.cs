/*
 * Defines the result table for chart queries. Each of its rows holds a whole nested table: either
 * a table of per-date aggregates or a table of single logged values. The row class reads and
 * writes the nested table through the two column objects that the table creates in its constructor
 * and exposes internally.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ChartBL
{
    /// <summary>
    /// Typed DataSet that ChartValues returns: one MyDataRow per queried channel (or one for a
    /// summed series), holding that channel's day values or its detail values as a table.
    /// </summary>
    [Serializable]
    public class ValuesDataSet : DataSet
    {
        /// <summary>
        /// The result rows. A row carries either DayValues (day, month, year and park sums) or
        /// DetailValues (detail and three-day values).
        /// </summary>
        [Serializable]
        public class MyDataTable : DataTable
        {
            private DataColumn columnday_value_data_table;

            private DataColumn columndetail_value_data_table;

            public MyDataTable() : base( "MyData" )
            {
                // The column's DataType is the nested table type, so a cell accepts only a
                // DayValueDataSet.ValueDataTable or DBNull, and any other value makes the set
                // throw.
                columnday_value_data_table = new DataColumn( "day_value_data_table", typeof( DayValueDataSet.ValueDataTable ) );
                Columns.Add( columnday_value_data_table );
                columndetail_value_data_table = new DataColumn( "detail_value_data_table", typeof( DetailValueDataSet.ValueDataTable ) );
                Columns.Add( columndetail_value_data_table );
            }

            internal DataColumn day_value_data_tableColumn
            {
                get { return columnday_value_data_table; }
            }

            internal DataColumn detail_value_data_tableColumn
            {
                get { return columndetail_value_data_table; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// The cast holds because NewRow goes through NewRowFromBuilder. The row stays detached
            /// until AddMyDataRow adds it.
            /// </summary>
            public MyDataRow NewMyDataRow()
            {
                return (MyDataRow)NewRow();
            }

            public void AddMyDataRow( MyDataRow row )
            {
                Rows.Add( row );
            }

            protected override DataRow NewRowFromBuilder( DataRowBuilder builder )
            {
                return new MyDataRow( builder );
            }

            protected override Type GetRowType()
            {
                return typeof( MyDataRow );
            }
        }

        public class MyDataRow : DataRow
        {
            private MyDataTable tableMyData;

            internal MyDataRow( DataRowBuilder rb ) : base( rb )
            {
                tableMyData = (MyDataTable)Table;
            }

            /// <summary>
            /// Throws InvalidCastException on a row that carries detail values instead, because
            /// this cell then holds DBNull, so check which column is set before reading.
            /// </summary>
            public DayValueDataSet.ValueDataTable DayValues
            {
                get { return (DayValueDataSet.ValueDataTable)this[tableMyData.day_value_data_tableColumn]; }
                set { this[tableMyData.day_value_data_tableColumn] = value; }
            }

            /// <summary>
            /// The same rule applies the other way round: reading this on a row that carries day
            /// values throws.
            /// </summary>
            public DetailValueDataSet.ValueDataTable DetailValues
            {
                get { return (DetailValueDataSet.ValueDataTable)this[tableMyData.detail_value_data_tableColumn]; }
                set { this[tableMyData.detail_value_data_tableColumn] = value; }
            }
        }
    }
}
