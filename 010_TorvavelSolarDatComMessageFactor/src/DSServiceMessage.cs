/*
 * Holds one message's data grouped by day in five tables: Days has Date as its primary key, and
 * four child tables each carry a Date column that a relation links to it, so a DaysRow can list
 * its children per table. The relations are made without constraints, so a child needs no matching
 * day and changes to a day are not passed on to its children. TypedTable gives each table a count,
 * an int indexer and enumeration, and each table's NewRowFromBuilder builds the row class that its
 * accessors cast to. Rows come from NewRow and are added with the tables' Add methods.
 */
using System;
using System.Collections;
using System.Data;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    /// <summary>
    /// Typed data set of one service message or energy report: Days (keyed by Date) with its child
    /// rows per day and device, DayValues (specific yield compared with the plant mean), DaykWhValues
    /// (energy of every inverter), DayErrorValues (device error codes) and DayIridationValues
    /// (irradiation of the sensors). Children are joined to their day by Date.
    /// </summary>
    public class DSServiceMessage : DataSet
    {
        /// <summary>
        /// Each table is created once in the constructor; the properties below return these same
        /// instances for the life of the data set.
        /// </summary>
        private DaysDataTable tableDays;
        private DayValuesDataTable tableDayValues;
        private DaykWhValuesDataTable tableDaykWhValues;
        private DayErrorValuesDataTable tableDayErrorValues;
        private DayIridationValuesDataTable tableDayIridationValues;

        public DSServiceMessage()
        {
            // Name used as the root element when the data set is written to or read from XML.
            this.DataSetName = "DSServiceMessage";
            this.tableDays = new DaysDataTable();
            this.tableDayValues = new DayValuesDataTable();
            this.tableDaykWhValues = new DaykWhValuesDataTable();
            this.tableDayErrorValues = new DayErrorValuesDataTable();
            this.tableDayIridationValues = new DayIridationValuesDataTable();
            // The tables must be in Tables before the relations are added, since Relations.Add
            // throws for columns of tables outside this data set.
            this.Tables.Add(this.tableDays);
            this.Tables.Add(this.tableDayValues);
            this.Tables.Add(this.tableDaykWhValues);
            this.Tables.Add(this.tableDayErrorValues);
            this.Tables.Add(this.tableDayIridationValues);
            // The last argument false creates no foreign key constraint, so a child row may carry
            // a Date with no day row, and deleting or changing a day neither deletes nor updates
            // its children. DaysRow's Get...Rows methods look these names up by string; renaming
            // one here needs the same change there, or GetChildRows throws.
            this.Relations.Add("Days_DayValues", this.tableDays.Columns["Date"], this.tableDayValues.Columns["Date"], false);
            this.Relations.Add("Days_DaykWhValues", this.tableDays.Columns["Date"], this.tableDaykWhValues.Columns["Date"], false);
            this.Relations.Add("Days_DayErrorValues", this.tableDays.Columns["Date"], this.tableDayErrorValues.Columns["Date"], false);
            this.Relations.Add("Days_DayIridationValues", this.tableDays.Columns["Date"], this.tableDayIridationValues.Columns["Date"], false);
        }

        public DaysDataTable Days
        {
            get { return this.tableDays; }
        }

        public DayValuesDataTable DayValues
        {
            get { return this.tableDayValues; }
        }

        public DaykWhValuesDataTable DaykWhValues
        {
            get { return this.tableDaykWhValues; }
        }

        public DayErrorValuesDataTable DayErrorValues
        {
            get { return this.tableDayErrorValues; }
        }

        public DayIridationValuesDataTable DayIridationValues
        {
            get { return this.tableDayIridationValues; }
        }

        /// <summary>
        /// Base of the typed tables: row count, enumeration of the rows and typed row creation.
        /// </summary>
        public abstract class TypedTable<TRow> : DataTable, IEnumerable where TRow : DataRow
        {
            protected TypedTable(string name)
                : base(name)
            {
            }

            /// <summary>
            /// Counts every row in Rows, including rows marked deleted whose changes have not yet
            /// been accepted.
            /// </summary>
            public int Count
            {
                get { return this.Rows.Count; }
            }

            public TRow this[int index]
            {
                // Index runs from 0 to Count - 1; the cast holds because GetRowType and each
                // table's NewRowFromBuilder make every row of this table a TRow.
                get { return (TRow)this.Rows[index]; }
            }

            public IEnumerator GetEnumerator()
            {
                // Yields the rows as object, so a foreach with a typed loop variable casts each
                // row.
                return this.Rows.GetEnumerator();
            }

            protected override Type GetRowType()
            {
                // Tells DataTable which row class this table builds; it must match the type that
                // the derived table's NewRowFromBuilder returns.
                return typeof(TRow);
            }
        }

        public class DaysDataTable : TypedTable<DaysRow>
        {
            public DaysDataTable()
                : base("Days")
            {
                // Date is the key: adding a second day with an equal DateTime throws
                // ConstraintException. The comparison includes the time of day, so 1 May 00:00 and
                // 1 May 12:00 are two separate days here, and a child joins only the day with
                // exactly its DateTime.
                DataColumn date = this.Columns.Add("Date", typeof(DateTime));
                this.PrimaryKey = new DataColumn[] { date };
            }

            public DaysRow AddDaysRow(DateTime Date)
            {
                // NewRow goes through NewRowFromBuilder below, which is what makes the cast to
                // DaysRow hold.
                DaysRow row = (DaysRow)this.NewRow();
                row.Date = Date;
                // The date is set before the row is added, so the primary key check happens on
                // this Add.
                this.Rows.Add(row);
                return row;
            }

            protected override DataTable CreateInstance()
            {
                return new DaysDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DaysRow(builder);
            }
        }

        public class DayValuesDataTable : TypedTable<DayValuesRow>
        {
            public DayValuesDataTable()
                : base("DayValues")
            {
                // Joins the row to the Days row with the same DateTime; this table has no key, so
                // one device may have several rows for a date.
                this.Columns.Add("Date", typeof(DateTime));
                this.Columns.Add("DeviceID", typeof(int));
                this.Columns.Add("Avg", typeof(double));
                this.Columns.Add("kWp", typeof(double));
                this.Columns.Add("Difference", typeof(double));
                this.Columns.Add("Energy", typeof(double));
                this.Columns.Add("EnergyUnit", typeof(string));
                this.Columns.Add("EnergyUnitID", typeof(string));
                this.Columns.Add("EnergyUnitFactorID", typeof(string));
                this.Columns.Add("Error", typeof(string));
            }

            public void AddDayValuesRow(DayValuesRow row)
            {
                // The row should come from this table's NewRow; DataRowCollection.Add throws for a
                // row made by another table or for one that is already added.
                this.Rows.Add(row);
            }

            protected override DataTable CreateInstance()
            {
                return new DayValuesDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DayValuesRow(builder);
            }
        }

        public class DaykWhValuesDataTable : TypedTable<DaykWhValuesRow>
        {
            public DaykWhValuesDataTable()
                : base("DaykWhValues")
            {
                // As in DayValues, this Date only matches a day by exact DateTime, and nothing
                // stops one device from having several rows per date.
                this.Columns.Add("Date", typeof(DateTime));
                this.Columns.Add("DeviceID", typeof(int));
                this.Columns.Add("Energy", typeof(double));
                this.Columns.Add("EnergyUnit", typeof(string));
            }

            public void AddDaykWhValuesRow(DaykWhValuesRow row)
            {
                this.Rows.Add(row);
            }

            protected override DataTable CreateInstance()
            {
                return new DaykWhValuesDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DaykWhValuesRow(builder);
            }
        }

        public class DayErrorValuesDataTable : TypedTable<DayErrorValuesRow>
        {
            public DayErrorValuesDataTable()
                : base("DayErrorValues")
            {
                this.Columns.Add("Date", typeof(DateTime));
                this.Columns.Add("DeviceID", typeof(int));
                this.Columns.Add("ErrorID", typeof(int));
                this.Columns.Add("LogTime", typeof(DateTime));
                this.Columns.Add("NodeType", typeof(string));
                this.Columns.Add("DeviceType", typeof(string));
                this.Columns.Add("SubDevice", typeof(int));
                // -1 is "no string control sub node", as in DBLogErrorID.StringControlSubNodeType.
                this.Columns.Add("SubNT_Stringcontrol", typeof(int)).DefaultValue = -1;
                this.Columns.Add("WRSpezialMSGZusatzInfo", typeof(string));
            }

            public void AddDayErrorValuesRow(DayErrorValuesRow row)
            {
                this.Rows.Add(row);
            }

            protected override DataTable CreateInstance()
            {
                return new DayErrorValuesDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DayErrorValuesRow(builder);
            }
        }

        public class DayIridationValuesDataTable : TypedTable<DayIridationValuesRow>
        {
            public DayIridationValuesDataTable()
                : base("DayIridationValues")
            {
                this.Columns.Add("Date", typeof(DateTime));
                this.Columns.Add("DeviceID", typeof(int));
                this.Columns.Add("Value", typeof(double));
            }

            public void AddDayIridationValuesRow(DayIridationValuesRow row)
            {
                this.Rows.Add(row);
            }

            protected override DataTable CreateInstance()
            {
                return new DayIridationValuesDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DayIridationValuesRow(builder);
            }
        }

        public class DaysRow : DataRow
        {
            internal DaysRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                // Changing Date on a day that has children does not move them, as the relations
                // have no constraints: the children keep the old date, and this row's Get...Rows
                // methods stop returning them.
                set { this["Date"] = value; }
            }

            public DayValuesRow[] GetDayValuesRows()
            {
                // Returns the DayValues rows whose Date equals this row's Date, or an empty array
                // when there are none; each is cast, which holds because the table's
                // NewRowFromBuilder builds DayValuesRow.
                return Array.ConvertAll(this.GetChildRows("Days_DayValues"), r => (DayValuesRow)r);
            }

            public DaykWhValuesRow[] GetDaykWhValuesRows()
            {
                return Array.ConvertAll(this.GetChildRows("Days_DaykWhValues"), r => (DaykWhValuesRow)r);
            }

            public DayErrorValuesRow[] GetDayErrorValuesRows()
            {
                return Array.ConvertAll(this.GetChildRows("Days_DayErrorValues"), r => (DayErrorValuesRow)r);
            }

            public DayIridationValuesRow[] GetDayIridationValuesRows()
            {
                return Array.ConvertAll(this.GetChildRows("Days_DayIridationValues"), r => (DayIridationValuesRow)r);
            }
        }

        /// <summary>
        /// Every getter casts the stored value, so reading a column that still holds DBNull throws
        /// InvalidCastException, for the string columns too; set each column a reader needs before
        /// adding the row.
        /// </summary>
        public class DayValuesRow : DataRow
        {
            internal DayValuesRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public double Avg
            {
                get { return (double)this["Avg"]; }
                set { this["Avg"] = value; }
            }

            public double kWp
            {
                get { return (double)this["kWp"]; }
                set { this["kWp"] = value; }
            }

            public double Difference
            {
                get { return (double)this["Difference"]; }
                set { this["Difference"] = value; }
            }

            public double Energy
            {
                get { return (double)this["Energy"]; }
                set { this["Energy"] = value; }
            }

            public string EnergyUnit
            {
                get { return (string)this["EnergyUnit"]; }
                set { this["EnergyUnit"] = value; }
            }

            public string EnergyUnitID
            {
                get { return (string)this["EnergyUnitID"]; }
                set { this["EnergyUnitID"] = value; }
            }

            public string EnergyUnitFactorID
            {
                get { return (string)this["EnergyUnitFactorID"]; }
                set { this["EnergyUnitFactorID"] = value; }
            }

            public string Error
            {
                get { return (string)this["Error"]; }
                set { this["Error"] = value; }
            }
        }

        /// <summary>
        /// Same rule as DayValuesRow: a column never set holds DBNull, and its getter throws
        /// InvalidCastException.
        /// </summary>
        public class DaykWhValuesRow : DataRow
        {
            internal DaykWhValuesRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public double Energy
            {
                get { return (double)this["Energy"]; }
                set { this["Energy"] = value; }
            }

            public string EnergyUnit
            {
                get { return (string)this["EnergyUnit"]; }
                set { this["EnergyUnit"] = value; }
            }
        }

        public class DayErrorValuesRow : DataRow
        {
            internal DayErrorValuesRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public int ErrorID
            {
                get { return (int)this["ErrorID"]; }
                set { this["ErrorID"] = value; }
            }

            public DateTime LogTime
            {
                get { return (DateTime)this["LogTime"]; }
                set { this["LogTime"] = value; }
            }

            public string NodeType
            {
                get { return (string)this["NodeType"]; }
                set { this["NodeType"] = value; }
            }

            public string DeviceType
            {
                get { return (string)this["DeviceType"]; }
                set { this["DeviceType"] = value; }
            }

            /// <summary>
            /// SubDevice has no default value: a row added without it holds DBNull, and this getter
            /// then throws InvalidCastException.
            /// </summary>
            public int SubDevice
            {
                get { return (int)this["SubDevice"]; }
                set { this["SubDevice"] = value; }
            }

            /// <summary>
            /// Reads -1 on a row where it was never set, from the column's default value.
            /// </summary>
            public int SubNT_Stringcontrol
            {
                get { return (int)this["SubNT_Stringcontrol"]; }
                set { this["SubNT_Stringcontrol"] = value; }
            }

            public string WRSpezialMSGZusatzInfo
            {
                get { return (string)this["WRSpezialMSGZusatzInfo"]; }
                set { this["WRSpezialMSGZusatzInfo"] = value; }
            }
        }

        public class DayIridationValuesRow : DataRow
        {
            internal DayIridationValuesRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            /// <summary>
            /// Links this row to its day by the same exact DateTime match as the other child
            /// tables.
            /// </summary>
            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public double Value
            {
                get { return (double)this["Value"]; }
                set { this["Value"] = value; }
            }
        }
    }
}
