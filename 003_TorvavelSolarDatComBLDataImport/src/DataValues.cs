/*
 * Holds logged values, daily aggregates and error records in four typed tables tied together by
 * device ID. The constructor creates the tables and three relations from Device to the other
 * tables. Because of these relations, a Device row must exist before any detail, day or error row
 * for that device is added. Each Add method builds a typed row from its key values, adds it at
 * once and returns it so the caller can set the other columns. Each table's overrides make NewRow
 * yield its own row type.
 */
using System;
using System.Collections;
using System.Data;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Typed data set that the channel converters (BCBaseChannel and its decoders) fill with the
    /// values of one device, and that ThreadObject / BCImportDataLogger save: Device holds one row
    /// per device ID, DetailValues the logged values, DayValues the daily aggregates and
    /// ErrorValues the error records. Detail, day and error rows belong to a device row (a
    /// foreign key on DeviceID), and a second row with the same key makes the Add method throw.
    /// </summary>
    public class DataValues : DataSet
    {
        /// <summary>
        /// The fields hold the same instances that are added to Tables, so the typed properties and
        /// Tables["Device"] and similar lookups reach the same table.
        /// </summary>
        private DeviceDataTable tableDevice;
        private DetailValuesDataTable tableDetailValues;
        private DayValuesDataTable tableDayValues;
        private ErrorValuesDataTable tableErrorValues;

        public DataValues()
        {
            this.DataSetName = "DataValues";
            this.tableDevice = new DeviceDataTable();
            this.tableDetailValues = new DetailValuesDataTable();
            this.tableDayValues = new DayValuesDataTable();
            this.tableErrorValues = new ErrorValuesDataTable();
            // The tables are added before the relations because Relations.Add needs parent and
            // child tables that already belong to this data set.
            this.Tables.Add(this.tableDevice);
            this.Tables.Add(this.tableDetailValues);
            this.Tables.Add(this.tableDayValues);
            this.Tables.Add(this.tableErrorValues);
            // Each relation also creates a foreign key constraint. Adding a child row whose
            // DeviceID has no Device row throws InvalidConstraintException. Deleting a Device row
            // deletes its child rows, which is the default cascade rule.
            this.Relations.Add("Device_DetailValues", this.tableDevice.Columns["DeviceID"], this.tableDetailValues.Columns["DeviceID"]);
            this.Relations.Add("Device_DayValues", this.tableDevice.Columns["DeviceID"], this.tableDayValues.Columns["DeviceID"]);
            this.Relations.Add("Device_ErrorValues", this.tableDevice.Columns["DeviceID"], this.tableErrorValues.Columns["DeviceID"]);
        }

        public DeviceDataTable Device
        {
            get { return this.tableDevice; }
        }

        public DetailValuesDataTable DetailValues
        {
            get { return this.tableDetailValues; }
        }

        public DayValuesDataTable DayValues
        {
            get { return this.tableDayValues; }
        }

        public ErrorValuesDataTable ErrorValues
        {
            get { return this.tableErrorValues; }
        }

        /// <summary>
        /// Device: one row per Solar.Net device ID.
        /// </summary>
        public class DeviceDataTable : DataTable
        {
            public DeviceDataTable()
                : base("Device")
            {
                // DeviceID is both the only column and the key, so the table is a set of device
                // IDs.
                DataColumn deviceID = this.Columns.Add("DeviceID", typeof(int));
                this.PrimaryKey = new DataColumn[] { deviceID };
            }

            /// <summary>
            /// Adding an ID that is already present throws ConstraintException. Call FindByDeviceID
            /// first when the same device may be added twice.
            /// </summary>
            public DeviceRow AddDeviceRow(int deviceID)
            {
                DeviceRow row = (DeviceRow)this.NewRow();
                row.DeviceID = deviceID;
                this.Rows.Add(row);
                return row;
            }

            public DeviceRow FindByDeviceID(int deviceID)
            {
                // Returns null when the ID is absent.
                return (DeviceRow)this.Rows.Find(deviceID);
            }

            /// <summary>
            /// Clone and Copy call this, so copies keep the typed class.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new DeviceDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(DeviceRow);
            }

            /// <summary>
            /// Makes NewRow return a DeviceRow, which the cast in AddDeviceRow needs.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DeviceRow(builder);
            }
        }

        public class DeviceRow : DataRow
        {
            internal DeviceRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            /// <summary>
            /// Reading this before it is set throws InvalidCastException, because the cell holds
            /// DBNull.
            /// </summary>
            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }
        }

        /// <summary>
        /// DetailValues: one logged value per device, channel number and time.
        /// </summary>
        public class DetailValuesDataTable : DataTable
        {
            public DetailValuesDataTable()
                : base("DetailValues")
            {
                // The key is device, channel and time. For example, device 3 channel 1 at 12:00
                // and device 3 channel 2 at 12:00 are two separate rows, while a second row for
                // device 3 channel 1 at 12:00 is rejected.
                DataColumn deviceID = this.Columns.Add("DeviceID", typeof(int));
                DataColumn channelID = this.Columns.Add("ChannelID", typeof(int));
                DataColumn date = this.Columns.Add("Date", typeof(DateTime));
                // Only the three key columns must be set before the row is added; the other
                // columns may stay DBNull until they are read.
                this.Columns.Add("Value", typeof(double));
                this.Columns.Add("UnitID", typeof(string));
                this.Columns.Add("Status", typeof(string));
                this.Columns.Add("LogDuration", typeof(int));
                this.Columns.Add("LogInterval", typeof(int));
                this.Columns.Add("LogFilePosition", typeof(string));
                this.PrimaryKey = new DataColumn[] { deviceID, channelID, date };
            }

            /// <summary>
            /// The key columns are set before Rows.Add so that the unique check and the foreign key
            /// check both see them. A Device row for deviceID must already exist, or Rows.Add
            /// throws.
            /// </summary>
            public DetailValuesRow AddDetailValuesRow(int deviceID, int channelID, DateTime date)
            {
                DetailValuesRow row = (DetailValuesRow)this.NewRow();
                row.DeviceID = deviceID;
                row.ChannelID = channelID;
                row.Date = date;
                this.Rows.Add(row);
                return row;
            }

            protected override DataTable CreateInstance()
            {
                return new DetailValuesDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(DetailValuesRow);
            }

            /// <summary>
            /// Makes NewRow return a DetailValuesRow, so the cast in AddDetailValuesRow holds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DetailValuesRow(builder);
            }
        }

        /// <summary>
        /// Each property casts the stored object. A column that was never set holds DBNull, and
        /// reading it throws InvalidCastException.
        /// </summary>
        public class DetailValuesRow : DataRow
        {
            internal DetailValuesRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public int ChannelID
            {
                get { return (int)this["ChannelID"]; }
                set { this["ChannelID"] = value; }
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            /// <summary>
            /// Stored as double in this set, whereas DSLogDetailValues keeps LOG_VALUE as decimal.
            /// </summary>
            public double Value
            {
                get { return (double)this["Value"]; }
                set { this["Value"] = value; }
            }

            public string UnitID
            {
                get { return (string)this["UnitID"]; }
                set { this["UnitID"] = value; }
            }

            public string Status
            {
                get { return (string)this["Status"]; }
                set { this["Status"] = value; }
            }

            public int LogDuration
            {
                get { return (int)this["LogDuration"]; }
                set { this["LogDuration"] = value; }
            }

            public int LogInterval
            {
                get { return (int)this["LogInterval"]; }
                set { this["LogInterval"] = value; }
            }

            /// <summary>
            /// Kept as text, as LOGFILE_POSITION is in DSLogDetailValues.
            /// </summary>
            public string LogFilePosition
            {
                get { return (string)this["LogFilePosition"]; }
                set { this["LogFilePosition"] = value; }
            }
        }

        /// <summary>
        /// DayValues: the aggregates of one day per device and channel number.
        /// </summary>
        public class DayValuesDataTable : DataTable
        {
            public DayValuesDataTable()
                : base("DayValues")
            {
                DataColumn deviceID = this.Columns.Add("DeviceID", typeof(int));
                DataColumn channelID = this.Columns.Add("ChannelID", typeof(int));
                // Dates are compared exactly, so two values for the same day but with different
                // times of day make separate rows rather than a key clash.
                DataColumn date = this.Columns.Add("Date", typeof(DateTime));
                // Sum, average, minimum and maximum are plain columns; nothing in this table
                // derives them from DetailValues.
                this.Columns.Add("SumValue", typeof(double));
                this.Columns.Add("AvgValue", typeof(double));
                this.Columns.Add("MinValue", typeof(double));
                this.Columns.Add("MaxValue", typeof(double));
                this.Columns.Add("UnitID", typeof(string));
                this.PrimaryKey = new DataColumn[] { deviceID, channelID, date };
            }

            /// <summary>
            /// Same as Rows.Count, so it also counts rows that were deleted but not yet accepted.
            /// </summary>
            public int Count
            {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// Fails in the same cases as AddDetailValuesRow: a duplicate device, channel and date,
            /// or a deviceID with no Device row.
            /// </summary>
            public DayValuesRow AddDayValuesRow(int deviceID, int channelID, DateTime date)
            {
                DayValuesRow row = (DayValuesRow)this.NewRow();
                row.DeviceID = deviceID;
                row.ChannelID = channelID;
                row.Date = date;
                this.Rows.Add(row);
                return row;
            }

            protected override DataTable CreateInstance()
            {
                return new DayValuesDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(DayValuesRow);
            }

            /// <summary>
            /// Makes NewRow return a DayValuesRow, so the cast in AddDayValuesRow holds.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DayValuesRow(builder);
            }
        }

        /// <summary>
        /// Reading any property whose column was never set throws InvalidCastException.
        /// </summary>
        public class DayValuesRow : DataRow
        {
            internal DayValuesRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public int ChannelID
            {
                get { return (int)this["ChannelID"]; }
                set { this["ChannelID"] = value; }
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public double SumValue
            {
                get { return (double)this["SumValue"]; }
                set { this["SumValue"] = value; }
            }

            public double AvgValue
            {
                get { return (double)this["AvgValue"]; }
                set { this["AvgValue"] = value; }
            }

            public double MinValue
            {
                get { return (double)this["MinValue"]; }
                set { this["MinValue"] = value; }
            }

            public double MaxValue
            {
                get { return (double)this["MaxValue"]; }
                set { this["MaxValue"] = value; }
            }

            /// <summary>
            /// Each row carries its own UnitID; nothing ties it to the UnitID of the DetailValues
            /// rows.
            /// </summary>
            public string UnitID
            {
                get { return (string)this["UnitID"]; }
                set { this["UnitID"] = value; }
            }
        }

        /// <summary>
        /// ErrorValues: one error record per device, error number, time, sub device and string
        /// control / sub node type (the key of LOG_ERROR).
        /// </summary>
        public class ErrorValuesDataTable : DataTable, IEnumerable
        {
            public ErrorValuesDataTable()
                : base("ErrorValues")
            {
                DataColumn deviceID = this.Columns.Add("DeviceID", typeof(int));
                // The column name ErrorlID is used exactly as written by the row property and by
                // AddErrorValuesRow. Lookups by column name must use the same spelling.
                DataColumn errorID = this.Columns.Add("ErrorlID", typeof(int));
                DataColumn date = this.Columns.Add("Date", typeof(DateTime));
                // ErrorSubdevice is a string, but it is part of the key, so it must be set before
                // the row is added.
                DataColumn subdevice = this.Columns.Add("ErrorSubdevice", typeof(string));
                DataColumn stringControl = this.Columns.Add("StringControl_SubNT", typeof(int));
                this.Columns.Add("InsertTimestamp", typeof(DateTime));
                this.Columns.Add("ErrorMessageEX", typeof(int));
                this.Columns.Add("LogFilePosition", typeof(string));
                this.Columns.Add("ErrorVariety", typeof(int));
                this.Columns.Add("ErrorType", typeof(int));
                this.Columns.Add("SendErrorMessage", typeof(int));
                this.Columns.Add("ErrorDeviceType", typeof(string));
                this.Columns.Add("ErrorAdditionalInfoType", typeof(string));
                this.Columns.Add("ErrorAdditionalInfo", typeof(string));
                this.Columns.Add("DataloggerID", typeof(string));
                // With this five-part key, the same error number at the same time can be stored
                // twice only if the sub device or StringControl_SubNT differs. A full duplicate
                // throws ConstraintException.
                this.PrimaryKey = new DataColumn[] { deviceID, errorID, date, subdevice, stringControl };
            }

            /// <summary>
            /// Same as Rows.Count, so it also counts rows that were deleted but not yet accepted.
            /// </summary>
            public int Count
            {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// The parameters follow the key's order. The device must already have a Device row, or
            /// Rows.Add throws InvalidConstraintException.
            /// </summary>
            public ErrorValuesRow AddErrorValuesRow(int deviceID, int errorID, DateTime date, string errorSubdevice, int stringControl_SubNT)
            {
                ErrorValuesRow row = (ErrorValuesRow)this.NewRow();
                row.DeviceID = deviceID;
                row.ErrorlID = errorID;
                row.Date = date;
                row.ErrorSubdevice = errorSubdevice;
                row.StringControl_SubNT = stringControl_SubNT;
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Lets foreach walk the table directly. The items are typed as object but are
            /// ErrorValuesRow instances, so foreach (ErrorValuesRow r in table) casts each one.
            /// Rows deleted but not yet accepted are included, and reading their fields throws
            /// DeletedRowInaccessibleException.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            protected override DataTable CreateInstance()
            {
                return new ErrorValuesDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(ErrorValuesRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes NewRow return an ErrorValuesRow, which the cast in AddErrorValuesRow
                // needs.
                return new ErrorValuesRow(builder);
            }
        }

        /// <summary>
        /// As with the other rows, reading a column that was never set throws InvalidCastException.
        /// </summary>
        public class ErrorValuesRow : DataRow
        {
            internal ErrorValuesRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public int DeviceID
            {
                get { return (int)this["DeviceID"]; }
                set { this["DeviceID"] = value; }
            }

            public int ErrorlID
            {
                get { return (int)this["ErrorlID"]; }
                set { this["ErrorlID"] = value; }
            }

            public DateTime Date
            {
                get { return (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public string ErrorSubdevice
            {
                get { return (string)this["ErrorSubdevice"]; }
                set { this["ErrorSubdevice"] = value; }
            }

            public int StringControl_SubNT
            {
                get { return (int)this["StringControl_SubNT"]; }
                set { this["StringControl_SubNT"] = value; }
            }

            public DateTime InsertTimestamp
            {
                get { return (DateTime)this["InsertTimestamp"]; }
                set { this["InsertTimestamp"] = value; }
            }

            /// <summary>
            /// ErrorMessageEX is an int here, unlike the string columns that follow.
            /// </summary>
            public int ErrorMessageEX
            {
                get { return (int)this["ErrorMessageEX"]; }
                set { this["ErrorMessageEX"] = value; }
            }

            public string LogFilePosition
            {
                get { return (string)this["LogFilePosition"]; }
                set { this["LogFilePosition"] = value; }
            }

            public int ErrorVariety
            {
                get { return (int)this["ErrorVariety"]; }
                set { this["ErrorVariety"] = value; }
            }

            public int ErrorType
            {
                get { return (int)this["ErrorType"]; }
                set { this["ErrorType"] = value; }
            }

            public int SendErrorMessage
            {
                get { return (int)this["SendErrorMessage"]; }
                set { this["SendErrorMessage"] = value; }
            }

            public string ErrorDeviceType
            {
                get { return (string)this["ErrorDeviceType"]; }
                set { this["ErrorDeviceType"] = value; }
            }

            public string ErrorAdditionalInfoType
            {
                get { return (string)this["ErrorAdditionalInfoType"]; }
                set { this["ErrorAdditionalInfoType"] = value; }
            }

            public string ErrorAdditionalInfo
            {
                get { return (string)this["ErrorAdditionalInfo"]; }
                set { this["ErrorAdditionalInfo"] = value; }
            }

            /// <summary>
            /// Not part of the key, so it may stay DBNull for rows that never read it.
            /// </summary>
            public string DataloggerID
            {
                get { return (string)this["DataloggerID"]; }
                set { this["DataloggerID"] = value; }
            }
        }
    }
}
