/*
 * Holds a converted log as three tables in one data set. Devices is keyed by node type and device
 * type and keeps the time of each device's first entry. LogDay lists the days on which anything
 * was logged, and LogEntry has one row per device entry with its bytes as hex text, its file
 * position and its time. The constructor creates the three tables and adds them to Tables.
 * LogDataReader looks up Devices and LogDay by key before adding, so each device and each day gets
 * one row, while it appends every entry to LogEntry. No relations link the tables; they share only
 * matching NodeType, DeviceType and Date values.
 */
using System;
using System.Collections;
using System.Data;

namespace Torvavel.Solar.DatCom.Converter.Common
{
    /// <summary>
    /// Typed data set of one converted log, filled by LogDataReader: Devices holds one row per
    /// node type and device type with the time of its first entry, LogDay one row per logged day,
    /// and LogEntry one row per device entry with its hex values.
    /// </summary>
    public class LogFileDataset : DataSet
    {
        /// <summary>
        /// Each table is created once, in the constructor, and returned by its property, so all
        /// callers work on the same instances.
        /// </summary>
        private DevicesDataTable tableDevices;
        private LogDayDataTable tableLogDay;
        private LogEntryDataTable tableLogEntry;

        public LogFileDataset()
        {
            this.DataSetName = "LogFileDataset";
            this.tableDevices = new DevicesDataTable();
            this.tableLogDay = new LogDayDataTable();
            this.tableLogEntry = new LogEntryDataTable();
            this.Tables.Add(this.tableDevices);
            this.Tables.Add(this.tableLogDay);
            this.Tables.Add(this.tableLogEntry);
        }

        public DevicesDataTable Devices
        {
            get { return this.tableDevices; }
        }

        public LogDayDataTable LogDay
        {
            get { return this.tableLogDay; }
        }

        public LogEntryDataTable LogEntry
        {
            get { return this.tableLogEntry; }
        }

        /// <summary>
        /// Devices: keyed by NodeType and DeviceType (hex text, e.g. "60" and "01").
        /// </summary>
        public class DevicesDataTable : DataTable, IEnumerable
        {
            public DevicesDataTable()
                : base("Devices")
            {
                DataColumn nodeType = this.Columns.Add("NodeType", typeof(string));
                DataColumn deviceType = this.Columns.Add("DeviceType", typeof(string));
                this.Columns.Add("StartDate", typeof(DateTime));
                // The key is composite and ordered: Find must get the node type first, then the
                // device type. Adding a second row with the same pair throws ConstraintException.
                this.PrimaryKey = new DataColumn[] { nodeType, deviceType };
            }

            public int Count
            {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Fills the row while it is detached and adds it last, so the key check runs once with
            /// every value set. LogDataReader calls this only after FindByNodeTypeDeviceType has
            /// returned null.
            /// </summary>
            public DevicesRow AddDevicesRow(string nodeType, string deviceType, DateTime startDate)
            {
                DevicesRow row = (DevicesRow)this.NewRow();
                row.NodeType = nodeType;
                row.DeviceType = deviceType;
                row.StartDate = startDate;
                this.Rows.Add(row);
                return row;
            }

            public DevicesRow FindByNodeTypeDeviceType(string nodeType, string deviceType)
            {
                // Returns null when no row has the pair, and the object array must follow the
                // key's column order.
                return (DevicesRow)this.Rows.Find(new object[] { nodeType, deviceType });
            }

            public IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// Clone and Copy create the new table through this method, so a copy is typed as well.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new DevicesDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(DevicesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DevicesRow(builder);
            }
        }

        public class DevicesRow : DataRow
        {
            /// <summary>
            /// The properties look columns up by name, so renaming a column in the table's
            /// constructor breaks them at run time.
            /// </summary>
            internal DevicesRow(DataRowBuilder rb)
                : base(rb)
            {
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
            /// LogDataReader lowers this value when an older entry of the device turns up, so it
            /// ends as the earliest LogDate of that device.
            /// </summary>
            public DateTime StartDate
            {
                get { return (DateTime)this["StartDate"]; }
                set { this["StartDate"] = value; }
            }
        }

