#pragma warning disable 1591

using System;

namespace DBManager {
    
    
    public partial class MainDs : global::System.Data.DataSet {
        
        public partial class FoldersRow : global::System.Data.DataRow {
            
            private FoldersDataTable tableFolders;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FoldersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFolders = ((FoldersDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableFolders.idColumn]));
                }
                set {
                    this[this.tableFolders.idColumn] = value;
                }
            }
            
        }
        
        public partial class Ssh_credsRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string user {
                get {
                    return ((string)(this[this.tableSsh_creds.userColumn]));
                }
                set {
                    this[this.tableSsh_creds.userColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string rootpassword {
                get {
                    if (this.IsrootpasswordNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableSsh_creds.rootpasswordColumn]));
                    }
                }
                set {
                    this[this.tableSsh_creds.rootpasswordColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool elevatetoroot {
                get {
                    return ((bool)(this[this.tableSsh_creds.elevatetorootColumn]));
                }
                set {
                    this[this.tableSsh_creds.elevatetorootColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool savepassword {
                get {
                    return ((bool)(this[this.tableSsh_creds.savepasswordColumn]));
                }
                set {
                    this[this.tableSsh_creds.savepasswordColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int timeout {
                get {
                    try {
                        return ((int)(this[this.tableSsh_creds.timeoutColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'timeout\' in table \'Ssh_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSsh_creds.timeoutColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool adjust_firewall {
                get {
                    return ((bool)(this[this.tableSsh_creds.adjust_firewallColumn]));
                }
                set {
                    this[this.tableSsh_creds.adjust_firewallColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool auto_sudo {
                get {
                    return ((bool)(this[this.tableSsh_creds.auto_sudoColumn]));
                }
                set {
                    this[this.tableSsh_creds.auto_sudoColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool enabled {
                get {
                    return ((bool)(this[this.tableSsh_creds.enabledColumn]));
                }
                set {
                    this[this.tableSsh_creds.enabledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow HostsRow {
                get {
                    return ((HostsRow)(this.GetParentRow(this.Table.ParentRelations["Hosts_Ssh_creds"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Hosts_Ssh_creds"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IspasswordNull() {
                return this.IsNull(this.tableSsh_creds.passwordColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetpasswordNull() {
                this[this.tableSsh_creds.passwordColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsrootpasswordNull() {
                return this.IsNull(this.tableSsh_creds.rootpasswordColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetrootpasswordNull() {
                this[this.tableSsh_creds.rootpasswordColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsportNull() {
                return this.IsNull(this.tableSsh_creds.portColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetportNull() {
                this[this.tableSsh_creds.portColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsstartftportNull() {
                return this.IsNull(this.tableSsh_creds.startftportColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetstartftportNull() {
                this[this.tableSsh_creds.startftportColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsendftportNull() {
                return this.IsNull(this.tableSsh_creds.endftportColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetendftportNull() {
                this[this.tableSsh_creds.endftportColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IstimeoutNull() {
                return this.IsNull(this.tableSsh_creds.timeoutColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SettimeoutNull() {
                this[this.tableSsh_creds.timeoutColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsbuffersizeNull() {
                return this.IsNull(this.tableSsh_creds.buffersizeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetbuffersizeNull() {
                this[this.tableSsh_creds.buffersizeColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when a password was set on this object, or when one is meant to be stored in
            /// the table.
            /// </summary>
            public bool IsPasswordSet()
            {
                return isPasswordSet || savepassword;
            }

            /// <summary>
            /// Like Soap_credsRow.Password: the column when savepassword is set, else the value
            /// kept in memory.
            /// </summary>
            public string Password
            {
                get
                {
                    if (savepassword)
                        return password;
                    else
                        return memPassword;
                }
                set
                {
                    CommonTools.CCommonValidator.ValidateLength("Password", value, 0, 512);
                    isPasswordSet = true;
                    if (savepassword)
                    {
                        password = value;
                    }
                    else
                        memPassword = value;
                }
            }

            /// <summary>
            /// The root password, kept the same way as Password.
            /// </summary>
            public string RootPassword
            {
                get
                {
                    if (savepassword)
                        return rootpassword;
                    else
                        return memRootPassword;
                }
                set
                {
                    CommonTools.CCommonValidator.ValidateLength("Root password", value, 0, 512);
                    if (savepassword)
                    {
                        rootpassword = value;
                    }
                    else
                        memRootPassword = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Folder_HostRow : global::System.Data.DataRow {
            
            private Folder_HostDataTable tableFolder_Host;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Folder_HostRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFolder_Host = ((Folder_HostDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableFolder_Host.idColumn]));
                }
                set {
                    this[this.tableFolder_Host.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid folder_id {
                get {
                    return ((global::System.Guid)(this[this.tableFolder_Host.folder_idColumn]));
                }
                set {
                    this[this.tableFolder_Host.folder_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid host_id {
                get {
                    return ((global::System.Guid)(this[this.tableFolder_Host.host_idColumn]));
                }
                set {
                    this[this.tableFolder_Host.host_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FoldersRow FoldersRow {
                get {
                    return ((FoldersRow)(this.GetParentRow(this.Table.ParentRelations["Folders_Folder_Host"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Folders_Folder_Host"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow HostsRow {
                get {
                    return ((HostsRow)(this.GetParentRow(this.Table.ParentRelations["Hosts_Folder_Host"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Hosts_Folder_Host"]);
                }
            }
            
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BObjectsRow : global::System.Data.DataRow {
            
            private BObjectsDataTable tableBObjects;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal BObjectsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBObjects = ((BObjectsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableBObjects.idColumn]));
                }
                set {
                    this[this.tableBObjects.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int type {
                get {
                    return ((int)(this[this.tableBObjects.typeColumn]));
                }
                set {
                    this[this.tableBObjects.typeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid host_id {
                get {
                    return ((global::System.Guid)(this[this.tableBObjects.host_idColumn]));
                }
                set {
                    this[this.tableBObjects.host_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string object_name {
                get {
                    return ((string)(this[this.tableBObjects.object_nameColumn]));
                }
                set {
                    this[this.tableBObjects.object_nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string object_id {
                get {
                    return ((string)(this[this.tableBObjects.object_idColumn]));
                }
                set {
                    this[this.tableBObjects.object_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string viobject_type {
                get {
                    return ((string)(this[this.tableBObjects.viobject_typeColumn]));
                }
                set {
                    this[this.tableBObjects.viobject_typeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string guest_os {
                get {
                    return ((string)(this[this.tableBObjects.guest_osColumn]));
                }
                set {
                    this[this.tableBObjects.guest_osColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow HostsRow {
                get {
                    return ((HostsRow)(this.GetParentRow(this.Table.ParentRelations["Hosts_BObjects"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Hosts_BObjects"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInBackupsRow[] GetObjectsInBackupsRows() {
                if ((this.Table.ChildRelations["BObjects_ObjectsInBackups"] == null)) {
                    return new ObjectsInBackupsRow[0];
                }
                else {
                    return ((ObjectsInBackupsRow[])(this.GetChildRows(this.Table.ChildRelations["BObjects_ObjectsInBackups"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInJobsRow[] GetObjectsInJobsRows() {
                if ((this.Table.ChildRelations["FK_BObjects_ObjectsInJobs"] == null)) {
                    return new ObjectsInJobsRow[0];
                }
                else {
                    return ((ObjectsInJobsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_BObjects_ObjectsInJobs"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionInfoRow[] GetBSessionInfoRows() {
                if ((this.Table.ChildRelations["BObjects_BSessionInfo"] == null)) {
                    return new BSessionInfoRow[0];
                }
                else {
                    return ((BSessionInfoRow[])(this.GetChildRows(this.Table.ChildRelations["BObjects_BSessionInfo"])));
                }
            }
            
            /// <summary>
            /// Deletes this object with its links: task sessions keep their rows but lose the
            /// object, its entries in backups are unlinked from their chains and deleted, and its
            /// entries in jobs are deleted.
            /// </summary>
            public void DeleteRow()
            {
                foreach (BSessionInfoRow row in GetBSessionInfoRows())
                {
                    row["object_id"] = DBNull.Value;
                }
                (Table.DataSet as MainDs).UpdateData();
                foreach (ObjectsInBackupsRow row in GetObjectsInBackupsRows())
                {
                    row.DeleteRow();
                }
                foreach (ObjectsInJobsRow row in GetObjectsInJobsRows())
                {
                    row.Delete();
                }
                (Table.DataSet as MainDs).UpdateData();
                Delete();
                (Table.DataSet as MainDs).UpdateData();
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ObjectsInJobsRow : global::System.Data.DataRow {
            
            private ObjectsInJobsDataTable tableObjectsInJobs;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ObjectsInJobsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableObjectsInJobs = ((ObjectsInJobsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableObjectsInJobs.idColumn]));
                }
                set {
                    this[this.tableObjectsInJobs.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid job_id {
                get {
                    return ((global::System.Guid)(this[this.tableObjectsInJobs.job_idColumn]));
                }
                set {
                    this[this.tableObjectsInJobs.job_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid object_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableObjectsInJobs.object_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'object_id\' in table \'ObjectsInJobs\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObjectsInJobs.object_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid folder_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableObjectsInJobs.folder_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'folder_id\' in table \'ObjectsInJobs\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObjectsInJobs.folder_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string location {
                get {
                    return ((string)(this[this.tableObjectsInJobs.locationColumn]));
                }
                set {
                    this[this.tableObjectsInJobs.locationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long approx_size {
                get {
                    return ((long)(this[this.tableObjectsInJobs.approx_sizeColumn]));
                }
                set {
                    this[this.tableObjectsInJobs.approx_sizeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string vss_options {
                get {
                    return ((string)(this[this.tableObjectsInJobs.vss_optionsColumn]));
                }
                set {
                    this[this.tableObjectsInJobs.vss_optionsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BJobsRow BJobsRow {
                get {
                    return ((BJobsRow)(this.GetParentRow(this.Table.ParentRelations["FK_BJobs_ObjectsInJobs"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_BJobs_ObjectsInJobs"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BObjectsRow BObjectsRow {
                get {
                    return ((BObjectsRow)(this.GetParentRow(this.Table.ParentRelations["FK_BObjects_ObjectsInJobs"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_BObjects_ObjectsInJobs"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FoldersRow FoldersRow {
                get {
                    return ((FoldersRow)(this.GetParentRow(this.Table.ParentRelations["FK_Folders_ObjectsInJobs"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Folders_ObjectsInJobs"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isobject_idNull() {
                return this.IsNull(this.tableObjectsInJobs.object_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setobject_idNull() {
                this[this.tableObjectsInJobs.object_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isfolder_idNull() {
                return this.IsNull(this.tableObjectsInJobs.folder_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setfolder_idNull() {
                this[this.tableObjectsInJobs.folder_idColumn] = global::System.Convert.DBNull;
            }
            
        }
        
        public partial class BackupsRow : global::System.Data.DataRow {
            
            private BackupsDataTable tableBackups;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal BackupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBackups = ((BackupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableBackups.idColumn]));
                }
                set {
                    this[this.tableBackups.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid linked_rollback {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableBackups.linked_rollbackColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'linked_rollback\' in table \'Backups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBackups.linked_rollbackColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.DateTime creation_time {
                get {
                    return ((global::System.DateTime)(this[this.tableBackups.creation_timeColumn]));
                }
                set {
                    this[this.tableBackups.creation_timeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool is_rollback {
                get {
                    return ((bool)(this[this.tableBackups.is_rollbackColumn]));
                }
                set {
                    this[this.tableBackups.is_rollbackColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid job_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableBackups.job_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'job_id\' in table \'Backups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBackups.job_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string job_name {
                get {
                    return ((string)(this[this.tableBackups.job_nameColumn]));
                }
                set {
                    this[this.tableBackups.job_nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int job_type {
                get {
                    try {
                        return ((int)(this[this.tableBackups.job_typeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'job_type\' in table \'Backups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBackups.job_typeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid host_id {
                get {
                    return ((global::System.Guid)(this[this.tableBackups.host_idColumn]));
                }
                set {
                    this[this.tableBackups.host_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string host_name {
                get {
                    if (this.Ishost_nameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableBackups.host_nameColumn]));
                    }
                }
                set {
                    this[this.tableBackups.host_nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string file_name {
                get {
                    try {
                        return ((string)(this[this.tableBackups.file_nameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'file_name\' in table \'Backups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBackups.file_nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int version {
                get {
                    return ((int)(this[this.tableBackups.versionColumn]));
                }
                set {
                    this[this.tableBackups.versionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool is_retry {
                get {
                    return ((bool)(this[this.tableBackups.is_retryColumn]));
                }
                set {
                    this[this.tableBackups.is_retryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string stats {
                get {
                    try {
                        return ((string)(this[this.tableBackups.statsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'stats\' in table \'Backups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBackups.statsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BackupsRow BackupsRowParent {
                get {
                    return ((BackupsRow)(this.GetParentRow(this.Table.ParentRelations["FK_Backups_Backups"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Backups_Backups"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow HostsRow {
                get {
                    return ((HostsRow)(this.GetParentRow(this.Table.ParentRelations["Hosts_Backups"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Hosts_Backups"]);
                }
            }
            
        }
        
        public partial class LicensedHostsRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LicensedHostsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLicensedHosts = ((LicensedHostsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableLicensedHosts.idColumn]));
                }
                set {
                    this[this.tableLicensedHosts.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string uuid {
                get {
                    return ((string)(this[this.tableLicensedHosts.uuidColumn]));
                }
                set {
                    this[this.tableLicensedHosts.uuidColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string name {
                get {
                    return ((string)(this[this.tableLicensedHosts.nameColumn]));
                }
                set {
                    this[this.tableLicensedHosts.nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short cpu {
                get {
                    return ((short)(this[this.tableLicensedHosts.cpuColumn]));
                }
                set {
                    this[this.tableLicensedHosts.cpuColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int type {
                get {
                    return ((int)(this[this.tableLicensedHosts.typeColumn]));
                }
                set {
                    this[this.tableLicensedHosts.typeColumn] = value;
                }
            }
            
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OptionsRow : global::System.Data.DataRow {
            
            private OptionsDataTable tableOptions;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OptionsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOptions = ((OptionsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableOptions.idColumn]));
                }
                set {
                    this[this.tableOptions.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string name {
                get {
                    return ((string)(this[this.tableOptions.nameColumn]));
                }
                set {
                    this[this.tableOptions.nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string value {
                get {
                    return ((string)(this[this.tableOptions.valueColumn]));
                }
                set {
                    this[this.tableOptions.valueColumn] = value;
                }
            }
            
        }
    }
}

#pragma warning restore 1591
