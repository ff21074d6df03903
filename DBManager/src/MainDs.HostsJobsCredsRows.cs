/*
 * Adds cascading delete logic to typed DataSet rows, plus typed accessors for job and credential
 * rows. HostsRow.DeleteHost drives the cascade. For a host whose type maps to ht_VC, it first
 * handles the hosts parented to it. It then deletes the host's backups and uses SplitBackups and
 * SplitJobs to sort the backups and jobs that reference the host's BObjects rows into delete and
 * modify lists. After deleting those, it removes the object rows, jobs, credentials, folder link
 * and matching LicensedHosts rows. BJobsRow.DeleteRow detaches a job's backups and sessions before
 * deleting the job. Credential rows hold a password either in the row's column or only in memory,
 * depending on savepassword.
 */
#pragma warning disable 1591

namespace DBManager {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class MainDs : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class HostsRow : global::System.Data.DataRow {

            /// <summary>
            /// Sorts the backups linked to the given BObjects rows into two caller-owned lists.
            /// delBackupsList receives each backup whose every ObjectsInBackups link comes from
            /// these objects; modBackupsList receives each backup that also links to other objects.
            /// The lists are appended to, not cleared, so rows the caller put in them stay. The
            /// delete list is then widened with child backups. With an empty borows array, nothing
            /// is added to either list.
            /// </summary>
            private void SplitBackups(MainDs.BObjectsRow [] borows,
                                      System.Collections.Generic.List<MainDs.BackupsRow> modBackupsList,
                                      System.Collections.Generic.List<MainDs.BackupsRow> delBackupsList)
            {
                // Maps a backup id to the number of ObjectsInBackups rows, across all the given
                // objects, that point at that backup; each link row adds one.
                var borow_ids = new System.Collections.Generic.Dictionary<System.Guid, int>();
                foreach (var bor in borows)
                {
                    foreach (var bor2 in bor.GetObjectsInBackupsRows())
                    {
                        // The first link seen for a backup creates its entry with count 1, and
                        // each further link increments it.
                        if (borow_ids.ContainsKey(bor2.backup_id))
                            borow_ids[bor2.backup_id]++;
                        else
                            borow_ids.Add(bor2.backup_id, 1);
                    }
                }
                //distrubute backups
                foreach(var backupID in borow_ids.Keys)
                {
                    // Compares the backup's total link count with the links contributed by these
                    // objects. Example: a backup with 3 ObjectsInBackups rows, all 3 from borows,
                    // gives 3 == 3 and goes to the delete list. If only 2 of its 3 links come from
                    // borows, the counts differ and it goes to the modify list.
                    if(((MainDs)tableHosts.DataSet).tableBackups.FindByid(backupID).GetObjectsInBackupsRows().Length ==
                       borow_ids[backupID]
                    )
                    {
                        // The dictionary keys are distinct, so this loop reaches each backup id
                        // once per call.
                        delBackupsList.Add(((MainDs)tableHosts.DataSet).tableBackups.FindByid(backupID));
                    }
                    else
                    {
                        // Added only if not already present, so a modify list that was passed in
                        // pre-filled does not get this backup twice.
                        if (!modBackupsList.Contains(((MainDs)tableHosts.DataSet).tableBackups.FindByid(backupID)))
                            modBackupsList.Add(((MainDs)tableHosts.DataSet).tableBackups.FindByid(backupID));
                    }
                }
                // Count is re-read on every pass, so rows appended inside the loop are visited too
                // and the delete list grows to include children of children. Example: if backup A
                // is in the list and its child B is appended, B's own children are checked when i
                // reaches B's index.
                for(int i=0;i < delBackupsList.Count;i++)
                {
                    // GetBackupsRows on a BackupsRow returns the backups that hang under it as
                    // children, so a deleted parent takes its children with it.
                    foreach(BackupsRow bkr in delBackupsList[i].GetBackupsRows())
                        {
                        // A child that already sits in the modify list stays there and is not
                        // scheduled for deletion; the inner check keeps the delete list free of
                        // repeats.
                        if(!modBackupsList.Contains(bkr))
                        {
                            if(!delBackupsList.Contains(bkr))
                                delBackupsList.Add(bkr);
                        }
                    }
                }
            }

