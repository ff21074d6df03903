/*
 * Represents one VM stored inside a backup file and reads its summary once, at construction,
 * through the file's manager. The properties read the first object record and the first summary
 * record of that summary. GetPrevious follows the chain to the backup this one was based on.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using CommonTools;
using AgentProvider;
using IxreRex;
using DBManager;
using ManagerLib;

namespace SyraVo
{
  public class CVbkVm
  {
    BackupSummary _summary = new BackupSummary();
    CVbk _vbk;
    String _insideDir;

    public CVbk Vbk { get { return _vbk; } }
    public String InsideDir { get { return _insideDir; } }
    public String Name { get { return _summary.Object[0].object_name; } }
    public String ObjectId { get { return _summary.Object[0].object_id; } }
    public CDBObject.EType ObjectType { get { return (CDBObject.EType)_summary.Object[0].object_type; } }
    public Guid HostId { get { return _summary.Object[0].host_id; } }
    public bool Corrupted { get { return _summary.Object[0].corrupted; } }
    public bool IsFull { get { return _summary.IsFull(); } }
    public String HostName { get { return _summary.Object[0].host_name; } }
    public DateTime Date { get { return _summary.Summary[0].datestart; } }
    public String JobName { get { return _summary.Summary[0].job_name; } }
    public Guid JobId { get { return _summary.Summary[0].db_job_id; } }
    public Guid BackupId { get { return _summary.Summary[0].db_backup_id; } }
    public DateTime CreationTime { get { return _summary.Summary[0].datestart; } }

    public CVbkVm( CVbk vbk, String insideDir)
    {
      _vbk = vbk;
      _insideDir = insideDir;
      Load();
    }
    private void Load()
    {
      _summary = _vbk.Manager.GetSummaryXml(_vbk.FilePath, _insideDir);
    }
    public CVbkVm GetPrevious()
    {
      // Only the file name of the stored previous path is used, joined to this backup's folder. A
      // stored "D:\old\job1.vbk" with this file in "E:\bk" is looked for as "E:\bk\job1.vbk". An
      // empty name gives null, and a missing file throws. Otherwise the VM with the same inside
      // directory is returned.
      String prevFilename = _summary.Summary[0].previous_filename;
      if (String.IsNullOrEmpty(prevFilename))
          return null; //this backup has no parent
      CVbk vbk = _vbk.Manager.GetVbk( PathEx.CombineEx( _vbk.FileDir, Path.GetFileName(prevFilename) ) );
      if(vbk.IsExists()==false)
          throw new CommonException("Backup file \"{0}\" does not exist", vbk.FilePath);
      return vbk.GetVm(_insideDir);
    }
  }
}
