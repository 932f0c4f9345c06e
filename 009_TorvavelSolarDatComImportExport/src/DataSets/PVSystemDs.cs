/*
 * Holds one table, ANLAGE, with 46 typed columns in an in-memory DataSet, and gives typed access
 * to its rows. PVSystemDs owns the table and keeps its tableANLAGE field pointed at whatever table
 * named ANLAGE its Tables collection holds. It re-runs InitVars after cloning, after XML reads and
 * after a table is removed. ANLAGEDataTable defines the columns, key, null rules and length limits
 * in InitClass, caches each column in a field through InitVars, and raises typed row events.
 * ANLAGERow reads and writes values through those cached column fields, so they must be bound
 * before any typed accessor is used.
 */
namespace Torvavel.Solar.DatCom.ImportExport.DataSets {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PVSystemDs")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    public partial class PVSystemDs : global::System.Data.DataSet {
        
        /// <summary>
        /// Cached reference to the typed ANLAGE table. InitClass sets it, and InitVars refreshes it
        /// by looking the name up in Tables. It is null whenever Tables holds no table with that
        /// name.
        /// </summary>
        private ANLAGEDataTable tableANLAGE;
        
        /// <summary>
        /// Backing value for the overridden SchemaSerializationMode property. It starts as
        /// IncludeSchema, so serialization carries the schema along with the data. Clone copies it
        /// to the new instance by hand because it lives only in this field.
        /// </summary>
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        /// <summary>
        /// Builds the schema between BeginInit and EndInit, then subscribes one SchemaChanged
        /// handler to both the table and relation collections. The handler is attached after
        /// InitClass, so adding ANLAGE here does not reach it. Only later changes to the
        /// collections do.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public PVSystemDs() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler1;
            base.Relations.CollectionChanged += schemaChangedHandler1;
            this.EndInit();
        }
        
        /// <summary>
        /// Deserialization constructor. The false flag asks the base not to construct the schema,
        /// which leaves this body to choose how to restore it. For a binary payload it only rebinds
        /// the table field; InitVars(false) leaves the column fields as they are. It then wires the
        /// handler and returns early.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected PVSystemDs(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                base(info, context, false) {
            if ((this.IsBinarySerialized(info, context) == true)) {
                this.InitVars(false);
                global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            // The schema travels as an XML string under the key XmlSchema. It is read before the
            // mode check because both branches below need it.
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            // IncludeSchema path: parse the schema into a scratch untyped DataSet, put a typed
            // ANLAGEDataTable in place of its ANLAGE, copy the dataset-level settings, then Merge.
            // InitVars must run last, after Merge has given the typed table its columns, or the
            // cached column fields would stay null.
            if ((this.DetermineSchemaSerializationMode(info, context) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
                // The null check tolerates a schema without an ANLAGE table. In that case no typed
                // table is added here, and the ANLAGE property returns null after InitVars.
                if ((ds.Tables["ANLAGE"] != null)) {
                    // The typed table built from the scratch table copies only table-level
                    // settings and has no columns yet. Its columns arrive through the Merge below.
                    base.Tables.Add(new ANLAGEDataTable(ds.Tables["ANLAGE"]));
                }
                // Dataset-level settings come from the parsed schema, because this constructor
                // never calls InitClass and so never applies its defaults.
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                // With preserveChanges false and MissingSchemaAction.Add, every column in the
                // scratch schema that the typed table lacks is added to it. This is how the empty
                // typed table ends up with its full column set.
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                // ExcludeSchema path: the schema string is applied directly to this dataset
                // instead of going through a scratch copy.
                this.ReadXmlSchema(new global::System.Xml.XmlTextReader(new global::System.IO.StringReader(strSchema)));
            }
            // Reads the row data from info into the tables prepared above. It has to follow the
            // schema setup, because rows need their columns to exist.
            this.GetSerializationData(info, context);
            // The handler is wired last, so the tables added during restoration above are not seen
            // by SchemaChanged.
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }
        
        /// <summary>
        /// Returns the cached field instead of looking the table up in Tables on each call. It is
        /// only as current as the last InitVars call, and it is null when no table named ANLAGE
        /// exists. It is hidden from property grids, but its contents are marked for designer
        /// serialization.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.ComponentModel.Browsable(false)]
        public ANLAGEDataTable ANLAGE {
            get {
                return this.tableANLAGE;
            }
        }
        
        /// <summary>
        /// Overridden so the mode is stored in this class's own field. The deserialization paths do
        /// not read this property; they call DetermineSchemaSerializationMode on the incoming data.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(true)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        /// <summary>
        /// Hides the inherited property only to mark it Hidden for designer serialization. It
        /// returns the same collection object as base.Tables.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        /// <summary>
        /// Same treatment for Relations. InitClass adds no relations, so the collection starts
        /// empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        /// <summary>
        /// Called by the base DataSet when it needs this type's schema built outside the public
        /// constructor. It runs the same InitClass sequence inside BeginInit and EndInit, but does
        /// not subscribe SchemaChanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        /// <summary>
        /// base.Clone copies the schema without data into a new PVSystemDs. InitVars then points
        /// the copy's cached table and column fields at the tables the copy actually holds. The
        /// serialization mode is kept in a field of this class, so it is carried over explicitly.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            PVSystemDs cln = ((PVSystemDs)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        /// <summary>
        /// Reports that the Tables collection need not be persisted, since InitClass recreates the
        /// typed table whenever an instance is built.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        /// <summary>
        /// Likewise for Relations, which InitClass leaves empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        /// <summary>
        /// Entry point when this dataset is read as an XML-serializable object. With an inline
        /// schema, the old schema is discarded and rebuilt through the same scratch-DataSet and
        /// Merge route the deserialization constructor uses. Otherwise the XML is read into the
        /// existing schema and the fields are rebound.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                // Reset removes the current tables and relations, so nothing from the old schema
                // survives. The typed ANLAGE is re-added from the stream a few lines below.
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                // ReadXml on the scratch set takes in the inline schema and the rows together, so
                // the Merge below brings in data as well as columns.
                ds.ReadXml(reader);
                if ((ds.Tables["ANLAGE"] != null)) {
                    base.Tables.Add(new ANLAGEDataTable(ds.Tables["ANLAGE"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                // Same merge rules as in the deserialization constructor: the typed table gains
                // any column it lacks, then receives the rows.
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                // Without an inline schema, the XML is read into the tables this instance already
                // has, so the typed ANLAGE built by the constructor supplies the columns. InitVars
                // then refreshes the cached fields.
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        /// <summary>
        /// Writes this dataset's schema into memory and parses it back as an XmlSchema object.
        /// GetTypedDataSetSchema and GetTypedTableSchema call it to hand the schema to a caller's
        /// schema set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            // Rewinds the stream. Without this, the reader would start at the end of what was just
            // written and find no schema to parse.
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        /// <summary>
        /// Full rebind: the table reference plus every cached column field of that table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        /// <summary>
        /// Looks the table up by name and casts it to the typed class. A table named ANLAGE that is
        /// not an ANLAGEDataTable makes the cast throw InvalidCastException, and a missing table
        /// leaves the field null. Passing false skips the column rebind, as the binary
        /// deserialization path does.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableANLAGE = ((ANLAGEDataTable)(base.Tables["ANLAGE"]));
            if ((initTable == true)) {
                // The null guard lets InitVars run after ANLAGE has been removed without failing
                // on the column rebind.
                if ((this.tableANLAGE != null)) {
                    this.tableANLAGE.InitVars();
                }
            }
        }
        
        /// <summary>
        /// Sets the dataset's name, prefix, namespace and defaults, then creates the one typed
        /// table and adds it to Tables. Both the public constructor and InitializeDerivedDataSet
        /// call it between BeginInit and EndInit.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "PVSystemDs";
            this.Prefix = "";
            // This namespace is written into the schema and is the value GetTypedDataSetSchema and
            // GetTypedTableSchema advertise for the dataset.
            this.Namespace = "http://tempuri.org/PVSystemDs.xsd";
            // Constraint checking stays on, so the primary key on DATALOGGER_ID is enforced as
            // rows are added or changed.
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            // The table is created and cached before it is added, so tableANLAGE is set even
            // before SchemaChanged is wired.
            this.tableANLAGE = new ANLAGEDataTable();
            base.Tables.Add(this.tableANLAGE);
        }
        
        /// <summary>
        /// Tells the designer the ANLAGE property has nothing to persist, since InitClass recreates
        /// the table for every new instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeANLAGE() {
            return false;
        }
        
        /// <summary>
        /// Only Remove is handled. After a table or relation is removed, InitVars re-reads Tables
        /// so tableANLAGE stops pointing at a table that has left the dataset. If ANLAGE itself was
        /// removed, the field becomes null. Additions are ignored.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        /// <summary>
        /// Schema provider named by the class's XmlSchemaProvider attribute. It builds a throwaway
        /// PVSystemDs only to get its schema, adds that schema to the caller's set, and returns a
        /// complex type whose content is one wildcard element in the dataset's namespace.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            PVSystemDs ds = new PVSystemDs();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            // Each call adds a newly generated schema to xs, so a set that calls this twice
            // receives two copies.
            xs.Add(ds.GetSchemaSerializable());
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            return type;
        }
        
        /// <summary>
        /// Signature shared by the four typed row events on ANLAGEDataTable. The argument carries
        /// the row already cast to ANLAGERow, together with the action from the base event.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public delegate void ANLAGERowChangeEventHandler(object sender, ANLAGERowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ANLAGEDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// Each column field caches the DataColumn of the same name. InitClass creates and adds
            /// the columns, InitVars re-reads them by name after cloning or deserialization, and
            /// every ANLAGERow property reads its value through one of these fields.
            /// </summary>
            private global::System.Data.DataColumn columnDATALOGGER_ID;
            
            /// <summary>
            /// NAME is one of the six columns that reject DBNull. The others are DATALOGGER_ID,
            /// FK_COUNTRY_ID, IS_DELETED, SOLARWEB_MAIL and ID.
            /// </summary>
            private global::System.Data.DataColumn columnNAME;
            
            private global::System.Data.DataColumn columnSTRASSE;
            
            private global::System.Data.DataColumn columnORT;
            
            /// <summary>
            /// The FK_ columns are all decimal. This table declares no relations or foreign-key
            /// constraints for them, so any decimal value is accepted.
            /// </summary>
            private global::System.Data.DataColumn columnFK_STATE_ID;
            
            private global::System.Data.DataColumn columnFK_COUNTRY_ID;
            
            /// <summary>
            /// INBETRIEBNAHMEDATUM, UPDATE_DATUM and DELETEDATE are the only DateTime columns, and
            /// all three accept DBNull.
            /// </summary>
            private global::System.Data.DataColumn columnINBETRIEBNAHMEDATUM;
            
            private global::System.Data.DataColumn columnUPDATE_DATUM;
            
            private global::System.Data.DataColumn columnUPDATE_USERID;
            
            /// <summary>
            /// ERTRAG_FAKTOR, like the other decimal columns, has no range limit in this table
            /// beyond what decimal itself can hold.
            /// </summary>
            private global::System.Data.DataColumn columnERTRAG_FAKTOR;
            
            private global::System.Data.DataColumn columnMODULHERSTELLER;
            
            private global::System.Data.DataColumn columnMODULTYP;
            
            private global::System.Data.DataColumn columnMODULNEIGUNG;
            
            private global::System.Data.DataColumn columnAUSRICHTUNG;
            
            private global::System.Data.DataColumn columnTELEFONNUMMER;
            
            private global::System.Data.DataColumn columnBETREIBER;
            
            private global::System.Data.DataColumn columnEMAIL;
            
            private global::System.Data.DataColumn columnFK_ZEITZONE_ID;
            
            private global::System.Data.DataColumn columnBILDPFAD;
            
            private global::System.Data.DataColumn columnSTATUS_ERTRAGSVERGLEICH;
            
            private global::System.Data.DataColumn columnSTATUS_SERVICEMAIL;
            
            private global::System.Data.DataColumn columnSTATUS_ENERGIEREPORT;
            
            private global::System.Data.DataColumn columnSERVICE_SMS;
            
            private global::System.Data.DataColumn columnSERVICE_FAX;
            
            private global::System.Data.DataColumn columnERTRAGSABWEICHUNG;
            
            private global::System.Data.DataColumn columnSCHWELLWERT;
            
            private global::System.Data.DataColumn columnFK_WAEHRUNG_ID;
            
            /// <summary>
            /// The VORWAHL and LAND string columns hold phone, fax and SMS parts separately. Each
            /// has its own length limit set in InitClass.
            /// </summary>
            private global::System.Data.DataColumn columnTELEFONNUMMER_VORWAHL;
            
            private global::System.Data.DataColumn columnSERVICE_FAX_VORWAHL;
            
            private global::System.Data.DataColumn columnTELEFONNUMMER_LAND;
            
            private global::System.Data.DataColumn columnSERVICE_FAX_LAND;
            
            private global::System.Data.DataColumn columnSERVICE_SMS_VORWAHL;
            
            private global::System.Data.DataColumn columnSERVICE_SMS_LAND;
            
            private global::System.Data.DataColumn columnFK_SERVICE_LANGUAGE_ID;
            
            private global::System.Data.DataColumn columnMULTIPLIKATOR;
            
            private global::System.Data.DataColumn columnOFFSET;
            
            private global::System.Data.DataColumn columnPLZ;
            
            /// <summary>
            /// IS_DELETED is a required decimal. DELETEDATE is a separate nullable DateTime, and
            /// nothing in this table links the two values.
            /// </summary>
            private global::System.Data.DataColumn columnIS_DELETED;
            
            private global::System.Data.DataColumn columnDELETEDATE;
            
            /// <summary>
            /// MASTERPASSWORD and SETTINGSPASSWORD are nullable strings of at most 24 characters.
            /// They are stored exactly as assigned.
            /// </summary>
            private global::System.Data.DataColumn columnMASTERPASSWORD;
            
            private global::System.Data.DataColumn columnSETTINGSPASSWORD;
            
            private global::System.Data.DataColumn columnAUTO_DOWNLOAD;
            
            private global::System.Data.DataColumn columnSTATUS_SOLARWEB;
            
            private global::System.Data.DataColumn columnSOLARWEB_MAIL;

            /// <summary>
            /// TEXT has MaxLength set to int.MaxValue, which puts no practical cap on its length.
            /// </summary>
            private global::System.Data.DataColumn columnTEXT;

            /// <summary>
            /// ID is the last column, so it is the final entry of ItemArray. InitClass makes it
            /// auto-increment, read-only and required. It is not the key; lookups use
            /// DATALOGGER_ID.
            /// </summary>
            private global::System.Data.DataColumn columnID;
            
            /// <summary>
            /// Builds a complete typed table: the name ANLAGE, which PVSystemDs.InitVars looks up,
            /// plus all 46 columns and their rules from InitClass.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ANLAGEDataTable() {
                this.TableName = "ANLAGE";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            /// <summary>
            /// Builds a typed table shaped after an untyped table from a scratch DataSet. It copies
            /// only table-level settings, with no columns or rows, since those arrive later through
            /// PVSystemDs' Merge. The table passed in must belong to a DataSet, because its
            /// DataSet's properties are read.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ANLAGEDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                // CaseSensitive, Locale and Namespace are set only when they differ from the
                // owning dataset's. Otherwise they are left unset, and the table takes them from
                // the dataset it joins.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their string names. For example, a table in de-DE under
                // a dataset in en-US has de-DE set explicitly.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                // Prefix and MinimumCapacity are always copied, without comparison to the dataset.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            /// <summary>
            /// Serialization constructor: the base restores the columns and rows, then InitVars
            /// binds the cached column fields to them.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected ANLAGEDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }
            
            /// <summary>
            /// The column accessors return the cached fields, so they reflect the last InitClass or
            /// InitVars call. Each is null if the loaded schema lacked that column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DATALOGGER_IDColumn {
                get {
                    return this.columnDATALOGGER_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NAMEColumn {
                get {
                    return this.columnNAME;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STRASSEColumn {
                get {
                    return this.columnSTRASSE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ORTColumn {
                get {
                    return this.columnORT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FK_STATE_IDColumn {
                get {
                    return this.columnFK_STATE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FK_COUNTRY_IDColumn {
                get {
                    return this.columnFK_COUNTRY_ID;
                }
            }
            
            /// <summary>
            /// Column objects such as this one can be passed to Select, DataView sorting or Compute
            /// when filtering by date.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn INBETRIEBNAHMEDATUMColumn {
                get {
                    return this.columnINBETRIEBNAHMEDATUM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UPDATE_DATUMColumn {
                get {
                    return this.columnUPDATE_DATUM;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UPDATE_USERIDColumn {
                get {
                    return this.columnUPDATE_USERID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ERTRAG_FAKTORColumn {
                get {
                    return this.columnERTRAG_FAKTOR;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODULHERSTELLERColumn {
                get {
                    return this.columnMODULHERSTELLER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODULTYPColumn {
                get {
                    return this.columnMODULTYP;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MODULNEIGUNGColumn {
                get {
                    return this.columnMODULNEIGUNG;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AUSRICHTUNGColumn {
                get {
                    return this.columnAUSRICHTUNG;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TELEFONNUMMERColumn {
                get {
                    return this.columnTELEFONNUMMER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BETREIBERColumn {
                get {
                    return this.columnBETREIBER;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn EMAILColumn {
                get {
                    return this.columnEMAIL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FK_ZEITZONE_IDColumn {
                get {
                    return this.columnFK_ZEITZONE_ID;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BILDPFADColumn {
                get {
                    return this.columnBILDPFAD;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATUS_ERTRAGSVERGLEICHColumn {
                get {
                    return this.columnSTATUS_ERTRAGSVERGLEICH;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATUS_SERVICEMAILColumn {
                get {
                    return this.columnSTATUS_SERVICEMAIL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATUS_ENERGIEREPORTColumn {
                get {
                    return this.columnSTATUS_ENERGIEREPORT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERVICE_SMSColumn {
                get {
                    return this.columnSERVICE_SMS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERVICE_FAXColumn {
                get {
                    return this.columnSERVICE_FAX;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ERTRAGSABWEICHUNGColumn {
                get {
                    return this.columnERTRAGSABWEICHUNG;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SCHWELLWERTColumn {
                get {
                    return this.columnSCHWELLWERT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FK_WAEHRUNG_IDColumn {
                get {
                    return this.columnFK_WAEHRUNG_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TELEFONNUMMER_VORWAHLColumn {
                get {
                    return this.columnTELEFONNUMMER_VORWAHL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERVICE_FAX_VORWAHLColumn {
                get {
                    return this.columnSERVICE_FAX_VORWAHL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TELEFONNUMMER_LANDColumn {
                get {
                    return this.columnTELEFONNUMMER_LAND;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERVICE_FAX_LANDColumn {
                get {
                    return this.columnSERVICE_FAX_LAND;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERVICE_SMS_VORWAHLColumn {
                get {
                    return this.columnSERVICE_SMS_VORWAHL;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SERVICE_SMS_LANDColumn {
                get {
                    return this.columnSERVICE_SMS_LAND;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FK_SERVICE_LANGUAGE_IDColumn {
                get {
                    return this.columnFK_SERVICE_LANGUAGE_ID;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MULTIPLIKATORColumn {
                get {
                    return this.columnMULTIPLIKATOR;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OFFSETColumn {
                get {
                    return this.columnOFFSET;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PLZColumn {
                get {
                    return this.columnPLZ;
                }
            }
            
            /// <summary>
            /// IS_DELETEDColumn lets callers filter rows by this required decimal, for example with
            /// the expression IS_DELETED = 0 in Select.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IS_DELETEDColumn {
                get {
                    return this.columnIS_DELETED;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DELETEDATEColumn {
                get {
                    return this.columnDELETEDATE;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MASTERPASSWORDColumn {
                get {
                    return this.columnMASTERPASSWORD;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SETTINGSPASSWORDColumn {
                get {
                    return this.columnSETTINGSPASSWORD;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AUTO_DOWNLOADColumn {
                get {
                    return this.columnAUTO_DOWNLOAD;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn STATUS_SOLARWEBColumn {
                get {
                    return this.columnSTATUS_SOLARWEB;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SOLARWEB_MAILColumn {
                get {
                    return this.columnSOLARWEB_MAIL;
                }
            }
            
            /// <summary>
            /// TEXTColumn is the only column with no practical length cap.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TEXTColumn {
                get {
                    return this.columnTEXT;
                }
            }

            /// <summary>
            /// Returns the auto-increment column. Its AutoIncrementSeed and AutoIncrementStep stay
            /// at the DataColumn defaults, so locally assigned IDs start at 0 and rise by 1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IDColumn {
                get {
                    return this.columnID;
                }
            }
            
            /// <summary>
            /// Same as Rows.Count, so it includes rows marked Deleted that have not yet been
            /// accepted.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Indexes into Rows and casts the result to ANLAGERow. An out-of-range index throws
            /// from the row collection, and rows marked Deleted are still returned.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ANLAGERow this[int index] {
                get {
                    return ((ANLAGERow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Typed events, raised from the On... overrides below after the base untyped events.
            /// Each handler receives the row already cast.
            /// </summary>
            public event ANLAGERowChangeEventHandler ANLAGERowChanging;
            
            public event ANLAGERowChangeEventHandler ANLAGERowChanged;
            
            public event ANLAGERowChangeEventHandler ANLAGERowDeleting;
            
            public event ANLAGERowChangeEventHandler ANLAGERowDeleted;
            
            /// <summary>
            /// Adds a row made by NewANLAGERow. Rows.Add throws for a row that already belongs to a
            /// table, and it runs the key and null checks.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddANLAGERow(ANLAGERow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Creates a row and fills all 46 columns by position from the 45 parameters plus a
            /// trailing null for ID. The decimal and DateTime parameters are value types, so this
            /// overload cannot leave those columns DBNull. Use NewANLAGERow and the Set...Null
            /// methods for that.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ANLAGERow AddANLAGERow(string DATALOGGER_ID, string NAME, string STRASSE, string ORT, decimal FK_STATE_ID, decimal FK_COUNTRY_ID, System.DateTime INBETRIEBNAHMEDATUM, System.DateTime UPDATE_DATUM, decimal UPDATE_USERID, decimal ERTRAG_FAKTOR, string MODULHERSTELLER, string MODULTYP, decimal MODULNEIGUNG, string AUSRICHTUNG, string TELEFONNUMMER, string BETREIBER, string EMAIL, decimal FK_ZEITZONE_ID, string BILDPFAD, decimal STATUS_ERTRAGSVERGLEICH, decimal STATUS_SERVICEMAIL, string STATUS_ENERGIEREPORT, string SERVICE_SMS, string SERVICE_FAX, decimal ERTRAGSABWEICHUNG, decimal SCHWELLWERT, decimal FK_WAEHRUNG_ID, string TELEFONNUMMER_VORWAHL, string SERVICE_FAX_VORWAHL, string TELEFONNUMMER_LAND, string SERVICE_FAX_LAND, string SERVICE_SMS_VORWAHL, string SERVICE_SMS_LAND, decimal FK_SERVICE_LANGUAGE_ID, decimal MULTIPLIKATOR, decimal OFFSET, string PLZ, decimal IS_DELETED, System.DateTime DELETEDATE, string MASTERPASSWORD, string SETTINGSPASSWORD, decimal AUTO_DOWNLOAD, decimal STATUS_SOLARWEB, string SOLARWEB_MAIL, string TEXT) {
                ANLAGERow rowANLAGERow = ((ANLAGERow)(this.NewRow()));
                // The order must match the column order from InitClass, because ItemArray assigns
                // by position. A null entry leaves that column at the value NewRow gave it. For
                // ID, that is the next auto-increment number: 0 for the first row of an empty
                // table, then 1, 2 and so on.
                rowANLAGERow.ItemArray = new object[] {
                        DATALOGGER_ID,
                        NAME,
                        STRASSE,
                        ORT,
                        FK_STATE_ID,
                        FK_COUNTRY_ID,
                        INBETRIEBNAHMEDATUM,
                        UPDATE_DATUM,
                        UPDATE_USERID,
                        ERTRAG_FAKTOR,
                        MODULHERSTELLER,
                        MODULTYP,
                        MODULNEIGUNG,
                        AUSRICHTUNG,
                        TELEFONNUMMER,
                        BETREIBER,
                        EMAIL,
                        FK_ZEITZONE_ID,
                        BILDPFAD,
                        STATUS_ERTRAGSVERGLEICH,
                        STATUS_SERVICEMAIL,
                        STATUS_ENERGIEREPORT,
                        SERVICE_SMS,
                        SERVICE_FAX,
                        ERTRAGSABWEICHUNG,
                        SCHWELLWERT,
                        FK_WAEHRUNG_ID,
                        TELEFONNUMMER_VORWAHL,
                        SERVICE_FAX_VORWAHL,
                        TELEFONNUMMER_LAND,
                        SERVICE_FAX_LAND,
                        SERVICE_SMS_VORWAHL,
                        SERVICE_SMS_LAND,
                        FK_SERVICE_LANGUAGE_ID,
                        MULTIPLIKATOR,
                        OFFSET,
                        PLZ,
                        IS_DELETED,
                        DELETEDATE,
                        MASTERPASSWORD,
                        SETTINGSPASSWORD,
                        AUTO_DOWNLOAD,
                        STATUS_SOLARWEB,
                        SOLARWEB_MAIL,
                        TEXT,
                        null};
                // Rows.Add enforces the constraints. A DATALOGGER_ID already in the table violates
                // the primary key. A null passed for DATALOGGER_ID, NAME or SOLARWEB_MAIL leaves
                // DBNull in a column that rejects it. Either case throws, and the row is not
                // added.
                this.Rows.Add(rowANLAGERow);
                return rowANLAGERow;
            }
            
            /// <summary>
            /// Rows.Find searches the primary key that InitClass's UniqueConstraint places on
            /// DATALOGGER_ID. It returns null when no row matches. Comparisons follow the table's
            /// CaseSensitive setting, which is off by default, so keys differing only by case
            /// match.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ANLAGERow FindByDATALOGGER_ID(string DATALOGGER_ID) {
                return ((ANLAGERow)(this.Rows.Find(new object[] {
                            DATALOGGER_ID})));
            }
            
            /// <summary>
            /// Enumerates Rows as untyped objects, so a foreach over the table with an ANLAGERow
            /// loop variable casts each element.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// Copies structure only. InitVars rebinds the copy's cached column fields to its own
            /// columns, which are separate objects from this table's.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ANLAGEDataTable cln = ((ANLAGEDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Lets base operations such as Clone and Copy create an instance of this typed class
            /// instead of a plain DataTable. The new instance runs InitClass and so starts with the
            /// full column set.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ANLAGEDataTable();
            }
            
            /// <summary>
            /// Re-reads every column by name. A name missing from Columns leaves that field null,
            /// and typed access through it then fails. The two Clone overrides, the serialization
            /// constructor and PVSystemDs.InitVars all call it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnDATALOGGER_ID = base.Columns["DATALOGGER_ID"];
                this.columnNAME = base.Columns["NAME"];
                this.columnSTRASSE = base.Columns["STRASSE"];
                this.columnORT = base.Columns["ORT"];
                this.columnFK_STATE_ID = base.Columns["FK_STATE_ID"];
                this.columnFK_COUNTRY_ID = base.Columns["FK_COUNTRY_ID"];
                this.columnINBETRIEBNAHMEDATUM = base.Columns["INBETRIEBNAHMEDATUM"];
                this.columnUPDATE_DATUM = base.Columns["UPDATE_DATUM"];
                this.columnUPDATE_USERID = base.Columns["UPDATE_USERID"];
                this.columnERTRAG_FAKTOR = base.Columns["ERTRAG_FAKTOR"];
                this.columnMODULHERSTELLER = base.Columns["MODULHERSTELLER"];
                this.columnMODULTYP = base.Columns["MODULTYP"];
                this.columnMODULNEIGUNG = base.Columns["MODULNEIGUNG"];
                this.columnAUSRICHTUNG = base.Columns["AUSRICHTUNG"];
                this.columnTELEFONNUMMER = base.Columns["TELEFONNUMMER"];
                this.columnBETREIBER = base.Columns["BETREIBER"];
                this.columnEMAIL = base.Columns["EMAIL"];
                this.columnFK_ZEITZONE_ID = base.Columns["FK_ZEITZONE_ID"];
                this.columnBILDPFAD = base.Columns["BILDPFAD"];
                this.columnSTATUS_ERTRAGSVERGLEICH = base.Columns["STATUS_ERTRAGSVERGLEICH"];
                this.columnSTATUS_SERVICEMAIL = base.Columns["STATUS_SERVICEMAIL"];
                this.columnSTATUS_ENERGIEREPORT = base.Columns["STATUS_ENERGIEREPORT"];
                this.columnSERVICE_SMS = base.Columns["SERVICE_SMS"];
                this.columnSERVICE_FAX = base.Columns["SERVICE_FAX"];
                this.columnERTRAGSABWEICHUNG = base.Columns["ERTRAGSABWEICHUNG"];
                this.columnSCHWELLWERT = base.Columns["SCHWELLWERT"];
                this.columnFK_WAEHRUNG_ID = base.Columns["FK_WAEHRUNG_ID"];
                this.columnTELEFONNUMMER_VORWAHL = base.Columns["TELEFONNUMMER_VORWAHL"];
                this.columnSERVICE_FAX_VORWAHL = base.Columns["SERVICE_FAX_VORWAHL"];
                this.columnTELEFONNUMMER_LAND = base.Columns["TELEFONNUMMER_LAND"];
                this.columnSERVICE_FAX_LAND = base.Columns["SERVICE_FAX_LAND"];
                this.columnSERVICE_SMS_VORWAHL = base.Columns["SERVICE_SMS_VORWAHL"];
                this.columnSERVICE_SMS_LAND = base.Columns["SERVICE_SMS_LAND"];
                this.columnFK_SERVICE_LANGUAGE_ID = base.Columns["FK_SERVICE_LANGUAGE_ID"];
                this.columnMULTIPLIKATOR = base.Columns["MULTIPLIKATOR"];
                this.columnOFFSET = base.Columns["OFFSET"];
                this.columnPLZ = base.Columns["PLZ"];
                this.columnIS_DELETED = base.Columns["IS_DELETED"];
                this.columnDELETEDATE = base.Columns["DELETEDATE"];
                this.columnMASTERPASSWORD = base.Columns["MASTERPASSWORD"];
                this.columnSETTINGSPASSWORD = base.Columns["SETTINGSPASSWORD"];
                this.columnAUTO_DOWNLOAD = base.Columns["AUTO_DOWNLOAD"];
                this.columnSTATUS_SOLARWEB = base.Columns["STATUS_SOLARWEB"];
                this.columnSOLARWEB_MAIL = base.Columns["SOLARWEB_MAIL"];
                this.columnTEXT = base.Columns["TEXT"];
                this.columnID = base.Columns["ID"];
            }
            
            /// <summary>
            /// Creates the 46 columns in the fixed order that AddANLAGERow's ItemArray depends on,
            /// then applies the primary key, the non-null rules and the length limits.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnDATALOGGER_ID = new global::System.Data.DataColumn("DATALOGGER_ID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDATALOGGER_ID);
                this.columnNAME = new global::System.Data.DataColumn("NAME", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNAME);
                this.columnSTRASSE = new global::System.Data.DataColumn("STRASSE", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTRASSE);
                this.columnORT = new global::System.Data.DataColumn("ORT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnORT);
                this.columnFK_STATE_ID = new global::System.Data.DataColumn("FK_STATE_ID", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFK_STATE_ID);
                this.columnFK_COUNTRY_ID = new global::System.Data.DataColumn("FK_COUNTRY_ID", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFK_COUNTRY_ID);
                this.columnINBETRIEBNAHMEDATUM = new global::System.Data.DataColumn("INBETRIEBNAHMEDATUM", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnINBETRIEBNAHMEDATUM);
                this.columnUPDATE_DATUM = new global::System.Data.DataColumn("UPDATE_DATUM", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUPDATE_DATUM);
                this.columnUPDATE_USERID = new global::System.Data.DataColumn("UPDATE_USERID", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUPDATE_USERID);
                this.columnERTRAG_FAKTOR = new global::System.Data.DataColumn("ERTRAG_FAKTOR", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnERTRAG_FAKTOR);
                this.columnMODULHERSTELLER = new global::System.Data.DataColumn("MODULHERSTELLER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODULHERSTELLER);
                this.columnMODULTYP = new global::System.Data.DataColumn("MODULTYP", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODULTYP);
                this.columnMODULNEIGUNG = new global::System.Data.DataColumn("MODULNEIGUNG", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMODULNEIGUNG);
                this.columnAUSRICHTUNG = new global::System.Data.DataColumn("AUSRICHTUNG", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAUSRICHTUNG);
                this.columnTELEFONNUMMER = new global::System.Data.DataColumn("TELEFONNUMMER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTELEFONNUMMER);
                this.columnBETREIBER = new global::System.Data.DataColumn("BETREIBER", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBETREIBER);
                this.columnEMAIL = new global::System.Data.DataColumn("EMAIL", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEMAIL);
                this.columnFK_ZEITZONE_ID = new global::System.Data.DataColumn("FK_ZEITZONE_ID", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFK_ZEITZONE_ID);
                this.columnBILDPFAD = new global::System.Data.DataColumn("BILDPFAD", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBILDPFAD);
                this.columnSTATUS_ERTRAGSVERGLEICH = new global::System.Data.DataColumn("STATUS_ERTRAGSVERGLEICH", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATUS_ERTRAGSVERGLEICH);
                this.columnSTATUS_SERVICEMAIL = new global::System.Data.DataColumn("STATUS_SERVICEMAIL", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATUS_SERVICEMAIL);
                this.columnSTATUS_ENERGIEREPORT = new global::System.Data.DataColumn("STATUS_ENERGIEREPORT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATUS_ENERGIEREPORT);
                this.columnSERVICE_SMS = new global::System.Data.DataColumn("SERVICE_SMS", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERVICE_SMS);
                this.columnSERVICE_FAX = new global::System.Data.DataColumn("SERVICE_FAX", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERVICE_FAX);
                this.columnERTRAGSABWEICHUNG = new global::System.Data.DataColumn("ERTRAGSABWEICHUNG", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnERTRAGSABWEICHUNG);
                this.columnSCHWELLWERT = new global::System.Data.DataColumn("SCHWELLWERT", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSCHWELLWERT);
                this.columnFK_WAEHRUNG_ID = new global::System.Data.DataColumn("FK_WAEHRUNG_ID", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFK_WAEHRUNG_ID);
                this.columnTELEFONNUMMER_VORWAHL = new global::System.Data.DataColumn("TELEFONNUMMER_VORWAHL", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTELEFONNUMMER_VORWAHL);
                this.columnSERVICE_FAX_VORWAHL = new global::System.Data.DataColumn("SERVICE_FAX_VORWAHL", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERVICE_FAX_VORWAHL);
                this.columnTELEFONNUMMER_LAND = new global::System.Data.DataColumn("TELEFONNUMMER_LAND", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTELEFONNUMMER_LAND);
                this.columnSERVICE_FAX_LAND = new global::System.Data.DataColumn("SERVICE_FAX_LAND", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERVICE_FAX_LAND);
                this.columnSERVICE_SMS_VORWAHL = new global::System.Data.DataColumn("SERVICE_SMS_VORWAHL", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERVICE_SMS_VORWAHL);
                this.columnSERVICE_SMS_LAND = new global::System.Data.DataColumn("SERVICE_SMS_LAND", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSERVICE_SMS_LAND);
                this.columnFK_SERVICE_LANGUAGE_ID = new global::System.Data.DataColumn("FK_SERVICE_LANGUAGE_ID", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFK_SERVICE_LANGUAGE_ID);
                this.columnMULTIPLIKATOR = new global::System.Data.DataColumn("MULTIPLIKATOR", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMULTIPLIKATOR);
                this.columnOFFSET = new global::System.Data.DataColumn("OFFSET", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOFFSET);
                this.columnPLZ = new global::System.Data.DataColumn("PLZ", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPLZ);
                this.columnIS_DELETED = new global::System.Data.DataColumn("IS_DELETED", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIS_DELETED);
                this.columnDELETEDATE = new global::System.Data.DataColumn("DELETEDATE", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDELETEDATE);
                this.columnMASTERPASSWORD = new global::System.Data.DataColumn("MASTERPASSWORD", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMASTERPASSWORD);
                this.columnSETTINGSPASSWORD = new global::System.Data.DataColumn("SETTINGSPASSWORD", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSETTINGSPASSWORD);
                this.columnAUTO_DOWNLOAD = new global::System.Data.DataColumn("AUTO_DOWNLOAD", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAUTO_DOWNLOAD);
                this.columnSTATUS_SOLARWEB = new global::System.Data.DataColumn("STATUS_SOLARWEB", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSTATUS_SOLARWEB);
                this.columnSOLARWEB_MAIL = new global::System.Data.DataColumn("SOLARWEB_MAIL", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSOLARWEB_MAIL);
                this.columnTEXT = new global::System.Data.DataColumn("TEXT", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTEXT);
                // ID is created as a decimal like the other numeric columns, and its settings are
                // applied at the end of this method.
                this.columnID = new global::System.Data.DataColumn("ID", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnID);
                // The final true marks this unique constraint as the primary key, which
                // FindByDATALOGGER_ID relies on. A primary key also forbids DBNull in its column.
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnDATALOGGER_ID}, true));
                // DATALOGGER_ID is required, unique and at most 50 characters. Assigning a longer
                // string is rejected by the column.
                this.columnDATALOGGER_ID.AllowDBNull = false;
                this.columnDATALOGGER_ID.Unique = true;
                this.columnDATALOGGER_ID.MaxLength = 50;
                // NAME is required and capped at 100 characters. STRASSE and ORT below are
                // optional, with a 50-character cap.
                this.columnNAME.AllowDBNull = false;
                this.columnNAME.MaxLength = 100;
                this.columnSTRASSE.MaxLength = 50;
                this.columnORT.MaxLength = 50;
                // FK_COUNTRY_ID is the only FK_ column declared non-nullable. The other FK_
                // columns stay optional.
                this.columnFK_COUNTRY_ID.AllowDBNull = false;
                // String columns have limits between 7 and 500 characters, except TEXT. A value
                // longer than its column's MaxLength throws when it is set.
                this.columnMODULHERSTELLER.MaxLength = 100;
                this.columnMODULTYP.MaxLength = 100;
                this.columnAUSRICHTUNG.MaxLength = 30;
                this.columnTELEFONNUMMER.MaxLength = 20;
                this.columnBETREIBER.MaxLength = 100;
                this.columnEMAIL.MaxLength = 60;
                // BILDPFAD allows the longest value of the capped columns: 500 characters.
                this.columnBILDPFAD.MaxLength = 500;
                this.columnSTATUS_ENERGIEREPORT.MaxLength = 30;
                this.columnSERVICE_SMS.MaxLength = 50;
                this.columnSERVICE_FAX.MaxLength = 50;
                // The phone and fax VORWAHL and LAND columns allow 10 characters each, while the
                // two SMS columns below allow 50.
                this.columnTELEFONNUMMER_VORWAHL.MaxLength = 10;
                this.columnSERVICE_FAX_VORWAHL.MaxLength = 10;
                this.columnTELEFONNUMMER_LAND.MaxLength = 10;
                this.columnSERVICE_FAX_LAND.MaxLength = 10;
                this.columnSERVICE_SMS_VORWAHL.MaxLength = 50;
                this.columnSERVICE_SMS_LAND.MaxLength = 50;
                // PLZ allows 7 characters, so an 8-character value such as 12345678 throws when
                // assigned.
                this.columnPLZ.MaxLength = 7;
                // IS_DELETED must hold a value, and no default is set. A row from NewANLAGERow
                // must therefore have it assigned before being added.
                this.columnIS_DELETED.AllowDBNull = false;
                this.columnMASTERPASSWORD.MaxLength = 24;
                this.columnSETTINGSPASSWORD.MaxLength = 24;
                // SOLARWEB_MAIL is required and capped at 50 characters. It is the only required
                // column added after IS_DELETED, apart from ID.
                this.columnSOLARWEB_MAIL.AllowDBNull = false;
                this.columnSOLARWEB_MAIL.MaxLength = 50;
                // int.MaxValue means no practical limit on TEXT.
                this.columnTEXT.MaxLength = 2147483647;
                // ID is filled locally by auto-increment. Being read-only, the column refuses
                // changes once a row has been added to the table, and it can never be DBNull.
                this.columnID.AutoIncrement = true;
                this.columnID.ReadOnly = true;
                this.columnID.AllowDBNull = false;
            }
            
            /// <summary>
            /// Returns a detached row. Every column holds DBNull except ID, which already has its
            /// auto-increment value. The row joins the table only through AddANLAGERow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ANLAGERow NewANLAGERow() {
                return ((ANLAGERow)(this.NewRow()));
            }
            
            /// <summary>
            /// Called by the base whenever it creates a row, so every row this table holds is an
            /// ANLAGERow and the casts elsewhere succeed.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ANLAGERow(builder);
            }
            
            /// <summary>
            /// Tells the base which row type to expect. It must agree with the type
            /// NewRowFromBuilder creates.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ANLAGERow);
            }
            
            /// <summary>
            /// The base runs first, so untyped RowChanged subscribers see the change before
            /// ANLAGERowChanged. The typed event is raised only when it has subscribers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ANLAGERowChanged != null)) {
                    this.ANLAGERowChanged(this, new ANLAGERowChangeEvent(((ANLAGERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Same ordering for the event raised before a row change takes effect.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ANLAGERowChanging != null)) {
                    this.ANLAGERowChanging(this, new ANLAGERowChangeEvent(((ANLAGERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// After a delete, the base RowDeleted runs first, then the typed ANLAGERowDeleted with
            /// the same row and action.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ANLAGERowDeleted != null)) {
                    this.ANLAGERowDeleted(this, new ANLAGERowChangeEvent(((ANLAGERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Before a delete, the base RowDeleting runs first, then the typed ANLAGERowDeleting.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ANLAGERowDeleting != null)) {
                    this.ANLAGERowDeleting(this, new ANLAGERowChangeEvent(((ANLAGERow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Removes the row from Rows outright instead of marking it Deleted, so no deleted
            /// version is left for change tracking.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveANLAGERow(ANLAGERow row) {
                this.Rows.Remove(row);
            }
            
            /// <summary>
            /// Schema provider for the table alone. Like GetTypedDataSetSchema, it adds a fresh
            /// PVSystemDs schema to xs. It then describes the element as optional inline schema
            /// content followed by a required diffgram element. Two fixed attributes name the
            /// dataset namespace and this table class.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PVSystemDs ds = new PVSystemDs();
                xs.Add(ds.GetSchemaSerializable());
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                // First wildcard: zero to unbounded elements from the XML Schema namespace. The
                // upper bound is expressed with decimal.MaxValue, and validation is lax.
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                // Second wildcard: at least one element in the diffgram namespace, also validated
                // laxly.
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                // Fixed attributes tie the described type to the dataset's namespace and to the
                // name of this table class.
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "ANLAGEDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ANLAGERow : global::System.Data.DataRow {
            
            /// <summary>
            /// The owning typed table, captured once in the constructor. Every property reads
            /// through its cached column fields, so those must be bound before values are read.
            /// </summary>
            private ANLAGEDataTable tableANLAGE;
            
            /// <summary>
            /// Only the table creates rows, through NewRowFromBuilder. The cast of Table succeeds
            /// because that table is an ANLAGEDataTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ANLAGERow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableANLAGE = ((ANLAGEDataTable)(this.Table));
            }
            
            /// <summary>
            /// Primary key value: required and at most 50 characters. There is no DBNull wrapper;
            /// on a fresh row it holds DBNull until assigned, and reading it then throws
            /// InvalidCastException. Changing it is checked against the unique key.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DATALOGGER_ID {
                get {
                    return ((string)(this[this.tableANLAGE.DATALOGGER_IDColumn]));
                }
                set {
                    this[this.tableANLAGE.DATALOGGER_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Required, at most 100 characters. It is read directly, without the
            /// StrongTypingException wrapper that optional columns use.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string NAME {
                get {
                    return ((string)(this[this.tableANLAGE.NAMEColumn]));
                }
                set {
                    this[this.tableANLAGE.NAMEColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional column. Casting DBNull throws InvalidCastException, which the getter turns
            /// into StrongTypingException, so call IsSTRASSENull first. Values over 50 characters
            /// are rejected on set.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STRASSE {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.STRASSEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STRASSE\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.STRASSEColumn] = value;
                }
            }
            
            /// <summary>
            /// Same optional pattern as STRASSE, with a 50-character cap. Setting a field outside
            /// BeginEdit raises ANLAGERowChanging and ANLAGERowChanged with action Change.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ORT {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.ORTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ORT\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.ORTColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal. Because decimal is a value type it cannot carry null, so absence
            /// is expressed only through IsFK_STATE_IDNull and SetFK_STATE_IDNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal FK_STATE_ID {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.FK_STATE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FK_STATE_ID\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.FK_STATE_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Required decimal, read without the wrapper. No lookup in this table checks what the
            /// value refers to.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal FK_COUNTRY_ID {
                get {
                    return ((decimal)(this[this.tableANLAGE.FK_COUNTRY_IDColumn]));
                }
                set {
                    this[this.tableANLAGE.FK_COUNTRY_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional DateTime, wrapped like the other optional columns. Reading it on a row
            /// whose value is DBNull throws StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime INBETRIEBNAHMEDATUM {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableANLAGE.INBETRIEBNAHMEDATUMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'INBETRIEBNAHMEDATUM\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.INBETRIEBNAHMEDATUMColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional DateTime. No code here sets it automatically when a row changes; it holds
            /// whatever a caller assigns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime UPDATE_DATUM {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableANLAGE.UPDATE_DATUMColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UPDATE_DATUM\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.UPDATE_DATUMColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal. Like UPDATE_DATUM, it is only changed by explicit assignment.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal UPDATE_USERID {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.UPDATE_USERIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UPDATE_USERID\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.UPDATE_USERIDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal with no range check. Any decimal value is stored as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal ERTRAG_FAKTOR {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.ERTRAG_FAKTORColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ERTRAG_FAKTOR\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.ERTRAG_FAKTORColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 100 characters, wrapped against DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MODULHERSTELLER {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.MODULHERSTELLERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MODULHERSTELLER\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.MODULHERSTELLERColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 100 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MODULTYP {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.MODULTYPColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MODULTYP\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.MODULTYPColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal, stored without any range or unit check in this table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal MODULNEIGUNG {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.MODULNEIGUNGColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MODULNEIGUNG\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.MODULNEIGUNGColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 30 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AUSRICHTUNG {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.AUSRICHTUNGColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AUSRICHTUNG\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.AUSRICHTUNGColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 20 characters. Its VORWAHL and LAND parts are kept in
            /// separate columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TELEFONNUMMER {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.TELEFONNUMMERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TELEFONNUMMER\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.TELEFONNUMMERColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 100 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BETREIBER {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.BETREIBERColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BETREIBER\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.BETREIBERColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 60 characters. No format check is applied here.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string EMAIL {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.EMAILColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EMAIL\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.EMAILColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal. No relation ties it to another table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal FK_ZEITZONE_ID {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.FK_ZEITZONE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FK_ZEITZONE_ID\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.FK_ZEITZONE_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 500 characters. It is stored as text only; nothing here
            /// touches a file.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BILDPFAD {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.BILDPFADColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BILDPFAD\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.BILDPFADColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal flag-like value. Any decimal is accepted, not just 0 and 1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal STATUS_ERTRAGSVERGLEICH {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.STATUS_ERTRAGSVERGLEICHColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATUS_ERTRAGSVERGLEICH\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.STATUS_ERTRAGSVERGLEICHColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal, accepted without restriction like the other STATUS_ decimals.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal STATUS_SERVICEMAIL {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.STATUS_SERVICEMAILColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATUS_SERVICEMAIL\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.STATUS_SERVICEMAILColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string of up to 30 characters, unlike the other STATUS_ columns, which are
            /// decimals.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string STATUS_ENERGIEREPORT {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.STATUS_ENERGIEREPORTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATUS_ENERGIEREPORT\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.STATUS_ENERGIEREPORTColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 50 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERVICE_SMS {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.SERVICE_SMSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SERVICE_SMS\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SERVICE_SMSColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 50 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERVICE_FAX {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.SERVICE_FAXColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SERVICE_FAX\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SERVICE_FAXColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal, stored as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal ERTRAGSABWEICHUNG {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.ERTRAGSABWEICHUNGColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ERTRAGSABWEICHUNG\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.ERTRAGSABWEICHUNGColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal, stored as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal SCHWELLWERT {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.SCHWELLWERTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SCHWELLWERT\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SCHWELLWERTColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal. This table declares no foreign key for it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal FK_WAEHRUNG_ID {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.FK_WAEHRUNG_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FK_WAEHRUNG_ID\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.FK_WAEHRUNG_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 10 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TELEFONNUMMER_VORWAHL {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.TELEFONNUMMER_VORWAHLColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TELEFONNUMMER_VORWAHL\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.TELEFONNUMMER_VORWAHLColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 10 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERVICE_FAX_VORWAHL {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.SERVICE_FAX_VORWAHLColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SERVICE_FAX_VORWAHL\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SERVICE_FAX_VORWAHLColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 10 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TELEFONNUMMER_LAND {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.TELEFONNUMMER_LANDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TELEFONNUMMER_LAND\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.TELEFONNUMMER_LANDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 10 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERVICE_FAX_LAND {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.SERVICE_FAX_LANDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SERVICE_FAX_LAND\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SERVICE_FAX_LANDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 50 characters. This is wider than the 10-character phone
            /// and fax counterparts.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERVICE_SMS_VORWAHL {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.SERVICE_SMS_VORWAHLColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SERVICE_SMS_VORWAHL\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SERVICE_SMS_VORWAHLColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 50 characters.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SERVICE_SMS_LAND {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.SERVICE_SMS_LANDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SERVICE_SMS_LAND\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SERVICE_SMS_LANDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal. No relation is declared for it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal FK_SERVICE_LANGUAGE_ID {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.FK_SERVICE_LANGUAGE_IDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FK_SERVICE_LANGUAGE_ID\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.FK_SERVICE_LANGUAGE_IDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal. No calculation in this table uses it together with OFFSET.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal MULTIPLIKATOR {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.MULTIPLIKATORColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MULTIPLIKATOR\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.MULTIPLIKATORColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal, stored as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal OFFSET {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.OFFSETColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OFFSET\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.OFFSETColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string of at most 7 characters. For example, 8 characters or more throws on
            /// set.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PLZ {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.PLZColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PLZ\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.PLZColumn] = value;
                }
            }

            /// <summary>
            /// Required decimal, read without the wrapper, so it must be assigned before the row is
            /// added or read.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal IS_DELETED {
                get {
                    return ((decimal)(this[this.tableANLAGE.IS_DELETEDColumn]));
                }
                set {
                    this[this.tableANLAGE.IS_DELETEDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional DateTime. It is not filled automatically when IS_DELETED changes.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime DELETEDATE {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableANLAGE.DELETEDATEColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DELETEDATE\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.DELETEDATEColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 24 characters, stored and returned exactly as assigned.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MASTERPASSWORD {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.MASTERPASSWORDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MASTERPASSWORD\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.MASTERPASSWORDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string, at most 24 characters, handled the same way as MASTERPASSWORD.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SETTINGSPASSWORD {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.SETTINGSPASSWORDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SETTINGSPASSWORD\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.SETTINGSPASSWORDColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal with no value restriction.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal AUTO_DOWNLOAD {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.AUTO_DOWNLOADColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AUTO_DOWNLOAD\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.AUTO_DOWNLOADColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional decimal with no value restriction.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal STATUS_SOLARWEB {
                get {
                    try {
                        return ((decimal)(this[this.tableANLAGE.STATUS_SOLARWEBColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'STATUS_SOLARWEB\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.STATUS_SOLARWEBColumn] = value;
                }
            }
            
            /// <summary>
            /// Required string, at most 50 characters, read without the DBNull wrapper.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SOLARWEB_MAIL {
                get {
                    return ((string)(this[this.tableANLAGE.SOLARWEB_MAILColumn]));
                }
                set {
                    this[this.tableANLAGE.SOLARWEB_MAILColumn] = value;
                }
            }
            
            /// <summary>
            /// Optional string with no practical length cap, wrapped against DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TEXT {
                get {
                    try {
                        return ((string)(this[this.tableANLAGE.TEXTColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TEXT\' in table \'ANLAGE\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableANLAGE.TEXTColumn] = value;
                }
            }

            /// <summary>
            /// Auto-increment key column, read without a wrapper because it is never DBNull. The
            /// setter exists, but the read-only column refuses changes once the row is in the
            /// table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal ID {
                get {
                    return ((decimal)(this[this.tableANLAGE.IDColumn]));
                }
                set {
                    this[this.tableANLAGE.IDColumn] = value;
                }
            }
            
            /// <summary>
            /// The Is...Null and Set...Null pairs exist only for the 40 optional columns. Test
            /// before reading an optional property to avoid StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTRASSENull() {
                return this.IsNull(this.tableANLAGE.STRASSEColumn);
            }
            
            /// <summary>
            /// Stores Convert.DBNull, which is DBNull.Value. This goes through the indexer, so the
            /// usual change events fire.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTRASSENull() {
                this[this.tableANLAGE.STRASSEColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when ORT holds DBNull, including on a fresh row from NewANLAGERow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsORTNull() {
                return this.IsNull(this.tableANLAGE.ORTColumn);
            }
            
            /// <summary>
            /// Clears ORT to DBNull; the ORT getter then throws until a value is set again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetORTNull() {
                this[this.tableANLAGE.ORTColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when FK_STATE_ID holds DBNull. This is the only way to tell an unset value
            /// apart from 0.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFK_STATE_IDNull() {
                return this.IsNull(this.tableANLAGE.FK_STATE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFK_STATE_IDNull() {
                this[this.tableANLAGE.FK_STATE_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when no commissioning date is stored, i.e. the column holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsINBETRIEBNAHMEDATUMNull() {
                return this.IsNull(this.tableANLAGE.INBETRIEBNAHMEDATUMColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetINBETRIEBNAHMEDATUMNull() {
                this[this.tableANLAGE.INBETRIEBNAHMEDATUMColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when UPDATE_DATUM holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUPDATE_DATUMNull() {
                return this.IsNull(this.tableANLAGE.UPDATE_DATUMColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUPDATE_DATUMNull() {
                this[this.tableANLAGE.UPDATE_DATUMColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when UPDATE_USERID holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUPDATE_USERIDNull() {
                return this.IsNull(this.tableANLAGE.UPDATE_USERIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUPDATE_USERIDNull() {
                this[this.tableANLAGE.UPDATE_USERIDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when ERTRAG_FAKTOR holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsERTRAG_FAKTORNull() {
                return this.IsNull(this.tableANLAGE.ERTRAG_FAKTORColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetERTRAG_FAKTORNull() {
                this[this.tableANLAGE.ERTRAG_FAKTORColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when MODULHERSTELLER holds DBNull. An empty string counts as a value, not as
            /// null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMODULHERSTELLERNull() {
                return this.IsNull(this.tableANLAGE.MODULHERSTELLERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMODULHERSTELLERNull() {
                this[this.tableANLAGE.MODULHERSTELLERColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when MODULTYP holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMODULTYPNull() {
                return this.IsNull(this.tableANLAGE.MODULTYPColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMODULTYPNull() {
                this[this.tableANLAGE.MODULTYPColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when MODULNEIGUNG holds DBNull, as distinct from a stored 0.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMODULNEIGUNGNull() {
                return this.IsNull(this.tableANLAGE.MODULNEIGUNGColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMODULNEIGUNGNull() {
                this[this.tableANLAGE.MODULNEIGUNGColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when AUSRICHTUNG holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAUSRICHTUNGNull() {
                return this.IsNull(this.tableANLAGE.AUSRICHTUNGColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAUSRICHTUNGNull() {
                this[this.tableANLAGE.AUSRICHTUNGColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when TELEFONNUMMER holds DBNull. Its VORWAHL and LAND parts have separate
            /// checks.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTELEFONNUMMERNull() {
                return this.IsNull(this.tableANLAGE.TELEFONNUMMERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTELEFONNUMMERNull() {
                this[this.tableANLAGE.TELEFONNUMMERColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when BETREIBER holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBETREIBERNull() {
                return this.IsNull(this.tableANLAGE.BETREIBERColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBETREIBERNull() {
                this[this.tableANLAGE.BETREIBERColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when EMAIL holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEMAILNull() {
                return this.IsNull(this.tableANLAGE.EMAILColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEMAILNull() {
                this[this.tableANLAGE.EMAILColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when FK_ZEITZONE_ID holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFK_ZEITZONE_IDNull() {
                return this.IsNull(this.tableANLAGE.FK_ZEITZONE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFK_ZEITZONE_IDNull() {
                this[this.tableANLAGE.FK_ZEITZONE_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when BILDPFAD holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBILDPFADNull() {
                return this.IsNull(this.tableANLAGE.BILDPFADColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBILDPFADNull() {
                this[this.tableANLAGE.BILDPFADColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when STATUS_ERTRAGSVERGLEICH holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATUS_ERTRAGSVERGLEICHNull() {
                return this.IsNull(this.tableANLAGE.STATUS_ERTRAGSVERGLEICHColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATUS_ERTRAGSVERGLEICHNull() {
                this[this.tableANLAGE.STATUS_ERTRAGSVERGLEICHColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when STATUS_SERVICEMAIL holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATUS_SERVICEMAILNull() {
                return this.IsNull(this.tableANLAGE.STATUS_SERVICEMAILColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATUS_SERVICEMAILNull() {
                this[this.tableANLAGE.STATUS_SERVICEMAILColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when STATUS_ENERGIEREPORT holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATUS_ENERGIEREPORTNull() {
                return this.IsNull(this.tableANLAGE.STATUS_ENERGIEREPORTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATUS_ENERGIEREPORTNull() {
                this[this.tableANLAGE.STATUS_ENERGIEREPORTColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SERVICE_SMS holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSERVICE_SMSNull() {
                return this.IsNull(this.tableANLAGE.SERVICE_SMSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSERVICE_SMSNull() {
                this[this.tableANLAGE.SERVICE_SMSColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SERVICE_FAX holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSERVICE_FAXNull() {
                return this.IsNull(this.tableANLAGE.SERVICE_FAXColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSERVICE_FAXNull() {
                this[this.tableANLAGE.SERVICE_FAXColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when ERTRAGSABWEICHUNG holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsERTRAGSABWEICHUNGNull() {
                return this.IsNull(this.tableANLAGE.ERTRAGSABWEICHUNGColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetERTRAGSABWEICHUNGNull() {
                this[this.tableANLAGE.ERTRAGSABWEICHUNGColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SCHWELLWERT holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSCHWELLWERTNull() {
                return this.IsNull(this.tableANLAGE.SCHWELLWERTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSCHWELLWERTNull() {
                this[this.tableANLAGE.SCHWELLWERTColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when FK_WAEHRUNG_ID holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFK_WAEHRUNG_IDNull() {
                return this.IsNull(this.tableANLAGE.FK_WAEHRUNG_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFK_WAEHRUNG_IDNull() {
                this[this.tableANLAGE.FK_WAEHRUNG_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when TELEFONNUMMER_VORWAHL holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTELEFONNUMMER_VORWAHLNull() {
                return this.IsNull(this.tableANLAGE.TELEFONNUMMER_VORWAHLColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTELEFONNUMMER_VORWAHLNull() {
                this[this.tableANLAGE.TELEFONNUMMER_VORWAHLColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SERVICE_FAX_VORWAHL holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSERVICE_FAX_VORWAHLNull() {
                return this.IsNull(this.tableANLAGE.SERVICE_FAX_VORWAHLColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSERVICE_FAX_VORWAHLNull() {
                this[this.tableANLAGE.SERVICE_FAX_VORWAHLColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when TELEFONNUMMER_LAND holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTELEFONNUMMER_LANDNull() {
                return this.IsNull(this.tableANLAGE.TELEFONNUMMER_LANDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTELEFONNUMMER_LANDNull() {
                this[this.tableANLAGE.TELEFONNUMMER_LANDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SERVICE_FAX_LAND holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSERVICE_FAX_LANDNull() {
                return this.IsNull(this.tableANLAGE.SERVICE_FAX_LANDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSERVICE_FAX_LANDNull() {
                this[this.tableANLAGE.SERVICE_FAX_LANDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SERVICE_SMS_VORWAHL holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSERVICE_SMS_VORWAHLNull() {
                return this.IsNull(this.tableANLAGE.SERVICE_SMS_VORWAHLColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSERVICE_SMS_VORWAHLNull() {
                this[this.tableANLAGE.SERVICE_SMS_VORWAHLColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SERVICE_SMS_LAND holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSERVICE_SMS_LANDNull() {
                return this.IsNull(this.tableANLAGE.SERVICE_SMS_LANDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSERVICE_SMS_LANDNull() {
                this[this.tableANLAGE.SERVICE_SMS_LANDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when FK_SERVICE_LANGUAGE_ID holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFK_SERVICE_LANGUAGE_IDNull() {
                return this.IsNull(this.tableANLAGE.FK_SERVICE_LANGUAGE_IDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFK_SERVICE_LANGUAGE_IDNull() {
                this[this.tableANLAGE.FK_SERVICE_LANGUAGE_IDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when MULTIPLIKATOR holds DBNull, which is distinct from a stored 0 or 1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMULTIPLIKATORNull() {
                return this.IsNull(this.tableANLAGE.MULTIPLIKATORColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMULTIPLIKATORNull() {
                this[this.tableANLAGE.MULTIPLIKATORColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when OFFSET holds DBNull, which is distinct from a stored 0.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOFFSETNull() {
                return this.IsNull(this.tableANLAGE.OFFSETColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOFFSETNull() {
                this[this.tableANLAGE.OFFSETColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when PLZ holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPLZNull() {
                return this.IsNull(this.tableANLAGE.PLZColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPLZNull() {
                this[this.tableANLAGE.PLZColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when DELETEDATE holds DBNull. This is checked independently of IS_DELETED.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDELETEDATENull() {
                return this.IsNull(this.tableANLAGE.DELETEDATEColumn);
            }
            
            /// <summary>
            /// Clears DELETEDATE; IS_DELETED keeps its own value.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDELETEDATENull() {
                this[this.tableANLAGE.DELETEDATEColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when MASTERPASSWORD holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMASTERPASSWORDNull() {
                return this.IsNull(this.tableANLAGE.MASTERPASSWORDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMASTERPASSWORDNull() {
                this[this.tableANLAGE.MASTERPASSWORDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SETTINGSPASSWORD holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSETTINGSPASSWORDNull() {
                return this.IsNull(this.tableANLAGE.SETTINGSPASSWORDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSETTINGSPASSWORDNull() {
                this[this.tableANLAGE.SETTINGSPASSWORDColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when AUTO_DOWNLOAD holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAUTO_DOWNLOADNull() {
                return this.IsNull(this.tableANLAGE.AUTO_DOWNLOADColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAUTO_DOWNLOADNull() {
                this[this.tableANLAGE.AUTO_DOWNLOADColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when STATUS_SOLARWEB holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSTATUS_SOLARWEBNull() {
                return this.IsNull(this.tableANLAGE.STATUS_SOLARWEBColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSTATUS_SOLARWEBNull() {
                this[this.tableANLAGE.STATUS_SOLARWEBColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when TEXT holds DBNull. This is the last of the 40 optional-column checks.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTEXTNull() {
                return this.IsNull(this.tableANLAGE.TEXTColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTEXTNull() {
                this[this.tableANLAGE.TEXTColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ANLAGERowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Row and action are fixed at construction. The table creates one instance each time
            /// it raises a typed event.
            /// </summary>
            private ANLAGERow eventRow;
            
            /// <summary>
            /// The DataRowAction from the base event. For example, Add for a row inserted by
            /// AddANLAGERow, or Change after a field is set outside an edit.
            /// </summary>
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Stores both values as given, without checks. The table's On... overrides pass the
            /// cast row and the base event's action.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ANLAGERowChangeEvent(ANLAGERow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            /// <summary>
            /// The affected row, already typed.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ANLAGERow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// What happened to the row, copied from the base event arguments.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
