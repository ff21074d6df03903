/*
 * Wraps rows of the BObjects table, the items on a host such as VMs, directories or templates, and
 * links them to backups through ObjectsInBackups rows. FindOrCreate looks an object up by host and
 * object_id, then creates or renames it. AddToBackup records the object in a backup, and for a
 * rollback it points the new entry at the same object's entry in a newer backup. GetBackupHistory
 * walks the backup chain backwards to collect this object's entries.
 */
using System;
using System.Collections.Generic;
using CommonTools;
using System.Data;
using IxreRex;

namespace DBManager
{
    public class CDBObject
    {
        /// <summary>
        /// Stored as an int in the type column, so member order fixes the stored values, from Host
        /// = 0 to Template = 4. Reordering the members changes the meaning of existing rows.
        /// </summary>
        public enum EType
        {
            Host,
            VM,
            Directory,
            NfcDir,
            Template
        }

        private MainDs.BObjectsRow _row;

        private CDBManager _man;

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

        public string ObjectId
        {
            get
            {
                return _row.object_id;
            }
        }

        /// <summary>
        /// Reads back the text that SetGuestOs stores through CGuestOs.AsString.
        /// </summary>
        public CGuestOs GetGuestOs()
        {
            return CGuestOs.Create(_row.guest_os);
        }

        public void SetGuestOs(CGuestOs guestOs)
        {
            _row.guest_os = guestOs.AsString();
        }

        public EType Type
        {
            get
            {
                return (EType)_row.type;
            }
        }

        public bool IsTemplate()
        {
            return Type == EType.Template;
        }

        public string Name 
        {
            get
            {
                return _row.object_name;
            }
            set
            {
                _row.object_name = value;
            }
        }

        public string ViType 
        {
            get
            {
                return _row.viobject_type;
            }
        }

        public CDBHost Host
        {
            get
            {
                return CDBHost.Get(_man, _row.host_id);
            }
        }

        /// <summary>
        /// Adds the row and persists it with UpdateData. A null viType leaves viobject_type unset.
        /// </summary>
        public static CDBObject Create(CDBManager man, Guid hostId, string name, string objectId, EType type, string viType)
        {
            LogFile.AppendToLog(1, "Creating object, hostID {{{0}}}, name \"{1}\", objectId \"{2}\", type {3}, viType \"{4}\"",
                                hostId, name, objectId, type, viType);

            MainDs.BObjectsRow objectRow = man.MainDS.BObjects.NewBObjectsRow();
            objectRow.id = Guid.NewGuid();
            objectRow.object_name = name;
            objectRow.host_id = hostId;
            objectRow.object_id = objectId;
            objectRow.type = (int)type;
            if (viType != null)
                objectRow.viobject_type = viType;

            man.MainDS.BObjects.AddBObjectsRow(objectRow);
            man.MainDS.UpdateData();

            return new CDBObject(man, objectRow);
        }

        /// <summary>
        /// Matches on host_id and object_id only. The name takes no part, so a renamed object is
        /// still found.
        /// </summary>
        public static CDBObject Find(CDBManager man, Guid hostId, string name, string objectId)
        {
            foreach (MainDs.BObjectsRow objectRow in man.MainDS.BObjects)
            {
                if (objectRow.host_id == hostId && objectRow.object_id == objectId)
                {
                    return new CDBObject(man, objectRow);
                }
            }
            return null;
        }

        public static CDBObject Get(CDBManager man, Guid hostId, string name, string objectId)
        {
            CDBObject obj = Find(man, hostId, name, objectId);
            if (obj == null)
                throw new CommonException("Can not find DBObject with hostId {{{0}}}, name \"{1}\", objectId \"{2}\"", hostId, name, objectId);
            return obj;
        }
        
        public static CDBObject Get(CDBManager man, Guid id)
        {
            CDBObject obj = Find(man, id);
            if (obj == null)
                throw new CommonException("Can not find DBObject with id {{{0}}}", id);
            return obj;
        }

        public static CDBObject Find(CDBManager man, Guid id)
        {
            foreach (MainDs.BObjectsRow objectRow in man.MainDS.BObjects)
            {
                if (objectRow.id == id)
                {
                    return new CDBObject(man, objectRow);
                }
            }
            return null;
        }

