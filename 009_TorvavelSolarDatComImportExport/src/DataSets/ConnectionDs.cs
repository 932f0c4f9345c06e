using System;
using System.Data;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets
{
    /// <summary>
    /// Typed data set of the database table ANLAGE_VERBINDUNG (schema: 007's DBConnection.hbm.xml):
    /// the connections of the plants; ANLAGE_VERBINDUNGTableAdapter reads those of a plant.
    /// VERBINDUNGSTYP holds the connection type as a number in text ("3"), as the program writes
    /// it.
    /// Numbers are decimal, as the export and import read and assign them. Reading a column that
    /// holds DBNull throws (InvalidCastException); the export catches that for the nullable columns.
    /// </summary>
    public class ConnectionDs : DataSet
    {
        public class ANLAGE_VERBINDUNGDataTable : DataTable
        {
            public ANLAGE_VERBINDUNGDataTable()
                : base("ANLAGE_VERBINDUNG")
            {
                this.Columns.Add("ID", typeof(decimal));
                this.Columns.Add("VERBINDUNGSTYP", typeof(string));
                this.Columns.Add("VERBINDUNGSOBJEKT", typeof(string));
                this.Columns.Add("FK_ANLAGE_ID", typeof(decimal));
                this.Columns.Add("COMMENT", typeof(string));
            }

            protected override DataTable CreateInstance()
            {
                return new ANLAGE_VERBINDUNGDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(ANLAGE_VERBINDUNGRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ANLAGE_VERBINDUNGRow(builder);
            }
        }

        public class ANLAGE_VERBINDUNGRow : DataRow
        {
            internal ANLAGE_VERBINDUNGRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public decimal ID
            {
                get { return (decimal)this["ID"]; }
                set { this["ID"] = value; }
            }

            public string VERBINDUNGSTYP
            {
                get { return (string)this["VERBINDUNGSTYP"]; }
                set { this["VERBINDUNGSTYP"] = value; }
            }

            public string VERBINDUNGSOBJEKT
            {
                get { return (string)this["VERBINDUNGSOBJEKT"]; }
                set { this["VERBINDUNGSOBJEKT"] = value; }
            }

            public decimal FK_ANLAGE_ID
            {
                get { return (decimal)this["FK_ANLAGE_ID"]; }
                set { this["FK_ANLAGE_ID"] = value; }
            }

            public string COMMENT
            {
                get { return (string)this["COMMENT"]; }
                set { this["COMMENT"] = value; }
            }
        }
    }
}
