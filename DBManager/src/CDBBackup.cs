/*
 * Wraps rows of the Backups table of MainDS as CDBBackup objects, and rows of LicensedHosts as
 * CDBLicensedHost objects, reading and writing columns through properties. Backups form chains
 * through linked_rollback: a current backup points to itself, and a rollback points to the newer
 * backup it rolls back to. FindRollback and FindRollbacks follow these links backwards, and
 * FindLastBackup follows them forwards. Static Create methods add rows to the in-memory tables,
 * and only some of them call UpdateData to persist. Find methods return null when nothing matches,
 * while the matching Get methods throw CommonException instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using CommonTools;
using IxreRex;
using System.IO;

namespace DBManager
{
    public class CDBBackup
    {
        /// <summary>
        /// Version stamped on rows made by the host-and-job Create overload. CreateRollback copies
        /// the source row's version instead.
        /// </summary>
        public const int VERSION = 1;

        private CDBManager _man;
        private MainDs.BackupsRow _row;

        public MainDs.BackupsRow Row
        {
            get
            {
                return _row;
            }
        }

        public CDBManager DBManager
        {
            get
            {
                return _man;
            }
        }

        public Guid Id
        {
            get
            {
                return _row.id;
            }
        }

        public DateTime CreationTime
        {
            get
            {
                return _row.creation_time;
            }
        }

        public Guid HostId
        {
            get
            {
                return _row.host_id;
            }
        }

        public string HostName
        {
            get
            {
                return _row.host_name;
            }
        }

        public CDBHost Host
        {
            get
            {
                return CDBHost.Get(_man, _row.host_id);
            }
        }

        public Guid JobId
        {
            get
            {
                // job_id stays null when the detailed Create overload is given Guid.Empty, and
                // this getter maps that null back to Guid.Empty.
                if (!_row.Isjob_idNull())
                {
                    return _row.job_id;
                }
                return Guid.Empty;
            }
        }

        public CDBJob.EType JobType
        {
            get
            {
                return (CDBJob.EType)_row.job_type;
            }
        }

        public string JobName
        {
            get
            {
                return _row.job_name;
            }
        }

        public string FileName
        {
            get
            {
                if (!_row.Isfile_nameNull())
                {
                    return _row.file_name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string FileNameFromObject
        {
            get
            {
                // Reads the filename copied into the first ObjectsInBackups row. It throws
                // IndexOutOfRangeException when the backup has no object rows, which
                // FileNameIsNull reports beforehand.
                return _row.GetObjectsInBackupsRows()[0].filename;
            }
        }

        public Guid NextId
        {
            get
            {
                // Id of the newer backup this one rolls back to. For a backup that is not a
                // rollback it equals Id.
                return _row.linked_rollback;
            }
        }

        public long Version
        {
            get
            {
                return _row.version;
            }
        }

        public CDBBackup PrevBackup
        {
            get
            {
                // Returns null at the start of the chain, where the row has no previous backup.
                MainDs.BackupsRow bbRow = _row.PrevBackup;
                if (bbRow == null)
                    return null;
                return new CDBBackup(_man, bbRow);
            }
        }

        /// <summary>
        /// Turns this backup into a rollback of currentbackup: the link now points forward to it,
        /// and the stored stats are cleared so GetStats returns null afterwards. Nothing is
        /// persisted here, so calling UpdateData is left to the caller.
        /// </summary>
        public void TransformToRollback(CDBBackup currentbackup)
        {
            LogFile.AppendToLog(1, "Transforming to rollback. This backup id: {{{0}}}, currentbackup id: {{{1}}}", _row.id.ToString(), currentbackup.Id.ToString());
            _row.linked_rollback = currentbackup.Id;
            _row.is_rollback = true;
            _row.SetstatsNull();
        }

        public CDBBackup(CDBManager man, MainDs.BackupsRow row)
        {
            _man = man;
            _row = row;
        }

        /// <summary>
        /// Adds a backup row and persists it with UpdateData. With nextBackup given, the row
        /// becomes a rollback linked to it; with null, it links to itself as a current backup.
        /// Example: a nextBackup with Id B gives linked_rollback = B and is_rollback = true.
        /// </summary>
        public static CDBBackup Create(CDBManager man, Guid hostId, string fileName, DateTime creationTime, CDBBackup nextBackup, Guid jobId, string jobName, int jobType, int version)
        {
            LogFile.AppendToLog(1, "Creating backup, hostID {{{0}}}, fileName \"{1}\", creationTime {2}, nextBackup {{{3}}}, jobID {{{4}}}, jobName \"{5}\", jobType {6}",
                            hostId.ToString(), fileName, creationTime.ToString(), nextBackup != null ? nextBackup.Id : Guid.Empty, jobId.ToString(), jobName, jobType);

            MainDs.BackupsRow backupRow = man.MainDS.Backups.NewBackupsRow();
            backupRow.id = Guid.NewGuid();
            backupRow.linked_rollback = nextBackup != null ? nextBackup.Id : backupRow.id;
            backupRow.creation_time = creationTime;
            backupRow.is_rollback = nextBackup != null;
            if (jobId != Guid.Empty)
                backupRow.job_id = jobId;
            backupRow.job_name = jobName;
            backupRow.host_id = hostId;
            // Stores the jobType argument, so a rollback keeps the job type of its backup.
            backupRow.job_type = jobType;
            backupRow.file_name = fileName;
            backupRow.version = version;
            man.MainDS.Backups.AddBackupsRow(backupRow);
            man.MainDS.UpdateData();
            return new CDBBackup(man, backupRow);
        }

        public static CDBBackup Create(CDBManager man, Guid hostId, Guid jobId)
        {
            return Create(man, hostId, jobId, false);
        }

        /// <summary>
        /// Builds a current, self-linked backup from the Hosts and BJobs rows, copying the host and
        /// job names. An unknown hostId or jobId leaves its lookup null, so the property reads
        /// below throw NullReferenceException. The row is added without UpdateData, unlike the
        /// overload above.
        /// </summary>
        public static CDBBackup Create(CDBManager man, Guid hostId, Guid jobId, bool isRetry)
        {
            MainDs.HostsRow hostRow = man.MainDS.Hosts.FindByid(hostId);
            MainDs.BJobsRow jobRow = man.MainDS.BJobs.FindByid(jobId);

            MainDs.BackupsRow backupRow = man.MainDS.Backups.NewBackupsRow();
            backupRow.id = Guid.NewGuid();
            backupRow.linked_rollback = backupRow.id;
            backupRow.creation_time = DateTime.Now;
            backupRow.is_rollback = false;
            backupRow.host_id = hostRow.id;
            backupRow.job_name = jobRow.name;
            backupRow.job_id = jobRow.id;
            backupRow.job_type = jobRow.type;
            backupRow.host_name = hostRow.name;
            backupRow.version = CDBBackup.VERSION;
            backupRow.is_retry = isRetry;

            man.MainDS.Backups.AddBackupsRow(backupRow);
            return new CDBBackup(man, backupRow);
        }

        public static CDBBackup Find(CDBManager man, Guid id)
        {
            MainDs.BackupsRow backupRow = man.MainDS.Backups.FindByid(id);
            if (backupRow != null)
            {
                return new CDBBackup(man, backupRow);
            }
            return null;
        }

        public static CDBBackup Get(CDBManager man, Guid id)
        {
            CDBBackup backup = Find(man, id);
            if (backup == null)
                throw new CommonException("Backup with id {{{0}}} not found", id);
            return backup;
        }

        /// <summary>
        /// Scans rows in table order and returns the first match. Rows with a null file_name are
        /// matched by the filename of their first object row, so such rows without any object rows
        /// never match.
        /// </summary>
        public static CDBBackup Find(CDBManager man, Guid hostId, string fileName)
        {
            foreach (MainDs.BackupsRow backupRow in man.MainDS.Backups.Rows)
            {
                if (backupRow.Isfile_nameNull())
                {
                    if (backupRow.GetObjectsInBackupsRows().Length > 0 && backupRow.GetObjectsInBackupsRows()[0].filename == fileName 
                        && backupRow.host_id == hostId)
                        {
                            return new CDBBackup(man, backupRow);
                    }
                }
                else
                {
                    if (backupRow.file_name == fileName && backupRow.host_id == hostId)
                        return new CDBBackup(man, backupRow);
                }
            }
            return null;
        }

        public static CDBBackup Get(CDBManager man, Guid hostId, string fileName)
        {
            CDBBackup backup = Find(man, hostId, fileName);
            if (backup == null)
                throw new CommonException("Backup with fileName \"{0}\" and hostID {{{1}}} not found", fileName, hostId.ToString());
            return backup;
        }

        /// <summary>
        /// Goes by the count of ObjectsInBackups rows, not by the file_name column. A true result
        /// means FileNameFromObject would throw.
        /// </summary>
        public bool FileNameIsNull()
        {
            if (_row.GetObjectsInBackupsRows().Length == 0)
                return true;
            return false;
        }

        public void SetStats(CBackupStats backupStats)
        {
            _row.stats = CBackupStats.Serialize(backupStats);
        }

        /// <summary>
        /// Returns null when no stats are stored, which includes every backup after
        /// TransformToRollback.
        /// </summary>
        public CBackupStats GetStats()
        {
            if (_row.IsstatsNull())
                return null;
            return CBackupStats.Deserialize(_row.stats);
        }

        /// <summary>
        /// Builds a new list of wrappers on each call. The list is empty when the backup has no
        /// object rows.
        /// </summary>
        public List<CDBObjectInBackup> GetObjectsInBackup()
        {
            MainDs.ObjectsInBackupsRow[] backupRows = _row.GetObjectsInBackupsRows();
            List<CDBObjectInBackup> objectsInBackup = new List<CDBObjectInBackup>();
            foreach (MainDs.ObjectsInBackupsRow row in backupRows)
            {
                objectsInBackup.Add(new CDBObjectInBackup(_man, row));
            }
            return objectsInBackup;
        }

        public CDBObjectInBackup FindObjectInBackupByObjectId(Guid objectId)
        {
            foreach (CDBObjectInBackup obIB in GetObjectsInBackup())
            {
                if (obIB.ObjectId == objectId)
                    return obIB;
            }
            return null;
        }

        public void Delete()
        {
            _row.DeleteRow();
        }

        /// <summary>
        /// Creates and persists a rollback of this backup for the same host, job name, job type and
        /// version, linked forward to this backup.
        /// </summary>
        public CDBBackup CreateRollback(string fileName, DateTime creationTime)
        {
            CDBBackup backup = CDBBackup.Create(_man, _row.host_id, fileName, creationTime, this, JobId, _row.job_name, _row.job_type, _row.version);
            return backup;
        }

        /// <summary>
        /// Finds the backup whose link points at this one, leaving out this backup's own self-link.
        /// Only exactly one match counts; none or several give null.
        /// </summary>
        public CDBBackup FindRollback()
        {
            DataRow[] rows = _man.MainDS.Backups.Select("linked_rollback = '" + Id.ToString() + "' AND id <> '" + Id + "'");
            if (rows.Length == 1)
                return new CDBBackup(_man, rows[0] as MainDs.BackupsRow);
            return null;
        }

        /// <summary>
        /// Appends rollbacks from newest to oldest by recursing from each one found, and stops at
        /// the first backup without exactly one rollback. Example: C is current, B rolls back to C
        /// and A to B, so calling this on C appends B and then A.
        /// </summary>
        public void FindRollbacks(List<CDBBackup> listRollbacks)
        {
            DataRow[] rows = _man.MainDS.Backups.Select("linked_rollback = '" + Id.ToString() + "' AND id <> '" + Id + "'");
            if (rows.Length == 1)
            {
                CDBBackup backup = new CDBBackup(_man, rows[0] as MainDs.BackupsRow);
                listRollbacks.Add(backup);
                backup.FindRollbacks(listRollbacks);
            }
        }

        /// <summary>
        /// Follows linked_rollback forwards until it reaches a self-linked, current backup. It
        /// returns null if a link names an id that is not in the table. Example: with A linked to
        /// B, B linked to C and C self-linked, calling this on A reaches C after two recursive
        /// steps.
        /// </summary>
        public CDBBackup FindLastBackup()
        {
            if (Id == NextId)
                return this;
            DataRow[] rows = _man.MainDS.Backups.Select("id = '" + NextId.ToString() + "'");
            if (rows.Length == 0)
                return null;
            CDBBackup backup = new CDBBackup(_man, rows[0] as MainDs.BackupsRow);
            return backup.FindLastBackup();
        }

        /// <summary>
        /// Same walk as FindLastBackup, but a broken chain throws CommonException instead of
        /// returning null.
        /// </summary>
        public CDBBackup GetLastBackup()
        {
            CDBBackup backup = FindLastBackup();
            if (backup == null)
                throw new CommonException("Can not find last backup for Backup with id {{{0}}} not found", Id);
            return backup;
        }
    }

    /// <summary>
    /// Wraps a LicensedHosts row holding a uuid, name, CPU count and edition.
    /// </summary>
    public class CDBLicensedHost
    {
        public enum EEdition : int
        {
            Licensed = 0,
            Free
        }

        private MainDs.LicensedHostsRow _row;
        private CDBManager _man;

        internal MainDs.LicensedHostsRow Row 
        {
            get
            {
                return _row;
            }           
        }

        public CDBManager DBManager
        {
            get
            {
                return _man;
            }
        }

        /// <summary>
        /// Stored as an int in the type column: Licensed = 0, Free = 1.
        /// </summary>
        public EEdition Edition
        {
            get
            {
                return (EEdition)_row.type;
            }
            set
            {
                _row.type = (int)value;
            }
        }
    
        /// <summary>
        /// Fills the LicensedHosts table from storage. FindByUUID and CalcCPU see only rows loaded
        /// here or added by Create.
        /// </summary>
        public static void Load(CDBManager man)
        {
            man.MainDS.FillTable(man.MainDS.LicensedHosts);
        }

        /// <summary>
        /// Persists the new row at once with UpdateData. It does not check for an existing uuid,
        /// and a second row with the same uuid makes FindByUUID throw.
        /// </summary>
        public static CDBLicensedHost Create(CDBManager man, string uuid, string name, short cpu, EEdition edition)
        {
            MainDs.LicensedHostsRow row = man.MainDS.LicensedHosts.NewLicensedHostsRow();
            row.id = Guid.NewGuid();
            row.uuid = uuid;
            row.name = name;
            row.cpu = cpu;
            row.type = (int)edition;
            man.MainDS.LicensedHosts.AddLicensedHostsRow(row);
            man.MainDS.UpdateData();

            return new CDBLicensedHost(man, row);    
        }

        public static CDBLicensedHost FindByUUID(CDBManager man, string uuid)
        {
            // Single quotes are doubled so the value fits inside the quoted DataTable filter
            // literal. For example, a'b becomes uuid='a''b'.
            string escapedUuid = uuid == null ? null : uuid.Replace("'", "''");
            MainDs.LicensedHostsRow []rows = man.MainDS.LicensedHosts.Select(string.Format("uuid='{0}'", escapedUuid)) as MainDs.LicensedHostsRow[];
            if ( rows == null || rows.Length == 0)
            {
                return null;
            }
            
            // A uuid is expected to occur once, so several matching rows throw CommonException.
            if (rows.Length != 1)
            {
                throw new CommonException("Too many LicencedHosts found with uuid {{{0}}}", uuid);
            }

            return new CDBLicensedHost(man, rows[0]);
        }

        /// <summary>
        /// Sums the cpu column over all loaded rows of the given edition, and gives 0 when none
        /// match. Example: rows Licensed 2, Licensed 4 and Free 8 give 6 for Licensed.
        /// </summary>
        public static int CalcCPU(CDBManager man, EEdition type)
        {
            int cpu = 0;
            foreach (MainDs.LicensedHostsRow row in man.MainDS.LicensedHosts.Rows)
            {
                if (row.type == (int)type)
                    cpu += row.cpu;
            }
            return cpu;
        }

        internal CDBLicensedHost(CDBManager man, MainDs.LicensedHostsRow row)
        {
            _man = man;
            _row = row;
        }
    }
}
