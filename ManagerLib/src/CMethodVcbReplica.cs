/*
 * Replicates a VM through a VCB source. The target layout, vmx handling, registration and final
 * summary come from CMethodNetReplica. StartObjectBackup creates the CMethodVcbImpl that the other
 * steps share. BackupFile passes each file to that helper, which gathers redirection policies.
 * CompleteObjectBackup runs those policies into the replica, re-copies the files that may be
 * inconsistent, updates and uploads the vmx, releases the helper and then calls the base
 * completion.
 */
using System;
using System.IO;
using AgentProvider;
using Cyleno.ESX.XmlFramework;
using IxreRex;

namespace SyraVo
{
    class CMethodVcbReplica : CMethodNetReplica
    {
        /// <summary>
        /// Created in StartObjectBackup, and released and set to null by CompleteObjectBackup or
        /// Dispose. BackupFile and a successful CompleteObjectBackup need it to be set.
        /// </summary>
        private CMethodVcbImpl _vcbMethodImpl;
        
        /// <summary>
        /// base(true) skips the Net replica's log line, so only the VCB method name is logged.
        /// </summary>
        public CMethodVcbReplica() : base(true)
        {
            CommonTools.LogFile.AppendToLog("Method: VCB Replica");
        }

        public override void Init(DBManager.CDBJob dbJob, DBManager.CDBHost dbHost, IxreRex.CVm vm, IFileCommander src, IFileCommander trg)
        {
            base.Init(dbJob, dbHost, vm, src, trg);
        }

        /// <summary>
        /// Unlike the base, this skips LogSourceInfo and takes the source host from the VCB helper
        /// instead of the srcHost parameter. The rollback marker and the first summary follow the
        /// same steps as the base.
        /// </summary>
        public override void StartObjectBackup(DBManager.CDBHost srcHost, DBManager.CDBSession jobSess, DBManager.CDBBackup dbCurrBackup, DBManager.CDBBackup dbPrevBackup, DBManager.CDBObjectInBackup vbkOIB, DBManager.CDBObjectInBackup vrbOIB, DBManager.CDBSessionInfo taskSess)
        {
            LogTargetInfo();

            _currBackup = dbCurrBackup;
            _prevBackup = dbPrevBackup;
            _vbkOIB = vbkOIB;
            _vrbOIB = vrbOIB;
            _jobSess = jobSess;
            _taskSess = taskSess;
            _targetHost = _job.GetTargetHost();

            _vcbMethodImpl = new CMethodVcbImpl(_job);
            _srcHost = _vcbMethodImpl.Host;

            BackupFileName = vbkOIB.FileName;

            if (_vrbOIB != null)
            {
                RollbackFileName = _vrbOIB.FileName;

                _vrbOIB.State = DBManager.CDBObjectInBackup.EState.Initializing;
                _vrbOIB.DBManager.Save();

                SaveControlledFiles(TargetClient, vbkOIB.FileName, vrbOIB.FileName);

                _vrbOIB.State = DBManager.CDBObjectInBackup.EState.Nothing;
                _vrbOIB.DBManager.Save();
            }

            _summary = new ManagerLib.BackupSummary();
            _summary.Summary.AddSummaryRow(_job.Name, vbkOIB.CreationTime, DateTime.MaxValue, 0, 0, jobSess.Id, dbCurrBackup.Id, _job.Id,
                BackupFileName, DBManager.CDBBackupFile.EType.Full, RollbackFileName, false, string.Empty);
            _summary.Object.AddObjectRow(_summary.Summary[0], _vm.IsTemplate ? 4 : 1, _vm.Name,
                                _vm.Ref, 0, false, "", srcHost.Name, _vm.Name, _vm.ResourcePool, _sourceHost.Id, true);

            TargetClient.Text2Tar(_summary.SaveToString(), vbkOIB.FileName, "", "summary.xml");
        }

        public override void BackupFile(CFileToBackup file)
        {
            // Only files the helper accepts go into the summary. For the vmx, VmConfigFile points
            // at its copy in the backup directory, because the base completion throws without it.
            if (_vcbMethodImpl.AddBackupFile(true, BackupFileName, file, string.Empty))
            {
                AddFileToSummary(Path.GetFileName(file.TargetFilename), file.Size, true);
                if (file.IsVmx())
                {
                    VmConfigFile = _targetFileComm.CombinePath(_targetFileComm.GetDir(BackupFileName), Path.GetFileName(file.SourceFilename));
                }
            }
        }