            /// <summary>
            /// Does the same counting and split as SplitBackups, applied to jobs through
            /// ObjectsInJobs links. A job whose object links all come from borows goes to
            /// delJobsList, and any other linked job goes to modJobsList. Jobs get no child step.
            /// </summary>
            private void SplitJobs(MainDs.BObjectsRow[] borows,
                                      System.Collections.Generic.List<MainDs.BJobsRow> modJobsList,
                                      System.Collections.Generic.List<MainDs.BJobsRow> delJobsList)
            {
                // Maps a job id to the number of ObjectsInJobs rows from the given objects that
                // point at it.
                var borow_ids = new System.Collections.Generic.Dictionary<System.Guid, int>();
                foreach (var bor in borows)
                {
                    foreach (var bor2 in bor.GetObjectsInJobsRows())
                    {
                        if (borow_ids.ContainsKey(bor2.job_id))
                            borow_ids[bor2.job_id]++;
                        else
                            borow_ids.Add(bor2.job_id, 1);
                    }
                }
                //distribute jobs
                foreach (var JobID in borow_ids.Keys)
                {
                    // Example: a job with 4 ObjectsInJobs rows, all 4 from borows, goes to the
                    // delete list; if only 1 of the 4 comes from borows, it goes to the modify
                    // list.
                    if (((MainDs)tableHosts.DataSet).tableBJobs.FindByid(JobID).GetObjectsInJobsRows().Length ==
                       borow_ids[JobID]
                    )
                    {
                        delJobsList.Add(((MainDs)tableHosts.DataSet).tableBJobs.FindByid(JobID));
                    }
                    else
                    {
                        // Contains keeps a job already present in a pre-filled modify list from
                        // being added twice.
                        if (!modJobsList.Contains(((MainDs)tableHosts.DataSet).tableBJobs.FindByid(JobID)))
                            modJobsList.Add(((MainDs)tableHosts.DataSet).tableBJobs.FindByid(JobID));
                    }
                }
            }

            /// <summary>
            /// Returns the rows of the hosts table that are not deleted and whose parent_id equals
            /// vcRow.id, in table order, or an empty list if there are none. The table is reached
            /// through vcRow, so the search runs over the table that row belongs to.
            /// </summary>
            private System.Collections.Generic.List<MainDs.HostsRow> GetEsxOnVC(MainDs.HostsRow vcRow)
            {
                System.Collections.Generic.List<MainDs.HostsRow> retList = new System.Collections.Generic.List<HostsRow>();
                foreach (HostsRow hr in vcRow.tableHosts.Rows)
                {
                    // The state and null checks come first because reading parent_id on a deleted row
                    // or a DBNull value would throw.
                    if (hr.RowState != System.Data.DataRowState.Deleted && !hr.Isparent_idNull() && hr.parent_id == vcRow.id)
                        retList.Add(hr);
                }
                return retList;
            }

            /// <summary>
            /// Works like GetEsxOnVC but keeps only child hosts that have no Folder_Host child
            /// rows. These are exactly the children that DeleteHost removes outright, rather than
            /// detaches, when deleting vcRow.
            /// </summary>
            public System.Collections.Generic.List<MainDs.HostsRow> GetEsxOnlyOnVC(MainDs.HostsRow vcRow)
            {
                System.Collections.Generic.List<MainDs.HostsRow> retList = new System.Collections.Generic.List<HostsRow>();
                foreach (HostsRow hr in vcRow.tableHosts.Rows)
                {
                    if (hr.RowState != System.Data.DataRowState.Deleted && !hr.Isparent_idNull() && hr.parent_id == vcRow.id && hr.GetFolder_HostRows().Length == 0)
                        retList.Add(hr);
                }
                return retList;
            }

