/*
 * Replicates one VM's files into a per-VM directory on a remote target host and registers the
 * result there as a VM. Init reads the target inventory hierarchy. StartObjectBackup stores the
 * job context, copies the previous controlled files into the rollback and writes a first summary
 * into the backup file. BackupFile then runs once per source file: controlled files become plain
 * files next to the backup, and the rest are replicated into the backup with their changes kept in
 * the rollback. CompleteObjectBackup fixes the vmx, registers or reloads the replica, rewrites the
 * summary and collects statistics; Repair and DeleteBackup act on rollback and backup rows
 * afterwards.
 */
using System;
using System.IO;
using DBManager;
using VimApi;
using AgentProvider;
using IxreRex;
using CommonTools;
using ManagerLib;
using Entity = IxreRex.CEntity;

namespace SyraVo
{
    public class CMethodNetReplica : CMethodBase
    {
        /// <summary>
        /// Set only by Init and only when a VM is passed. GetTargetDir, BackupFile and
        /// CompleteObjectBackup read the target host, datastore and VMs from it, so Init with a VM
        /// must run before them.
        /// </summary>
        private CHierarchy _targetHierarchy;

        public CMethodNetReplica()
        {
            LogFile.AppendToLog("Method: Service Console Replica");
        }

        /// <summary>
        /// Skips the log line of the default constructor. CMethodVcbReplica uses it so that it can
        /// log its own method name; the flag's value is not read.
        /// </summary>
        public CMethodNetReplica(bool inherited)
        {
        }

        public override bool IsBackupExists(string backupFilename)
        {
            return _targetFileComm.IsExists(backupFilename);
        }

        public override void Init(CDBJob job, CDBHost host, CVm vm, IFileCommander src, IFileCommander trg)
        {
            // base.Init runs first because the rest of this class reads the job and file
            // commanders it stores. _summary is cleared so that CompleteObjectBackup returns at
            // once if StartObjectBackup is never reached.
            base.Init(job, host, vm, src, trg);
            _summary = null;
            if (vm != null)
            {
                // The SOAP connection is used only to fetch the hierarchy and is disposed as soon
                // as the using block ends.
                using (CSoapConnection soap = SSoapConnection.Create(job.GetTargetHost().GetSoapConnHost()))
                {
                    _targetHierarchy = soap.GetHierarchy();
                }
            }
        }

        public override string GetBackupFile()
        {
            if (_job.GetTargetHost().IsLocal())
            {
                throw new CommonException("Can't repliate to local host");
            }
            // The backup file is MIRROR_FILENAME inside the per-VM replica directory on the
            // target.
            return _targetFileComm.CombinePath(GetTargetDir(), MIRROR_FILENAME);
        }

        protected string GetTargetDir()
        {
            // A LinFileCommander target gets the service console path form; any other target gets
            // the datastore path form.
            return GetTargetDir(_targetFileComm is LinFileCommander);
        }

        private string GetTargetDir(bool isScPath)
        {
            // The host is found by the job's target host reference and the datastore by the job
            // option's datastore reference, both under HostsAndDatastores.
            HostSystem host = (HostSystem) _targetHierarchy.HostsAndDatastores().GetChild(_job.GetTargetHost().Reference, CEntity.EType.HostSystem, true);
            Datastore ds = (Datastore) host.GetChild(_job.GetOptions().DatastoreReference, CEntity.EType.Datastore, true);
            // The directory name pairs name and reference, so a VM "web" with reference "vm-12"
            // gets "web(vm-12)". Two VMs that share a name still get separate directories.
            string vmDir = string.Format("{0}({1})", _vm.Name, _vm.Ref);
            if (isScPath)
            {
                // Console form: ScPath, then CYLENO_REPLICA_FOLDER, then the VM directory, joined
                // with '/'.
                string ds_path = PathEx.Combine(ds.ScPath, CYLENO_REPLICA_FOLDER, '/');
                return PathEx.Combine(ds_path, vmDir, '/');
            }

            // Datastore form: DsPath is followed directly by the folder name, and '/' appears only
            // before the VM directory. CompleteObjectBackup uses this form to register the VM.
            return string.Format("{0}{1}/{2}", ds.DsPath, CYLENO_REPLICA_FOLDER, vmDir);
        }