        /// <summary>
        /// A found object whose name differs is renamed in its row and the change is logged.
        /// UpdateData is not called for the rename.
        /// </summary>
        public static CDBObject FindOrCreate(CDBManager man, Guid hostId, string name, string objectId, EType type, string viType)
        {
            CDBObject obj = Find(man, hostId, name, objectId);
            if (obj == null)
            {
                obj = Create(man, hostId, name, objectId, type, viType);
            }
            else if( obj.Name != name )
            {
                LogFile.AppendToLog(3, "Attention. Object's name changed from '{0}' to '{1}'", obj.Name, name);
                obj.Name = name;
            }
            return obj;
        }

        /// <summary>
        /// Records this object in backup with state 0, copying backup.FileName, which is empty when
        /// the backup's file_name is null. For a rollback, where NextId differs from Id, next_id is
        /// set to this object's entry in a newer backup before everything is persisted.
        /// </summary>
        public void AddToBackup(CDBBackup backup, string insideDir, bool isCorrupted, bool isFull, DateTime creationTime)
        {
            MainDs.ObjectsInBackupsRow obibRow = _man.MainDS.ObjectsInBackups.NewObjectsInBackupsRow();
            obibRow.id = Guid.NewGuid();
            obibRow.object_id = _row.id;
            obibRow.backup_id = backup.Id;
            obibRow.filename = backup.FileName;
            obibRow.state = 0;
            obibRow.inside_dir = insideDir;
            obibRow.is_corrupted = isCorrupted;
            obibRow.is_full = isFull;
            obibRow.creation_time = creationTime;

            _man.MainDS.ObjectsInBackups.AddObjectsInBackupsRow(obibRow);

            if (backup.NextId != backup.Id)
            {
                obibRow.next_id = FindNextId(obibRow);
            }

            _man.MainDS.UpdateData();
        }

        /// <summary>
        /// Scans every ObjectsInJobs row and resolves each match through Find by object id. An
        /// object_id without a BObjects row adds null to the list.
        /// </summary>
        public static List<CDBObject> GetAllForJob(CDBManager man, CDBJob job)
        {
            List<CDBObject> obList = new List<CDBObject>();
            DataRowCollection rows = man.MainDS.ObjectsInJobs.Rows;
            foreach (MainDs.ObjectsInJobsRow row in rows)
            {
                if (job.Id == row.job_id)
                    obList.Add(CDBObject.Find(man, row.object_id));
            }
            return obList;
        }

        private List<MainDs.ObjectsInBackupsRow> GetObjectInBackups()
        {
            List<MainDs.ObjectsInBackupsRow> obibRows = new List<MainDs.ObjectsInBackupsRow>();
            obibRows.AddRange(_row.GetObjectsInBackupsRows());
            return obibRows;
        }

        private Guid FindNextId(MainDs.ObjectsInBackupsRow row)
        {
            return FindNextIdFromBackup(row.BackupsRow);
        }

        /// <summary>
        /// Recurses along NextBackup until a backup holds an entry for this object, and returns
        /// that entry's id, or Guid.Empty when the chain ends. Example: A rolls back to B and B to
        /// C; the object is absent from B but present in C, so C's entry id is returned.
        /// </summary>
        private Guid FindNextIdFromBackup(MainDs.BackupsRow row)
        {
            if (row.NextBackup == null)
                return Guid.Empty;

            MainDs.ObjectsInBackupsRow[] obibRows = row.NextBackup.GetObjectsInBackupsRows();

            foreach (MainDs.ObjectsInBackupsRow obibRow in obibRows)
            {
                if (obibRow.object_id == _row.id)
                    return obibRow.id;
            }
            return FindNextIdFromBackup(row.NextBackup);
        }

        internal CDBObject(CDBManager man, MainDs.BObjectsRow row)
        {
            _man = man;
            _row = row;
        }

        /// <summary>
        /// Starts at lastBackup, which must not be null, and steps through PrevBackup until none is
        /// left. Entries therefore come in chain order from lastBackup backwards, after each
        /// backup's object rows are wrapped and filtered by this object's Id.
        /// </summary>
        public List<CDBObjectInBackup> GetBackupHistory(CDBBackup lastBackup)
        {
            List<CDBObjectInBackup> obibList = new List<CDBObjectInBackup>();
            
            CDBBackup backup = lastBackup;
            do
            {
                List<CDBObjectInBackup> obibs = backup.GetObjectsInBackup();
                foreach (CDBObjectInBackup obib in obibs)
                {
                    if (obib.DBObject.Id == Id)
                        obibList.Add(obib);
                }
                CDBBackup backup1 = backup.PrevBackup;
                backup = backup1;
            }
            while (backup != null);

            return obibList;
        }

        public void Delete()
        {
            _row.Delete();
        }
    }
}
