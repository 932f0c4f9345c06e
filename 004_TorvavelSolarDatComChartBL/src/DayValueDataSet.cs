/*
 * Defines a typed table of per-date aggregates: each row holds a log date and four doubles for
 * sum, average, minimum and maximum. The table creates its five columns in its constructor and
 * keeps them in fields. Its row class reaches those columns through internal properties, and each
 * typed row property reads and writes through them. Callers make a row with NewValueDataRow, fill
 * it, then add it with AddMyDataRow, and enumerating the table yields its rows.
 */
using System;
using System.Collections;
using System.Data;

namespace Torvavel.Solar.DatCom.ChartBL
{
    /// <summary>
    /// Typed DataSet of aggregated values (LOG_DAY_VALUES, LOG_MONTH_VALUES, LOG_YEAR_VALUES and
    /// the park sums): one ValueDataRow per date with sum, average, minimum and maximum.
    /// </summary>
    [Serializable]
    public class DayValueDataSet : DataSet
    {
        /// <summary>
        /// The table is named "ValueData", and the order in which the constructor adds columns is
        /// the order of each row's ItemArray.
        /// </summary>
        [Serializable]
        public class ValueDataTable : DataTable, IEnumerable
        {
            private DataColumn columnlog_date;

            private DataColumn columnsum;

            private DataColumn columnavg;

            private DataColumn columnmin;

            private DataColumn columnmax;

            public ValueDataTable() : base( "ValueData" )
            {
                columnlog_date = new DataColumn( "log_date", typeof( DateTime ) );
                Columns.Add( columnlog_date );
                columnsum = new DataColumn( "sum", typeof( double ) );
                Columns.Add( columnsum );
                columnavg = new DataColumn( "avg", typeof( double ) );
                Columns.Add( columnavg );
                columnmin = new DataColumn( "min", typeof( double ) );
                Columns.Add( columnmin );
                columnmax = new DataColumn( "max", typeof( double ) );
                Columns.Add( columnmax );
            }

            internal DataColumn log_dateColumn
            {
                get { return columnlog_date; }
            }

            internal DataColumn sumColumn
            {
                get { return columnsum; }
            }

            internal DataColumn avgColumn
            {
                get { return columnavg; }
            }

            internal DataColumn minColumn
            {
                get { return columnmin; }
            }

            internal DataColumn maxColumn
            {
                get { return columnmax; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// NewRow calls the NewRowFromBuilder override below, so the cast succeeds. The new row
            /// stays detached, and outside Count, until AddMyDataRow adds it.
            /// </summary>
            public ValueDataRow NewValueDataRow()
            {
                return (ValueDataRow)NewRow();
            }

            public void AddMyDataRow( ValueDataRow row )
            {
                Rows.Add( row );
            }

            /// <summary>
            /// Yields the rows typed as DataRow, but each is a ValueDataRow because the table
            /// builds its rows through NewRowFromBuilder.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            protected override DataRow NewRowFromBuilder( DataRowBuilder builder )
            {
                return new ValueDataRow( builder );
            }

            protected override Type GetRowType()
            {
                return typeof( ValueDataRow );
            }
        }

        public class ValueDataRow : DataRow
        {
            private ValueDataTable tableValueData;

            /// <summary>
            /// Caches the owning table so the properties can index the row by its DataColumn
            /// objects. The cast holds because ValueDataTable builds this row.
            /// </summary>
            internal ValueDataRow( DataRowBuilder rb ) : base( rb )
            {
                tableValueData = (ValueDataTable)Table;
            }

            /// <summary>
            /// Reading any typed property of a cell that was never set throws InvalidCastException,
            /// since the cell then holds DBNull, so set all five before reading.
            /// </summary>
            public DateTime logDate
            {
                get { return (DateTime)this[tableValueData.log_dateColumn]; }
                set { this[tableValueData.log_dateColumn] = value; }
            }

            public double sumVal
            {
                get { return (double)this[tableValueData.sumColumn]; }
                set { this[tableValueData.sumColumn] = value; }
            }

            public double avgVal
            {
                get { return (double)this[tableValueData.avgColumn]; }
                set { this[tableValueData.avgColumn] = value; }
            }

            public double minVal
            {
                get { return (double)this[tableValueData.minColumn]; }
                set { this[tableValueData.minColumn] = value; }
            }

            public double maxVal
            {
                get { return (double)this[tableValueData.maxColumn]; }
                set { this[tableValueData.maxColumn] = value; }
            }
        }
    }
}
