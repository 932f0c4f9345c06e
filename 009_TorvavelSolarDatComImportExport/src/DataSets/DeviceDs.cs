/*
 * Holds rows of the DEVICE table in memory as typed rows. DEVICETableAdapter creates a fresh
 * DEVICEDataTable for each query and fills it, and DeviceDs adds no table of its own. DataTable
 * builds each row through NewRowFromBuilder, so every row of a DEVICEDataTable is a DEVICERow. The
 * properties of DEVICERow read and write the columns by name, casting to each column's type.
 */
using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table DEVICE (schema: 007's DBDevice.hbm.xml): the devices of
    /// the plants; DEVICETableAdapter reads one device or all devices of a plant.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class DeviceDs : DataSet
    {
        public class DEVICEDataTable : DataTable
        {
            public DEVICEDataTable()
                : base("DEVICE")
            {
                // Each DEVICERow property unboxes with exactly the type given here. Changing a
                // column's type, say from decimal to int, without changing its property makes
                // every read of it throw. The names here must also match those in the property
                // indexers and in the adapter's column list letter for letter.
                this.Columns.Add("ID", typeof(decimal));
                this.Columns.Add("FK_ANLAGE_ID", typeof(decimal));
                this.Columns.Add("NODETYPE", typeof(string));
                this.Columns.Add("DEVICETYPE", typeof(string));
                this.Columns.Add("PEAKLEISTUNG", typeof(decimal));
                this.Columns.Add("RES_ID", typeof(string));
                this.Columns.Add("WIRD_UEBERWACHT", typeof(decimal));
                this.Columns.Add("NAME_INDEX", typeof(decimal));
                this.Columns.Add("DEVICEGROUP", typeof(string));
                this.Columns.Add("WIRD_VERGLICHEN", typeof(decimal));
                this.Columns.Add("AKTUELL_VERGLEICH", typeof(decimal));
                this.Columns.Add("TEXT", typeof(string));
            }

            /// <summary>
            /// Returns a detached row that has this table's schema but is not in Rows until it is
            /// added. The cast holds because NewRow goes through NewRowFromBuilder below.
            /// </summary>
            public DEVICERow NewDEVICERow()
            {
                return (DEVICERow)this.NewRow();
            }

            /// <summary>
            /// DataTable calls this when it clones or copies the table, so the copy is again a
            /// DEVICEDataTable with the same twelve columns rather than a plain DataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new DEVICEDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(DEVICERow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DEVICERow(builder);
            }
        }

        /// <summary>
        /// The constructor is internal, so rows can only come from a DEVICEDataTable. The
        /// properties below keep no state of their own and go straight to the row's current column
        /// values.
        /// </summary>
        public class DEVICERow : DataRow
        {
            internal DEVICERow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public decimal ID
            {
                get { return (decimal)this["ID"]; }
                set { this["ID"] = value; }
            }

            public decimal FK_ANLAGE_ID
            {
                get { return (decimal)this["FK_ANLAGE_ID"]; }
                set { this["FK_ANLAGE_ID"] = value; }
            }

            public string NODETYPE
            {
                get { return (string)this["NODETYPE"]; }
                set { this["NODETYPE"] = value; }
            }

            public string DEVICETYPE
            {
                get { return (string)this["DEVICETYPE"]; }
                set { this["DEVICETYPE"] = value; }
            }

            public decimal PEAKLEISTUNG
            {
                get { return (decimal)this["PEAKLEISTUNG"]; }
                set { this["PEAKLEISTUNG"] = value; }
            }

            public string RES_ID
            {
                get { return (string)this["RES_ID"]; }
                set { this["RES_ID"] = value; }
            }

            public decimal WIRD_UEBERWACHT
            {
                get { return (decimal)this["WIRD_UEBERWACHT"]; }
                set { this["WIRD_UEBERWACHT"] = value; }
            }

            public decimal NAME_INDEX
            {
                get { return (decimal)this["NAME_INDEX"]; }
                set { this["NAME_INDEX"] = value; }
            }

            public string DEVICEGROUP
            {
                get { return (string)this["DEVICEGROUP"]; }
                set { this["DEVICEGROUP"] = value; }
            }

            public decimal WIRD_VERGLICHEN
            {
                get { return (decimal)this["WIRD_VERGLICHEN"]; }
                set { this["WIRD_VERGLICHEN"] = value; }
            }

            public decimal AKTUELL_VERGLEICH
            {
                get { return (decimal)this["AKTUELL_VERGLEICH"]; }
                set { this["AKTUELL_VERGLEICH"] = value; }
            }

            public string TEXT
            {
                get { return (string)this["TEXT"]; }
                set { this["TEXT"] = value; }
            }
        }
    }
}
