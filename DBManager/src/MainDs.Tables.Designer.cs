#pragma warning disable 1591

namespace DBManager {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("MainDs")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class MainDs : global::System.Data.DataSet {
        
        private FoldersDataTable tableFolders;
        
        private HostsDataTable tableHosts;
        
        private BJobsDataTable tableBJobs;
        
        private Soap_credsDataTable tableSoap_creds;
        
        private Ssh_credsDataTable tableSsh_creds;
        
        private Folder_HostDataTable tableFolder_Host;
        
        private BObjectsDataTable tableBObjects;
        
        private ObjectsInJobsDataTable tableObjectsInJobs;
        
        private BackupsDataTable tableBackups;
        
        private ObjectsInBackupsDataTable tableObjectsInBackups;
        
        private BSessionsDataTable tableBSessions;
        
        private BSessionInfoDataTable tableBSessionInfo;
        
        private LicensedHostsDataTable tableLicensedHosts;
        
        private OptionsDataTable tableOptions;
        
        private global::System.Data.DataRelation relationFolders_Folders;
        
        private global::System.Data.DataRelation relationFK_Hosts_Hosts;
        
        private global::System.Data.DataRelation relationHosts_Folder_Host;
        
        private global::System.Data.DataRelation relationFolders_Folder_Host;
        
        private global::System.Data.DataRelation relationFK_BJobs_ObjectsInJobs;
        
        private global::System.Data.DataRelation relationFK_BJobs_BSessions;
        
        private global::System.Data.DataRelation relationFK_BSessions_BSessionInfo;
        
        private global::System.Data.DataRelation relationFK_Hosts_BJobs;
        
        private global::System.Data.DataRelation relationHosts_Ssh_creds;
        
        private global::System.Data.DataRelation relationHosts_Soap_creds;
        
        private global::System.Data.DataRelation relationFK_BObjects_ObjectsInJobs;
        
        private global::System.Data.DataRelation relationFK_Folders_ObjectsInJobs;
        
        private global::System.Data.DataRelation relationFK_Backups_Backups;
        
        private global::System.Data.DataRelation relationBObjects_ObjectsInBackups;
        
        private global::System.Data.DataRelation relationBackups_ObjectsInBackups;
        
        private global::System.Data.DataRelation relationHosts_Backups;
        
        private global::System.Data.DataRelation relationBJobs_Backups;
        
        private global::System.Data.DataRelation relationHosts_BObjects;
        
        private global::System.Data.DataRelation relationBackups_BSessionInfo;
        
        private global::System.Data.DataRelation relationBObjects_BSessionInfo;
        