        public override void HookEnd()
        {
            ReverseCopyClient.HookEnd();
        }

        public override void CompleteObjectBackup(bool withError)
        {
            if (!withError)
            {
                // The total policy size is the progress total for every event. Each event is
                // tagged "vcb", and a cancel set by a listener is passed back to the copy client.
                long fullSize = _vcbMethodImpl.CalcPolicySize();

                CommonTools.LogFile.AppendToLog(1, "Running redirection policy with {0} items, size {1}", _vcbMethodImpl.Policies.Count, fullSize);
                EventHandler<CopyEventArgs> h = (object o, CopyEventArgs arg) =>
                    {
                        CopyEventArgsEx evt = new CopyEventArgsEx(new CopyEventArgs(arg.Progress, fullSize, arg.IsCancelable), "vcb");
                        RaiseProgressEvent(evt);
                        arg.Cancel = evt.Cancel;
                    };
                ReverseCopyClient.OnCopyProgress += h;
                ReverseCopyClient.Policy(_vcbMethodImpl.Policies, RollbackFileName, "");
                ReverseCopyClient.OnCopyProgress -= h;
                ReverseCopyClient.HookEnd();
                // A user stop is checked only after the policy run and HookEnd have finished, so
                // the reverse copy client is ended before the exception is thrown.
                if (_terminated)
                {
                    throw new CommonTools.TerminatedByUserException();
                }
                // some descritor(_flat) vmdk and rdm disks could be different from what source server says, address them by looking vmdks on source server
                _vcbMethodImpl.UpdateVmdks();

                // since they restored from backup they may be inconsistant, re-replicate it directly
                foreach (CFileToBackup t in _vcbMethodImpl.Files)
                {
                    // Config vmdk and nvram files restored through the policy may not match the
                    // source, so they are replicated again directly from it.
                    if (t.IsConfigVmdk() || t.IsNvram())
                    {
                        CommonTools.LogFile.AppendToLog(1, "Backup reparsed {0} file", Path.GetFileName(t.TargetFilename));
                        CopyClient.Replicate(t.SourceFilename, BackupFileName, Path.GetFileName(t.TargetFilename), RollbackFileName);
                    }
                }

                if (string.IsNullOrEmpty(VmConfigFile) || string.IsNullOrEmpty(_vcbMethodImpl.VmxFile))
                {
                    throw new CommonTools.CommonException("VM without vmx file cannot be replicated");
                }

                // Policy source names are relative to the vmx's directory, so that directory plus
                // a separator is prefixed to each name to rebuild the full source path.
                string fsppath = Path.GetDirectoryName(_vcbMethodImpl.VmxFile) + Path.DirectorySeparatorChar;

                _vcbMethodImpl.UpdateVmx();

                CommonTools.LogFile.AppendToLog(1, "Upload updated files");
                foreach (HookPolicy t in _vcbMethodImpl.Policies)
                {
                    // Only passed policies for controlled files are fetched as plain files. The
                    // base completion then edits them and uploads them into the backup.
                    if (t.Action == HookPolicy.EAction.Pass && SReplicaHelper.IsControlledExt(t.SourceFilename))
                    {
                        string fullSourceVmPath = fsppath + t.SourceFilename;
                        string fullTargetBackupPath = _targetFileComm.CombinePath(_targetFileComm.GetDir(BackupFileName), Path.GetFileName(t.SourceFilename));
                        CopyClient.Get(fullSourceVmPath, fullTargetBackupPath);
                    }
                }
            }

            // The helper is released before the base completion. The base's own Dispose call
            // reaches this class's Dispose, where the null check stops a second release.
            if (_vcbMethodImpl != null)
            {
                _vcbMethodImpl.Dispose();
                _vcbMethodImpl = null;
            }
            base.CompleteObjectBackup(withError);
        }

        public override void Dispose()
        {
            if (_vcbMethodImpl != null)
            {
                _vcbMethodImpl.Dispose();
                _vcbMethodImpl = null;
            }
            base.Dispose();
        }	
    }
}