        public override void DeleteBackup(MainDs.ObjectsInBackupsRow lastBackup)
        {
            try
            {
                // A row with a next_id is removed as a single file. A row without one is treated
                // as the full backup, and its whole directory is removed, because the files that
                // depend on it are useless without it.
                if (!lastBackup.Isnext_idNull())
                {
                    LogFile.AppendToLog(1, "Deleting file \"{0}\"", lastBackup.filename);
                    _targetFileComm.DeleteFile(lastBackup.filename);
                }
                else
                {
                    LogFile.AppendToLog("This is full backup - delete the whole directory - it is useless without full backup");
                    string dir = _targetFileComm.GetDir(lastBackup.filename);
                    if (_targetFileComm.IsExists(dir))
                    {
                        LogFile.AppendToLog(1, "Deleting directory \"{0}\"", dir);
                        _targetFileComm.DeleteDir(dir);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a CommonException that wraps the original and names
                // the object and the file.
                throw new CommonException(e, "Delete of backup \"{0}\" machine in {1} was unsuccessful", lastBackup.BObjectsRow.object_name, lastBackup.filename);
            }
        }

        public override void Repair(MainDs.ObjectsInBackupsRow vbkBackup, MainDs.ObjectsInBackupsRow vrbOIB)
        {
            try
            {
                // Puts the replica back to its state before the run: rollback data goes back into
                // the backup, controlled files are restored, and the rollback is deleted.
                LogFile.AppendToLog(1, "Repairing replica \"{0}\" from rollback: backup {{{1}}}, object {{{2}}}, objectInBackup {{{3}}}", vbkBackup.filename, vrbOIB.backup_id.ToString(), vrbOIB.object_id.ToString(), vrbOIB.id.ToString());

                using (BackupClient client = ClientFactoryEx.StartClient(_job.GetTargetHost(), false, GetAgentLogName()))
                {
                    client.CompressionLevel = _job.GetOptions().CompressionLevel;

                    LogFile.AppendToLog("Get summary from rollback");
                    //remember copy of summary in rollback file prior to any other operations
                    string summText = client.Tar2Text(vrbOIB.filename, "", "summary.xml");

                    // StartObjectBackup marks the rollback Initializing before saving controlled
                    // files into it and clears the mark afterwards. A rollback still in that state
                    // was cut off during saving, so nothing is restored from it; it is only
                    // deleted.
                    if (vrbOIB.state != (int)CDBObjectInBackup.EState.Initializing)
                    {
                        BackupSummary summ = BackupSummary.LoadFromText(summText);

                        foreach (BackupSummary.FilesRow summFile in summ.Files)
                        {
                            // Each controlled file named in the rollback summary is restored
                            // twice: as the local file in the rollback's directory and as the copy
                            // inside the backup file.
                            if (true == SReplicaHelper.IsControlledExt(summFile.filename))
                            {
                                string fileName = Path.GetFileName(summFile.filename);
                                string rollbackDir = _targetFileComm.GetDir(vrbOIB.filename);

                                LogFile.AppendToLog(1, "Restoring original VMX from \"{0}\"", vrbOIB.filename);
                                SReplicaHelper.RestoreControlledFile(_targetFileComm, vrbOIB.filename, fileName, rollbackDir, client);

                                LogFile.AppendToLog(1, "Replace vmx in backup file");
                                client.CopyLocal(vrbOIB.filename, "", fileName, false, vbkBackup.filename, "", fileName, false);
                            }
                        }

                        LogFile.AppendToLog(1, "Repairing all files from {0} rollback", vrbOIB.filename);
                        // Undir applies the rest of the rollback content to the backup. The saved
                        // summary is then written back over the backup's summary.
                        client.Undir(vbkBackup.filename, "", vrbOIB.filename);

                        LogFile.AppendToLog(1, "Put summary back to backup");
                        client.Text2Tar(summText, vbkBackup.filename, "", "summary.xml");
                    }

                    // The rollback is deleted whether or not a restore happened, so that the same
                    // rollback is never applied twice.
                    if (_targetFileComm.IsExists(vrbOIB.filename))
                    {
                        LogFile.AppendToLog(1, "delete {0} rollback", vrbOIB.filename);
                        _targetFileComm.DeleteFile(vrbOIB.filename);
                    }
                }
            }
            catch (Exception e)
            {
                throw new CommonException(e, "Repair of backup of machine \"{0}\" was unsuccessful", _vm.Name);
            }
        }

        /// <summary>
        /// Returns the bare file name of the first summary entry ending in ".VMX", compared in any
        /// letter case. Returns an empty string when no entry matches.
        /// </summary>
        private string FindVmxInSummary(BackupSummary summ)
        {
            string vmxFileName = string.Empty;

            foreach (BackupSummary.FilesRow summFile in summ.Files)
            {
                if (summFile.filename.ToUpper().EndsWith(".VMX"))
                {
                    vmxFileName = Path.GetFileName(summFile.filename);
                    break;
                }
            }

            return vmxFileName;
        }

        public override string ConstuctRollbackForDate(DateTime dateTime)
        {
            // The name is VAR_BACKUP_TIME plus ROLLBAK_EXT, expanded for the given time and the
            // job name, and placed in the replica directory.
            string rollback_name = ExpandVars(string.Format("{0}{1}", VAR_BACKUP_TIME, ROLLBAK_EXT), dateTime, _job.Name);
            return _targetFileComm.CombinePath(GetTargetDir(), rollback_name);
        }

        public override void StartObjectBackup(CDBHost sourceHost, CDBSession jobSess, CDBBackup dbCurrBackup, CDBBackup dbPrevBackup, CDBObjectInBackup vbkOIB, CDBObjectInBackup vrbOIB, CDBSessionInfo taskSess)
        {
            LogSourceInfo();
            LogTargetInfo();

            // These fields carry the session context that BackupFile, DeleteFile and
            // CompleteObjectBackup use later.
            _currBackup = dbCurrBackup;
            _prevBackup = dbPrevBackup;
            _vbkOIB = vbkOIB;
            _vrbOIB = vrbOIB;
            _jobSess = jobSess;
            _taskSess = taskSess;
            _srcHost = sourceHost;
            _targetHost = _job.GetTargetHost();
            BackupFileName = vbkOIB.FileName;

            if (_vrbOIB != null)
            {
                RollbackFileName = _vrbOIB.FileName;

                // The Initializing state is saved before the copy and reset to Nothing after it.
                // Repair uses this marker to tell a complete rollback from an interrupted one.
                _vrbOIB.State = CDBObjectInBackup.EState.Initializing;
                _vrbOIB.DBManager.Save();

                SaveControlledFiles(TargetClient, vbkOIB.FileName, vrbOIB.FileName);

                _vrbOIB.State = CDBObjectInBackup.EState.Nothing;
                _vrbOIB.DBManager.Save();
            }

            _summary = new BackupSummary();
            // The summary has one summary row, with end time DateTime.MaxValue and type Full, and
            // one object row, with type 4 for templates and 1 otherwise. CompleteObjectBackup
            // later fills and rewrites both rows.
            _summary.Summary.AddSummaryRow(_job.Name, vbkOIB.CreationTime, DateTime.MaxValue, 0, 0, jobSess.Id, dbCurrBackup.Id, _job.Id, BackupFileName, CDBBackupFile.EType.Full, RollbackFileName, false, string.Empty);
            _summary.Object.AddObjectRow(_summary.Summary[0], _vm.IsTemplate ? 4 : 1, _vm.Name, _vm.Ref, 0, false, "", sourceHost.Name, _vm.Name, _vm.ResourcePool, _sourceHost.Id, true);

            // The starting summary goes into the backup file right away, so the backup has a
            // summary even if the session stops early.
            TargetClient.Text2Tar(_summary.SaveToString(), vbkOIB.FileName, "", "summary.xml");
        }

        protected void SaveControlledFiles(BackupClient trg, string from, string to)
        {
            LogFile.AppendToLog(1, "Saving controlled files from \"{0}\" to \"{1}\"", from, to);

            // The summary is copied to the target before any controlled files. The target's
            // summary therefore lists the files that the later loop copies.
            string summ = trg.Tar2Text(from, "", "summary.xml");
            trg.Text2Tar(summ, to, "", "summary.xml");

            foreach (BackupSummary.FilesRow file in BackupSummary.LoadFromText(summ).Files)
            {
                if (true == SReplicaHelper.IsControlledExt(file.filename))
                {
                    LogFile.AppendToLog(1, "Save previous state into rollback \"{0}\"", to);
                    // Only files with a controlled extension are copied into the target. Other
                    // files reach the rollback through Replicate and DeleteFromBackup.
                    trg.CopyLocal(from, "", Path.GetFileName(file.filename), true, to, "", Path.GetFileName(file.filename), false);
                }
            }
        }

        public override void DeleteFile(string delFile)
        {
            LogFile.AppendToLog(1, "Deleting file \"{0}\" from \"{1}\" backup file stroring changes into \"{2}\"", Path.GetFileName(delFile), BackupFileName, RollbackFileName);
            // The file is removed from the backup by its bare name, and what it held is stored in
            // the rollback.
            TargetClient.DeleteFromBackup(BackupFileName, "", Path.GetFileName(delFile), RollbackFileName);
        }

        public override bool IsThereFilesForMachine(string backupFile)
        {
            // check for some files in vm directory
            using (BackupClient client = ClientFactoryEx.StartClient(_job.GetTargetHost(), GetAgentLogName()))
            {
                // Returns true when the listing of backupFile has at least one entry.
                var list = client.GetFileDirectory(backupFile);
                if (list.Count > 0)
                    return true;
            }
            return false;
        }

        public override void BackupFile(CFileToBackup file)
        {
            string fullSourceVmPath = file.SourceFilename;

            try
            {
                // Controlled files are copied whole as plain files into the backup's directory,
                // because CompleteObjectBackup edits them and registers the vmx from there.
                if (SReplicaHelper.IsControlledExt(fullSourceVmPath))
                {
                    if (file.IsVmx())
                    {
                        // The vmx target path is kept in VmConfigFile. CompleteObjectBackup throws
                        // if no vmx was copied during the session.
                        VmConfigFile = _targetFileComm.CombinePath(_targetFileComm.GetDir(BackupFileName), Path.GetFileName(fullSourceVmPath));
                        LogFile.AppendToLog("Checking whether machine is already started");
                        Entity ent = _targetHierarchy.HostsAndVms();
                        HostSystem host = (HostSystem) ent.GetChild(_job.GetTargetHost().Reference, CEntity.EType.HostSystem, true);
                        CVm target_vm = CHierarchyHelper.FindVmByVmxScPath(ent, VmConfigFile);
                        if (target_vm != null)
                        {
                            // If a VM registered from this vmx path is powered on or suspended,
                            // the copy is refused and the whole file fails.
                            if (target_vm.PowerState == VirtualMachinePowerState.poweredOn || target_vm.PowerState == VirtualMachinePowerState.suspended)
                            {
                                throw new CommonException("Can't backup machine \"{0}\", because replica's state is {1}", _vm.Name, target_vm.PowerState.ToString());
                            }
                        }

                        // save controlled files
                        LogFile.AppendToLog(1, "Backing config file \"{0}\" to \"{1}\"", fullSourceVmPath, VmConfigFile);
                        CopyClient.Get(fullSourceVmPath, VmConfigFile);
                    }
                    else
                    {
                        string fullTargetBackupPath = _targetFileComm.CombinePath(_targetFileComm.GetDir(BackupFileName), Path.GetFileName(fullSourceVmPath));
                        LogFile.AppendToLog(1, "Backing file \"{0}\" to \"{1}\"", fullSourceVmPath, fullTargetBackupPath);
                        CopyClient.Get(fullSourceVmPath, fullTargetBackupPath);
                    }
                }
                else
                {
                    //replicate file
                    EventHandler<CopyEventArgs> h = (object o, CopyEventArgs arg) =>
                        {
                            RaiseProgressEvent(new CopyEventArgsEx(arg, file.TargetFilename));
                        };
                    CopyClient.OnCopyProgress += h;
                    LogFile.AppendToLog(1, "Replicating file \"{0}\"", fullSourceVmPath);
                    // Non-controlled files are replicated into the backup file under their bare
                    // name, with the data they replace written to the rollback.
                    CopyClient.Replicate(fullSourceVmPath, BackupFileName, Path.GetFileName(file.TargetFilename), RollbackFileName);
                    CopyClient.OnCopyProgress -= h;
                }
                // Every file that is copied without error is added to the summary with its size.
                AddFileToSummary(Path.GetFileName(file.TargetFilename), file.Size, true);
            }
            catch (Exception e)
            {
                throw new CommonException(e, "Failed to backup file \"{0}\" to \"{1}\"", fullSourceVmPath, BackupFileName);
            }
        }

        public override void CompleteObjectBackup(bool withError)
        {
            try
            {
                // A null summary means StartObjectBackup never ran, so there is nothing to finish.
                // The finally block still calls Dispose.
                if (_summary == null) 
                    return;

                // Registration, uploads and the final summary happen only on success. With an
                // error, the method just disposes.
                if (!withError)
                {

                    LogFile.AppendToLog("Checking whether machine has been already registred");
                    if( _job.GetTargetHost().Type != CDBHost.EType.ESX)
                    {
                        throw new CommonException("Target host \"{0}\" is not ESX", _job.GetTargetHost().Name);
                    }

                    if ( String.IsNullOrEmpty( VmConfigFile))
                    {
                        throw new CommonException("Config file hasn't been backed up during session");
                    }

                    // The vmx copied earlier is edited so that its disk paths suit the target host
                    // before the VM is registered from it.
                    SReplicaHelper.UpdateVmxDiskPaths(_targetFileComm, CDBHost.GetLocal(_targetHost.DbManager), _targetHost, VmConfigFile, "");

                    if (_targetFileComm is LinFileCommander)
                    {
                        LogFile.AppendToLog("Setting proper permissions for config file");
                        Cyleno.ESX.XmlFramework.ESXManager.Chmod((_targetFileComm as LinFileCommander).SoapPerl, "0755", VmConfigFile);
                    }

                    // The replica name is the source name plus the job's suffix, for example "web"
                    // plus "_replica" gives "web_replica".
                    string replica_name = _vm.Name + _job.GetOptions().ReplicaNameSuffix;

                    using (CSoapConnection soap = SSoapConnection.Create(_job.GetTargetHost().GetSoapConnHost()))
                    {
                        Entity ent = _targetHierarchy.HostsAndVms();
                        CVm target_vm = CHierarchyHelper.FindVmByVmxScPath(ent, VmConfigFile);
                        // If no VM is registered from this vmx, a new one is registered in the
                        // "vm" folder of the host's datacenter, in the resource pool of the host's
                        // parent cluster, with the vmx path in datastore form. Otherwise the
                        // existing VM is reloaded to pick up the new files and renamed.
                        if (target_vm == null)
                        {
                            // find datacenter
                            HostSystem host = (HostSystem) ent.GetChild(_job.GetTargetHost().Reference, CEntity.EType.HostSystem, true);
                            Datacenter dc = (Datacenter) host.GetParent(CEntity.EType.Datacenter);
                            Datacenter vmfc = (Datacenter) _targetHierarchy.FoldersAndVms().GetChild(dc.Ref, CEntity.EType.Datacenter, true);
                            Folder vmFolder = (Folder) CHierarchyHelper.GetFirstChildByName(vmfc, "vm", false);
                            ComputeResource res = CHierarchyHelper.GetParentCluster(_targetHierarchy.ResourcePoolsAndVms(), host);
                            string scVmxCylenoPath = PathEx.Combine(GetTargetDir(false), Path.GetFileName(VmConfigFile), '/');
                            soap.RegisterVM(scVmxCylenoPath, replica_name, CFileToBackup.IsVmtx(scVmxCylenoPath), res.ResourcePool.Ref, host.Ref, vmFolder.Ref);
                        }
                        else
                        {
                            // reload existing vm and rename it.
                            soap.Reload(target_vm.Ref);
                            soap.RenameVm(target_vm.Ref, replica_name);
                        }
                    }

                    // File modification data for the object is refreshed from the replica
                    // directory before the final summary is written.
                    Common.UpdateFilesModification(_targetFileComm, _targetFileComm.GetDir(BackupFileName), _summary.Object[0]);

                    // some controlled files can be modified so we should upload it back to backup tar
                    foreach (BackupSummary.FilesRow file in _summary.Files)
                    {
                        if (SReplicaHelper.IsControlledExt(file.filename))
                        {
                            string fullLocalBackupPath = _targetFileComm.CombinePath(_targetFileComm.GetDir(BackupFileName), Path.GetFileName(file.filename));
                            TargetClient.PutLocalFile(fullLocalBackupPath, BackupFileName, "", Path.GetFileName(file.filename));
                        }
                    }

                    LogFile.AppendToLog(1, "Saving summary to \"{0}\"", BackupFileName);
                    // The object is marked not corrupted only here, after every step above has
                    // succeeded, and then the summary in the backup file is overwritten.
                    _summary.Object[0].corrupted = false;
                    TargetClient.Text2Tar(_summary.SaveToString(), BackupFileName, "", "summary.xml");

                    _vbkOIB.IsFull = _summary.IsFull();
                    CollectStats();
                }
            }
            finally
            {
                // Dispose runs on success, on error and on the early return, so the clients are
                // released in every case.
                Dispose();
            }
        }

        public override void HookEnd()
        {
            LogFile.AppendToLog("MethodScReplica::HookEnd not implemented");
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private void CollectStats()
        {
            try
            {
                // Rollback statistics go to the previous backup, and only when there is one and a
                // rollback name is set. The backup file's statistics always go to the current
                // backup.
                if (_prevBackup != null && RollbackFileName.Length > 0)
                {
                    CollectStats(RollbackFileName, _prevBackup);
                }
                CollectStats(BackupFileName, _currBackup);
            }
            catch (Exception e)
            {
                // Statistics errors are logged and swallowed, so they never fail a replication
                // that has otherwise completed.
                CCatcher.Write(e);
            }
        }

        private void CollectStats(string backupFileName, CDBBackup backup)
        {
            LogFile.AppendToLog(1, "Collecting replica statistic, replicaFile \"{0}\"", backupFileName);
            AgentClientProtocol.StatInfo info = TargetClient.Stat(backupFileName);
            CBackupStats stats = backup.GetStats();
            if (stats == null) stats = new CBackupStats();
            // Sizes add to the stored totals. The dedup ratio is the mean of the stored ratio and
            // the new one, so 2.0 stored and 3.0 new gives 2.5.
            stats.BackupSize += info.FileSize;
            stats.DataSize += info.DataSize;
            stats.DedupRatio = (stats.DedupRatio + info.DedupRatio) / 2;
            backup.SetStats(stats);
        }
    }
}
