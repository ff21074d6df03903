#pragma warning disable 1591

namespace DBManager {
    
    
    public partial class MainDs : global::System.Data.DataSet {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "MainDs";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/MainDs.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableFolders = new FoldersDataTable();
            base.Tables.Add(this.tableFolders);
            this.tableHosts = new HostsDataTable();
            base.Tables.Add(this.tableHosts);
            this.tableBJobs = new BJobsDataTable(false);
            base.Tables.Add(this.tableBJobs);
            this.tableSoap_creds = new Soap_credsDataTable();
            base.Tables.Add(this.tableSoap_creds);
            this.tableSsh_creds = new Ssh_credsDataTable();
            base.Tables.Add(this.tableSsh_creds);
            this.tableFolder_Host = new Folder_HostDataTable(false);
            base.Tables.Add(this.tableFolder_Host);
            this.tableBObjects = new BObjectsDataTable(false);
            base.Tables.Add(this.tableBObjects);
            this.tableObjectsInJobs = new ObjectsInJobsDataTable(false);
            base.Tables.Add(this.tableObjectsInJobs);
            this.tableBackups = new BackupsDataTable(false);
            base.Tables.Add(this.tableBackups);
            this.tableObjectsInBackups = new ObjectsInBackupsDataTable(false);
            base.Tables.Add(this.tableObjectsInBackups);
            this.tableBSessions = new BSessionsDataTable();
            base.Tables.Add(this.tableBSessions);
            this.tableBSessionInfo = new BSessionInfoDataTable();
            base.Tables.Add(this.tableBSessionInfo);
            this.tableLicensedHosts = new LicensedHostsDataTable();
            base.Tables.Add(this.tableLicensedHosts);
            this.tableOptions = new OptionsDataTable();
            base.Tables.Add(this.tableOptions);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("Folders_Folders", new global::System.Data.DataColumn[] {
                            this.tableFolders.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableFolders.parent_idColumn});
            this.tableFolders.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Hosts_Hosts", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableHosts.parent_idColumn});
            this.tableHosts.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.None;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("Hosts_Folder_Host", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableFolder_Host.host_idColumn});
            this.tableFolder_Host.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("Folders_Folder_Host", new global::System.Data.DataColumn[] {
                            this.tableFolders.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableFolder_Host.folder_idColumn});
            this.tableFolder_Host.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_BJobs_ObjectsInJobs", new global::System.Data.DataColumn[] {
                            this.tableBJobs.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableObjectsInJobs.job_idColumn});
            this.tableObjectsInJobs.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.Cascade;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_BJobs_BSessions", new global::System.Data.DataColumn[] {
                            this.tableBJobs.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBSessions.job_idColumn});
            this.tableBSessions.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.SetNull;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_BSessions_BSessionInfo", new global::System.Data.DataColumn[] {
                            this.tableBSessions.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBSessionInfo.session_idColumn});
            this.tableBSessionInfo.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            this.relationFolders_Folders = new global::System.Data.DataRelation("Folders_Folders", new global::System.Data.DataColumn[] {
                            this.tableFolders.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableFolders.parent_idColumn}, false);
            this.Relations.Add(this.relationFolders_Folders);
            this.relationFK_Hosts_Hosts = new global::System.Data.DataRelation("FK_Hosts_Hosts", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableHosts.parent_idColumn}, false);
            this.Relations.Add(this.relationFK_Hosts_Hosts);
            this.relationHosts_Folder_Host = new global::System.Data.DataRelation("Hosts_Folder_Host", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableFolder_Host.host_idColumn}, false);
            this.Relations.Add(this.relationHosts_Folder_Host);
            this.relationFolders_Folder_Host = new global::System.Data.DataRelation("Folders_Folder_Host", new global::System.Data.DataColumn[] {
                            this.tableFolders.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableFolder_Host.folder_idColumn}, false);
            this.Relations.Add(this.relationFolders_Folder_Host);
            this.relationFK_BJobs_ObjectsInJobs = new global::System.Data.DataRelation("FK_BJobs_ObjectsInJobs", new global::System.Data.DataColumn[] {
                            this.tableBJobs.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableObjectsInJobs.job_idColumn}, false);
            this.Relations.Add(this.relationFK_BJobs_ObjectsInJobs);
            this.relationFK_BJobs_BSessions = new global::System.Data.DataRelation("FK_BJobs_BSessions", new global::System.Data.DataColumn[] {
                            this.tableBJobs.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBSessions.job_idColumn}, false);
            this.Relations.Add(this.relationFK_BJobs_BSessions);
            this.relationFK_BSessions_BSessionInfo = new global::System.Data.DataRelation("FK_BSessions_BSessionInfo", new global::System.Data.DataColumn[] {
                            this.tableBSessions.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBSessionInfo.session_idColumn}, false);
            this.Relations.Add(this.relationFK_BSessions_BSessionInfo);
            this.relationFK_Hosts_BJobs = new global::System.Data.DataRelation("FK_Hosts_BJobs", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBJobs.target_host_idColumn}, false);
            this.relationFK_Hosts_BJobs.Nested = true;
            this.Relations.Add(this.relationFK_Hosts_BJobs);
            this.relationHosts_Ssh_creds = new global::System.Data.DataRelation("Hosts_Ssh_creds", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableSsh_creds.host_idColumn}, false);
            this.Relations.Add(this.relationHosts_Ssh_creds);
            this.relationHosts_Soap_creds = new global::System.Data.DataRelation("Hosts_Soap_creds", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableSoap_creds.host_idColumn}, false);
            this.Relations.Add(this.relationHosts_Soap_creds);
            this.relationFK_BObjects_ObjectsInJobs = new global::System.Data.DataRelation("FK_BObjects_ObjectsInJobs", new global::System.Data.DataColumn[] {
                            this.tableBObjects.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableObjectsInJobs.object_idColumn}, false);
            this.Relations.Add(this.relationFK_BObjects_ObjectsInJobs);
            this.relationFK_Folders_ObjectsInJobs = new global::System.Data.DataRelation("FK_Folders_ObjectsInJobs", new global::System.Data.DataColumn[] {
                            this.tableFolders.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableObjectsInJobs.folder_idColumn}, false);
            this.Relations.Add(this.relationFK_Folders_ObjectsInJobs);
            this.relationFK_Backups_Backups = new global::System.Data.DataRelation("FK_Backups_Backups", new global::System.Data.DataColumn[] {
                            this.tableBackups.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBackups.linked_rollbackColumn}, false);
            this.Relations.Add(this.relationFK_Backups_Backups);
            this.relationBObjects_ObjectsInBackups = new global::System.Data.DataRelation("BObjects_ObjectsInBackups", new global::System.Data.DataColumn[] {
                            this.tableBObjects.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableObjectsInBackups.object_idColumn}, false);
            this.Relations.Add(this.relationBObjects_ObjectsInBackups);
            this.relationBackups_ObjectsInBackups = new global::System.Data.DataRelation("Backups_ObjectsInBackups", new global::System.Data.DataColumn[] {
                            this.tableBackups.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableObjectsInBackups.backup_idColumn}, false);
            this.Relations.Add(this.relationBackups_ObjectsInBackups);
            this.relationHosts_Backups = new global::System.Data.DataRelation("Hosts_Backups", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBackups.host_idColumn}, false);
            this.Relations.Add(this.relationHosts_Backups);
            this.relationBJobs_Backups = new global::System.Data.DataRelation("BJobs_Backups", new global::System.Data.DataColumn[] {
                            this.tableBJobs.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBackups.job_idColumn}, false);
            this.Relations.Add(this.relationBJobs_Backups);
            this.relationHosts_BObjects = new global::System.Data.DataRelation("Hosts_BObjects", new global::System.Data.DataColumn[] {
                            this.tableHosts.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBObjects.host_idColumn}, false);
            this.Relations.Add(this.relationHosts_BObjects);
            this.relationBackups_BSessionInfo = new global::System.Data.DataRelation("Backups_BSessionInfo", new global::System.Data.DataColumn[] {
                            this.tableBackups.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBSessionInfo.backup_idColumn}, false);
            this.Relations.Add(this.relationBackups_BSessionInfo);
            this.relationBObjects_BSessionInfo = new global::System.Data.DataRelation("BObjects_BSessionInfo", new global::System.Data.DataColumn[] {
                            this.tableBObjects.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableBSessionInfo.object_idColumn}, false);
            this.Relations.Add(this.relationBObjects_BSessionInfo);
            this.relationNextOIB = new global::System.Data.DataRelation("NextOIB", new global::System.Data.DataColumn[] {
                            this.tableObjectsInBackups.idColumn}, new global::System.Data.DataColumn[] {
                            this.tableObjectsInBackups.next_idColumn}, false);
            this.Relations.Add(this.relationNextOIB);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeFolders() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeHosts() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeBJobs() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSoap_creds() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSsh_creds() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeFolder_Host() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeBObjects() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeObjectsInJobs() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeBackups() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeObjectsInBackups() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeBSessions() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeBSessionInfo() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeLicensedHosts() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeOptions() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            MainDs ds = new MainDs();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        s2.SetLength(0);
                        schema.Write(s2);
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            xs.Add(dsSchema);
            return type;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitExpressions() {
            this.BJobs.target_host_nameColumn.Expression = "Parent(FK_Hosts_BJobs).name";
            this.BJobs.objects_countColumn.Expression = "Count(Child(FK_BJobs_ObjectsInJobs).str_id) ";
            this.BJobs.progressColumn.Expression = "IIF(overall_status=5,\'Running\',IIF(overall_status=4 OR control=2,\'Stopping\',IIF(" +
                "overall_status=3 OR control=1, \'Started\',\'Stopped\')))";
            this.BJobs.resultColumn.Expression = "IIF(overall_status=5, Convert(Max(Child(FK_BJobs_BSessions).progress),\'System.Stri" +
                "ng\')+\'% complete\', IIF(latest_result=1, \'Warning\', IIF(latest_result=0, \'Success\'" +
                ", IIF(latest_result=2, \'Error\', \'\'))))";
            this.BJobs.overall_statusColumn.Expression = "Max(Child(FK_BJobs_BSessions).overall_status)";
            this.Folder_Host.str_idColumn.Expression = "Convert(id,\'System.String\')";
            this.BObjects.str_idColumn.Expression = "Convert(id,\'System.String\')";
            this.BObjects.str_host_idColumn.Expression = "Convert(host_id,\'System.String\')";
            this.ObjectsInJobs.str_idColumn.Expression = "Convert(id,\'System.String\')";
            this.Backups.host_nameColumn.Expression = "Parent(Hosts_Backups).name";
            this.Backups.str_idColumn.Expression = "Convert(id,\'System.String\')";
            this.Backups.str_linked_rollbackColumn.Expression = "Convert(linked_rollback,\'System.String\')";
            this.ObjectsInBackups.str_backup_idColumn.Expression = "Convert(backup_id,\'System.String\')";
        }
        
        public global::System.Timers.Timer TimerUpd {
            get {
                return this._timer;
            }
        }
        
        public static string ServerName {
            get {
                if (string.IsNullOrEmpty(_serverName)) {
                    return global::System.Environment.MachineName;
                }
                return _serverName;
            }
        }
        
        public static string InstanceName {
            get {
                if ((_instanceName == "<no instance>")) {
                    return "";
                }
                if (string.IsNullOrEmpty(_instanceName)) {
                    return "Cyleno";
                }
                return _instanceName;
            }
        }
        
        public static string FullSQLServerName {
            get {
                return global::CommonTools.SOptions.Instance.SqlServerName + "\\" + global::CommonTools.SOptions.Instance.SqlInstanceName;
            }
        }
        
        public static string SqlConnectionString {
            get {
                return string.Format("MultipleActiveResultSets=True;Data Source={0};Initial Catalog={1};Integrated Security=True", FullSQLServerName, global::CommonTools.SOptions.Instance.SqlDatabaseName);
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.SqlClient.SqlConnection SqlConnection {
            get {
                if ((this._sqlConnection == null)) {
                    this._sqlConnection = new global::System.Data.SqlClient.SqlConnection(SqlConnectionString);
                }
                return this._sqlConnection;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Data.SqlClient.SqlConnection SqlRefreshConnection {
            get {
                if ((this._sqlRefreshConnection == null)) {
                    this._sqlRefreshConnection = new global::System.Data.SqlClient.SqlConnection(SqlConnectionString);
                }
                return this._sqlRefreshConnection;
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        public static string UserConfigFile {
            get {
                global::System.Configuration.Configuration config = global::System.Configuration.ConfigurationManager.OpenExeConfiguration(global::System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
                return config.FilePath;
            }
        }
        
        [global::System.ComponentModel.DefaultValue(false)]
        public bool SynchronizingJobs {
            get {
                return this._synchronizingJobs;
            }
            set {
                if ((this._timer == null)) {
                    this.InitTimer();
                }
                if (value) {
                    this._timer.Start();
                }
                else {
                    this._timer.Stop();
                }
                this._synchronizingJobs = value;
            }
        }
        
        private void InitTimer() {
            this._timer = new global::System.Timers.Timer();
            this._timer.Interval = 1000;
            this._timer.Elapsed += new global::System.Timers.ElapsedEventHandler(this._timer_Elapsed);
        }
        
        [global::System.ComponentModel.Browsable(false)]
        public global::System.ComponentModel.ISynchronizeInvoke SynchronizingObject {
            get {
                return this._synchronizingObject;
            }
            set {
                this._synchronizingObject = value;
            }
        }
        
        private void InitDb() {
            if ((this._sqlServer == null)) {
                global::CommonTools.LogFile.AppendToLog("Sql parameters: " + global::CommonTools.SOptions.Instance.SqlServerName + "; " + global::CommonTools.SOptions.Instance.SqlInstanceName + "; " + global::CommonTools.SOptions.Instance.SqlDatabaseName);
                this._sqlServer = new global::Microsoft.SqlServer.Management.Smo.Server(FullSQLServerName);
                this._sqlServer.ConnectionContext.Connect();
                if (!this._sqlServer.Databases.Contains(global::CommonTools.SOptions.Instance.SqlDatabaseName)) {
                    this.CreateDB();
                }
                this.UpdateIfNeeded();
                if ((this._timer == null)) {
                    this.InitTimer();
                    if (this._synchronizingJobs) {
                        this._timer.Start();
                    }
                }
            }
        }
        
        public event global::System.EventHandler AfterFillData {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.f += value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.f -= value;
            }
        }
        
        public int FillData() {
            lock (this.LOCK_DB) {
                int count = 0;
                if (global::CommonTools.SOptions.Instance.WorkWithoutSQL) {
                    using (new global::CommonTools.MachineMutex("nosql", "update", true, 15)) {
                        string fileName = this.GetLocalFilename();
                        if (!global::System.IO.File.Exists(fileName)) {
                            this.InitNewDataset();
                            if (!global::System.IO.Directory.Exists(global::System.IO.Path.GetDirectoryName(fileName))) {
                                global::System.IO.Directory.CreateDirectory(global::System.IO.Path.GetDirectoryName(fileName));
                            }
                            this.WriteXml(fileName);
                        }
                        else {
                            this.Clear();
                            this.ReadXml(fileName);
                            this.AcceptChanges();
                        }
                    }
                }
                else {
                    this.InitDb();
                    count = DBService.SelectFull(this.SqlConnection, this);
                    this.AcceptChanges();
                    this.i_LastSeen = this.LastUpdateCount();
                }
                if (!this._initData) {
                    this.init_ds();
                }
                if ((this.f != null)) {
                    this.f(this, global::System.EventArgs.Empty);
                }
                return count;
            }
        }
        
        public void FillCell(global::System.Data.DataTable table, global::System.Guid rowId, string column) {
            if (global::CommonTools.SOptions.Instance.WorkWithoutSQL) {
                using (MainDs stored = this.ReadLocalStorage()) {
                    table.Rows.Find(rowId)[column] = stored.Tables[table.TableName].Rows.Find(rowId)[column];
                }
            }
            else {
                DBService.Select(this.SqlConnection, table, rowId, column);
            }
            this.AcceptChanges();
            this.i_LastSeen = this.LastUpdateCount();
        }
        
        private void InitNewDataset() {
            FoldersRow serversFolder = this.Folders.NewFoldersRow();
            serversFolder.id = new global::System.Guid("4cebeb16-a4bb-4b9b-8cbb-67bbb8c59f0e");
            serversFolder.parent_id = new global::System.Guid("4cebeb16-a4bb-4b9b-8cbb-67bbb8c59f0e");
            serversFolder.name = "Servers";
            this.Folders.AddFoldersRow(serversFolder);
            FoldersRow backupFolder = this.Folders.NewFoldersRow();
            backupFolder.id = new global::System.Guid("6938fc8c-7450-4c9e-8760-baf3b8dbb0cc");
            backupFolder.parent_id = new global::System.Guid("6938fc8c-7450-4c9e-8760-baf3b8dbb0cc");
            backupFolder.name = "Backup";
            this.Folders.AddFoldersRow(backupFolder);
            this.Folders.AddFoldersRow(new global::System.Guid("aacdcffb-a706-4327-8884-8506e46275fc"), backupFolder, "Sessions");
            this.Folders.AddFoldersRow(new global::System.Guid("f52dcf05-839e-4f37-a269-9180e96d9b04"), backupFolder, "Replicas");
            this.Folders.AddFoldersRow(new global::System.Guid("e5487d36-e764-48e6-9fab-b9ba692d924f"), backupFolder, "Backups");
            this.Folders.AddFoldersRow(new global::System.Guid("ed083ca0-a8f5-49d1-bcf3-ca5d4abc1951"), backupFolder, "Jobs");
            HostsRow localHost = this.Hosts.NewHostsRow();
            localHost.id = new global::System.Guid("6745a759-2205-4cd2-b172-8ec8f7e60ef8");
            localHost.type = 3;
            localHost.name = "My Computer";
            localHost.SetipNull();
            localHost.Setparent_idNull();
            this.Hosts.AddHostsRow(localHost);
            OptionsRow version30 = this.Options.NewOptionsRow();
            version30.id = VERSION30_ID;
            version30.name = "update_version30";
            version30.value = CDBUpdateVersion30.Results.Complete.ToString();
            this.Options.AddOptionsRow(version30);
            this.AcceptChanges();
        }
        
        public event global::System.EventHandler AfterUpdateData {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.g += value;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.g -= value;
            }
        }
        
        public bool UpdateEnabled {
            get {
                return this._updateEnabled;
            }
            set {
                this._updateEnabled = value;
            }
        }
    }
}

#pragma warning restore 1591