        private global::System.Data.DataRelation relationNextOIB;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MainDs() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.InitExpressions();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public FoldersDataTable Folders {
            get {
                return this.tableFolders;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public HostsDataTable Hosts {
            get {
                return this.tableHosts;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BJobsDataTable BJobs {
            get {
                return this.tableBJobs;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Soap_credsDataTable Soap_creds {
            get {
                return this.tableSoap_creds;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Ssh_credsDataTable Ssh_creds {
            get {
                return this.tableSsh_creds;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Folder_HostDataTable Folder_Host {
            get {
                return this.tableFolder_Host;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BObjectsDataTable BObjects {
            get {
                return this.tableBObjects;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ObjectsInJobsDataTable ObjectsInJobs {
            get {
                return this.tableObjectsInJobs;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BackupsDataTable Backups {
            get {
                return this.tableBackups;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ObjectsInBackupsDataTable ObjectsInBackups {
            get {
                return this.tableObjectsInBackups;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BSessionsDataTable BSessions {
            get {
                return this.tableBSessions;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BSessionInfoDataTable BSessionInfo {
            get {
                return this.tableBSessionInfo;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public LicensedHostsDataTable LicensedHosts {
            get {
                return this.tableLicensedHosts;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OptionsDataTable Options {
            get {
                return this.tableOptions;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            MainDs cln = ((MainDs)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableFolders = ((FoldersDataTable)(base.Tables["Folders"]));
            if ((initTable == true)) {
                if ((this.tableFolders != null)) {
                    this.tableFolders.InitVars();
                }
            }
            this.tableHosts = ((HostsDataTable)(base.Tables["Hosts"]));
            if ((initTable == true)) {
                if ((this.tableHosts != null)) {
                    this.tableHosts.InitVars();
                }
            }
            this.tableBJobs = ((BJobsDataTable)(base.Tables["BJobs"]));
            if ((initTable == true)) {
                if ((this.tableBJobs != null)) {
                    this.tableBJobs.InitVars();
                }
            }
            this.tableSoap_creds = ((Soap_credsDataTable)(base.Tables["Soap_creds"]));
            if ((initTable == true)) {
                if ((this.tableSoap_creds != null)) {
                    this.tableSoap_creds.InitVars();
                }
            }
            this.tableSsh_creds = ((Ssh_credsDataTable)(base.Tables["Ssh_creds"]));
            if ((initTable == true)) {
                if ((this.tableSsh_creds != null)) {
                    this.tableSsh_creds.InitVars();
                }
            }
            this.tableFolder_Host = ((Folder_HostDataTable)(base.Tables["Folder_Host"]));
            if ((initTable == true)) {
                if ((this.tableFolder_Host != null)) {
                    this.tableFolder_Host.InitVars();
                }
            }
            this.tableBObjects = ((BObjectsDataTable)(base.Tables["BObjects"]));
            if ((initTable == true)) {
                if ((this.tableBObjects != null)) {
                    this.tableBObjects.InitVars();
                }
            }
            this.tableObjectsInJobs = ((ObjectsInJobsDataTable)(base.Tables["ObjectsInJobs"]));
            if ((initTable == true)) {
                if ((this.tableObjectsInJobs != null)) {
                    this.tableObjectsInJobs.InitVars();
                }
            }
            this.tableBackups = ((BackupsDataTable)(base.Tables["Backups"]));
            if ((initTable == true)) {
                if ((this.tableBackups != null)) {
                    this.tableBackups.InitVars();
                }
            }
            this.tableObjectsInBackups = ((ObjectsInBackupsDataTable)(base.Tables["ObjectsInBackups"]));
            if ((initTable == true)) {
                if ((this.tableObjectsInBackups != null)) {
                    this.tableObjectsInBackups.InitVars();
                }
            }
            this.tableBSessions = ((BSessionsDataTable)(base.Tables["BSessions"]));
            if ((initTable == true)) {
                if ((this.tableBSessions != null)) {
                    this.tableBSessions.InitVars();
                }
            }
            this.tableBSessionInfo = ((BSessionInfoDataTable)(base.Tables["BSessionInfo"]));
            if ((initTable == true)) {
                if ((this.tableBSessionInfo != null)) {
                    this.tableBSessionInfo.InitVars();
                }
            }
            this.tableLicensedHosts = ((LicensedHostsDataTable)(base.Tables["LicensedHosts"]));
            if ((initTable == true)) {
                if ((this.tableLicensedHosts != null)) {
                    this.tableLicensedHosts.InitVars();
                }
            }
            this.tableOptions = ((OptionsDataTable)(base.Tables["Options"]));
            if ((initTable == true)) {
                if ((this.tableOptions != null)) {
                    this.tableOptions.InitVars();
                }
            }
            this.relationFolders_Folders = this.Relations["Folders_Folders"];
            this.relationFK_Hosts_Hosts = this.Relations["FK_Hosts_Hosts"];
            this.relationHosts_Folder_Host = this.Relations["Hosts_Folder_Host"];
            this.relationFolders_Folder_Host = this.Relations["Folders_Folder_Host"];
            this.relationFK_BJobs_ObjectsInJobs = this.Relations["FK_BJobs_ObjectsInJobs"];
            this.relationFK_BJobs_BSessions = this.Relations["FK_BJobs_BSessions"];
            this.relationFK_BSessions_BSessionInfo = this.Relations["FK_BSessions_BSessionInfo"];
            this.relationFK_Hosts_BJobs = this.Relations["FK_Hosts_BJobs"];
            this.relationHosts_Ssh_creds = this.Relations["Hosts_Ssh_creds"];
            this.relationHosts_Soap_creds = this.Relations["Hosts_Soap_creds"];
            this.relationFK_BObjects_ObjectsInJobs = this.Relations["FK_BObjects_ObjectsInJobs"];
            this.relationFK_Folders_ObjectsInJobs = this.Relations["FK_Folders_ObjectsInJobs"];
            this.relationFK_Backups_Backups = this.Relations["FK_Backups_Backups"];
            this.relationBObjects_ObjectsInBackups = this.Relations["BObjects_ObjectsInBackups"];
            this.relationBackups_ObjectsInBackups = this.Relations["Backups_ObjectsInBackups"];
            this.relationHosts_Backups = this.Relations["Hosts_Backups"];
            this.relationBJobs_Backups = this.Relations["BJobs_Backups"];
            this.relationHosts_BObjects = this.Relations["Hosts_BObjects"];
            this.relationBackups_BSessionInfo = this.Relations["Backups_BSessionInfo"];
            this.relationBObjects_BSessionInfo = this.Relations["BObjects_BSessionInfo"];
            this.relationNextOIB = this.Relations["NextOIB"];
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class FoldersDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnparent_id;
            
            private global::System.Data.DataColumn columnname;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FoldersDataTable() {
                this.TableName = "Folders";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn parent_idColumn {
                get {
                    return this.columnparent_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn nameColumn {
                get {
                    return this.columnname;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFoldersRow(FoldersRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FoldersRow AddFoldersRow(global::System.Guid id, FoldersRow parentFoldersRowByFolders_Folders, string name) {
                FoldersRow rowFoldersRow = ((FoldersRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        id,
                        null,
                        name};
                if ((parentFoldersRowByFolders_Folders != null)) {
                    columnValuesArray[1] = parentFoldersRowByFolders_Folders[0];
                }
                rowFoldersRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowFoldersRow);
                return rowFoldersRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                FoldersDataTable cln = ((FoldersDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new FoldersDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnparent_id = base.Columns["parent_id"];
                this.columnname = base.Columns["name"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnparent_id = new global::System.Data.DataColumn("parent_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnparent_id);
                this.columnname = new global::System.Data.DataColumn("name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnname);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FoldersRow NewFoldersRow() {
                return ((FoldersRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FoldersRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(FoldersRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class HostsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columntype;
            
            private global::System.Data.DataColumn columnname;
            
            private global::System.Data.DataColumn columnip;
            
            private global::System.Data.DataColumn columnparent_id;
            
            private global::System.Data.DataColumn columndescription;
            
            private global::System.Data.DataColumn columninfo;
            
            private global::System.Data.DataColumn columnprotocol;
            
            private global::System.Data.DataColumn columnreference;
            
            private global::System.Data.DataColumn columnapi_version;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsDataTable() {
                this.TableName = "Hosts";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn typeColumn {
                get {
                    return this.columntype;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn nameColumn {
                get {
                    return this.columnname;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ipColumn {
                get {
                    return this.columnip;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn parent_idColumn {
                get {
                    return this.columnparent_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn descriptionColumn {
                get {
                    return this.columndescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn infoColumn {
                get {
                    return this.columninfo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn protocolColumn {
                get {
                    return this.columnprotocol;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn referenceColumn {
                get {
                    return this.columnreference;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn api_versionColumn {
                get {
                    return this.columnapi_version;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddHostsRow(HostsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow FindByid(global::System.Guid id) {
                return ((HostsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                HostsDataTable cln = ((HostsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new HostsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columntype = base.Columns["type"];
                this.columnname = base.Columns["name"];
                this.columnip = base.Columns["ip"];
                this.columnparent_id = base.Columns["parent_id"];
                this.columndescription = base.Columns["description"];
                this.columninfo = base.Columns["info"];
                this.columnprotocol = base.Columns["protocol"];
                this.columnreference = base.Columns["reference"];
                this.columnapi_version = base.Columns["api_version"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columntype = new global::System.Data.DataColumn("type", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntype);
                this.columnname = new global::System.Data.DataColumn("name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columnip = new global::System.Data.DataColumn("ip", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnip);
                this.columnparent_id = new global::System.Data.DataColumn("parent_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnparent_id);
                this.columndescription = new global::System.Data.DataColumn("description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndescription);
                this.columninfo = new global::System.Data.DataColumn("info", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninfo);
                this.columnprotocol = new global::System.Data.DataColumn("protocol", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprotocol);
                this.columnreference = new global::System.Data.DataColumn("reference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnreference);
                this.columnapi_version = new global::System.Data.DataColumn("api_version", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnapi_version);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columndescription.DefaultValue = ((object)(""));
                this.columninfo.DefaultValue = ((object)(""));
                this.columnprotocol.DefaultValue = ((object)(((int)(0))));
                this.columnreference.DefaultValue = ((object)(""));
                this.columnapi_version.DefaultValue = ((object)(((int)(0))));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow NewHostsRow() {
                return ((HostsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HostsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(HostsRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class BJobsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columntype;
            
            private global::System.Data.DataColumn columnname;
            
            private global::System.Data.DataColumn columntarget_host_id;
            
            private global::System.Data.DataColumn columntarget_dir;
            
            private global::System.Data.DataColumn columntarget_file;
            
            private global::System.Data.DataColumn columnoptions;
            
            private global::System.Data.DataColumn columnschedule;
            
            private global::System.Data.DataColumn columntarget_host_name;
            
            private global::System.Data.DataColumn columnobjects_count;
            
            private global::System.Data.DataColumn columnis_deleted;
            
            private global::System.Data.DataColumn columnprogress;
            
            private global::System.Data.DataColumn columnresult;
            
            private global::System.Data.DataColumn columnlatest_result;
            
            private global::System.Data.DataColumn columnpost_command_run_count;
            
            private global::System.Data.DataColumn columncontrol;
            
            private global::System.Data.DataColumn columnoverall_status;
            
            private global::System.Data.DataColumn columnvss_options;
            
            private global::System.Data.DataColumn columnvcb_host_id;
            
            private global::System.Data.DataColumn columntarget_type;
            
            private global::System.Data.DataColumn columndescription;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BJobsDataTable() : 
                    this(false) {
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BJobsDataTable(bool initExpressions) {
                this.TableName = "BJobs";
                this.BeginInit();
                this.InitClass();
                if ((initExpressions == true)) {
                    this.InitExpressions();
                }
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn typeColumn {
                get {
                    return this.columntype;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn nameColumn {
                get {
                    return this.columnname;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn target_host_idColumn {
                get {
                    return this.columntarget_host_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn target_dirColumn {
                get {
                    return this.columntarget_dir;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn target_fileColumn {
                get {
                    return this.columntarget_file;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn optionsColumn {
                get {
                    return this.columnoptions;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn scheduleColumn {
                get {
                    return this.columnschedule;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn target_host_nameColumn {
                get {
                    return this.columntarget_host_name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn objects_countColumn {
                get {
                    return this.columnobjects_count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn is_deletedColumn {
                get {
                    return this.columnis_deleted;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn progressColumn {
                get {
                    return this.columnprogress;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn resultColumn {
                get {
                    return this.columnresult;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn latest_resultColumn {
                get {
                    return this.columnlatest_result;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn post_command_run_countColumn {
                get {
                    return this.columnpost_command_run_count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn controlColumn {
                get {
                    return this.columncontrol;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn overall_statusColumn {
                get {
                    return this.columnoverall_status;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn vss_optionsColumn {
                get {
                    return this.columnvss_options;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn vcb_host_idColumn {
                get {
                    return this.columnvcb_host_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn target_typeColumn {
                get {
                    return this.columntarget_type;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn descriptionColumn {
                get {
                    return this.columndescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBJobsRow(BJobsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BJobsRow FindByid(global::System.Guid id) {
                return ((BJobsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BJobsDataTable cln = ((BJobsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BJobsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columntype = base.Columns["type"];
                this.columnname = base.Columns["name"];
                this.columntarget_host_id = base.Columns["target_host_id"];
                this.columntarget_dir = base.Columns["target_dir"];
                this.columntarget_file = base.Columns["target_file"];
                this.columnoptions = base.Columns["options"];
                this.columnschedule = base.Columns["schedule"];
                this.columntarget_host_name = base.Columns["target_host_name"];
                this.columnobjects_count = base.Columns["objects_count"];
                this.columnis_deleted = base.Columns["is_deleted"];
                this.columnprogress = base.Columns["progress"];
                this.columnresult = base.Columns["result"];
                this.columnlatest_result = base.Columns["latest_result"];
                this.columnpost_command_run_count = base.Columns["post_command_run_count"];
                this.columncontrol = base.Columns["control"];
                this.columnoverall_status = base.Columns["overall_status"];
                this.columnvss_options = base.Columns["vss_options"];
                this.columnvcb_host_id = base.Columns["vcb_host_id"];
                this.columntarget_type = base.Columns["target_type"];
                this.columndescription = base.Columns["description"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columntype = new global::System.Data.DataColumn("type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntype);
                this.columnname = new global::System.Data.DataColumn("name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columntarget_host_id = new global::System.Data.DataColumn("target_host_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntarget_host_id);
                this.columntarget_dir = new global::System.Data.DataColumn("target_dir", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntarget_dir);
                this.columntarget_file = new global::System.Data.DataColumn("target_file", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntarget_file);
                this.columnoptions = new global::System.Data.DataColumn("options", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoptions);
                this.columnschedule = new global::System.Data.DataColumn("schedule", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnschedule);
                this.columntarget_host_name = new global::System.Data.DataColumn("target_host_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntarget_host_name);
                this.columnobjects_count = new global::System.Data.DataColumn("objects_count", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnobjects_count);
                this.columnis_deleted = new global::System.Data.DataColumn("is_deleted", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnis_deleted);
                this.columnprogress = new global::System.Data.DataColumn("progress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprogress);
                this.columnresult = new global::System.Data.DataColumn("result", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnresult);
                this.columnlatest_result = new global::System.Data.DataColumn("latest_result", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlatest_result);
                this.columnpost_command_run_count = new global::System.Data.DataColumn("post_command_run_count", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnpost_command_run_count);
                this.columncontrol = new global::System.Data.DataColumn("control", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncontrol);
                this.columnoverall_status = new global::System.Data.DataColumn("overall_status", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoverall_status);
                this.columnvss_options = new global::System.Data.DataColumn("vss_options", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnvss_options);
                this.columnvcb_host_id = new global::System.Data.DataColumn("vcb_host_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnvcb_host_id);
                this.columntarget_type = new global::System.Data.DataColumn("target_type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntarget_type);
                this.columndescription = new global::System.Data.DataColumn("description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndescription);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnname.DefaultValue = ((object)(""));
                this.columntarget_dir.DefaultValue = ((object)(""));
                this.columntarget_host_name.ReadOnly = true;
                this.columnobjects_count.ReadOnly = true;
                this.columnis_deleted.DefaultValue = ((object)(false));
                this.columnprogress.ReadOnly = true;
                this.columnresult.ReadOnly = true;
                this.columnpost_command_run_count.DefaultValue = ((object)(((int)(0))));
                this.columncontrol.DefaultValue = ((object)(((int)(0))));
                this.columnoverall_status.ReadOnly = true;
                this.columnvss_options.DefaultValue = ((object)(""));
                this.columntarget_type.DefaultValue = ((object)(((int)(0))));
                this.columndescription.DefaultValue = ((object)(""));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BJobsRow NewBJobsRow() {
                return ((BJobsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BJobsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BJobsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitExpressions() {
                this.target_host_nameColumn.Expression = "Parent(FK_Hosts_BJobs).name";
                this.objects_countColumn.Expression = "Count(Child(FK_BJobs_ObjectsInJobs).str_id) ";
                this.progressColumn.Expression = "IIF(overall_status=5,\'Running\',IIF(overall_status=4 OR control=2,\'Stopping\',IIF(" +
                    "overall_status=3 OR control=1, \'Started\',\'Stopped\')))";
                this.resultColumn.Expression = "IIF(overall_status=5, Convert(Max(Child(FK_BJobs_BSessions).progress),\'System.Stri" +
                    "ng\')+\'% complete\', IIF(latest_result=1, \'Warning\', IIF(latest_result=0, \'Success\'" +
                    ", IIF(latest_result=2, \'Error\', \'\'))))";
                this.overall_statusColumn.Expression = "Max(Child(FK_BJobs_BSessions).overall_status)";
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class Soap_credsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnhost_id;
            
            private global::System.Data.DataColumn columnpassword;
            
            private global::System.Data.DataColumn columnport;
            
            private global::System.Data.DataColumn columnproxyip;
            
            private global::System.Data.DataColumn columnproxyport;
            
            private global::System.Data.DataColumn columnuser;
            
            private global::System.Data.DataColumn columnsavepassword;
            
            private global::System.Data.DataColumn columnuseproxy;
            
            private global::System.Data.DataColumn columnenabled;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Soap_credsDataTable() {
                this.TableName = "Soap_creds";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn host_idColumn {
                get {
                    return this.columnhost_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn passwordColumn {
                get {
                    return this.columnpassword;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn portColumn {
                get {
                    return this.columnport;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn proxyipColumn {
                get {
                    return this.columnproxyip;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn proxyportColumn {
                get {
                    return this.columnproxyport;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn userColumn {
                get {
                    return this.columnuser;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn savepasswordColumn {
                get {
                    return this.columnsavepassword;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn useproxyColumn {
                get {
                    return this.columnuseproxy;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn enabledColumn {
                get {
                    return this.columnenabled;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSoap_credsRow(Soap_credsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Soap_credsRow FindByid(global::System.Guid id) {
                return ((Soap_credsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                Soap_credsDataTable cln = ((Soap_credsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Soap_credsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnhost_id = base.Columns["host_id"];
                this.columnpassword = base.Columns["password"];
                this.columnport = base.Columns["port"];
                this.columnproxyip = base.Columns["proxyip"];
                this.columnproxyport = base.Columns["proxyport"];
                this.columnuser = base.Columns["user"];
                this.columnsavepassword = base.Columns["savepassword"];
                this.columnuseproxy = base.Columns["useproxy"];
                this.columnenabled = base.Columns["enabled"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnhost_id = new global::System.Data.DataColumn("host_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhost_id);
                this.columnpassword = new global::System.Data.DataColumn("password", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnpassword);
                this.columnport = new global::System.Data.DataColumn("port", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnport);
                this.columnproxyip = new global::System.Data.DataColumn("proxyip", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproxyip);
                this.columnproxyport = new global::System.Data.DataColumn("proxyport", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproxyport);
                this.columnuser = new global::System.Data.DataColumn("user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuser);
                this.columnsavepassword = new global::System.Data.DataColumn("savepassword", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsavepassword);
                this.columnuseproxy = new global::System.Data.DataColumn("useproxy", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuseproxy);
                this.columnenabled = new global::System.Data.DataColumn("enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnenabled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnsavepassword.DefaultValue = ((object)(false));
                this.columnuseproxy.DefaultValue = ((object)(false));
                this.columnenabled.DefaultValue = ((object)(false));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Soap_credsRow NewSoap_credsRow() {
                return ((Soap_credsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Soap_credsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Soap_credsRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class Ssh_credsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnhost_id;
            
            private global::System.Data.DataColumn columnuser;
            
            private global::System.Data.DataColumn columnpassword;
            
            private global::System.Data.DataColumn columnrootpassword;
            
            private global::System.Data.DataColumn columnelevatetoroot;
            
            private global::System.Data.DataColumn columnsavepassword;
            
            private global::System.Data.DataColumn columnport;
            
            private global::System.Data.DataColumn columnstartftport;
            
            private global::System.Data.DataColumn columnendftport;
            
            private global::System.Data.DataColumn columntimeout;
            
            private global::System.Data.DataColumn columnbuffersize;
            
            private global::System.Data.DataColumn columnisftserver;
            
            private global::System.Data.DataColumn columnadjust_firewall;
            
            private global::System.Data.DataColumn columnauto_sudo;
            
            private global::System.Data.DataColumn columnenabled;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Ssh_credsDataTable() {
                this.TableName = "Ssh_creds";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn host_idColumn {
                get {
                    return this.columnhost_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn userColumn {
                get {
                    return this.columnuser;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn passwordColumn {
                get {
                    return this.columnpassword;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn rootpasswordColumn {
                get {
                    return this.columnrootpassword;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn elevatetorootColumn {
                get {
                    return this.columnelevatetoroot;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn savepasswordColumn {
                get {
                    return this.columnsavepassword;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn portColumn {
                get {
                    return this.columnport;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn startftportColumn {
                get {
                    return this.columnstartftport;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn endftportColumn {
                get {
                    return this.columnendftport;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn timeoutColumn {
                get {
                    return this.columntimeout;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn buffersizeColumn {
                get {
                    return this.columnbuffersize;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn isftserverColumn {
                get {
                    return this.columnisftserver;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn adjust_firewallColumn {
                get {
                    return this.columnadjust_firewall;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn auto_sudoColumn {
                get {
                    return this.columnauto_sudo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn enabledColumn {
                get {
                    return this.columnenabled;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSsh_credsRow(Ssh_credsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Ssh_credsRow FindByid(global::System.Guid id) {
                return ((Ssh_credsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                Ssh_credsDataTable cln = ((Ssh_credsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Ssh_credsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnhost_id = base.Columns["host_id"];
                this.columnuser = base.Columns["user"];
                this.columnpassword = base.Columns["password"];
                this.columnrootpassword = base.Columns["rootpassword"];
                this.columnelevatetoroot = base.Columns["elevatetoroot"];
                this.columnsavepassword = base.Columns["savepassword"];
                this.columnport = base.Columns["port"];
                this.columnstartftport = base.Columns["startftport"];
                this.columnendftport = base.Columns["endftport"];
                this.columntimeout = base.Columns["timeout"];
                this.columnbuffersize = base.Columns["buffersize"];
                this.columnisftserver = base.Columns["isftserver"];
                this.columnadjust_firewall = base.Columns["adjust_firewall"];
                this.columnauto_sudo = base.Columns["auto_sudo"];
                this.columnenabled = base.Columns["enabled"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnhost_id = new global::System.Data.DataColumn("host_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhost_id);
                this.columnuser = new global::System.Data.DataColumn("user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuser);
                this.columnpassword = new global::System.Data.DataColumn("password", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnpassword);
                this.columnrootpassword = new global::System.Data.DataColumn("rootpassword", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrootpassword);
                this.columnelevatetoroot = new global::System.Data.DataColumn("elevatetoroot", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnelevatetoroot);
                this.columnsavepassword = new global::System.Data.DataColumn("savepassword", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsavepassword);
                this.columnport = new global::System.Data.DataColumn("port", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnport);
                this.columnstartftport = new global::System.Data.DataColumn("startftport", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstartftport);
                this.columnendftport = new global::System.Data.DataColumn("endftport", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnendftport);
                this.columntimeout = new global::System.Data.DataColumn("timeout", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntimeout);
                this.columnbuffersize = new global::System.Data.DataColumn("buffersize", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnbuffersize);
                this.columnisftserver = new global::System.Data.DataColumn("isftserver", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnisftserver);
                this.columnadjust_firewall = new global::System.Data.DataColumn("adjust_firewall", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnadjust_firewall);
                this.columnauto_sudo = new global::System.Data.DataColumn("auto_sudo", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnauto_sudo);
                this.columnenabled = new global::System.Data.DataColumn("enabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnenabled);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnuser.DefaultValue = ((object)(""));
                this.columnelevatetoroot.DefaultValue = ((object)(false));
                this.columnsavepassword.DefaultValue = ((object)(false));
                this.columnisftserver.DefaultValue = ((object)(false));
                this.columnadjust_firewall.DefaultValue = ((object)(false));
                this.columnauto_sudo.DefaultValue = ((object)(false));
                this.columnenabled.DefaultValue = ((object)(false));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Ssh_credsRow NewSsh_credsRow() {
                return ((Ssh_credsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Ssh_credsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Ssh_credsRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class Folder_HostDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnfolder_id;
            
            private global::System.Data.DataColumn columnhost_id;
            
            private global::System.Data.DataColumn columnstr_id;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Folder_HostDataTable() : 
                    this(false) {
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Folder_HostDataTable(bool initExpressions) {
                this.TableName = "Folder_Host";
                this.BeginInit();
                this.InitClass();
                if ((initExpressions == true)) {
                    this.InitExpressions();
                }
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn folder_idColumn {
                get {
                    return this.columnfolder_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn host_idColumn {
                get {
                    return this.columnhost_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn str_idColumn {
                get {
                    return this.columnstr_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddFolder_HostRow(Folder_HostRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Folder_HostRow FindByid(global::System.Guid id) {
                return ((Folder_HostRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                Folder_HostDataTable cln = ((Folder_HostDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new Folder_HostDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnfolder_id = base.Columns["folder_id"];
                this.columnhost_id = base.Columns["host_id"];
                this.columnstr_id = base.Columns["str_id"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnfolder_id = new global::System.Data.DataColumn("folder_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfolder_id);
                this.columnhost_id = new global::System.Data.DataColumn("host_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhost_id);
                this.columnstr_id = new global::System.Data.DataColumn("str_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstr_id);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnstr_id.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Folder_HostRow NewFolder_HostRow() {
                return ((Folder_HostRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new Folder_HostRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(Folder_HostRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitExpressions() {
                this.str_idColumn.Expression = "Convert(id,\'System.String\')";
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class BObjectsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columntype;
            
            private global::System.Data.DataColumn columnhost_id;
            
            private global::System.Data.DataColumn columnobject_name;
            
            private global::System.Data.DataColumn columnobject_id;
            
            private global::System.Data.DataColumn columnviobject_type;
            
            private global::System.Data.DataColumn columnguest_os;
            
            private global::System.Data.DataColumn columndescription;
            
            private global::System.Data.DataColumn columninfo;
            
            private global::System.Data.DataColumn columnstr_id;
            
            private global::System.Data.DataColumn columnstr_host_id;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BObjectsDataTable() : 
                    this(false) {
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BObjectsDataTable(bool initExpressions) {
                this.TableName = "BObjects";
                this.BeginInit();
                this.InitClass();
                if ((initExpressions == true)) {
                    this.InitExpressions();
                }
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn typeColumn {
                get {
                    return this.columntype;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn host_idColumn {
                get {
                    return this.columnhost_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn object_nameColumn {
                get {
                    return this.columnobject_name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn object_idColumn {
                get {
                    return this.columnobject_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn viobject_typeColumn {
                get {
                    return this.columnviobject_type;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn guest_osColumn {
                get {
                    return this.columnguest_os;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn descriptionColumn {
                get {
                    return this.columndescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn infoColumn {
                get {
                    return this.columninfo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn str_idColumn {
                get {
                    return this.columnstr_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn str_host_idColumn {
                get {
                    return this.columnstr_host_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBObjectsRow(BObjectsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BObjectsRow AddBObjectsRow(global::System.Guid id, int type, HostsRow parentHostsRowByHosts_BObjects, string object_name, string object_id, string viobject_type, string guest_os, string description, string info) {
                BObjectsRow rowBObjectsRow = ((BObjectsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        id,
                        type,
                        null,
                        object_name,
                        object_id,
                        viobject_type,
                        guest_os,
                        description,
                        info,
                        null,
                        null};
                if ((parentHostsRowByHosts_BObjects != null)) {
                    columnValuesArray[2] = parentHostsRowByHosts_BObjects[0];
                }
                rowBObjectsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowBObjectsRow);
                return rowBObjectsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BObjectsRow FindByid(global::System.Guid id) {
                return ((BObjectsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BObjectsDataTable cln = ((BObjectsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BObjectsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columntype = base.Columns["type"];
                this.columnhost_id = base.Columns["host_id"];
                this.columnobject_name = base.Columns["object_name"];
                this.columnobject_id = base.Columns["object_id"];
                this.columnviobject_type = base.Columns["viobject_type"];
                this.columnguest_os = base.Columns["guest_os"];
                this.columndescription = base.Columns["description"];
                this.columninfo = base.Columns["info"];
                this.columnstr_id = base.Columns["str_id"];
                this.columnstr_host_id = base.Columns["str_host_id"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columntype = new global::System.Data.DataColumn("type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntype);
                this.columnhost_id = new global::System.Data.DataColumn("host_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhost_id);
                this.columnobject_name = new global::System.Data.DataColumn("object_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnobject_name);
                this.columnobject_id = new global::System.Data.DataColumn("object_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnobject_id);
                this.columnviobject_type = new global::System.Data.DataColumn("viobject_type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnviobject_type);
                this.columnguest_os = new global::System.Data.DataColumn("guest_os", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnguest_os);
                this.columndescription = new global::System.Data.DataColumn("description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndescription);
                this.columninfo = new global::System.Data.DataColumn("info", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninfo);
                this.columnstr_id = new global::System.Data.DataColumn("str_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstr_id);
                this.columnstr_host_id = new global::System.Data.DataColumn("str_host_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstr_host_id);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columntype.DefaultValue = ((object)(((int)(0))));
                this.columnobject_name.DefaultValue = ((object)(""));
                this.columnobject_id.DefaultValue = ((object)(""));
                this.columnviobject_type.DefaultValue = ((object)(""));
                this.columnguest_os.DefaultValue = ((object)(""));
                this.columndescription.DefaultValue = ((object)(""));
                this.columninfo.DefaultValue = ((object)(""));
                this.columnstr_id.ReadOnly = true;
                this.columnstr_host_id.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BObjectsRow NewBObjectsRow() {
                return ((BObjectsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BObjectsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BObjectsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitExpressions() {
                this.str_idColumn.Expression = "Convert(id,\'System.String\')";
                this.str_host_idColumn.Expression = "Convert(host_id,\'System.String\')";
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class ObjectsInJobsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnjob_id;
            
            private global::System.Data.DataColumn columnobject_id;
            
            private global::System.Data.DataColumn columnfolder_id;
            
            private global::System.Data.DataColumn columnlocation;
            
            private global::System.Data.DataColumn columnapprox_size;
            
            private global::System.Data.DataColumn columnvss_options;
            
            private global::System.Data.DataColumn columnstr_id;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInJobsDataTable() : 
                    this(false) {
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInJobsDataTable(bool initExpressions) {
                this.TableName = "ObjectsInJobs";
                this.BeginInit();
                this.InitClass();
                if ((initExpressions == true)) {
                    this.InitExpressions();
                }
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn job_idColumn {
                get {
                    return this.columnjob_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn object_idColumn {
                get {
                    return this.columnobject_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn folder_idColumn {
                get {
                    return this.columnfolder_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn locationColumn {
                get {
                    return this.columnlocation;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn approx_sizeColumn {
                get {
                    return this.columnapprox_size;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn vss_optionsColumn {
                get {
                    return this.columnvss_options;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn str_idColumn {
                get {
                    return this.columnstr_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddObjectsInJobsRow(ObjectsInJobsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInJobsRow FindByid(global::System.Guid id) {
                return ((ObjectsInJobsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ObjectsInJobsDataTable cln = ((ObjectsInJobsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ObjectsInJobsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnjob_id = base.Columns["job_id"];
                this.columnobject_id = base.Columns["object_id"];
                this.columnfolder_id = base.Columns["folder_id"];
                this.columnlocation = base.Columns["location"];
                this.columnapprox_size = base.Columns["approx_size"];
                this.columnvss_options = base.Columns["vss_options"];
                this.columnstr_id = base.Columns["str_id"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnjob_id = new global::System.Data.DataColumn("job_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnjob_id);
                this.columnobject_id = new global::System.Data.DataColumn("object_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnobject_id);
                this.columnfolder_id = new global::System.Data.DataColumn("folder_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfolder_id);
                this.columnlocation = new global::System.Data.DataColumn("location", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlocation);
                this.columnapprox_size = new global::System.Data.DataColumn("approx_size", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnapprox_size);
                this.columnvss_options = new global::System.Data.DataColumn("vss_options", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnvss_options);
                this.columnstr_id = new global::System.Data.DataColumn("str_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstr_id);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnlocation.DefaultValue = ((object)(""));
                this.columnapprox_size.DefaultValue = ((object)(((long)(0))));
                this.columnvss_options.DefaultValue = ((object)(""));
                this.columnstr_id.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInJobsRow NewObjectsInJobsRow() {
                return ((ObjectsInJobsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ObjectsInJobsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ObjectsInJobsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitExpressions() {
                this.str_idColumn.Expression = "Convert(id,\'System.String\')";
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class BackupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnlinked_rollback;
            
            private global::System.Data.DataColumn columncreation_time;
            
            private global::System.Data.DataColumn columnis_rollback;
            
            private global::System.Data.DataColumn columnjob_id;
            
            private global::System.Data.DataColumn columnjob_name;
            
            private global::System.Data.DataColumn columnjob_type;
            
            private global::System.Data.DataColumn columnhost_id;
            
            private global::System.Data.DataColumn columnhost_name;
            
            private global::System.Data.DataColumn columnfile_name;
            
            private global::System.Data.DataColumn columnversion;
            
            private global::System.Data.DataColumn columnis_retry;
            
            private global::System.Data.DataColumn columnstats;
            
            private global::System.Data.DataColumn columnstr_id;
            
            private global::System.Data.DataColumn columnstr_linked_rollback;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BackupsDataTable() : 
                    this(false) {
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BackupsDataTable(bool initExpressions) {
                this.TableName = "Backups";
                this.BeginInit();
                this.InitClass();
                if ((initExpressions == true)) {
                    this.InitExpressions();
                }
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn linked_rollbackColumn {
                get {
                    return this.columnlinked_rollback;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn creation_timeColumn {
                get {
                    return this.columncreation_time;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn is_rollbackColumn {
                get {
                    return this.columnis_rollback;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn job_idColumn {
                get {
                    return this.columnjob_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn job_nameColumn {
                get {
                    return this.columnjob_name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn job_typeColumn {
                get {
                    return this.columnjob_type;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn host_idColumn {
                get {
                    return this.columnhost_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn host_nameColumn {
                get {
                    return this.columnhost_name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn file_nameColumn {
                get {
                    return this.columnfile_name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn versionColumn {
                get {
                    return this.columnversion;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn is_retryColumn {
                get {
                    return this.columnis_retry;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn statsColumn {
                get {
                    return this.columnstats;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn str_idColumn {
                get {
                    return this.columnstr_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn str_linked_rollbackColumn {
                get {
                    return this.columnstr_linked_rollback;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBackupsRow(BackupsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BackupsRow FindByid(global::System.Guid id) {
                return ((BackupsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BackupsDataTable cln = ((BackupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BackupsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnlinked_rollback = base.Columns["linked_rollback"];
                this.columncreation_time = base.Columns["creation_time"];
                this.columnis_rollback = base.Columns["is_rollback"];
                this.columnjob_id = base.Columns["job_id"];
                this.columnjob_name = base.Columns["job_name"];
                this.columnjob_type = base.Columns["job_type"];
                this.columnhost_id = base.Columns["host_id"];
                this.columnhost_name = base.Columns["host_name"];
                this.columnfile_name = base.Columns["file_name"];
                this.columnversion = base.Columns["version"];
                this.columnis_retry = base.Columns["is_retry"];
                this.columnstats = base.Columns["stats"];
                this.columnstr_id = base.Columns["str_id"];
                this.columnstr_linked_rollback = base.Columns["str_linked_rollback"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnlinked_rollback = new global::System.Data.DataColumn("linked_rollback", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlinked_rollback);
                this.columncreation_time = new global::System.Data.DataColumn("creation_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncreation_time);
                this.columnis_rollback = new global::System.Data.DataColumn("is_rollback", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnis_rollback);
                this.columnjob_id = new global::System.Data.DataColumn("job_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnjob_id);
                this.columnjob_name = new global::System.Data.DataColumn("job_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnjob_name);
                this.columnjob_type = new global::System.Data.DataColumn("job_type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnjob_type);
                this.columnhost_id = new global::System.Data.DataColumn("host_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhost_id);
                this.columnhost_name = new global::System.Data.DataColumn("host_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhost_name);
                this.columnfile_name = new global::System.Data.DataColumn("file_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfile_name);
                this.columnversion = new global::System.Data.DataColumn("version", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnversion);
                this.columnis_retry = new global::System.Data.DataColumn("is_retry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnis_retry);
                this.columnstats = new global::System.Data.DataColumn("stats", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstats);
                this.columnstr_id = new global::System.Data.DataColumn("str_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstr_id);
                this.columnstr_linked_rollback = new global::System.Data.DataColumn("str_linked_rollback", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstr_linked_rollback);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnis_rollback.DefaultValue = ((object)(false));
                this.columnjob_name.DefaultValue = ((object)(""));
                this.columnhost_name.ReadOnly = true;
                this.columnversion.DefaultValue = ((object)(((int)(0))));
                this.columnis_retry.DefaultValue = ((object)(false));
                this.columnstr_id.ReadOnly = true;
                this.columnstr_linked_rollback.ReadOnly = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BackupsRow NewBackupsRow() {
                return ((BackupsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BackupsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BackupsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitExpressions() {
                this.host_nameColumn.Expression = "Parent(Hosts_Backups).name";
                this.str_idColumn.Expression = "Convert(id,\'System.String\')";
                this.str_linked_rollbackColumn.Expression = "Convert(linked_rollback,\'System.String\')";
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class ObjectsInBackupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnobject_id;
            
            private global::System.Data.DataColumn columnbackup_id;
            
            private global::System.Data.DataColumn columnstr_backup_id;
            
            private global::System.Data.DataColumn columnfilename;
            
            private global::System.Data.DataColumn columnis_corrupted;
            
            private global::System.Data.DataColumn columnnext_id;
            
            private global::System.Data.DataColumn columninside_dir;
            
            private global::System.Data.DataColumn columnstate;
            
            private global::System.Data.DataColumn columnis_full;
            
            private global::System.Data.DataColumn columncreation_time;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInBackupsDataTable() : 
                    this(false) {
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInBackupsDataTable(bool initExpressions) {
                this.TableName = "ObjectsInBackups";
                this.BeginInit();
                this.InitClass();
                if ((initExpressions == true)) {
                    this.InitExpressions();
                }
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn object_idColumn {
                get {
                    return this.columnobject_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn backup_idColumn {
                get {
                    return this.columnbackup_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn str_backup_idColumn {
                get {
                    return this.columnstr_backup_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn filenameColumn {
                get {
                    return this.columnfilename;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn is_corruptedColumn {
                get {
                    return this.columnis_corrupted;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn next_idColumn {
                get {
                    return this.columnnext_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn inside_dirColumn {
                get {
                    return this.columninside_dir;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn stateColumn {
                get {
                    return this.columnstate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn is_fullColumn {
                get {
                    return this.columnis_full;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn creation_timeColumn {
                get {
                    return this.columncreation_time;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddObjectsInBackupsRow(ObjectsInBackupsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInBackupsRow FindByid(global::System.Guid id) {
                return ((ObjectsInBackupsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ObjectsInBackupsDataTable cln = ((ObjectsInBackupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ObjectsInBackupsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnobject_id = base.Columns["object_id"];
                this.columnbackup_id = base.Columns["backup_id"];
                this.columnstr_backup_id = base.Columns["str_backup_id"];
                this.columnfilename = base.Columns["filename"];
                this.columnis_corrupted = base.Columns["is_corrupted"];
                this.columnnext_id = base.Columns["next_id"];
                this.columninside_dir = base.Columns["inside_dir"];
                this.columnstate = base.Columns["state"];
                this.columnis_full = base.Columns["is_full"];
                this.columncreation_time = base.Columns["creation_time"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnobject_id = new global::System.Data.DataColumn("object_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnobject_id);
                this.columnbackup_id = new global::System.Data.DataColumn("backup_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnbackup_id);
                this.columnstr_backup_id = new global::System.Data.DataColumn("str_backup_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstr_backup_id);
                this.columnfilename = new global::System.Data.DataColumn("filename", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfilename);
                this.columnis_corrupted = new global::System.Data.DataColumn("is_corrupted", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnis_corrupted);
                this.columnnext_id = new global::System.Data.DataColumn("next_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnnext_id);
                this.columninside_dir = new global::System.Data.DataColumn("inside_dir", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninside_dir);
                this.columnstate = new global::System.Data.DataColumn("state", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstate);
                this.columnis_full = new global::System.Data.DataColumn("is_full", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnis_full);
                this.columncreation_time = new global::System.Data.DataColumn("creation_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncreation_time);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnstr_backup_id.ReadOnly = true;
                this.columnis_corrupted.DefaultValue = ((object)(false));
                this.columnstate.DefaultValue = ((object)(((int)(0))));
                this.columnis_full.DefaultValue = ((object)(false));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInBackupsRow NewObjectsInBackupsRow() {
                return ((ObjectsInBackupsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ObjectsInBackupsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ObjectsInBackupsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitExpressions() {
                this.str_backup_idColumn.Expression = "Convert(backup_id,\'System.String\')";;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class BSessionsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columncreation_time;
            
            private global::System.Data.DataColumn columnjob_id;
            
            private global::System.Data.DataColumn columnjob_name;
            
            private global::System.Data.DataColumn columnoverall_status;
            
            private global::System.Data.DataColumn columnprogress;
            
            private global::System.Data.DataColumn columnjob_type;
            
            private global::System.Data.DataColumn columndescription;
            
            private global::System.Data.DataColumn columnend_time;
            
            private global::System.Data.DataColumn columnoperation;
            
            private global::System.Data.DataColumn columntotal_objects;
            
            private global::System.Data.DataColumn columnprocessed_objects;
            
            private global::System.Data.DataColumn columntotal_size;
            
            private global::System.Data.DataColumn columnprocessed_size;
            
            private global::System.Data.DataColumn columnis_retry;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionsDataTable() {
                this.TableName = "BSessions";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn creation_timeColumn {
                get {
                    return this.columncreation_time;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn job_idColumn {
                get {
                    return this.columnjob_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn job_nameColumn {
                get {
                    return this.columnjob_name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn overall_statusColumn {
                get {
                    return this.columnoverall_status;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn progressColumn {
                get {
                    return this.columnprogress;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn job_typeColumn {
                get {
                    return this.columnjob_type;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn descriptionColumn {
                get {
                    return this.columndescription;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn end_timeColumn {
                get {
                    return this.columnend_time;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn operationColumn {
                get {
                    return this.columnoperation;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn total_objectsColumn {
                get {
                    return this.columntotal_objects;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn processed_objectsColumn {
                get {
                    return this.columnprocessed_objects;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn total_sizeColumn {
                get {
                    return this.columntotal_size;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn processed_sizeColumn {
                get {
                    return this.columnprocessed_size;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn is_retryColumn {
                get {
                    return this.columnis_retry;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBSessionsRow(BSessionsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionsRow FindByid(global::System.Guid id) {
                return ((BSessionsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BSessionsDataTable cln = ((BSessionsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BSessionsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columncreation_time = base.Columns["creation_time"];
                this.columnjob_id = base.Columns["job_id"];
                this.columnjob_name = base.Columns["job_name"];
                this.columnoverall_status = base.Columns["overall_status"];
                this.columnprogress = base.Columns["progress"];
                this.columnjob_type = base.Columns["job_type"];
                this.columndescription = base.Columns["description"];
                this.columnend_time = base.Columns["end_time"];
                this.columnoperation = base.Columns["operation"];
                this.columntotal_objects = base.Columns["total_objects"];
                this.columnprocessed_objects = base.Columns["processed_objects"];
                this.columntotal_size = base.Columns["total_size"];
                this.columnprocessed_size = base.Columns["processed_size"];
                this.columnis_retry = base.Columns["is_retry"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columncreation_time = new global::System.Data.DataColumn("creation_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncreation_time);
                this.columnjob_id = new global::System.Data.DataColumn("job_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnjob_id);
                this.columnjob_name = new global::System.Data.DataColumn("job_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnjob_name);
                this.columnoverall_status = new global::System.Data.DataColumn("overall_status", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoverall_status);
                this.columnprogress = new global::System.Data.DataColumn("progress", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprogress);
                this.columnjob_type = new global::System.Data.DataColumn("job_type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnjob_type);
                this.columndescription = new global::System.Data.DataColumn("description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndescription);
                this.columnend_time = new global::System.Data.DataColumn("end_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnend_time);
                this.columnoperation = new global::System.Data.DataColumn("operation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoperation);
                this.columntotal_objects = new global::System.Data.DataColumn("total_objects", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntotal_objects);
                this.columnprocessed_objects = new global::System.Data.DataColumn("processed_objects", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprocessed_objects);
                this.columntotal_size = new global::System.Data.DataColumn("total_size", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntotal_size);
                this.columnprocessed_size = new global::System.Data.DataColumn("processed_size", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprocessed_size);
                this.columnis_retry = new global::System.Data.DataColumn("is_retry", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnis_retry);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnjob_name.DefaultValue = ((object)(""));
                this.columnoverall_status.DefaultValue = ((object)(((int)(0))));
                this.columnprogress.DefaultValue = ((object)(((int)(0))));
                this.columnjob_type.DefaultValue = ((object)(((int)(0))));
                this.columnend_time.DefaultValue = ((object)(new global::System.DateTime(1900, 1, 1, 0, 0, 0, 0)));
                this.columnoperation.DefaultValue = ((object)(""));
                this.columntotal_objects.DefaultValue = ((object)(((int)(0))));
                this.columnprocessed_objects.DefaultValue = ((object)(((int)(0))));
                this.columntotal_size.DefaultValue = ((object)(((long)(0))));
                this.columnprocessed_size.DefaultValue = ((object)(((long)(0))));
                this.columnis_retry.DefaultValue = ((object)(false));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionsRow NewBSessionsRow() {
                return ((BSessionsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BSessionsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BSessionsRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class BSessionInfoDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnsession_id;
            
            private global::System.Data.DataColumn columncreation_time;
            
            private global::System.Data.DataColumn columnobject_name;
            
            private global::System.Data.DataColumn columnstatus;
            
            private global::System.Data.DataColumn columnreason;
            
            private global::System.Data.DataColumn columnbackup_id;
            
            private global::System.Data.DataColumn columnobject_id;
            
            private global::System.Data.DataColumn columnend_time;
            
            private global::System.Data.DataColumn columnoperation;
            
            private global::System.Data.DataColumn columntotal_objects;
            
            private global::System.Data.DataColumn columnprocessed_objects;
            
            private global::System.Data.DataColumn columntotal_size;
            
            private global::System.Data.DataColumn columnprocessed_size;
            
            private global::System.Data.DataColumn columnmode;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionInfoDataTable() {
                this.TableName = "BSessionInfo";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn session_idColumn {
                get {
                    return this.columnsession_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn creation_timeColumn {
                get {
                    return this.columncreation_time;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn object_nameColumn {
                get {
                    return this.columnobject_name;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn statusColumn {
                get {
                    return this.columnstatus;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn reasonColumn {
                get {
                    return this.columnreason;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn backup_idColumn {
                get {
                    return this.columnbackup_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn object_idColumn {
                get {
                    return this.columnobject_id;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn end_timeColumn {
                get {
                    return this.columnend_time;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn operationColumn {
                get {
                    return this.columnoperation;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn total_objectsColumn {
                get {
                    return this.columntotal_objects;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn processed_objectsColumn {
                get {
                    return this.columnprocessed_objects;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn total_sizeColumn {
                get {
                    return this.columntotal_size;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn processed_sizeColumn {
                get {
                    return this.columnprocessed_size;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn modeColumn {
                get {
                    return this.columnmode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddBSessionInfoRow(BSessionInfoRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionInfoRow FindByid(global::System.Guid id) {
                return ((BSessionInfoRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                BSessionInfoDataTable cln = ((BSessionInfoDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new BSessionInfoDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnsession_id = base.Columns["session_id"];
                this.columncreation_time = base.Columns["creation_time"];
                this.columnobject_name = base.Columns["object_name"];
                this.columnstatus = base.Columns["status"];
                this.columnreason = base.Columns["reason"];
                this.columnbackup_id = base.Columns["backup_id"];
                this.columnobject_id = base.Columns["object_id"];
                this.columnend_time = base.Columns["end_time"];
                this.columnoperation = base.Columns["operation"];
                this.columntotal_objects = base.Columns["total_objects"];
                this.columnprocessed_objects = base.Columns["processed_objects"];
                this.columntotal_size = base.Columns["total_size"];
                this.columnprocessed_size = base.Columns["processed_size"];
                this.columnmode = base.Columns["mode"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnsession_id = new global::System.Data.DataColumn("session_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsession_id);
                this.columncreation_time = new global::System.Data.DataColumn("creation_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncreation_time);
                this.columnobject_name = new global::System.Data.DataColumn("object_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnobject_name);
                this.columnstatus = new global::System.Data.DataColumn("status", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnstatus);
                this.columnreason = new global::System.Data.DataColumn("reason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnreason);
                this.columnbackup_id = new global::System.Data.DataColumn("backup_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnbackup_id);
                this.columnobject_id = new global::System.Data.DataColumn("object_id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnobject_id);
                this.columnend_time = new global::System.Data.DataColumn("end_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnend_time);
                this.columnoperation = new global::System.Data.DataColumn("operation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoperation);
                this.columntotal_objects = new global::System.Data.DataColumn("total_objects", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntotal_objects);
                this.columnprocessed_objects = new global::System.Data.DataColumn("processed_objects", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprocessed_objects);
                this.columntotal_size = new global::System.Data.DataColumn("total_size", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntotal_size);
                this.columnprocessed_size = new global::System.Data.DataColumn("processed_size", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprocessed_size);
                this.columnmode = new global::System.Data.DataColumn("mode", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmode);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columnobject_name.DefaultValue = ((object)(""));
                this.columnstatus.DefaultValue = ((object)(((int)(0))));
                this.columnend_time.DefaultValue = ((object)(new global::System.DateTime(1900, 1, 1, 0, 0, 0, 0)));
                this.columnoperation.DefaultValue = ((object)(""));
                this.columntotal_objects.DefaultValue = ((object)(((int)(0))));
                this.columnprocessed_objects.DefaultValue = ((object)(((int)(0))));
                this.columntotal_size.DefaultValue = ((object)(((long)(0))));
                this.columnprocessed_size.DefaultValue = ((object)(((long)(0))));
                this.columnmode.DefaultValue = ((object)(((int)(0))));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionInfoRow NewBSessionInfoRow() {
                return ((BSessionInfoRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new BSessionInfoRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(BSessionInfoRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class LicensedHostsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnuuid;
            
            private global::System.Data.DataColumn columnname;
            
            private global::System.Data.DataColumn columncpu;
            
            private global::System.Data.DataColumn columntype;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LicensedHostsDataTable() {
                this.TableName = "LicensedHosts";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn uuidColumn {
                get {
                    return this.columnuuid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn nameColumn {
                get {
                    return this.columnname;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn cpuColumn {
                get {
                    return this.columncpu;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn typeColumn {
                get {
                    return this.columntype;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddLicensedHostsRow(LicensedHostsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                LicensedHostsDataTable cln = ((LicensedHostsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new LicensedHostsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnuuid = base.Columns["uuid"];
                this.columnname = base.Columns["name"];
                this.columncpu = base.Columns["cpu"];
                this.columntype = base.Columns["type"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnuuid = new global::System.Data.DataColumn("uuid", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnuuid);
                this.columnname = new global::System.Data.DataColumn("name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columncpu = new global::System.Data.DataColumn("cpu", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncpu);
                this.columntype = new global::System.Data.DataColumn("type", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntype);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
                this.columncpu.DefaultValue = ((object)(((short)(0))));
                this.columntype.DefaultValue = ((object)(((int)(0))));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public LicensedHostsRow NewLicensedHostsRow() {
                return ((LicensedHostsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new LicensedHostsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(LicensedHostsRow);
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [global::System.Serializable()]
        public partial class OptionsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnid;
            
            private global::System.Data.DataColumn columnname;
            
            private global::System.Data.DataColumn columnvalue;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OptionsDataTable() {
                this.TableName = "Options";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn idColumn {
                get {
                    return this.columnid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn nameColumn {
                get {
                    return this.columnname;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn valueColumn {
                get {
                    return this.columnvalue;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddOptionsRow(OptionsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OptionsRow FindByid(global::System.Guid id) {
                return ((OptionsRow)(this.Rows.Find(new object[] {
                            id})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                OptionsDataTable cln = ((OptionsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new OptionsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnid = base.Columns["id"];
                this.columnname = base.Columns["name"];
                this.columnvalue = base.Columns["value"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnid = new global::System.Data.DataColumn("id", typeof(global::System.Guid), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnname = new global::System.Data.DataColumn("name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnname);
                this.columnvalue = new global::System.Data.DataColumn("value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnvalue);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnid}, true));
                this.columnid.AllowDBNull = false;
                this.columnid.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public OptionsRow NewOptionsRow() {
                return ((OptionsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OptionsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(OptionsRow);
            }
        }
    }
}

#pragma warning restore 1591