            /// <summary>
            /// Deletes this host and everything that hangs off it, in stages, and calls UpdateData
            /// on the owning MainDs between stages. Order matters: the split stage reads links
            /// through this host's BObjects rows, so those rows are deleted only after it. Child
            /// hosts of a VC are deleted by calling this same method on them.
            /// </summary>
            public void DeleteHost()
            {
                // Only a host whose type maps to ht_VC has its child hosts handled here; any other
                // type goes straight to its own rows.
                if (MainDs.GetHostType(type) == HostType.ht_VC)
                {
                    // The child list is built before any deletion, so deleting children does not
                    // disturb the scan over the hosts table.
                    var lst = GetEsxOnVC(this);
                    foreach (var host in lst)
                    {
                        // A child with no folder link is deleted in full, which runs this whole
                        // method for it; a child that sits in a folder is kept and only
                        // unparented.
                        if (host.GetFolder_HostRows().Length == 0)
                            host.DeleteHost();
                        else
                        {
                            // Clearing parent_id leaves the child without a parent, so it no
                            // longer points at the row being deleted. UpdateData runs once for
                            // each child detached this way.
                            host.Setparent_idNull();
                            ((MainDs)tableHosts.DataSet).UpdateData();
                        }
                    }
                }
                // Backups owned directly by this host are deleted first, in the order
                // SortBackupRowsByDate returns them, each through its own DeleteRow.
                BackupsRow[] delRows = SortBackupRowsByDate(GetBackupsRows());
                foreach (var bor in delRows)
                    bor.DeleteRow();
                // All four lists start empty here and are filled only by the two split calls
                // below.
                System.Collections.Generic.List<MainDs.BackupsRow> modBackupsList = new System.Collections.Generic.List<BackupsRow>();
                System.Collections.Generic.List<MainDs.BackupsRow> delBackupsList = new System.Collections.Generic.List<BackupsRow>();
                System.Collections.Generic.List<MainDs.BJobsRow> modJobsList = new System.Collections.Generic.List<BJobsRow>();
                System.Collections.Generic.List<MainDs.BJobsRow> delJobsList = new System.Collections.Generic.List<BJobsRow>();

                // Both splits count links through GetBObjectsRows while the host's object rows
                // still exist; the object rows are deleted further down.
                SplitBackups(GetBObjectsRows(), modBackupsList, delBackupsList);
                SplitJobs(GetBObjectsRows(), modJobsList, delJobsList);
                //delete inner backups
                BackupsRow[] delRows2 = delBackupsList.ToArray();
                // The delete list, including the child backups that SplitBackups appended, goes
                // through the same sorting as the host's own backups before deletion. Backups that
                // landed in the modify list are not touched here.
                foreach (var bor in SortBackupRowsByDate(delRows2))
                {
                    bor.DeleteRow();
                }
                //delete backupobjects
                foreach (var bor in GetBObjectsRows())
                    bor.DeleteRow();

                // Jobs owned directly by the host are joined to the jobs found by SplitJobs. The
                // Contains check keeps each job once, so DeleteRow is not called twice on the same
                // row.
                foreach (var job in GetBJobsRows())
                {
                    if (!delJobsList.Contains(job))
                        delJobsList.Add(job);
                }
                // Each job's DeleteRow clears job_id on its backups and sessions and deletes its
                // ObjectsInJobs rows before deleting the job itself.
                foreach (var job in delJobsList)
                {
                    job.DeleteRow();
                }
                //delete creds
                if (GetSoap_credsRows() != null && GetSoap_credsRows().Length == 1)
                {
                    GetSoap_credsRows()[0].Delete();
                }
                if (GetSsh_credsRows() != null && GetSsh_credsRows().Length == 1)
                {
                    GetSsh_credsRows()[0].Delete();
                }
                // Only the Folder_Host link row is deleted; the folder row it points to is not
                // touched here.
                if (GetFolder_HostRows() != null && GetFolder_HostRows().Length == 1)
                {
                    GetFolder_HostRows()[0].Delete();
                }
                // LicensedHosts rows are matched by name rather than by id, using ordinal,
                // case-sensitive string equality. Every row carrying the same name is deleted.
                foreach(LicensedHostsRow lhr in ((MainDs)tableHosts.DataSet).LicensedHosts.Rows)
                {
                    if (lhr.name == name)
                        lhr.Delete();
                }
                
                ((MainDs)tableHosts.DataSet).UpdateData();
                // UpdateData is called both before and after this Delete, so the child deletions
                // are handed over first and the host row's own deletion second.
                Delete();
                ((MainDs)tableHosts.DataSet).UpdateData();
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class BJobsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// The typed table this row belongs to, cached by the constructor so every accessor can
            /// reach its column objects without casting Table again.
            /// </summary>
            private BJobsDataTable tableBJobs;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal BJobsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableBJobs = ((BJobsDataTable)(this.Table));
            }
            
