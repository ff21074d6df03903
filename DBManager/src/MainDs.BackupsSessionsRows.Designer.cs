#pragma warning disable 1591

using System;
using System.Collections.Generic;

namespace DBManager {
    
    
    public partial class MainDs : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class BackupsRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BJobsRow BJobsRow {
                get {
                    return ((BJobsRow)(this.GetParentRow(this.Table.ParentRelations["BJobs_Backups"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["BJobs_Backups"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Islinked_rollbackNull() {
                return this.IsNull(this.tableBackups.linked_rollbackColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setlinked_rollbackNull() {
                this[this.tableBackups.linked_rollbackColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isjob_idNull() {
                return this.IsNull(this.tableBackups.job_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setjob_idNull() {
                this[this.tableBackups.job_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Ishost_nameNull() {
                return this.IsNull(this.tableBackups.host_nameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Sethost_nameNull() {
                this[this.tableBackups.host_nameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isstr_idNull() {
                return this.IsNull(this.tableBackups.str_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setstr_idNull() {
                this[this.tableBackups.str_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isstr_linked_rollbackNull() {
                return this.IsNull(this.tableBackups.str_linked_rollbackColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setstr_linked_rollbackNull() {
                this[this.tableBackups.str_linked_rollbackColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isjob_typeNull() {
                return this.IsNull(this.tableBackups.job_typeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setjob_typeNull() {
                this[this.tableBackups.job_typeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isfile_nameNull() {
                return this.IsNull(this.tableBackups.file_nameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setfile_nameNull() {
                this[this.tableBackups.file_nameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsstatsNull() {
                return this.IsNull(this.tableBackups.statsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetstatsNull() {
                this[this.tableBackups.statsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BackupsRow[] GetBackupsRows() {
                if ((this.Table.ChildRelations["FK_Backups_Backups"] == null)) {
                    return new BackupsRow[0];
                }
                else {
                    return ((BackupsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Backups_Backups"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ObjectsInBackupsRow[] GetObjectsInBackupsRows() {
                if ((this.Table.ChildRelations["Backups_ObjectsInBackups"] == null)) {
                    return new ObjectsInBackupsRow[0];
                }
                else {
                    return ((ObjectsInBackupsRow[])(this.GetChildRows(this.Table.ChildRelations["Backups_ObjectsInBackups"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BSessionInfoRow[] GetBSessionInfoRows() {
                if ((this.Table.ChildRelations["Backups_BSessionInfo"] == null)) {
                    return new BSessionInfoRow[0];
                }
                else {
                    return ((BSessionInfoRow[])(this.GetChildRows(this.Table.ChildRelations["Backups_BSessionInfo"])));
                }
            }

            public void DeleteRow()
            {
                foreach (BSessionInfoRow row in GetBSessionInfoRows())
                {
                    row["object_id"] = DBNull.Value;
                    row["backup_id"] = DBNull.Value;
                }
                (Table.DataSet as MainDs).UpdateData();
                foreach (ObjectsInBackupsRow row in GetObjectsInBackupsRows())
                {
                    row.DeleteRow();
                }
                (Table.DataSet as MainDs).UpdateData();
                BackupsRow prevBackup = PrevBackup;

                if (prevBackup != null)
                {
                    // if this record is last in chain - move Id to previous backup record
                    if (linked_rollback == id)
                        prevBackup["linked_rollback"] = prevBackup.id;
                    // otherwise - relink records chain
                    else
                        prevBackup["linked_rollback"] = linked_rollback;
                    (Table.DataSet as MainDs).UpdateData();
                }
                Delete();
                (Table.DataSet as MainDs).UpdateData();
            }

            public List<BackupsRow> FindRollbacks()
            {
                List<BackupsRow> list = new List<BackupsRow>();
                FindRollbacks(list, id);
                return list;
            }

            private void FindRollbacks(List<BackupsRow> rows, Guid id)
            {
                foreach (BackupsRow row in tableBackups.Rows)
                {
                    if (row.id == id) continue;
                    if (row.linked_rollback == id)
                    {
                        rows.Add(row);
                        FindRollbacks(rows, row.id);
                        break;
                    }
                }
            }

            /// <summary>
            /// get rollback record - next in chain
            /// </summary>
            /// <returns>found record or null</returns>
            public BackupsRow GetRollback()
            {
                foreach (BackupsRow row in tableBackups.Rows)
                {
                    if (row.id == id) continue;
                    if (row.linked_rollback == id)
                    {
                        return row;
                    }
                }
                return null;
            }

            /// <summary>
            /// get next backup record (if we have chain in DB)
            /// </summary>
            public BackupsRow NextBackup
            {
                get
                {
                    BackupsRow[] rows =
                        Table.Select(String.Format("id = '{0}' AND id <> '{1}'", linked_rollback.ToString(), id.ToString()))
                        as BackupsRow[];
                    if (rows.Length == 1) return rows[0];
                    return null;
                }
            }
            /// <summary>
            /// get prev backup record (if we have chain in DB)
            /// </summary>
            public BackupsRow PrevBackup
            {
                get
                {
                    BackupsRow[] rows =
                        Table.Select(String.Format("linked_rollback = '{0}'", id.ToString()))
                        as BackupsRow[];
                    if (rows != null && rows.Length > 0)
                    {
                        if (rows[0].id == rows[0].linked_rollback)
                        {
                            if (rows.Length != 2) return null;
                            return rows[1];
                        }
                        else return rows[0];
                    }
                    return null;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ObjectsInBackupsRow : global::System.Data.DataRow {
            
            private ObjectsInBackupsDataTable tableObjectsInBackups;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal ObjectsInBackupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableObjectsInBackups = ((ObjectsInBackupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableObjectsInBackups.idColumn]));
                }
                set {
                    this[this.tableObjectsInBackups.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid object_id {
                get {
                    return ((global::System.Guid)(this[this.tableObjectsInBackups.object_idColumn]));
                }
                set {
                    this[this.tableObjectsInBackups.object_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid backup_id {
                get {
                    return ((global::System.Guid)(this[this.tableObjectsInBackups.backup_idColumn]));
                }
                set {
                    this[this.tableObjectsInBackups.backup_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string str_backup_id {
                get {
                    try {
                        return ((string)(this[this.tableObjectsInBackups.str_backup_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'str_backup_id\' in table \'ObjectsInBackups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObjectsInBackups.str_backup_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string filename {
                get {
                    if (this.IsfilenameNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableObjectsInBackups.filenameColumn]));
                    }
                }
                set {
                    this[this.tableObjectsInBackups.filenameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool is_corrupted {
                get {
                    return ((bool)(this[this.tableObjectsInBackups.is_corruptedColumn]));
                }
                set {
                    this[this.tableObjectsInBackups.is_corruptedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid next_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableObjectsInBackups.next_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'next_id\' in table \'ObjectsInBackups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObjectsInBackups.next_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string inside_dir {
                get {
                    try {
                        return ((string)(this[this.tableObjectsInBackups.inside_dirColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'inside_dir\' in table \'ObjectsInBackups\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableObjectsInBackups.inside_dirColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int state {
                get {
                    return ((int)(this[this.tableObjectsInBackups.stateColumn]));
                }
                set {
                    this[this.tableObjectsInBackups.stateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool is_full {
                get {
                    return ((bool)(this[this.tableObjectsInBackups.is_fullColumn]));
                }
                set {
                    this[this.tableObjectsInBackups.is_fullColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime creation_time {
                get {
                    return ((global::System.DateTime)(this[this.tableObjectsInBackups.creation_timeColumn]));
                }
                set {
                    this[this.tableObjectsInBackups.creation_timeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BObjectsRow BObjectsRow {
                get {
                    return ((BObjectsRow)(this.GetParentRow(this.Table.ParentRelations["BObjects_ObjectsInBackups"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["BObjects_ObjectsInBackups"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BackupsRow BackupsRow {
                get {
                    return ((BackupsRow)(this.GetParentRow(this.Table.ParentRelations["Backups_ObjectsInBackups"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Backups_ObjectsInBackups"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ObjectsInBackupsRow ObjectsInBackupsRowParent {
                get {
                    return ((ObjectsInBackupsRow)(this.GetParentRow(this.Table.ParentRelations["NextOIB"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["NextOIB"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isstr_backup_idNull() {
                return this.IsNull(this.tableObjectsInBackups.str_backup_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setstr_backup_idNull() {
                this[this.tableObjectsInBackups.str_backup_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsfilenameNull() {
                return this.IsNull(this.tableObjectsInBackups.filenameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetfilenameNull() {
                this[this.tableObjectsInBackups.filenameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isnext_idNull() {
                return this.IsNull(this.tableObjectsInBackups.next_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setnext_idNull() {
                this[this.tableObjectsInBackups.next_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isinside_dirNull() {
                return this.IsNull(this.tableObjectsInBackups.inside_dirColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setinside_dirNull() {
                this[this.tableObjectsInBackups.inside_dirColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public ObjectsInBackupsRow[] GetObjectsInBackupsRows() {
                if ((this.Table.ChildRelations["NextOIB"] == null)) {
                    return new ObjectsInBackupsRow[0];
                }
                else {
                    return ((ObjectsInBackupsRow[])(this.GetChildRows(this.Table.ChildRelations["NextOIB"])));
                }
            }

            public ObjectsInBackupsRow PrevObjectInBackups
            {
                get
                {
                    ObjectsInBackupsRow[] rows =
                        (Table as ObjectsInBackupsDataTable).Select(String.Format("next_id='{0}'", id.ToString()))
                        as ObjectsInBackupsRow[];
                    if (rows == null || rows.Length == 0) return null;
                    else return rows[0];
                }
            }

            public ObjectsInBackupsRow GetStartedReplicaInList()
            {
                foreach (ObjectsInBackupsRow row in GetAllList())
                {
                    if (row.state == (int)ObjectState.ReplicationStarted)
                        return row;
                }
                return null;
            }

            public ObjectsInBackupsRow[] GetAllList()
            {
                List<ObjectsInBackupsRow> list = new List<ObjectsInBackupsRow>();
                ObjectsInBackupsRow row = this;
                ObjectsInBackupsRow prevRow = row.PrevObjectInBackups;
                while (prevRow != null)
                {
                    row = prevRow;
                    prevRow = row.PrevObjectInBackups;
                }
                while (row != null)
                {
                    list.Add(row);
                    if (row.Isnext_idNull()) break;
                    row = row.ObjectsInBackupsRowParent;
                }
                return list.ToArray();
            }

            public void DeleteRow()
            {
                ObjectsInBackupsRow prevRow = PrevObjectInBackups;
                if (prevRow != null)
                {
                    if (Isnext_idNull())
                        prevRow["next_id"] = DBNull.Value;
                    else
                        prevRow["next_id"] = next_id;
                    (Table.DataSet as MainDs).UpdateData();
                }
                Delete();
            }

            public void LinkwiseDelete()
            {
                CommonTools.LogFile.AppendToLog((int)CommonTools.LogMessageType.Info, "Linkwise delete backup record in DB. Id = {{{0}}}", id.ToString());
                BackupsRow backup = BackupsRow;

                DeleteRow();
                // if this is last object - we have to delete this backup
                if (backup.GetObjectsInBackupsRows().Length == 0)
                {
                    BackupsRow prevBackup = backup.PrevBackup;
                    CommonTools.LogFile.AppendToLog((int)CommonTools.LogMessageType.Info, "This is the last backup record - so delete backup record. Previous backup Id : {{{0}}}", prevBackup == null ? "null" : prevBackup.id.ToString());
                    if (prevBackup != null)
                    {
                        // if this record is last in chain - move Id to previous backup record
                        if (backup.linked_rollback == backup.id)
                        {
                            CommonTools.LogFile.AppendToLog((int)CommonTools.LogMessageType.Info, "Make record {0} as last one", prevBackup.id.ToString());
                            prevBackup.linked_rollback = prevBackup.id;
                        }
                        // otherwise - relink records chain
                        else
                        {
                            CommonTools.LogFile.AppendToLog((int)CommonTools.LogMessageType.Info, "Relink record {0} to {1}", prevBackup.id.ToString(), backup.linked_rollback.ToString());
                            prevBackup.linked_rollback = backup.linked_rollback;
                        }
                        (Table.DataSet as MainDs).UpdateData();
                    }
                    backup.Delete();
                }
                (Table.DataSet as MainDs).UpdateData();
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BSessionsRow : global::System.Data.DataRow {
            
            private BSessionsDataTable tableBSessions;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal BSessionsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBSessions = ((BSessionsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableBSessions.idColumn]));
                }
                set {
                    this[this.tableBSessions.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime creation_time {
                get {
                    return ((global::System.DateTime)(this[this.tableBSessions.creation_timeColumn]));
                }
                set {
                    this[this.tableBSessions.creation_timeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid job_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableBSessions.job_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'job_id\' in table \'BSessions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBSessions.job_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string job_name {
                get {
                    return ((string)(this[this.tableBSessions.job_nameColumn]));
                }
                set {
                    this[this.tableBSessions.job_nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int overall_status {
                get {
                    return ((int)(this[this.tableBSessions.overall_statusColumn]));
                }
                set {
                    this[this.tableBSessions.overall_statusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int progress {
                get {
                    try {
                        return ((int)(this[this.tableBSessions.progressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'progress\' in table \'BSessions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBSessions.progressColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int job_type {
                get {
                    return ((int)(this[this.tableBSessions.job_typeColumn]));
                }
                set {
                    this[this.tableBSessions.job_typeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string description {
                get {
                    try {
                        return ((string)(this[this.tableBSessions.descriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'description\' in table \'BSessions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBSessions.descriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime end_time {
                get {
                    return ((global::System.DateTime)(this[this.tableBSessions.end_timeColumn]));
                }
                set {
                    this[this.tableBSessions.end_timeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string operation {
                get {
                    return ((string)(this[this.tableBSessions.operationColumn]));
                }
                set {
                    this[this.tableBSessions.operationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int total_objects {
                get {
                    return ((int)(this[this.tableBSessions.total_objectsColumn]));
                }
                set {
                    this[this.tableBSessions.total_objectsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int processed_objects {
                get {
                    return ((int)(this[this.tableBSessions.processed_objectsColumn]));
                }
                set {
                    this[this.tableBSessions.processed_objectsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long total_size {
                get {
                    return ((long)(this[this.tableBSessions.total_sizeColumn]));
                }
                set {
                    this[this.tableBSessions.total_sizeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long processed_size {
                get {
                    return ((long)(this[this.tableBSessions.processed_sizeColumn]));
                }
                set {
                    this[this.tableBSessions.processed_sizeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool is_retry {
                get {
                    return ((bool)(this[this.tableBSessions.is_retryColumn]));
                }
                set {
                    this[this.tableBSessions.is_retryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BJobsRow BJobsRow {
                get {
                    return ((BJobsRow)(this.GetParentRow(this.Table.ParentRelations["FK_BJobs_BSessions"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_BJobs_BSessions"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isjob_idNull() {
                return this.IsNull(this.tableBSessions.job_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setjob_idNull() {
                this[this.tableBSessions.job_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsprogressNull() {
                return this.IsNull(this.tableBSessions.progressColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetprogressNull() {
                this[this.tableBSessions.progressColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsdescriptionNull() {
                return this.IsNull(this.tableBSessions.descriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetdescriptionNull() {
                this[this.tableBSessions.descriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BSessionInfoRow[] GetBSessionInfoRows() {
                if ((this.Table.ChildRelations["FK_BSessions_BSessionInfo"] == null)) {
                    return new BSessionInfoRow[0];
                }
                else {
                    return ((BSessionInfoRow[])(this.GetChildRows(this.Table.ChildRelations["FK_BSessions_BSessionInfo"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BSessionInfoRow : global::System.Data.DataRow {
            
            private BSessionInfoDataTable tableBSessionInfo;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal BSessionInfoRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBSessionInfo = ((BSessionInfoDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableBSessionInfo.idColumn]));
                }
                set {
                    this[this.tableBSessionInfo.idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid session_id {
                get {
                    return ((global::System.Guid)(this[this.tableBSessionInfo.session_idColumn]));
                }
                set {
                    this[this.tableBSessionInfo.session_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime creation_time {
                get {
                    return ((global::System.DateTime)(this[this.tableBSessionInfo.creation_timeColumn]));
                }
                set {
                    this[this.tableBSessionInfo.creation_timeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string object_name {
                get {
                    return ((string)(this[this.tableBSessionInfo.object_nameColumn]));
                }
                set {
                    this[this.tableBSessionInfo.object_nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int status {
                get {
                    return ((int)(this[this.tableBSessionInfo.statusColumn]));
                }
                set {
                    this[this.tableBSessionInfo.statusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string reason {
                get {
                    try {
                        return ((string)(this[this.tableBSessionInfo.reasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'reason\' in table \'BSessionInfo\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBSessionInfo.reasonColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid backup_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableBSessionInfo.backup_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'backup_id\' in table \'BSessionInfo\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBSessionInfo.backup_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.Guid object_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableBSessionInfo.object_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'object_id\' in table \'BSessionInfo\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBSessionInfo.object_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime end_time {
                get {
                    return ((global::System.DateTime)(this[this.tableBSessionInfo.end_timeColumn]));
                }
                set {
                    this[this.tableBSessionInfo.end_timeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string operation {
                get {
                    return ((string)(this[this.tableBSessionInfo.operationColumn]));
                }
                set {
                    this[this.tableBSessionInfo.operationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int total_objects {
                get {
                    return ((int)(this[this.tableBSessionInfo.total_objectsColumn]));
                }
                set {
                    this[this.tableBSessionInfo.total_objectsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int processed_objects {
                get {
                    return ((int)(this[this.tableBSessionInfo.processed_objectsColumn]));
                }
                set {
                    this[this.tableBSessionInfo.processed_objectsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long total_size {
                get {
                    return ((long)(this[this.tableBSessionInfo.total_sizeColumn]));
                }
                set {
                    this[this.tableBSessionInfo.total_sizeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public long processed_size {
                get {
                    return ((long)(this[this.tableBSessionInfo.processed_sizeColumn]));
                }
                set {
                    this[this.tableBSessionInfo.processed_sizeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int mode {
                get {
                    return ((int)(this[this.tableBSessionInfo.modeColumn]));
                }
                set {
                    this[this.tableBSessionInfo.modeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BSessionsRow BSessionsRow {
                get {
                    return ((BSessionsRow)(this.GetParentRow(this.Table.ParentRelations["FK_BSessions_BSessionInfo"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_BSessions_BSessionInfo"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BackupsRow BackupsRow {
                get {
                    return ((BackupsRow)(this.GetParentRow(this.Table.ParentRelations["Backups_BSessionInfo"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Backups_BSessionInfo"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public BObjectsRow BObjectsRow {
                get {
                    return ((BObjectsRow)(this.GetParentRow(this.Table.ParentRelations["BObjects_BSessionInfo"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["BObjects_BSessionInfo"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsreasonNull() {
                return this.IsNull(this.tableBSessionInfo.reasonColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetreasonNull() {
                this[this.tableBSessionInfo.reasonColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isbackup_idNull() {
                return this.IsNull(this.tableBSessionInfo.backup_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setbackup_idNull() {
                this[this.tableBSessionInfo.backup_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool Isobject_idNull() {
                return this.IsNull(this.tableBSessionInfo.object_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void Setobject_idNull() {
                this[this.tableBSessionInfo.object_idColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class LicensedHostsRow : global::System.Data.DataRow {
            
            private LicensedHostsDataTable tableLicensedHosts;
        }
    }
}
