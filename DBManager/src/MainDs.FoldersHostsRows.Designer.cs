#pragma warning disable 1591

using System;
using System.Collections.Generic;

namespace DBManager {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MainDs : global::System.Data.DataSet {    
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class FoldersRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public global::System.Guid parent_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableFolders.parent_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'parent_id\' in table \'Folders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFolders.parent_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public string name {
                get {
                    if (this.IsnameNull()) {
                        return global::System.String.Empty;
                    }
                    else {
                        return ((string)(this[this.tableFolders.nameColumn]));
                    }
                }
                set {
                    this[this.tableFolders.nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public FoldersRow FoldersRowParent {
                get {
                    return ((FoldersRow)(this.GetParentRow(this.Table.ParentRelations["Folders_Folders"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Folders_Folders"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public bool Isparent_idNull() {
                return this.IsNull(this.tableFolders.parent_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void Setparent_idNull() {
                this[this.tableFolders.parent_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public bool IsnameNull() {
                return this.IsNull(this.tableFolders.nameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void SetnameNull() {
                this[this.tableFolders.nameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public Folder_HostRow[] GetFolder_HostRows() {
                if ((this.Table.ChildRelations["Folders_Folder_Host"] == null)) {
                    return new Folder_HostRow[0];
                }
                else {
                    return ((Folder_HostRow[])(this.GetChildRows(this.Table.ChildRelations["Folders_Folder_Host"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public FoldersRow[] GetFoldersRows() {
                if ((this.Table.ChildRelations["Folders_Folders"] == null)) {
                    return new FoldersRow[0];
                }
                else {
                    return ((FoldersRow[])(this.GetChildRows(this.Table.ChildRelations["Folders_Folders"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public ObjectsInJobsRow[] GetObjectsInJobsRows() {
                if ((this.Table.ChildRelations["FK_Folders_ObjectsInJobs"] == null)) {
                    return new ObjectsInJobsRow[0];
                }
                else {
                    return ((ObjectsInJobsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Folders_ObjectsInJobs"])));
                }
            }

            public String FullPath
            {
                get
                {
                    FoldersRow row = this;
                    string result = string.Empty;
                    while (row.id != row.parent_id && row.FoldersRowParent != null)
                    {
                        result = row.FoldersRowParent.name + "\\" +result; 
                        row = row.FoldersRowParent;
                    }
                    if (result.Length>0)
                        result = result.Substring(0,result.Length-1);
                    return result;
                }
            }

            public void GetHosts(MainDs.FoldersRow fr, List<HostsRow> hrows)
            {
                foreach( MainDs.Folder_HostRow folderHost in fr.GetFolder_HostRows())
                {
                    if (!hrows.Contains(folderHost.HostsRow) && folderHost.HostsRow.GetFolder_HostRows().Length==1)
                        hrows.Add(folderHost.HostsRow);
                }
                foreach (MainDs.FoldersRow frow in fr.GetFoldersRows())
                    GetHosts(frow, hrows);
            }

            public string GetDeleteMessage()
            {
                List<MainDs.HostsRow> hrows = new List<MainDs.HostsRow>();
                GetHosts(this, hrows);
                HostsRow[] ServersToDelete = new HostsRow[hrows.Count];
                hrows.CopyTo(ServersToDelete);
                List<BJobsRow> JobsToDelete = new List<BJobsRow>();
                List<BObjectsRow> ObjectsToDelete = new List<BObjectsRow>();
                List<BackupsRow> BackupsToDelete = new List<BackupsRow>();
                foreach (HostsRow hr in ServersToDelete)
                {
                    foreach (BObjectsRow BObjectsToDelete in hr.GetDeletedObjects())
                    {
                        if (!ObjectsToDelete.Contains(BObjectsToDelete))
                            ObjectsToDelete.Add(BObjectsToDelete);
                    }
                    foreach (BJobsRow BJobsToDelete in hr.GetDeletedJobs())
                    {
                        if (!JobsToDelete.Contains(BJobsToDelete))
                            JobsToDelete.Add(BJobsToDelete);
                    }
                    foreach (BJobsRow BJobsToModifyed in hr.GetModifyedJobs())
                    {
                        if (!JobsToDelete.Contains(BJobsToModifyed))
                            JobsToDelete.Add(BJobsToModifyed);
                    }
                    foreach (BackupsRow BBackupToDelete in hr.GetDeletedBackups())
                    {
                        if (!BackupsToDelete.Contains(BBackupToDelete))
                            BackupsToDelete.Add(BBackupToDelete);
                    }

                    foreach (BackupsRow BackupsToModifyed in hr.GetModifyedBackups())
                    {
                        if (!BackupsToDelete.Contains(BackupsToModifyed))
                            BackupsToDelete.Add(BackupsToModifyed);
                    }
                }
               
                
                GetFolderJobs(JobsToDelete, this);
                if (
                    JobsToDelete.Count == 0 &&
                    ObjectsToDelete.Count == 0 &&
                    BackupsToDelete.Count == 0 &&  
                    ServersToDelete.Length == 0)
                    return "";
                return string.Format(
                 "The following objects will be affected this operation: \n\n    " +
                 "{0} jobs \n    {1} objects \n    {2} backups \n    {3} servers",
             JobsToDelete.Count, ObjectsToDelete.Count, BackupsToDelete.Count, ServersToDelete.Length);
            
            }
            private void GetFolderJobs(List<BJobsRow> bjobs, FoldersRow frow)
            {
                
                foreach (FoldersRow row in frow.GetFoldersRows())
                {
                    GetFolderJobs(bjobs, row);
                }
                foreach (ObjectsInJobsRow orow in frow.GetObjectsInJobsRows())
                {
                    if (!bjobs.Contains(orow.BJobsRow))
                        bjobs.Add(orow.BJobsRow);
                }
            }

            public bool ContainsRunningJobs()
            {
                CDBManager dbm = new CDBManager(tableFolders.DataSet as MainDs);
                List<HostsRow> hrows = new List<HostsRow>();
                GetHosts(this, hrows);
                bool running = false;
                foreach (HostsRow hr in hrows)
                {
                    running = hr.ContainsRunningJobs();
                    if (running) return true;
                }
                List<BJobsRow> JobsToDelete = new List<BJobsRow>();
                GetFolderJobs(JobsToDelete, this);
                foreach (MainDs.BJobsRow jrow in JobsToDelete)
                {
                    CDBJob job = CDBJob.Get(dbm, jrow.id);
                    if (job.IsRun())
                        return true;
                }
                return running;
            }
            public string GetDeleteDetails()
            {
                string result = "";
                List<HostsRow> hrows = new List<HostsRow>();
                GetHosts(this, hrows);
                HostsRow[] ServersToDelete = new HostsRow[hrows.Count];
                hrows.CopyTo(ServersToDelete);
                List<MainDs.BJobsRow> foldersBjob = new List<BJobsRow>();
                GetFolderJobs(foldersBjob, this);
                if (ServersToDelete.Length == 0 && foldersBjob.Count==0)
                    return "";
                List<BObjectsRow> ObjectsToDelete = new List<BObjectsRow>();
                List<BJobsRow> JobsToDelete = new List<BJobsRow>();
                List<BJobsRow> JobsToModifyed = new List<BJobsRow>();
                List<BackupsRow> BackupsToDelete = new List<BackupsRow>();
                List<BackupsRow> BackupsToModifyed = new List<BackupsRow>();
                result += "Servers \n";
                foreach (HostsRow hr in ServersToDelete)
                {
                    result += "\t" + hr.name+"\n";
                    foreach (BObjectsRow BObjectsToDelete in hr.GetDeletedObjects())
                    {
                        if (!ObjectsToDelete.Contains(BObjectsToDelete))
                            ObjectsToDelete.Add(BObjectsToDelete);
                    }
                    foreach (BJobsRow BJobsToDelete in hr.GetDeletedJobs())
                    {
                        if (!JobsToDelete.Contains(BJobsToDelete))
                            JobsToDelete.Add(BJobsToDelete);
                    }
                    foreach (BJobsRow BJobsToModifyed in hr.GetModifyedJobs())
                    {
                        if (!JobsToModifyed.Contains(BJobsToModifyed))
                            JobsToModifyed.Add(BJobsToModifyed);
                    }
                    foreach (BackupsRow BBackupToDelete in hr.GetDeletedBackups())
                    {
                        if (!BackupsToDelete.Contains(BBackupToDelete))
                            BackupsToDelete.Add(BBackupToDelete);
                    }

                    foreach (BackupsRow BBackupToModifyed in hr.GetModifyedBackups())
                    {
                        if (!BackupsToModifyed.Contains(BBackupToModifyed))
                            BackupsToModifyed.Add(BBackupToModifyed);
                    }
                }
                JobsToDelete.AddRange(foldersBjob);
                if (ObjectsToDelete.Count == 0 &&
                    JobsToDelete.Count == 0 &&
                    JobsToModifyed.Count == 0 &&
                    BackupsToDelete.Count == 0 &&
                    BackupsToModifyed.Count == 0)
                    return result;
                result += "List of \n\t";
                if (ObjectsToDelete.Count > 0)
                {
                    result += "- objects will be deleted\n\t\t";
                    foreach (var orow in ObjectsToDelete)
                        result += orow.object_name + "\n\t\t";
                }
                if (JobsToDelete.Count > 0)
                {
                    result += "\r\t- jobs will be deleted \n\t\t";
                    foreach (var jrow in JobsToDelete)
                        result += jrow.name + "\n\t\t";
                }
                if (JobsToModifyed.Count > 0)
                {
                    result += "\r\t- jobs will be modified \n\t\t";
                    foreach (var jrow in JobsToModifyed)
                        result += jrow.name + "\n\t\t";
                }
                if (BackupsToDelete.Count > 0)
                {
                    result += "\r\t- backups will be deleted\n\t\t";
                    foreach (var brow in BackupsToDelete)
                        result += "  created  " + brow.creation_time + "\n\t\t";
                }
                if (BackupsToModifyed.Count > 0)
                {
                    result += "\r\t- backups will be modified\n\t\t";
                    foreach (var brow in BackupsToModifyed)
                        result += "  created  " + brow.creation_time + "\n\t\t";
                }
                if (result == "List of \n\t")
                    return "";
                return result;
            }
            private void DeleteSubFolders(FoldersRow frow)
            {
                foreach (FoldersRow row in frow.GetFoldersRows())
                {
                    DeleteSubFolders(row);
                    foreach (ObjectsInJobsRow orow in row.GetObjectsInJobsRows())
                    {
                        if (orow.BJobsRow.GetObjectsInJobsRows().Length == 1)
                            orow.BJobsRow.DeleteRow();
                        orow.Delete();
                    }
                    row.Delete();
                    (tableFolders.DataSet as MainDs).UpdateData();
                }
            }
            public void DeleteRow()
            {
                List<HostsRow> hrows = new List<HostsRow>();
                GetHosts(this, hrows);
                HostsRow[] hostsToDelete = new HostsRow[hrows.Count];
                hrows.CopyTo(hostsToDelete);
                for (int i = 0; i < hostsToDelete.Length; i++)
                {
                    foreach (Folder_HostRow fhrow in (tableFolders.DataSet as MainDs).Folder_Host)
                    {
                        if (fhrow.host_id == hostsToDelete[i].id)
                        {
                            fhrow.Delete();
                        }
                    }
                    (tableFolders.DataSet as MainDs).UpdateData();
                    if (hostsToDelete[i].GetFolder_HostRows().Length == 0)
                    {
                        hostsToDelete[i].DeleteHost();
                        (tableFolders.DataSet as MainDs).UpdateData();
                    }
                }

                DeleteSubFolders(this);
                foreach (ObjectsInJobsRow row in this.GetObjectsInJobsRows())
                {
                    if (row.BJobsRow.GetObjectsInJobsRows().Length == 1) row.BJobsRow.DeleteRow();
                    row.Delete();
                }
                (tableFolders.DataSet as MainDs).UpdateData();
                Delete();
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class HostsRow : global::System.Data.DataRow {
            
            private HostsDataTable tableHosts;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            internal HostsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableHosts = ((HostsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableHosts.idColumn]));
                }
                set {
                    this[this.tableHosts.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public short type {
                get {
                    try {
                        return ((short)(this[this.tableHosts.typeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'type\' in table \'Hosts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHosts.typeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public string name {
                get {
                    if (this.IsnameNull()) {
                        return global::System.String.Empty;
                    }
                    else {
                        return ((string)(this[this.tableHosts.nameColumn]));
                    }
                }
                set {
                    this[this.tableHosts.nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public string ip {
                get {
                    if (this.IsipNull()) {
                        return global::System.String.Empty;
                    }
                    else {
                        return ((string)(this[this.tableHosts.ipColumn]));
                    }
                }
                set {
                    this[this.tableHosts.ipColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public System.Guid parent_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableHosts.parent_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'parent_id\' in table \'Hosts\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableHosts.parent_idColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public string description
            {
                get
                {
                    return ((string)(this[this.tableHosts.descriptionColumn]));
                }
                set
                {
                    this[this.tableHosts.descriptionColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public string info
            {
                get
                {
                    return ((string)(this[this.tableHosts.infoColumn]));
                }
                set
                {
                    this[this.tableHosts.infoColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public int protocol
            {
                get
                {
                    return ((int)(this[this.tableHosts.protocolColumn]));
                }
                set
                {
                    this[this.tableHosts.protocolColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public string reference
            {
                get
                {
                    return ((string)(this[this.tableHosts.referenceColumn]));
                }
                set
                {
                    this[this.tableHosts.referenceColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public int api_version
            {
                get
                {
                    return ((int)(this[this.tableHosts.api_versionColumn]));
                }
                set
                {
                    this[this.tableHosts.api_versionColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public HostsRow HostsRowParent
            {
                get
                {
                    return ((HostsRow)(this.GetParentRow(this.Table.ParentRelations["FK_Hosts_Hosts"])));
                }
                set
                {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Hosts_Hosts"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public bool IstypeNull() {
                return this.IsNull(this.tableHosts.typeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void SettypeNull() {
                this[this.tableHosts.typeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public bool IsnameNull() {
                return this.IsNull(this.tableHosts.nameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void SetnameNull() {
                this[this.tableHosts.nameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public bool IsipNull() {
                return this.IsNull(this.tableHosts.ipColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void SetipNull() {
                this[this.tableHosts.ipColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public bool Isparent_idNull() {
                return this.IsNull(this.tableHosts.parent_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public void Setparent_idNull() {
                this[this.tableHosts.parent_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public BJobsRow[] GetBJobsRows() {
                if ((this.Table.ChildRelations["FK_Hosts_BJobs"] == null)) {
                    return new BJobsRow[0];
                }
                else {
                    return ((BJobsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Hosts_BJobs"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public Folder_HostRow[] GetFolder_HostRows() {
                if ((this.Table.ChildRelations["Hosts_Folder_Host"] == null)) {
                    return new Folder_HostRow[0];
                }
                else {
                    return ((Folder_HostRow[])(this.GetChildRows(this.Table.ChildRelations["Hosts_Folder_Host"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public HostsRow[] GetHostsRows() {
                if ((this.Table.ChildRelations["FK_Hosts_Hosts"] == null)) {
                    return new HostsRow[0];
                }
                else {
                    return ((HostsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Hosts_Hosts"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public Ssh_credsRow[] GetSsh_credsRows() {
                if ((this.Table.ChildRelations["Hosts_Ssh_creds"] == null)) {
                    return new Ssh_credsRow[0];
                }
                else {
                    return ((Ssh_credsRow[])(this.GetChildRows(this.Table.ChildRelations["Hosts_Ssh_creds"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public Soap_credsRow[] GetSoap_credsRows() {
                if ((this.Table.ChildRelations["Hosts_Soap_creds"] == null)) {
                    return new Soap_credsRow[0];
                }
                else {
                    return ((Soap_credsRow[])(this.GetChildRows(this.Table.ChildRelations["Hosts_Soap_creds"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public BackupsRow[] GetBackupsRows() {
                if ((this.Table.ChildRelations["Hosts_Backups"] == null)) {
                    return new BackupsRow[0];
                }
                else {
                    return ((BackupsRow[])(this.GetChildRows(this.Table.ChildRelations["Hosts_Backups"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
            public BObjectsRow[] GetBObjectsRows() {
                if ((this.Table.ChildRelations["Hosts_BObjects"] == null)) {
                    return new BObjectsRow[0];
                }
                else {
                    return ((BObjectsRow[])(this.GetChildRows(this.Table.ChildRelations["Hosts_BObjects"])));
                }
            }

            public int GetCountJobs()
            {
                List<MainDs.BJobsRow> objectJobs = new List<BJobsRow>();
                List<MainDs.BJobsRow> esxJobs = new List<BJobsRow>();
                List<MainDs.BJobsRow> dbJobs = new List<BJobsRow>();
                MainDs.BJobsRow[] thisJobs=GetBJobsRows();
                MainDs.BObjectsRow[] bobjrows = GetBObjectsRows();
                SplitJobs(bobjrows, esxJobs, objectJobs);
                dbJobs.AddRange(esxJobs);
                dbJobs.AddRange(objectJobs);
                foreach (MainDs.BJobsRow jrow in thisJobs)
                {
                    if (!dbJobs.Contains(jrow)) dbJobs.Add(jrow);
                }
                return dbJobs.Count;
            }
            public int GetCountBackups()
            {
                List<MainDs.BackupsRow> objectbackups = new List<BackupsRow>();
                List<MainDs.BackupsRow> esxbackups = new List<BackupsRow>();
                List<MainDs.BackupsRow> dbbackups = new List<BackupsRow>();
                MainDs.BackupsRow[] thisbackups = GetBackupsRows();
                MainDs.BObjectsRow[] bobjrows = GetBObjectsRows();
                SplitBackups(bobjrows, esxbackups, objectbackups);
                dbbackups.AddRange(esxbackups);
                dbbackups.AddRange(objectbackups);
                foreach (MainDs.BackupsRow backuprow in thisbackups)
                {
                    if (!dbbackups.Contains(backuprow)) dbbackups.Add(backuprow);
                }
                return dbbackups.Count;
            }
            public int GetCountObjects()
            {
                return GetBObjectsRows().Length;
            }

            public string GetDeleteMessage()
            {
                int jobcount = 0;
                int objectcount = 0;
                int backupcount = 0;
                List<HostsRow> serversToDel = new List<HostsRow>();
                if (GetHostType(type) == HostType.ht_VC)
                {
                    serversToDel = GetEsxOnlyOnVC(this);
                    serversToDel.Add(this);
                }
                else
                {
                    serversToDel.Add(this);
                }
                foreach (HostsRow host in serversToDel)
                {
                    jobcount += host.GetCountJobs();
                    objectcount += host.GetCountObjects();
                    backupcount += host.GetCountBackups();
                }
                return
                  string.Format("The following objects will be affected this operation: \n\n    " +
                  "{0} jobs \n    {1} objects \n    {2} backups \n    {3} servers", 
                  jobcount, objectcount, backupcount, serversToDel.Count);
            }
            public bool ContainsRunningJobs()
            {
                CDBManager dbm = new CDBManager(this.tableHosts.DataSet as MainDs);
                List<HostsRow> serversToDel = new List<HostsRow>();
                if (GetHostType(type) == HostType.ht_VC)
                {
                    serversToDel = GetEsxOnlyOnVC(this);
                    serversToDel.Add(this);
                }
                else
                {
                    serversToDel.Add(this);
                }

                foreach (HostsRow host in serversToDel)
                {
                    foreach (BJobsRow delrow in host.GetDeletedJobs())
                    {
                        CDBJob jb = CDBJob.Get(dbm, delrow.id);
                        if (jb.IsRun())
                            return true;
                    }
                    foreach (BJobsRow delrow in host.GetModifyedJobs())
                    {
                        CDBJob jb = CDBJob.Get(dbm, delrow.id);
                        if (jb.IsRun())
                            return true;
                    }

                }
                return false;
            }

            public MainDs.BJobsRow[] GetDeletedJobs()
            {
                List<MainDs.BJobsRow> objectJobs = new List<BJobsRow>();
                List<MainDs.BJobsRow> esxJobs = new List<BJobsRow>();
                SplitJobs(GetDeletedObjects(), esxJobs, objectJobs);
                foreach (MainDs.BJobsRow jrow in GetBJobsRows())
                {
                    if (!objectJobs.Contains(jrow)) objectJobs.Add(jrow);
                }

                MainDs.BJobsRow[] result = new BJobsRow[objectJobs.Count];
                objectJobs.CopyTo(result);
                return result;
            }
            public MainDs.BJobsRow[] GetModifyedJobs()
            {
                List<MainDs.BJobsRow> objectJobs = new List<BJobsRow>();
                List<MainDs.BJobsRow> esxJobs = new List<BJobsRow>();
                SplitJobs(GetDeletedObjects(), esxJobs, objectJobs);
                MainDs.BJobsRow[] result = new BJobsRow[esxJobs.Count];
                esxJobs.CopyTo(result);
                return result;
            }

            public MainDs.BackupsRow[] GetDeletedBackups()
            {
                List<MainDs.BackupsRow> objectBackups = new List<BackupsRow>();
                List<MainDs.BackupsRow> esxBackups = new List<BackupsRow>();
                SplitBackups(GetDeletedObjects(), esxBackups, objectBackups);
                foreach (MainDs.BackupsRow backuprow in GetBackupsRows())
                {
                    if (!objectBackups.Contains(backuprow)) objectBackups.Add(backuprow);
                }

                MainDs.BackupsRow[] result = new BackupsRow[objectBackups.Count];
                objectBackups.CopyTo(result);
                return result;
            }
            public MainDs.BackupsRow[] GetModifyedBackups()
            {
                List<MainDs.BackupsRow> objectBackups = new List<BackupsRow>();
                List<MainDs.BackupsRow> esxBackups = new List<BackupsRow>();
                SplitBackups(GetDeletedObjects(), esxBackups, objectBackups);
                MainDs.BackupsRow[] result = new BackupsRow[esxBackups.Count];
                esxBackups.CopyTo(result);
                return result;
            }

            public MainDs.BObjectsRow[] GetDeletedObjects()
            {
                return this.GetBObjectsRows();
                
            }

            public string GetDeleteDetails()
            {
                string details = "";
                List<HostsRow> serversToDel = new List<HostsRow>();
                if (GetHostType(type) == HostType.ht_VC)
                {
                    serversToDel = GetEsxOnlyOnVC(this);
                    serversToDel.Add(this);
                }
                else
                {
                    serversToDel = new List<HostsRow>();
                    serversToDel.Add(this);
                }

                foreach (HostsRow host in serversToDel)
                {
                    details += "Server - " + host.name + "\n\n";
                    if (host.GetBJobsRows().Length != 0 || host.GetBObjectsRows().Length != 0 || host.GetBackupsRows().Length != 0)
                    {
                        details += "\tList of \n\t\t";
                        if (host.GetDeletedObjects().Length > 0)
                        {
                            details += "- objects will be deleted\n\t\t\t";
                            foreach (var orow in host.GetDeletedObjects())
                                details += orow.object_name + "\n\t\t\t";
                        }
                        if (host.GetDeletedJobs().Length > 0)
                        {
                            details += "\r\t\t- jobs will be deleted \n\t\t\t";
                            foreach (var jrow in host.GetDeletedJobs())
                                details += jrow.name + "\n\t\t\t";
                        }
                        if (host.GetModifyedJobs().Length > 0)
                        {
                            details += "\r\t\t- jobs will be modified \n\t\t\t";
                            foreach (var jrow in host.GetModifyedJobs())
                                details += jrow.name + "\n\t\t\t";
                        }
                        if (host.GetDeletedBackups().Length > 0)
                        {
                            details += "\r\t\t- backups will be deleted\n\t\t\t";
                            foreach (var brow in host.GetDeletedBackups())
                                details += "  created  " + brow.creation_time + "\n\t\t\t";
                        }
                        if (host.GetModifyedBackups().Length > 0)
                        {
                            details += "\r\t\t- backups will be modified\n\t\t\t";
                            foreach (var brow in host.GetModifyedBackups())
                                details += "  created  " + brow.creation_time + "\n\t\t\t";
                        }
                       
                    }
                }
                return details;
            }

            public static MainDs.BackupsRow[] SortBackupRowsByDate(MainDs.BackupsRow[] rows)
            {
                for (int i = 0; i < rows.Length; i++)
                    for (int k = i + 1; k < rows.Length; k++)
                    {
                        if (rows[k].creation_time < rows[i].creation_time)
                        {
                            MainDs.BackupsRow row = rows[i];
                            rows[i] = rows[k];
                            rows[k] = row;
                        }
                    }

                return rows;
            }
        }
    }
}

#pragma warning restore 1591
