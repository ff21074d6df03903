/*
 * Mounts the virtual disks of one backed-up VM state through backup agents. Run and ExtractVmdks
 * each refresh the database, find the object-in-backup row, reject corrupted entries and file-copy
 * jobs, and read the backup summary through a short-lived client on the repository host to collect
 * the flat VMDKs that exist. Each then replaces the long-lived _client and mounts from the newest
 * backup file plus a rollback list. Run returns the mounted disk paths, while ExtractVmdks also
 * restores each disk's descriptor through a second client. _client is released only by Dispose or
 * by the next call, and failures it reports in Run are forwarded to OnVmMountFailureEvent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DBManager;
using AgentProvider;
using CommonTools;
using IxreRex;
using ManagerLib;

namespace SyraVo
{
    /// <summary>
    /// Реализует сценарий монтирования совместно с ветками
    /// </summary>
    public class CMountVm : IDisposable
    {
        /// <summary>
        /// Source of every row lookup, the rollback list and host records; its data set is
        /// refreshed at the start of each call.
        /// </summary>
        private CDBManager _dbManager;
        /// <summary>
        /// Client that performed the latest mount. Each call disposes it and replaces it, and
        /// Dispose releases it.
        /// </summary>
        private BackupClient _client;

        public delegate void OnVmMountFailureEventHandler(object sender, string errDescr);
        /// <summary>
        /// Backing delegate for OnVmMountFailureEvent; it stays null while nobody is subscribed.
        /// </summary>
        private OnVmMountFailureEventHandler OnVmMountFailureEvent_;
        public event OnVmMountFailureEventHandler OnVmMountFailureEvent
        {
            // Synchronized on an instance accessor locks this object, so concurrent add and remove
            // calls cannot lose each other's changes to the delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                OnVmMountFailureEvent_ += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                OnVmMountFailureEvent_ -= value;
            }
        }

        public CMountVm(CDBManager dbMan)
        {
            _dbManager = dbMan;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases only the mount client. The summary client opened inside Run or ExtractVmdks has
        /// already been disposed in that method's finally block.
        /// </summary>
        public void Dispose()
        {
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }
        }

        #endregion

        /// <summary>
        /// Returns the VMDKFile of every MountInfo produced by the mount. Any lookup or validation
        /// failure throws before a mount client is started.
        /// </summary>
        public List<string> Run(Guid backupID, Guid objID)
        {
            // find OIB by backup and object ids
            _dbManager.MainDS.UpdateAll();
            MainDs.BackupsRow backup;
            // FindOIB also returns the owning backup row through the out parameter; a null from
            // either one means the IDs do not match.
            MainDs.ObjectsInBackupsRow oibRow = _dbManager.FindOIB(backupID, objID, out backup);
            if (oibRow == null || backup == null)
                throw new CommonException("Wrong IDs : backupID = {{{0}}} and objectID = {{{1}}}", backupID.ToString(), objID.ToString());

            // Corrupted states are refused before any host or agent is contacted.
            if (oibRow.is_corrupted == true)
            {
                throw new CommonException("Failed to mount VM of this state: object {{{0}}} is corrupted", oibRow.id.ToString());
            }

            // find repository 
            CDBHost repoHost = CDBHost.Get(_dbManager, backup.host_id);
            // Newest object-in-backup for the same VM in this backup; its file becomes the mount's
            // top file, and the rollback list is passed along with it.
            MainDs.ObjectsInBackupsRow lastOib = _dbManager.LastOibForVM(backup, oibRow.BObjectsRow.host_id, oibRow.BObjectsRow.object_id);

            // do mounting
            CDBBackup backupRow = new CDBBackup(_dbManager, backup);

            // check for FileSystem copy job
            if (backupRow.JobType == CDBJob.EType.FileCopy)
            {
                // Results of file-system copy jobs are rejected because only VM backups are
                // mounted.
                throw new CommonException("Wrong job type: cannot mount result of FileSystem copy job");
            }

            // find local host (for export)
            CDBHost expHost = CDBHost.GetLocal(_dbManager);
            

            // prepare lisf of rollbacks
            List<string> rollbacks = _dbManager.GetRollbackList(oibRow, objID);
            // Logs how many rollback records the mount will use; the list may be empty.
            LogFile.AppendToLog(1, "Needs to rollback based on {0} records", rollbacks.Count);

            // File name of the newest backup, passed to Mount as its first argument.
            string topmostBackup = lastOib.filename;

            List<string> allVMDKs = new List<string>();

            // Temporary client on the repository host, used only to read the summary. The finally
            // block disposes it even when reading fails or no disk is found.
            BackupClient cli = ClientFactoryEx.StartClient(repoHost, false, "CylenoAgent");

            BackupSummary summary;
            BackupSummary.ObjectRow objSummary;

            try
            {
                LogFile.AppendToLog(1, "read summary of backup from {0}", oibRow.filename);

                summary = Common.GetSummary(cli, oibRow);
                // Only the first object row of the summary is used.
                objSummary = summary.Object[0];

                LogFile.AppendToLog(1, "Found VM \"{0}\"", objSummary.object_name);

                // Only flat VMDK files that the summary marks as existing are collected; flat
                // files marked missing are logged and skipped, and every other file is ignored.
                foreach (BackupSummary.FilesRow file in objSummary.GetFilesRows())
                {
                    if (CFileToBackup.IsFlatVmdk(file.filename))
                    {
                        if (file.exist == true)
                        {
                            LogFile.AppendToLog(1, "Found disk \"{0}\"", file.filename);
                            // Replica jobs use the bare file name. Other jobs prefix the object's
                            // inside_dir, e.g. inside_dir "vm1" and "/vmfs/vol/disk-flat.vmdk"
                            // give "vm1\disk-flat.vmdk" on Windows.
                            if (CDBJob.IsReplica(backupRow.JobType))
                            {
                                allVMDKs.Add(Path.GetFileName(file.filename));
                            }
                            else
                            {
                                allVMDKs.Add(oibRow.inside_dir + Path.DirectorySeparatorChar + Path.GetFileName(file.filename));
                            }
                        }
                        else
                        {
                            LogFile.AppendToLog(1, "Skip disk \"{0}\"", file.filename);
                        }
                    }
                }

                // With nothing to mount, this throws before the previous _client is touched.
                if (allVMDKs.Count == 0)
                {
                    throw new CommonException("There is nothing to mount - have no virtual disks");
                }
            }
            finally
            {
                if (cli != null)
                    cli.Dispose();
            }

            // Disposes the client from the previous call before a new one is assigned.
            if (_client != null)
            {
                _client.Dispose();
            }

            // For ESXDirect repositories, only a client on the local export host is started; for
            // other types, a client-server pair is started between the repository host and the
            // export host.
            if (repoHost.Type != CDBHost.EType.ESXDirect)
            {
                _client = ClientFactoryEx.StartClientServer(repoHost, false, expHost, false, false, "CylenoAgent");
            }
            else
            {
                _client = ClientFactoryEx.StartClient(expHost, false, "CylenoAgent");
            }
            // Forwards agent failures to OnVmMountFailureEvent for as long as this client lives.
            _client.OnBackupClientFailureEvent += OnBackupClientFailure;

            // Mounts the newest backup file, applies the rollback records and selects the
            // collected disks; the result describes each mounted disk.
            List<MountInfo> mounted = _client.Mount(topmostBackup, rollbacks.ToArray(), allVMDKs.ToArray());

            List<string> res = new List<string>();

            mounted.ForEach(m => res.Add(m.VMDKFile));

            return res;
        }

        /// <summary>
        /// Performs the same lookups and mount as Run, but always uses a client-server pair and
        /// does not subscribe to failures. It then restores each disk's descriptor file next to the
        /// mounted flat file and returns the descriptor paths.
        /// </summary>
        public List<string> ExtractVmdks(Guid backupID, Guid objID)
        {
            // find OIB by backup and object ids
            _dbManager.MainDS.UpdateAll();
            MainDs.BackupsRow backup;
            MainDs.ObjectsInBackupsRow oibRow = _dbManager.FindOIB(backupID, objID, out backup);
            if (oibRow == null || backup == null)
                throw new CommonException("Wrong IDs : backupID = {{{0}}} and objectID = {{{1}}}", backupID.ToString(), objID.ToString());

            if (oibRow.is_corrupted == true)
            {
                throw new CommonException("Failed to mount VM of this state: object {{{0}}} is corrupted", oibRow.id.ToString());
            }

            // find repository 
            CDBHost repoHost = CDBHost.Get(_dbManager, backup.host_id);
            MainDs.ObjectsInBackupsRow lastOib = _dbManager.LastOibForVM(backup, oibRow.BObjectsRow.host_id, oibRow.BObjectsRow.object_id);

            // do mounting
            CDBBackup backupRow = new CDBBackup(_dbManager, backup);

            // check for FileSystem copy job
            if (backupRow.JobType == CDBJob.EType.FileCopy)
            {
                throw new CommonException("Wrong job type: cannot mount result of FileSystem copy job");
            }

            // find local host (for export)
            CDBHost expHost = CDBHost.GetLocal(_dbManager);

            // prepare lisf of rollbacks
            List<string> rollbacks = _dbManager.GetRollbackList(oibRow, objID);
            LogFile.AppendToLog(1, "Needs to rollback based on {0} records", rollbacks.Count);

            string topmostBackup = lastOib.filename;
            List<string> allVMDKs = new List<string>();

            BackupClient cli = ClientFactoryEx.StartClient(repoHost, false, "CylenoAgent");

            BackupSummary summary;
            BackupSummary.ObjectRow objSummary;

            try
            {
                LogFile.AppendToLog(1, "read summary of backup from {0}", oibRow.filename);

                summary = Common.GetSummary(cli, oibRow);
                objSummary = summary.Object[0];

                LogFile.AppendToLog(1, "Found VM \"{0}\"", objSummary.object_name);

                foreach (BackupSummary.FilesRow file in objSummary.GetFilesRows())
                {
                    if (CFileToBackup.IsFlatVmdk(file.filename))
                    {
                        if (file.exist == true)
                        {
                            LogFile.AppendToLog(1, "Found disk \"{0}\"", file.filename);
                            if (CDBJob.IsReplica(backupRow.JobType))
                            {
                                allVMDKs.Add(Path.GetFileName(file.filename));
                            }
                            else
                            {
                                allVMDKs.Add(oibRow.inside_dir + Path.DirectorySeparatorChar + Path.GetFileName(file.filename));
                            }
                        }
                        else
                        {
                            LogFile.AppendToLog(1, "Skip disk \"{0}\"", file.filename);
                        }
                    }
                }

                if (allVMDKs.Count == 0)
                {
                    throw new CommonException("There is nothing to mount - have no virtual disks");
                }
            }
            finally
            {
                if (cli != null)
                    cli.Dispose();
            }

            if (_client != null)
            {
                _client.Dispose();
            }

            // No ESXDirect branch here: the repository-to-export client-server pair is always
            // used.
            _client = ClientFactoryEx.StartClientServer(repoHost, false, expHost, false, false, "CylenoAgent");

            List<string> res = new List<string>();

            // Second client, running RestoreAgent between the export and repository hosts. It is
            // disposed when this block ends, but the mount client is kept.
            using (BackupClient descRestoreClient = ClientFactoryEx.StartClientServer(expHost, repoHost, false, "RestoreAgent"))
            {
                List<MountInfo> mounted = _client.Mount(topmostBackup, rollbacks.ToArray(), allVMDKs.ToArray());
                mounted.ForEach(m =>
                    {
                        // Strips the five characters before the last dot, e.g.
                        // "C:\mnt\disk-flat.vmdk" becomes "C:\mnt\disk.vmdk". This needs at least
                        // five characters before the dot.
                        string originVmdkName = m.VMDKFile.Remove(m.VMDKFile.LastIndexOf('.') - 5, 5);
                        // Name after the last separator, e.g. "disk.vmdk", used as the descriptor
                        // to restore.
                        string descFileName = originVmdkName.Remove(0, originVmdkName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        // Mounted file name, e.g. "disk-flat.vmdk", used to find the disk's
                        // directory inside the backup.
                        string sourceFileName = m.VMDKFile.Remove(0, m.VMDKFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                        // Directory of the disk inside the backup. For replica jobs the entries
                        // have no separator, so this gives an empty string.
                        string sourceFilePath = GetPath(allVMDKs, sourceFileName);

                        // Restores the descriptor from the same newest file and rollback list to
                        // the path derived from the mounted disk.
                        descRestoreClient.Restore(originVmdkName, topmostBackup, sourceFilePath, descFileName, rollbacks.ToArray());
                        res.Add(originVmdkName);
                    });
            }

            return res;
        }

        /// <summary>
        /// Returns the part before the last separator of the first entry that contains separator
        /// plus fileName. For example, ["vm1\disk-flat.vmdk"] with "disk-flat.vmdk" gives "vm1".
        /// With no match, it returns an empty string.
        /// </summary>
        private string GetPath(List<string> files, string fileName)
        {
            foreach (string file in files)
            {
                if (file.Contains(Path.DirectorySeparatorChar + fileName))
                    return file.Substring(0, file.LastIndexOf(Path.DirectorySeparatorChar));
            }

            return string.Empty;
        }

        /// <summary>
        /// Relays a client failure with the original sender; when nobody is subscribed, the failure
        /// is dropped.
        /// </summary>
        private void OnBackupClientFailure(object sender, string errDescr)
        {
            if (OnVmMountFailureEvent_ != null)
            {
                OnVmMountFailureEvent_(sender, errDescr);
            }
        }
    }
}