        /// <summary>
        /// LogDay: one row per day (midnight) on which any device logged.
        /// </summary>
        public class LogDayDataTable : DataTable, IEnumerable
        {
            public LogDayDataTable()
                : base("LogDay")
            {
                DataColumn date = this.Columns.Add("Date", typeof(DateTime));
                // Date is the only key, so rows are unique per DateTime value. LogDataReader
                // stores midnight (logDate.Date) to get one row per day: entries at 08:00 and
                // 13:45 on the same day both find the same midnight row.
                this.PrimaryKey = new DataColumn[] { date };
            }

            public int Count
            {
                get { return this.Rows.Count; }
            }

            public LogDayRow AddLogDayRow(DateTime date)
            {
                LogDayRow row = (LogDayRow)this.NewRow();
                row.Date = date;
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Matches the full DateTime exactly, so a time other than midnight finds no row, and a
            /// missing date returns null.
            /// </summary>
            public LogDayRow FindByDate(DateTime date)
            {
                return (LogDayRow)this.Rows.Find(date);
            }

            public IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            protected override DataTable CreateInstance()
            {
                return new LogDayDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(LogDayRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LogDayRow(builder);
            }
        }

        public class LogDayRow : DataRow
        {
            internal LogDayRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }
        }

        /// <summary>
        /// LogEntry: one row per device entry; Date is the day of LogDate, Values the entry's
        /// bytes as hex text.
        /// </summary>
        public class LogEntryDataTable : DataTable, IEnumerable
        {
            /// <summary>
            /// The table has no primary key, so entries with the same device and time are all kept
            /// here, unlike in LogDataReader's per-device sorted lists.
            /// </summary>
            public LogEntryDataTable()
                : base("LogEntry")
            {
                this.Columns.Add("Date", typeof(DateTime));
                this.Columns.Add("DeviceType", typeof(string));
                this.Columns.Add("NodeType", typeof(string));
                this.Columns.Add("FilePosition", typeof(string));
                // Values[i] is byte i of the entry as two upper-case hex digits: Values[1] is the
                // node type and Values[2] the device type.
                this.Columns.Add("Values", typeof(string[]));
                this.Columns.Add("LogDate", typeof(DateTime));
            }

            public int Count
            {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Indexes by position in Rows, not by key, and an index outside 0..Count-1 throws.
            /// </summary>
            public LogEntryRow this[int index]
            {
                get { return (LogEntryRow)this.Rows[index]; }
            }

            /// <summary>
            /// date is the day (midnight) of logDate, which is the entry's full time. filePosition
            /// is the entry's byte offset as hex text, so offset 300 gives "012C".
            /// </summary>
            public LogEntryRow AddLogEntryRow(DateTime date, string deviceType, string nodeType, string filePosition, string[] values, DateTime logDate)
            {
                LogEntryRow row = (LogEntryRow)this.NewRow();
                row.Date = date;
                row.DeviceType = deviceType;
                row.NodeType = nodeType;
                row.FilePosition = filePosition;
                row.Values = values;
                row.LogDate = logDate;
                this.Rows.Add(row);
                return row;
            }

            public IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            protected override DataTable CreateInstance()
            {
                return new LogEntryDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(LogEntryRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new LogEntryRow(builder);
            }
        }

        public class LogEntryRow : DataRow
        {
            internal LogEntryRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public string DeviceType
            {
                get { return (string)this["DeviceType"]; }
                set { this["DeviceType"] = value; }
            }

            public string NodeType
            {
                get { return (string)this["NodeType"]; }
                set { this["NodeType"] = value; }
            }

            public string FilePosition
            {
                get { return (string)this["FilePosition"]; }
                set { this["FilePosition"] = value; }
            }

            public string[] Values
            {
                get { return (string[])this["Values"]; }
                set { this["Values"] = value; }
            }

            /// <summary>
            /// Holds the entry's full time, taken from the last clock record before it; Date holds
            /// only the day.
            /// </summary>
            public DateTime LogDate
            {
                get { return (DateTime)this["LogDate"]; }
                set { this["LogDate"] = value; }
            }
        }
    }
}