            /// <summary>
            /// The id column is cast directly with no null guard, so a DBNull value here surfaces
            /// as InvalidCastException rather than StrongTypingException. The same holds for name,
            /// target_host_id, target_dir, is_deleted, result, post_command_run_count, control,
            /// vss_options, vcb_host_id, target_type and description.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableBJobs.idColumn]));
                }
                set {
                    this[this.tableBJobs.idColumn] = value;
                }
            }
            
            /// <summary>
            /// When the column holds DBNull, the int cast fails and the InvalidCastException is
            /// rewrapped as StrongTypingException naming the column. Call IstypeNull first to avoid
            /// it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int type {
                get {
                    try {
                        return ((int)(this[this.tableBJobs.typeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'type\' in table \'BJobs\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBJobs.typeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string name {
                get {
                    return ((string)(this[this.tableBJobs.nameColumn]));
                }
                set {
                    this[this.tableBJobs.nameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid target_host_id {
                get {
                    return ((global::System.Guid)(this[this.tableBJobs.target_host_idColumn]));
                }
                set {
                    this[this.tableBJobs.target_host_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string target_dir {
                get {
                    return ((string)(this[this.tableBJobs.target_dirColumn]));
                }
                set {
                    this[this.tableBJobs.target_dirColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull value reads as string.Empty, so an empty value and a missing one look the
            /// same; Istarget_fileNull tells them apart. Assigning string.Empty stores an empty
            /// string, not DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string target_file {
                get {
                    if (this.Istarget_fileNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableBJobs.target_fileColumn]));
                    }
                }
                set {
                    this[this.tableBJobs.target_fileColumn] = value;
                }
            }
            
            /// <summary>
            /// options follows the same mapping as target_file: DBNull reads as string.Empty, and
            /// IsoptionsNull tells the two cases apart.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string options {
                get {
                    if (this.IsoptionsNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableBJobs.optionsColumn]));
                    }
                }
                set {
                    this[this.tableBJobs.optionsColumn] = value;
                }
            }
            
            /// <summary>
            /// schedule also maps DBNull to string.Empty; use IsscheduleNull to detect a missing
            /// schedule.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string schedule {
                get {
                    if (this.IsscheduleNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableBJobs.scheduleColumn]));
                    }
                }
                set {
                    this[this.tableBJobs.scheduleColumn] = value;
                }
            }
            
            /// <summary>
            /// Unlike target_file, options and schedule, this property reads a DBNull value as null
            /// rather than as an empty string.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string target_host_name {
                get {
                    if (this.Istarget_host_nameNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableBJobs.target_host_nameColumn]));
                    }
                }
                set {
                    this[this.tableBJobs.target_host_nameColumn] = value;
                }
            }
            
            /// <summary>
            /// The column is read and returned as a string, not a number. A DBNull value raises
            /// StrongTypingException, so check Isobjects_countNull first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string objects_count {
                get {
                    try {
                        return ((string)(this[this.tableBJobs.objects_countColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'objects_count\' in table \'BJobs\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBJobs.objects_countColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool is_deleted {
                get {
                    return ((bool)(this[this.tableBJobs.is_deletedColumn]));
                }
                set {
                    this[this.tableBJobs.is_deletedColumn] = value;
                }
            }
            
            /// <summary>
            /// progress is also a string column; DBNull raises StrongTypingException, and
            /// IsprogressNull avoids it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string progress {
                get {
                    try {
                        return ((string)(this[this.tableBJobs.progressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'progress\' in table \'BJobs\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBJobs.progressColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string result {
                get {
                    return ((string)(this[this.tableBJobs.resultColumn]));
                }
                set {
                    this[this.tableBJobs.resultColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull value raises StrongTypingException; Islatest_resultNull tells whether a
            /// result has been stored yet.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int latest_result {
                get {
                    try {
                        return ((int)(this[this.tableBJobs.latest_resultColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'latest_result\' in table \'BJobs\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBJobs.latest_resultColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int post_command_run_count {
                get {
                    return ((int)(this[this.tableBJobs.post_command_run_countColumn]));
                }
                set {
                    this[this.tableBJobs.post_command_run_countColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int control {
                get {
                    return ((int)(this[this.tableBJobs.controlColumn]));
                }
                set {
                    this[this.tableBJobs.controlColumn] = value;
                }
            }
            
            /// <summary>
            /// The unboxing cast needs the column to hold a boxed Int16. Any InvalidCastException
            /// from it is reported with the DBNull message.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short overall_status {
                get {
                    try {
                        return ((short)(this[this.tableBJobs.overall_statusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'overall_status\' in table \'BJobs\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableBJobs.overall_statusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string vss_options {
                get {
                    return ((string)(this[this.tableBJobs.vss_optionsColumn]));
                }
                set {
                    this[this.tableBJobs.vss_optionsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid vcb_host_id {
                get {
                    return ((global::System.Guid)(this[this.tableBJobs.vcb_host_idColumn]));
                }
                set {
                    this[this.tableBJobs.vcb_host_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int target_type {
                get {
                    return ((int)(this[this.tableBJobs.target_typeColumn]));
                }
                set {
                    this[this.tableBJobs.target_typeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string description {
                get {
                    return ((string)(this[this.tableBJobs.descriptionColumn]));
                }
                set {
                    this[this.tableBJobs.descriptionColumn] = value;
                }
            }
            
            /// <summary>
            /// The parent host is found through the FK_Hosts_BJobs relation; assigning this
            /// property reattaches the job to another host row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow HostsRow {
                get {
                    return ((HostsRow)(this.GetParentRow(this.Table.ParentRelations["FK_Hosts_BJobs"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Hosts_BJobs"]);
                }
            }
            
            /// <summary>
            /// Each Is…Null and Set…Null pair tests or stores DBNull in one column. After
            /// SettypeNull, reading type throws StrongTypingException unless IstypeNull is checked
            /// first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IstypeNull() {
                return this.IsNull(this.tableBJobs.typeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SettypeNull() {
                this[this.tableBJobs.typeColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// After Settarget_fileNull, target_file reads back as string.Empty, not as null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Istarget_fileNull() {
                return this.IsNull(this.tableBJobs.target_fileColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Settarget_fileNull() {
                this[this.tableBJobs.target_fileColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsoptionsNull() {
                return this.IsNull(this.tableBJobs.optionsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetoptionsNull() {
                this[this.tableBJobs.optionsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsscheduleNull() {
                return this.IsNull(this.tableBJobs.scheduleColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetscheduleNull() {
                this[this.tableBJobs.scheduleColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// After Settarget_host_nameNull, target_host_name reads back as null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Istarget_host_nameNull() {
                return this.IsNull(this.tableBJobs.target_host_nameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Settarget_host_nameNull() {
                this[this.tableBJobs.target_host_nameColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// objects_count, progress, latest_result and overall_status throw on DBNull, so these
            /// tests are the way to read them without an exception.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isobjects_countNull() {
                return this.IsNull(this.tableBJobs.objects_countColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setobjects_countNull() {
                this[this.tableBJobs.objects_countColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsprogressNull() {
                return this.IsNull(this.tableBJobs.progressColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetprogressNull() {
                this[this.tableBJobs.progressColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Islatest_resultNull() {
                return this.IsNull(this.tableBJobs.latest_resultColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setlatest_resultNull() {
                this[this.tableBJobs.latest_resultColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Isoverall_statusNull() {
                return this.IsNull(this.tableBJobs.overall_statusColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Setoverall_statusNull() {
                this[this.tableBJobs.overall_statusColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// If the table has no FK_BJobs_BSessions child relation, the result is an empty array
            /// rather than null, so callers can loop without a null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BSessionsRow[] GetBSessionsRows() {
                if ((this.Table.ChildRelations["FK_BJobs_BSessions"] == null)) {
                    return new BSessionsRow[0];
                }
                else {
                    return ((BSessionsRow[])(base.GetChildRows(this.Table.ChildRelations["FK_BJobs_BSessions"])));
                }
            }
            
            /// <summary>
            /// Returns an empty array when the FK_BJobs_ObjectsInJobs relation is absent; SplitJobs
            /// and DeleteRow rely on always getting an array.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ObjectsInJobsRow[] GetObjectsInJobsRows() {
                if ((this.Table.ChildRelations["FK_BJobs_ObjectsInJobs"] == null)) {
                    return new ObjectsInJobsRow[0];
                }
                else {
                    return ((ObjectsInJobsRow[])(base.GetChildRows(this.Table.ChildRelations["FK_BJobs_ObjectsInJobs"])));
                }
            }
            
            /// <summary>
            /// The child relation here is named BJobs_Backups, without the FK_ prefix used by the
            /// other two relations; it also yields an empty array when absent.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public BackupsRow[] GetBackupsRows() {
                if ((this.Table.ChildRelations["BJobs_Backups"] == null)) {
                    return new BackupsRow[0];
                }
                else {
                    return ((BackupsRow[])(base.GetChildRows(this.Table.ChildRelations["BJobs_Backups"])));
                }
            }
            /// <summary>
            /// Deletes this job while keeping its backups and sessions: those only lose their
            /// job_id, and the ObjectsInJobs link rows are the only children deleted. UpdateData
            /// runs after each of the four stages.
            /// </summary>
            public void DeleteRow()
            {
                foreach (var bkRow in GetBackupsRows())
                {
                    // job_id is written by column name through the untyped indexer, which detaches
                    // the backup from the job while leaving the backup row in place.
                    bkRow["job_id"] = System.DBNull.Value;
                }
                ((MainDs)tableBJobs.DataSet).UpdateData();
                // Sessions are detached the same way: their job_id becomes DBNull, and the session
                // rows themselves stay.
                foreach (var bkRow in GetBSessionsRows())
                {
                    bkRow["job_id"] = System.DBNull.Value;
                }
                ((MainDs)tableBJobs.DataSet).UpdateData();
                // The job's membership rows are deleted outright, since they only link this job to
                // objects.
                foreach (var bkRow in GetObjectsInJobsRows())
                {
                    bkRow.Delete();
                }
                ((MainDs)tableBJobs.DataSet).UpdateData();
                // The job row itself is deleted last, once no backup or session refers to it and
                // its link rows are gone.
                Delete();
                ((MainDs)tableBJobs.DataSet).UpdateData();
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class Soap_credsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// The typed table for this row, cached at construction for the column lookups below.
            /// </summary>
            private Soap_credsDataTable tableSoap_creds;

            /// <summary>
            /// Set to true by the Password setter and never reset in this class; IsPasswordSet
            /// reports it.
            /// </summary>
            private bool isPasswordSet = false;

            /// <summary>
            /// Holds the password only within this row object while savepassword is false; the
            /// Password setter never writes it to the password column.
            /// </summary>
            private string memPassword = string.Empty;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Soap_credsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSoap_creds = ((Soap_credsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableSoap_creds.idColumn]));
                }
                set {
                    this[this.tableSoap_creds.idColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull host_id raises StrongTypingException; check Ishost_idNull before reading
            /// it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid host_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableSoap_creds.host_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'host_id\' in table \'Soap_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoap_creds.host_idColumn] = value;
                }
            }
            
            /// <summary>
            /// This is the raw column value, with DBNull read as string.Empty. Password chooses
            /// between this column and memPassword.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string password {
                get {
                    if (this.IspasswordNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableSoap_creds.passwordColumn]));
                    }
                }
                set {
                    this[this.tableSoap_creds.passwordColumn] = value;
                }
            }
            
            /// <summary>
            /// port and proxyport throw StrongTypingException on DBNull; IsportNull and
            /// IsproxyportNull test for it first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int port {
                get {
                    try {
                        return ((int)(this[this.tableSoap_creds.portColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'port\' in table \'Soap_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoap_creds.portColumn] = value;
                }
            }
            
            /// <summary>
            /// A missing proxy address reads as string.Empty.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string proxyip {
                get {
                    if (this.IsproxyipNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableSoap_creds.proxyipColumn]));
                    }
                }
                set {
                    this[this.tableSoap_creds.proxyipColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int proxyport {
                get {
                    try {
                        return ((int)(this[this.tableSoap_creds.proxyportColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'proxyport\' in table \'Soap_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoap_creds.proxyportColumn] = value;
                }
            }
            
            /// <summary>
            /// A missing user name reads as string.Empty, the same as an empty one; IsuserNull
            /// tells them apart.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string user {
                get {
                    if (this.IsuserNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableSoap_creds.userColumn]));
                    }
                }
                set {
                    this[this.tableSoap_creds.userColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull value raises StrongTypingException. Password reads this flag on every get
            /// and set, so it throws too while the flag is DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool savepassword {
                get {
                    try {
                        return ((bool)(this[this.tableSoap_creds.savepasswordColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'savepassword\' in table \'Soap_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoap_creds.savepasswordColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool useproxy {
                get {
                    try {
                        return ((bool)(this[this.tableSoap_creds.useproxyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'useproxy\' in table \'Soap_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSoap_creds.useproxyColumn] = value;
                }
            }
            
            /// <summary>
            /// enabled is cast without a null guard, so a DBNull value raises InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool enabled {
                get {
                    return ((bool)(this[this.tableSoap_creds.enabledColumn]));
                }
                set {
                    this[this.tableSoap_creds.enabledColumn] = value;
                }
            }
            
            /// <summary>
            /// The parent host is reached through the Hosts_Soap_creds relation.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public HostsRow HostsRow {
                get {
                    return ((HostsRow)(this.GetParentRow(this.Table.ParentRelations["Hosts_Soap_creds"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Hosts_Soap_creds"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Ishost_idNull() {
                return this.IsNull(this.tableSoap_creds.host_idColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void Sethost_idNull() {
                this[this.tableSoap_creds.host_idColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IspasswordNull() {
                return this.IsNull(this.tableSoap_creds.passwordColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetpasswordNull() {
                this[this.tableSoap_creds.passwordColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsportNull() {
                return this.IsNull(this.tableSoap_creds.portColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetportNull() {
                this[this.tableSoap_creds.portColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsproxyipNull() {
                return this.IsNull(this.tableSoap_creds.proxyipColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetproxyipNull() {
                this[this.tableSoap_creds.proxyipColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsproxyportNull() {
                return this.IsNull(this.tableSoap_creds.proxyportColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetproxyportNull() {
                this[this.tableSoap_creds.proxyportColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsuserNull() {
                return this.IsNull(this.tableSoap_creds.userColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetuserNull() {
                this[this.tableSoap_creds.userColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IssavepasswordNull() {
                return this.IsNull(this.tableSoap_creds.savepasswordColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetsavepasswordNull() {
                this[this.tableSoap_creds.savepasswordColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsuseproxyNull() {
                return this.IsNull(this.tableSoap_creds.useproxyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetuseproxyNull() {
                this[this.tableSoap_creds.useproxyColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Returns true once Password has been assigned on this row object, or whenever
            /// savepassword is true, even if the password column is DBNull. Because of the
            /// short-circuit, savepassword is read only while isPasswordSet is still false.
            /// </summary>
            public bool IsPasswordSet()
            {
                return isPasswordSet || savepassword;
            }

            /// <summary>
            /// Chooses where the password lives from the current savepassword value on every get
            /// and set. Example: with savepassword false, setting "x" stores it in memPassword and
            /// leaves the column untouched. If savepassword later becomes true, Password returns
            /// the column, which is string.Empty when DBNull, not "x".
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
                    // Validation runs before any field changes, so an exception from it leaves
                    // isPasswordSet and both stores as they were.
                    CommonTools.CCommonValidator.ValidateLength("Password", value, 0, 512);
                    // The flag is set even when the assigned value is empty.
                    isPasswordSet = true;
                    if (savepassword)
                    {
                        // Goes through the password column property, so the value is stored in the
                        // row.
                        password = value;
                    }
                    else
                        memPassword = value;
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class Ssh_credsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// The typed table for this row, cached at construction for the column lookups below.
            /// </summary>
            private Ssh_credsDataTable tableSsh_creds;

            private bool isPasswordSet = false;

            private string memPassword = string.Empty;

            /// <summary>
            /// Starts as an empty string rather than null.
            /// </summary>
            private string memRootPassword = string.Empty;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal Ssh_credsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSsh_creds = ((Ssh_credsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid id {
                get {
                    return ((global::System.Guid)(this[this.tableSsh_creds.idColumn]));
                }
                set {
                    this[this.tableSsh_creds.idColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull host_id raises StrongTypingException rather than returning a default Guid.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Guid host_id {
                get {
                    try {
                        return ((global::System.Guid)(this[this.tableSsh_creds.host_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'host_id\' in table \'Ssh_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSsh_creds.host_idColumn] = value;
                }
            }
            
            /// <summary>
            /// buffersize, endftport, startftport and port all rewrap the failed int cast on DBNull
            /// as StrongTypingException naming the column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int buffersize {
                get {
                    try {
                        return ((int)(this[this.tableSsh_creds.buffersizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'buffersize\' in table \'Ssh_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSsh_creds.buffersizeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int endftport {
                get {
                    try {
                        return ((int)(this[this.tableSsh_creds.endftportColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'endftport\' in table \'Ssh_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSsh_creds.endftportColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull flag raises StrongTypingException instead of reading as false.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool isftserver {
                get {
                    try {
                        return ((bool)(this[this.tableSsh_creds.isftserverColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'isftserver\' in table \'Ssh_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSsh_creds.isftserverColumn] = value;
                }
            }
            
            /// <summary>
            /// A DBNull password reads as string.Empty, the same mapping as in Soap_credsRow.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string password {
                get {
                    if (this.IspasswordNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableSsh_creds.passwordColumn]));
                    }
                }
                set {
                    this[this.tableSsh_creds.passwordColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int port {
                get {
                    try {
                        return ((int)(this[this.tableSsh_creds.portColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'port\' in table \'Ssh_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSsh_creds.portColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int startftport {
                get {
                    try {
                        return ((int)(this[this.tableSsh_creds.startftportColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'startftport\' in table \'Ssh_creds\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSsh_creds.startftportColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
