/*
 * Backs up one virtual machine's files into a backup archive on a target host, and keeps an
 * optional rollback archive beside it. CMethodBase holds the job, host and file-commander context,
 * builds file names from job templates, and opens the agent clients only when they are first
 * needed. CMethodNetBackup implements the steps. Init comes first. StartObjectBackup then stores
 * the per-object context and writes an initial summary.xml. BackupFile and DeleteFile change the
 * VM's directory inside the archive, and CompleteObjectBackup rewrites the summary, collects
 * statistics and disposes the clients. DeleteBackup and Repair work on stored ObjectsInBackups
 * rows, each through its own short-lived client. CopyEventArgsEx passes copy progress on to
 * subscribers, tagged with the target file name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CommonTools;

using IxreRex;
using DBManager;
using AgentProvider;

using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.IO;

namespace SyraVo
{
    /// <summary>
    /// Base for backup methods. It holds the context set by Init and StartObjectBackup, which the
    /// lazy client properties and the file-name helpers read.
    /// </summary>
    public abstract class CMethodBase : IDisposable
    {
        #region ---Const string------------------------------------------

        /// <summary>
        /// Placeholder in the target-file template that is replaced by the formatted backup time.
        /// Only the three-argument ExpandVars replaces it.
        /// </summary>
        protected const string VAR_BACKUP_TIME = "%TIME%";
        /// <summary>
        /// Placeholder that is replaced by the job name in both ExpandVars overloads.
        /// </summary>
        protected const string VAR_JOB_NAME = "%JOBNAME%";

        protected const string BACKUP_EXT   = ".vbk";
        protected const string ROLLBAK_EXT  = ".vrb";

        protected const string REPLICA_SUFFIX       = "REPLICA";
        protected const string MIRROR_FILENAME      = "replica.vbk";
        protected const string CYLENO_REPLICA_FOLDER = "CylenoBackup";

        #endregion

        #region ---Fields------------------------------------------------
        protected CDBHost   _sourceHost;
        protected CVm       _vm;

        protected ManagerLib.BackupSummary _summary;

        protected IFileCommander _sourceFileComm;
        protected IFileCommander _targetFileComm;
        #endregion

        #region fields in GetBackupFile between Prepare and FinishObjectBackup
        /// <summary>
        /// These fields are set by StartObjectBackup and read up to CompleteObjectBackup. Calling
        /// the per-file methods before StartObjectBackup finds them null.
        /// </summary>
        protected CDBBackup         _currBackup;
        protected CDBBackup         _prevBackup;

        protected CDBObjectInBackup _vbkOIB;
        protected CDBObjectInBackup _vrbOIB;

        protected CDBSession            _jobSess;
        protected CDBSessionInfo        _taskSess;
        protected int                   _compressionLevel;

        /// <summary>
        /// _targetHost is only assigned in StartObjectBackup, so the client properties below must
        /// not be read before that call.
        /// </summary>
        protected CDBHost _srcHost;
        protected CDBHost _targetHost;
        #endregion


        protected CDBJob          _job;

        /// <summary>
        /// Stays empty when StartObjectBackup gets no rollback row. CollectStats checks this
        /// through RollbackFileName.Length.
        /// </summary>
        private string _backupFileName = string.Empty;
        private string _rollbackFileName = string.Empty;

        private string _vmConfigFile = string.Empty; 

        #region ---Agents------------------------------------------------
        /// <summary>
        /// Created on first use by the properties below and released in Dispose.
        /// </summary>
        private BackupClient _targetClient;
        private BackupClient _copyClient;
        private BackupClient _reverseCopyClient;
        #endregion

        /// <summary>
        /// Set by Terminate. Nothing in these classes reads it, so stopping depends on code that
        /// inspects it.
        /// </summary>
        protected bool _terminated;

        public abstract string GetBackupFile();
        public abstract void DeleteBackup(MainDs.ObjectsInBackupsRow lastBackup);
        public abstract void Repair(MainDs.ObjectsInBackupsRow vbkOIB, MainDs.ObjectsInBackupsRow vrbOIB);
        public abstract string ConstuctRollbackForDate(DateTime dateTime);
        
        public abstract void StartObjectBackup(
            CDBHost srcHost,
            CDBSession dbSession, 
            CDBBackup dbCurrBackup,
            CDBBackup dbPrevBackup,
            CDBObjectInBackup vbkOIB,
            CDBObjectInBackup vrbOIB,
            CDBSessionInfo taskSess);
        
        public abstract void DeleteFile(string delFile);
        public abstract void BackupFile(CFileToBackup file);
        public abstract bool IsBackupExists(string backupFilename);
        public abstract void CompleteObjectBackup(bool withError);
        public abstract bool IsThereFilesForMachine(string backupFile);

        public abstract void HookEnd();

        protected string BackupFileName
        {
            get { return _backupFileName; }
            set { _backupFileName = value; }
        }
        protected string RollbackFileName
        {
            get { return _rollbackFileName; }
            set { _rollbackFileName = value; }
        }
        public CDBJob Job
        {
            get { return _job; }
        }
        protected string VmConfigFile
        {
            get { return _vmConfigFile; }
            set { _vmConfigFile = value; }
        }
                #region ---Agents------------------------------------------------
        /// <summary>
        /// Opens a client to the target host on first access, using the compression level that Init
        /// took from the job options. The same client is reused until Dispose nulls the field,
        /// after which the next access opens a new one.
        /// </summary>
        protected BackupClient TargetClient
        {
            get
            {
                if (_targetClient == null)
                {
                    _targetClient = ClientFactoryEx.StartClient(_targetHost, !_job.IsReplica(), GetAgentLogName());
                    _targetClient.CompressionLevel = _compressionLevel;
                }
                return _targetClient;
            }
        }
        /// <summary>
        /// Opens a client that links the source host (_srcHost) to the target host. BackupFile uses
        /// it to stream VM files into the archive.
        /// </summary>
        protected BackupClient CopyClient
        {
            get
            {
                if (_copyClient == null)
                {
                    _copyClient = ClientFactoryEx.StartClientServer(_srcHost, true, _targetHost, !_job.IsReplica(), false, GetAgentLogName());
                    _copyClient.CompressionLevel = _compressionLevel;
                }
                return _copyClient;
            }
        }
        /// <summary>
        /// Same as CopyClient with the two hosts swapped: the target host comes first and the
        /// source host second.
        /// </summary>
        public BackupClient ReverseCopyClient
        {
            get
            {
                if (_reverseCopyClient == null)
                {
                    _reverseCopyClient = ClientFactoryEx.StartClientServer(_targetHost, !Job.IsReplica(), _srcHost, true, false, GetAgentLogName());
                    _reverseCopyClient.CompressionLevel = _compressionLevel;
                }
                return _reverseCopyClient;
            }
        }
        #endregion

        public void Terminate()
        {
            _terminated = true;
        }

        #region --- Command object
        public IFileCommander SourceCommander { get { return _sourceFileComm; } }
        public IFileCommander TargetCommander { get { return _targetFileComm; } }
        #endregion

        /// <summary>
        /// Must run before any other member, because the client properties and file-name methods
        /// read _job. The compression level is captured here once, so later changes to the job
        /// options do not reach clients created from this object.
        /// </summary>
        public virtual void Init(CDBJob job, CDBHost sourceHost, CVm currVm, IFileCommander sourceFileComm, IFileCommander targetFileComm)
        {
            _job = job;
            _sourceHost = sourceHost;
            _vm = currVm;
            _sourceFileComm = sourceFileComm;
            _targetFileComm = targetFileComm;
            _compressionLevel = job.GetOptions().CompressionLevel;
        }

        #region --- OnProgress
        private EventHandler<CopyEventArgsEx> _eventHandler;
        /// <summary>
        /// The accessors are synchronized on this instance, so subscribing and unsubscribing from
        /// several threads do not lose handlers.
        /// </summary>
        public event EventHandler<CopyEventArgsEx> OnCopyProgressEventEx
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _eventHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _eventHandler -= value; }
        }
        /// <summary>
        /// Invokes the subscribers with this object as sender. It does nothing when no one has
        /// subscribed.
        /// </summary>
        protected void RaiseProgressEvent(CopyEventArgsEx argsEx)
        {
            if (_eventHandler != null)
                _eventHandler(this, argsEx);
        }
        #endregion

        /// <summary>
        /// Disposes only the clients that were actually created, and nulls each field. A second
        /// call therefore does nothing, and a later property access opens a fresh client.
        /// </summary>
        public virtual void Dispose()
        {
            if (_targetClient != null)
            {
                _targetClient.Dispose();
                _targetClient = null;
            }
            if (_copyClient != null)
            {
                _copyClient.Dispose();
                _copyClient = null;
            }
            if (_reverseCopyClient != null)
            {
                _reverseCopyClient.Dispose();
                _reverseCopyClient = null;
            }
        }


        /// <summary>
        /// The three Log*Info methods write drive information to the log and swallow any exception
        /// through CCatcher. A failure to gather diagnostics therefore never stops a backup.
        /// </summary>
        protected void LogLocalInfo()
        {
            try
            {
                LogFile.AppendToLog(1, "Retrieving local info");
                var localfc = new WinFileCommander();
                localfc.LogDrivesInfo();
            }
            catch (Exception e) { CCatcher.Write(e); }
        }
        protected void LogSourceInfo()
        {
            try
            {
                LogFile.AppendToLog(1, "Retrieving source info");
                if (_sourceFileComm != null)
                    _sourceFileComm.LogDrivesInfo();
            }
            catch (Exception e) { CCatcher.Write(e); }
        }
        protected void LogTargetInfo()
        {
            try
            {
                LogFile.AppendToLog(1, "Retrieving target info");
                if (_targetFileComm != null)
                    _targetFileComm.LogDrivesInfo();
            }
            catch (Exception e) { CCatcher.Write(e); }
        }

        /// <summary>
        /// Adds a file row under the first Object row of the summary. StartObjectBackup must have
        /// created _summary and that row first.
        /// </summary>
        protected void AddFileToSummary(string file, long size, bool exist)
        {
            _summary.Files.AddFilesRow(_summary.Object[0], file,
                                   size, true, string.Empty, false, DateTime.MinValue, exist);
        }

        protected static string ExpandVars(string path, string jobName)
        {
            return path.Replace(VAR_JOB_NAME, jobName);
        }

        /// <summary>
        /// The time is written in the sortable "s" form with its colons removed, giving
        /// yyyy-MM-ddTHHmmss. This keeps the text valid in a file name.
        /// </summary>
        protected static string ExpandVars(string path, DateTime otherTime, string jobName)
        {
            var res = path.Replace(VAR_BACKUP_TIME, otherTime.ToString("s").Replace(":", ""));
            res = res.Replace(VAR_JOB_NAME, jobName);
            return res;
        }

        /// <summary>
        /// Spaces, parentheses, quotes, backtick and ampersand are replaced as well as invalid
        /// file-name characters. Example: job "A &amp; B" gives "CylenoAgent_A___B".
        /// </summary>
        protected string GetAgentLogName()
        {
            string logName = "CylenoAgent_" + _job.Name;
            List<char> invalidChars = new List<char>(new char[]{' ', '(', ')', '\'', '`', '&'});
            invalidChars.AddRange(Path.GetInvalidFileNameChars());
            foreach (char c in invalidChars)
            {
                logName = logName.Replace(c, '_');
            }
            return logName;
        }
    }
    

    #region ------------------------------------------- Net backup

    public class CMethodNetBackup : CMethodBase
    {
        public CMethodNetBackup()
        {
            _summary = null;

            LogFile.AppendToLog("Method: Service Console Backup");
        }
        protected CMethodNetBackup(bool inherited)
        {
            _summary = null;
        }
        public override void Init(CDBJob dbJob, CDBHost dbHost, CVm vm, IFileCommander src, IFileCommander trg)
        {
            base.Init(dbJob, dbHost, vm, src, trg);
        }
        /// <summary>
        /// Builds the backup path from the job's TargetFile template plus ".vbk", with %JOBNAME%
        /// expanded. The job name and the template each pass through StringEx.Substring with 50.
        /// For example, template "%JOBNAME%_full" with job "Daily" gives "Daily_full.vbk" under
        /// TargetDir.
        /// </summary>
        public override string GetBackupFile()
        {
            string jobName =         StringEx.Substring(    _job.                  Name, 50);
            string resultUniquePart = StringEx.Substring(    _job.TargetFile,            50);
            string filename =         ExpandVars(            (resultUniquePart + BACKUP_EXT), jobName);

            return _targetFileComm.CombinePath(_job.TargetDir, filename); 
        }

        /// <summary>
        /// Removes the object's inside_dir from the backup archive. The empty third argument to
        /// Undir means no rollback archive receives the removed files. If the archive then lists no
        /// files, the archive itself is deleted. Any failure is rethrown as a CommonException that
        /// names the object.
        /// </summary>
        public override void DeleteBackup(MainDs.ObjectsInBackupsRow oibRow)
        {
            LogFile.AppendToLog(1, "Deleting backup for \"{0}\" saved in \"{1}\"",
                                oibRow.BObjectsRow.object_name, oibRow.filename);
            try
            {
                var backupFileName = oibRow.filename;
                // Uses its own client, disposed at the end of the using block, rather than
                // TargetClient. This method works from a stored row and does not need
                // StartObjectBackup.
                using (var dbSCC = ClientFactoryEx.StartClient(_job.GetTargetHost(), false, GetAgentLogName()))
                {
                    dbSCC.CompressionLevel = _job.GetOptions().CompressionLevel;

                    LogFile.AppendToLog(1, "Delete all files of \"{1}\" directory in \"{0}\" backup file", backupFileName, oibRow.BObjectsRow.object_name);
                    dbSCC.Undir(backupFileName, oibRow.inside_dir, "");

                    LogFile.AppendToLog(1, "Getting list of all files in backup");
                    var files = dbSCC.GetFileDirectory(backupFileName);

                    if (files.Count == 0)
                    {
                        LogFile.AppendToLog(1, "Now file {0} is empty - delete it", backupFileName);
                        _targetFileComm.DeleteFile(backupFileName);
                    }
                }
            }
            catch (Exception e)
            {
                throw new CommonException(e, "Delete backup \"{0}\" machine was unsuccessful", oibRow.BObjectsRow.object_name);
            }
        }
        /// <summary>
        /// Restores the VM's directory in the backup archive from the rollback archive, then
        /// empties and possibly deletes the rollback archive. Any exception, including the one
        /// thrown for shared references, is rethrown wrapped in a CommonException that names the
        /// VM.
        /// </summary>
        public override void Repair(MainDs.ObjectsInBackupsRow vbkOIB, MainDs.ObjectsInBackupsRow vrbOIB)
        {
            try
            {
                LogFile.AppendToLog(1, "Repairing backup \"{0}\" from rollback: backup {{{1}}}, object {{{2}}}, objectInBackup {{{3}}}",
                        vbkOIB.filename,
                        vrbOIB.backup_id.ToString(), vrbOIB.object_id.ToString(), vrbOIB.id.ToString());
                
                using (var dbSCC = ClientFactoryEx.StartClient(_job.GetTargetHost(), false, GetAgentLogName()))
                {
                    dbSCC.CompressionLevel = _job.GetOptions().CompressionLevel;

                    if (vrbOIB.state != 5)
                    {
                        LogFile.AppendToLog(1, "Rollback files from: \"{0}\" directory, information from \"{1}\"", _vm.Name, vrbOIB.filename);
                        // The rollback's summary.xml is read before Undir and written back
                        // afterwards, so the backup archive ends up with the summary kept in the
                        // rollback.
                        string rollbackSummary = dbSCC.Tar2Text(vrbOIB.filename, GetInsideDirectoryName(_vm, _sourceHost), @"summary.xml");

                        LogFile.AppendToLog(1, "Rollback all files of \"{0}\" directory in \"{1}\" backup file from \"{2}\"", _vm.Name, vbkOIB.filename, vrbOIB.filename);
                        dbSCC.Undir(vbkOIB.filename, GetInsideDirectoryName(_vm, _sourceHost), vrbOIB.filename);
                        LogFile.AppendToLog(1, "Put summary back to backup");
                        dbSCC.Text2Tar(rollbackSummary, vbkOIB.filename, GetInsideDirectoryName(_vm, _sourceHost), @"summary.xml");
                    }

                    if (_targetFileComm.IsExists(vrbOIB.filename)) 
                    {
                        LogFile.AppendToLog(1, "Delete all files in rollback file \"{0}\" in directory \"{1}\"", vrbOIB.filename, _vm.Name);
                        dbSCC.Undir(vrbOIB.filename, GetInsideDirectoryName(_vm, _sourceHost), "");
                    
                        LogFile.AppendToLog(1, "Get rest of files in {0} rollback", vrbOIB.filename);
                        var files = dbSCC.GetFileDirectory(vrbOIB.filename);

                        if (files.Count == 0)
                        {
                            LogFile.AppendToLog(1, "Rollback file is empty - delete file itself");
                            {
                                // Before the empty rollback file is deleted, every other row in
                                // the same table is checked. Any row with a different id that
                                // names the same file, compared case-insensitively, aborts the
                                // deletion with an exception.
                                foreach (MainDs.ObjectsInBackupsRow oib in ((MainDs.ObjectsInBackupsDataTable)vrbOIB.Table))
                                {
                                    if (oib.id != vrbOIB.id && oib.filename.Equals(vrbOIB.filename, 
                                        StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        throw new CommonException("Failed to delete backup file. Some records are still having reference to this file");
                                    }
                                }
                            }
                            _targetFileComm.DeleteFile(vrbOIB.filename);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new CommonException(e, "Repair of backup \"{0}\" machine was unsuccessful", _vm.Name);
            }
        }
        /// <summary>
        /// Same naming as GetBackupFile, but %TIME% and ".vrb" are appended, so each date gives its
        /// own rollback file. For example, template "Daily_full" becomes "Daily_full" +
        /// yyyy-MM-ddTHHmmss + ".vrb".
        /// </summary>
        public override string ConstuctRollbackForDate(DateTime dateTime)
        {
            string jobName =         StringEx.Substring(    _job.                  Name, 50);
            string resultUniquePart = StringEx.Substring(    _job.TargetFile,            50);
            string filename =         ExpandVars(            (resultUniquePart + VAR_BACKUP_TIME + ".vrb"), dateTime, jobName);

            return _targetFileComm.CombinePath(_job.TargetDir, filename); 
        }
        public override bool IsBackupExists(string backupFilename)
        {
            return _targetFileComm.IsExists(backupFilename);
        }

        #region --- StartObjectBackup
        /// <summary>
        /// Logs drive information and stores the per-object context for the later calls. The order
        /// of steps matters: the rollback archive gets a copy of the backup's existing summary.xml
        /// before the new summary overwrites it in the backup archive.
        /// </summary>
        public override void StartObjectBackup(
            CDBHost sourceHost,
            CDBSession jobSess, 
            CDBBackup dbCurrBackup,
            CDBBackup dbPrevBackup,
            CDBObjectInBackup vbkOIB,
            CDBObjectInBackup vrbOIB, 
            CDBSessionInfo taskSess)
        {
            LogLocalInfo();
            LogSourceInfo();
            LogTargetInfo();

            _currBackup = dbCurrBackup;
            _prevBackup = dbPrevBackup;
            _vbkOIB = vbkOIB;
            _vrbOIB = vrbOIB;
            _jobSess = jobSess;
            _taskSess = taskSess;
            _srcHost = sourceHost;
            _targetHost = _job.GetTargetHost();

            BackupFileName = vbkOIB.FileName;

            if (vrbOIB != null)
            {
                RollbackFileName = vrbOIB.FileName;

                // The rollback row is saved as Initializing while its summary is being copied. It
                // returns to Nothing only after both the read and the write succeed.
                _vrbOIB.State = CDBObjectInBackup.EState.Initializing;
                _vrbOIB.DBManager.Save();
                            
                string backupSummary = TargetClient.Tar2Text(vbkOIB.FileName, GetInsideDirectoryName(_vm, _sourceHost), @"summary.xml");

                TargetClient.Text2Tar(backupSummary, vrbOIB.FileName, GetInsideDirectoryName(_vm, _sourceHost), @"summary.xml");
                            
                _vrbOIB.State = CDBObjectInBackup.EState.Nothing;
                _vrbOIB.DBManager.Save();
            }

            // Builds a fresh summary with one Summary row and one Object row, and writes it into
            // the backup archive at once. AddFileToSummary and CompleteObjectBackup rely on
            // Object[0] existing.
            _summary = new ManagerLib.BackupSummary();
            _summary.Summary.AddSummaryRow(_job.Name, vbkOIB.CreationTime, DateTime.MaxValue,
                0, 0L, jobSess.Id, dbCurrBackup.Id, _job.Id, BackupFileName, 0, RollbackFileName, false, string.Empty);
            // The object type code is 4 for templates and 1 otherwise.
            _summary.Object.AddObjectRow(_summary.Summary[0], _vm.IsTemplate ? 4 : 1,
                _vm.Name, _vm.Ref, 0L, false, "", _sourceHost.Name, _vm.Name, _vm.ResourcePool, _sourceHost.Id, true);

            TargetClient.Text2Tar(_summary.SaveToString(), vbkOIB.FileName, GetInsideDirectoryName(_vm, _sourceHost), @"summary.xml");
        }
        #endregion

        /// <summary>
        /// Only the file name part of delFile is used. The entry is removed from the VM's
        /// directory, and the changes are saved into the rollback archive.
        /// </summary>
        public override void DeleteFile(string delFile)
        {
            LogFile.AppendToLog(1, "Deleting file \"{0}\" from \"{1}\" directory \"{2}\" with changes saving into \"{3}\"",
                        Path.GetFileName(delFile), BackupFileName, _vm.Name, RollbackFileName);
            TargetClient.DeleteFromBackup(BackupFileName, GetInsideDirectoryName(_vm, _sourceHost), Path.GetFileName(delFile), RollbackFileName);
        }

        /// <summary>
        /// Returns true if any entry in the archive starts with this VM's inside directory name.
        /// Names are trimmed and compared in upper case. It opens a separate client on the job's
        /// target host.
        /// </summary>
        public override bool IsThereFilesForMachine(string backupFile)
        {
            using (BackupClient dbSCC = ClientFactoryEx.StartClient(_job.GetTargetHost(), GetAgentLogName()))
            {
                List<BackupFileInfo> dbSccFileInfo = dbSCC.GetFileDirectory(backupFile);

                foreach (var info in dbSccFileInfo)
                {
                    if (info.Name.Trim().ToUpper().StartsWith(GetInsideDirectoryName(_vm, _sourceHost).ToUpper()))
                        return true;
                }
                return false;
            }
        }

        #region --- BackupFile
        /// <summary>
        /// For files marked to back up, a temporary progress handler copies the reported size into
        /// file.Size and re-raises the progress with the target file name. The handler is detached
        /// after the copy. Skipped files are noted in the task session. Every file, skipped or not,
        /// gets a summary row, with exist equal to IsToBackup.
        /// </summary>
        public override void BackupFile(CFileToBackup file)
        {
            if (file.IsToBackup)
            {
                EventHandler<CopyEventArgs> handler =
                      delegate(object o, CopyEventArgs arg)
                      {
                          file.Size = arg.Size;
                          base.RaiseProgressEvent(new CopyEventArgsEx(arg, file.TargetFilename));
                      };
                CopyClient.OnCopyProgress += handler;

                // In retry mode, flat disks go through BackupDisk, which also receives the
                // descriptor file name. All other files use BackupFile.
                if (file is CFlatDiskToBackup && _jobSess.IsRetryMode)
                {
                    CopyClient.BackupDisk(file.SourceFilename, ((CFlatDiskToBackup)file).DescriptorFileName, 
                        BackupFileName, GetInsideDirectoryName(_vm, _sourceHost), Path.GetFileName(file.TargetFilename), RollbackFileName);
                }
                else
                {
                    CopyClient.BackupFile(file.SourceFilename, BackupFileName,
                                                               GetInsideDirectoryName(_vm, _sourceHost),
                                                               Path.GetFileName(file.TargetFilename),
                                                               RollbackFileName);
                }
                CopyClient.OnCopyProgress -= handler;
            }
            else
            {
                _taskSess.SetResult("File \"{0}\" has been skipped", file.SourceFilename);
            }
            AddFileToSummary(Path.GetFileName(file.TargetFilename), file.Size, file.IsToBackup);
        }
        #endregion

        #region --- CompleteObjectBackup
        /// <summary>
        /// Does nothing when StartObjectBackup never created a summary. The summary, IsFull and the
        /// statistics are written only when withError is false. The clients are disposed in either
        /// case.
        /// </summary>
        public override void CompleteObjectBackup(bool withError)
        {
            if (_summary == null)
                return;
            try
            {
                if (!withError)
                {
                    LogFile.AppendToLog(1, "Saving summary into \"{0}\"", BackupFileName);

                    _summary.Object[0].corrupted = false;

                    TargetClient.Text2Tar(_summary.SaveToString(), BackupFileName, GetInsideDirectoryName(_vm, _sourceHost), "summary.xml");

                    _vbkOIB.IsFull = _summary.IsFull();

                    CollectStats();
                }
            }
            finally
            {
                Dispose();
            }
        }
        #endregion

        #region --- Dispose
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        /// <summary>
        /// The directory inside an archive that holds one VM's files. For example, host Id 7 and VM
        /// Ref "vm-12" give "7 (vm-12)".
        /// </summary>
        public static string GetInsideDirectoryName(CVm vm, CDBHost host)
        {
            return string.Format("{0} ({1})", host.Id.ToString(), vm.Ref);
        }

        public override void HookEnd()
        {
            LogFile.AppendToLog("MethodScBackup::HookEnd not implemented");
        }

        /// <summary>
        /// Statistics of the rollback archive go to the previous backup, and only when both a
        /// previous backup and a rollback file exist. Statistics of the backup archive always go to
        /// the current backup.
        /// </summary>
        private void CollectStats()
        {
            if (_prevBackup != null && RollbackFileName.Length > 0)
            {
                CollectStats(RollbackFileName, _prevBackup);
            }
            CollectStats(BackupFileName, _currBackup);
        }

        /// <summary>
        /// A failure to read or store statistics is written through CCatcher and swallowed, so the
        /// completed backup is not failed.
        /// </summary>
        private void CollectStats(string backupFileName, CDBBackup backup)
        {
            try
            {
                LogFile.AppendToLog(1, "Collecting backup statistic, backupFile \"{0}\"", backupFileName);
                AgentClientProtocol.StatInfo stat = TargetClient.Stat(backupFileName);
                backup.SetStats(new CBackupStats(stat.FileSize, stat.DataSize, stat.DedupRatio, stat.CompressRatio));
            }
            catch (Exception e)
            {
                CCatcher.Write(e);
            }
        }



    }

    #endregion

    /// <summary>
    /// Wraps the agent's CopyEventArgs and adds the target file name. Size, progress and Cancel are
    /// read from, or written to, the wrapped object.
    /// </summary>
    public class CopyEventArgsEx : EventArgs
    {
        readonly public string FileName;
        private CopyEventArgs _args;

        public long TotalBytes { get { return _args.Size; } }
        public bool Cancel
        {
            get
            {
                return _args.Cancel;
            }
            // Writes through to the wrapped CopyEventArgs that the copy client raised, so its code
            // sees the subscriber's value.
            set
            {
                _args.Cancel = value;
            }
        }
        public int Progress { get { return _args.Progress; } }

        public CopyEventArgsEx(CopyEventArgs args, string fileName)
        {
            _args = args;
            this.FileName = fileName;
        }
    }
}
