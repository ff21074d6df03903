/*
 * Wraps one row of the ObjectsInBackups table, exposing its columns and its related backup and
 * object rows, and can create, look up and lock-check such entries. Setters write straight into
 * the dataset row, and navigation properties build new wrappers from the parent rows each time
 * they are read. Create links a new entry to a following entry through next_id, and IsLocked walks
 * an object's backup history looking for a Busy entry.
 */
using System.Data.SqlClient;
using DBManager.Properties;
using System;
using CommonTools;

namespace DBManager {
  public class CDBObjectInBackup {
    private CDBManager _man;
    private MainDs.ObjectsInBackupsRow _row;

    public CDBManager DBManager { get { return _man; } }

    public CDBObject DBObject { get { return new CDBObject(_man, _row.BObjectsRow); } }

    public Guid Id { get { return _row.id; } }

    public Guid ObjectId { get { return _row.object_id; } }

    public string InsideDir { get { return _row.inside_dir; } }

    public string FileName { get { return _row.filename; } }

    public CDBBackup Backup { get { return new CDBBackup(_man, _row.BackupsRow); } }

    public string VmName { get { return _row.BObjectsRow.object_name; } }

    /// <summary>
    /// State is stored as this enum's int value (Nothing is 0, LinuxFileRestore is 6), so
    /// reordering or inserting values would change the meaning of rows already stored.
    /// </summary>
    public enum EState { Nothing, Failover, Restore, FileLevelRestore, Busy, Initializing, LinuxFileRestore };

    public EState State {
      get { return (EState)(_row.state); }
      set { _row.state = (int)value; }
    }

    public bool IsCorrupted {
      get { return _row.is_corrupted; }
      set { _row.is_corrupted = value; }
    }

    public bool IsFull {
      get { return _row.is_full; }
      set { _row.is_full = value; }
    }

    public DateTime CreationTime {
      get { return _row.creation_time; }
    }

    public CDBObjectInBackup(CDBManager man, MainDs.ObjectsInBackupsRow row) { _man = man; _row = row; }

    /// <summary>
    /// Resolves the row's backup and moves to what GetLastBackup returns. It then finds the same
    /// object by host, name and id, and reports it as locked if any entry that GetBackupHistory
    /// returns for that backup is Busy.
    /// </summary>
    public static bool IsLocked(CDBManager man, MainDs.ObjectsInBackupsRow row) {
      CDBBackup backup = CDBBackup.Get(man, row.backup_id);
      backup = backup.GetLastBackup();
      CDBObject obj = CDBObject.Get(man, row.BObjectsRow.host_id, row.BObjectsRow.object_name, row.BObjectsRow.object_id);
      foreach (CDBObjectInBackup oib in obj.GetBackupHistory(backup))
        if (oib.State == EState.Busy) {
          return true;
        }
      return false;
    }

    public bool IsLocked() {
      return IsLocked(_man, _row);
    }

    public static CDBObjectInBackup Create(CDBManager man, Guid objectId, CDBBackup backup, string filename, MainDs.ObjectsInBackupsRow nextOib, string insideDir, DateTime creationTime) {
      LogFile.AppendToLog(1, "Creating ObjectInBackup, object {{{0}}}, backup {{{1}}}, filename \"{2}\", insideDir \"{3}\"", objectId.ToString(), backup.Id.ToString(), filename, insideDir);
      MainDs.ObjectsInBackupsRow row = man.MainDS.ObjectsInBackups.NewObjectsInBackupsRow();
      row.id = Guid.NewGuid();
      row.object_id = objectId;
      row.backup_id = backup.Id;
      row.filename = filename;
      // A new entry starts marked corrupted, with state Nothing, until a caller changes
      // IsCorrupted.
      row.is_corrupted = true;
      row.state = (int)EState.Nothing;
      row.inside_dir = insideDir;
      if (nextOib == null) {
        // The typed next_id setter takes a Guid, so a missing successor is stored as DBNull
        // through the untyped indexer.
        row["next_id"] = DBNull.Value;
      } else {
        row.next_id = nextOib.id;
      }
      row.creation_time = creationTime;

      man.MainDS.ObjectsInBackups.AddObjectsInBackupsRow(row);

      return new CDBObjectInBackup(man, row);
    }

    public static CDBObjectInBackup Find(CDBManager man, Guid id) {
      MainDs.ObjectsInBackupsRow row = man.MainDS.ObjectsInBackups.FindByid(id);
      return (row == null) ? null : new CDBObjectInBackup(man, row);
    }

    /// <summary>
    /// Unlike Find, which returns null, Get raises CommonException when the id is missing.
    /// </summary>
    public static CDBObjectInBackup Get(CDBManager man, Guid id) {
      CDBObjectInBackup oib = CDBObjectInBackup.Find(man, id);
      if (oib == null) { throw new CommonException("OIB with id {{{0}}} not found", id.ToString()); }
      return oib;
    }

  }
}
