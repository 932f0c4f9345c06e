/*
 * Defines a typed table of single logged values. Each row carries the log date, the value, a
 * duration and an interval as integers, the log file position and a status as text, and an insert
 * time stamp. As with the day-value table, the constructor creates the seven columns and keeps
 * them in fields, and the row class reaches them through internal properties. Callers create a row
 * with NewValueDataRow, set its fields, and add it with AddMyDataRow.
 */
using System;
using System.Collections;
using System.Data;

namespace Torvavel.Solar.DatCom.ChartBL
{
    /// <summary>
    /// Typed DataSet of detail values (LOG_DETAIL_VALUES and the three-day and park detail sums):
    /// one ValueDataRow per logged value.
    /// </summary>
    [Serializable]
    public class DetailValueDataSet : DataSet
    {
        /// <summary>
        /// The table is named "ValueData", the same name as the day-value table, but the two are
        /// different types with different columns.
        /// </summary>
        [Serializable]
        public class ValueDataTable : DataTable, IEnumerable
        {
            private DataColumn columnlog_date;

            private DataColumn columnvalue;

            private DataColumn columnlog_duration;

            /// <summary>
            /// The field and the column name both use the spelling "log_intervall", and code that
            /// looks the column up by name must use that spelling.
            /// </summary>
            private DataColumn columnlog_intervall;

            private DataColumn columnlogfile_pos;

            private DataColumn columnlog_status;

            private DataColumn columnins_timestamp;

            /// <summary>
            /// Adding the columns in this order fixes each row's ItemArray order, so code that
            /// fills rows by position must follow it.
            /// </summary>
            public ValueDataTable() : base( "ValueData" )
            {
                columnlog_date = new DataColumn( "log_date", typeof( DateTime ) );
                Columns.Add( columnlog_date );
                columnvalue = new DataColumn( "value", typeof( double ) );
                Columns.Add( columnvalue );
                columnlog_duration = new DataColumn( "log_duration", typeof( int ) );
                Columns.Add( columnlog_duration );
                columnlog_intervall = new DataColumn( "log_intervall", typeof( int ) );
                Columns.Add( columnlog_intervall );
                columnlogfile_pos = new DataColumn( "logfile_pos", typeof( string ) );
                Columns.Add( columnlogfile_pos );
                columnlog_status = new DataColumn( "log_status", typeof( string ) );
                Columns.Add( columnlog_status );
                columnins_timestamp = new DataColumn( "ins_timestamp", typeof( DateTime ) );
                Columns.Add( columnins_timestamp );
            }

            internal DataColumn log_dateColumn
            {
                get { return columnlog_date; }
            }

            internal DataColumn valueColumn
            {
                get { return columnvalue; }
            }

            internal DataColumn log_durationColumn
            {
                get { return columnlog_duration; }
            }

            internal DataColumn log_intervallColumn
            {
                get { return columnlog_intervall; }
            }

            internal DataColumn logfile_posColumn
            {
                get { return columnlogfile_pos; }
            }

            internal DataColumn log_statusColumn
            {
                get { return columnlog_status; }
            }

            internal DataColumn ins_timestampColumn
            {
                get { return columnins_timestamp; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// NewRow goes through the NewRowFromBuilder override, so the cast succeeds. The new
            /// row is detached and not counted until AddMyDataRow adds it.
            /// </summary>
            public ValueDataRow NewValueDataRow()
            {
                return (ValueDataRow)NewRow();
            }

            /// <summary>
            /// Rows.Add throws if the row already belongs to a table, so each row from
            /// NewValueDataRow can be added only once.
            /// </summary>
            public void AddMyDataRow( ValueDataRow row )
            {
                Rows.Add( row );
            }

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
            /// Keeps the owning table so each property can index the row by its DataColumn object
            /// rather than by name.
            /// </summary>
            internal ValueDataRow( DataRowBuilder rb ) : base( rb )
            {
                tableValueData = (ValueDataTable)Table;
            }

            public DateTime logDate
            {
                get { return (DateTime)this[tableValueData.log_dateColumn]; }
                set { this[tableValueData.log_dateColumn] = value; }
            }

            public double Value
            {
                get { return (double)this[tableValueData.valueColumn]; }
                set { this[tableValueData.valueColumn] = value; }
            }

            public int LogDuration
            {
                get { return (int)this[tableValueData.log_durationColumn]; }
                set { this[tableValueData.log_durationColumn] = value; }
            }

            public int LogIntervall
            {
                get { return (int)this[tableValueData.log_intervallColumn]; }
                set { this[tableValueData.log_intervallColumn] = value; }
            }

            /// <summary>
            /// Like every property here, this cast throws InvalidCastException when the cell was
            /// never set, because the cell then holds DBNull.
            /// </summary>
            public string LogfilePos
            {
                get { return (string)this[tableValueData.logfile_posColumn]; }
                set { this[tableValueData.logfile_posColumn] = value; }
            }

            public string LogStatus
            {
                get { return (string)this[tableValueData.log_statusColumn]; }
                set { this[tableValueData.log_statusColumn] = value; }
            }

            public DateTime insTimestamp
            {
                get { return (DateTime)this[tableValueData.ins_timestampColumn]; }
                set { this[tableValueData.ins_timestampColumn] = value; }
            }
        }
    }
}
