/*
 * Serves as a backup source that reads a VM's files through a file commander and uses a SOAP
 * connection for snapshot work. Init picks the host that files are read from. InitSession removes
 * leftover temporary backup snapshots. ReleaseVMFiles takes a new temporary snapshot inside a VSS
 * freezer and keeps its reference, which FinalizeSession later uses to remove it. GetFiles builds
 * the backup list: VMX, config, log and non-disk snapshot files first, then each disk's descriptor
 * and extents, following delta disks up to their parents.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using IxreRex;
using DBManager;
using CommonTools;
using Cyleno.ESX;
using Cyleno.ESX.IO;
using System.IO;

namespace SyraVo
{
    public class CSourceNet : CSourceBase
    {
        /// <summary>
        /// Every SOAP connection in this class is opened against this host, even when Init picked a
        /// different ESX host for _vmHost.
        /// </summary>
        private CDBHost _soapHost;
        /// <summary>
        /// Reference of the snapshot made by ReleaseVMFiles; an empty value tells FinalizeSession
        /// there is nothing to remove.
        /// </summary>
        private string _snapshotRef = String.Empty;

        public CSourceNet()
        {
            LogFile.AppendToLog("Source: Service Console");
        }

        /// <summary>
        /// Stores the job context and chooses _vmHost. For a vCenter host, the VM's own host is
        /// used if it is ESX reached over SSH; otherwise the vCenter host is kept. Any non-vCenter
        /// host is used as given.
        /// </summary>
        public override void Init(CDBJob job, CDBHost host, CVm vm, CVssOptions vssOptions, CDBSessionInfo taskSess)
        {
            _soapHost = host;
            _vssOptions = vssOptions;

            _vm = vm;
            _jobOptions = job.GetOptions();
            _taskSess = taskSess;

            if (host.IsVc())
            {
                // The VM's host is looked up in the database by its name.
                CDBHost esxHost = CDBHost.Get(host.DbManager, vm.Host.Name);
                if ((esxHost.IsEsx() && esxHost.GetActualProtocol() == CDBHost.EProtocol.Ssh))
                {
                    _vmHost = esxHost;
                }
                else
                {
                    _vmHost = host;
                }
            }
            else
            {
                _vmHost = host;
            }
        }

        /// <summary>
        /// Logs, then delegates to the static overload, passing the method's source commander and a
        /// disk filter parsed from the job's DiskFilter option.
        /// </summary>
        public override List<CFileToBackup> GetFiles(CMethodBase method)
        {
            LogFile.AppendToLog(1,
                "Getting file list for vm \"{0}\" from the host \"{1}\"",
                _vm.Name,
                _vmHost.Name);

            return GetFiles(
                    method.SourceCommander,
                    _vm, CDiskFilter.CreateFromString(method.Job.GetOptions().DiskFilter));

        }

        /// <summary>
        /// Templates are skipped. On the VmwareServer host type, a root snapshot is allowed only if
        /// its description is the temporary backup name (compared ignoring case), and it is then
        /// removed; any other root snapshot aborts the session. On other hosts, every snapshot with
        /// the temporary name is removed.
        /// </summary>
        public override void InitSession()
        {
            if (!_vm.IsTemplate)
            {
                using (CSoapConnection conn = SSoapConnection.Create(_soapHost))
                {
                    if (CSoapConnection.EHostType.VmwareServer == conn.HostType)
                    {
                        // Get root snapshot Description 
                        CSnapshot rootS = conn.GetRootSnapshot(_vm.Ref);
                        if (rootS != null)
                        {
                            if (String.Compare("CYLENO BACKUP TEMPORARY SNAPSHOT", rootS.Description, System.StringComparison.InvariantCultureIgnoreCase) != 0)
                                throw new CommonException("VMware server does not support VM snapshot trees. Please remove the existing snapshot to backup this VM.");
                            conn.RemoveSnapshot(rootS.Reference, 3600000);
                            // The pause and UpdateInfo refresh the VM's cached details, so later
                            // steps see the VM without the removed snapshot.
                            Thread.Sleep(VM_RELOAD_DELAY);
                            _vm.UpdateInfo(conn);
                        }
                    }
                    else
                    {
                        // Get cyleno backup temporary snapshot, we remove "orphan" ones
                        List<CSnapshot> tempSnapshots = 
                            conn.GetSnapshotsByName(_vm.Ref, "CYLENO BACKUP TEMPORARY SNAPSHOT");
                        if (tempSnapshots.Count > 0)
                        {
                            conn.RemoveSnapshots(tempSnapshots, 3600000);
                            Thread.Sleep(VM_RELOAD_DELAY);
                            _vm.UpdateInfo(conn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the snapshot this object created. The reference is cleared only after
        /// RemoveSnapshot returns, so if removal throws it is kept, and a later call tries again.
        /// </summary>
        public override void FinalizeSession(CMethodBase method)
        {
            if (!String.IsNullOrEmpty(_snapshotRef))
            {
                using (CSoapConnection conn = SSoapConnection.Create(_soapHost))
                {
                    conn.RemoveSnapshot(_snapshotRef, 3600000);
                    _snapshotRef = string.Empty;
                    _vm.UpdateInfo(conn);
                }
            }
        }

        /// <summary>
        /// Leaves any snapshot in place; a later InitSession removes snapshots that carry the
        /// temporary name.
        /// </summary>
        public override void AbortSession(CMethodBase method)
        {
        }

        /// <summary>
        /// The old reference is cleared first, so if snapshot creation throws, FinalizeSession
        /// finds nothing to remove.
        /// </summary>
        public override void ReleaseVMFiles()
        {
            _snapshotRef = String.Empty;

            if (!_vm.IsTemplate)
            {
                using (CSoapConnection conn = SSoapConnection.Create(_soapHost))
                {
                    // The freezer is disposed as soon as the snapshot call returns, before
                    // UpdateInfo runs.
                    using (CVssAutoFreezer vssFreezer = 
                           new CVssAutoFreezer(this._vm.Name, this._vm.PowerState, this._vm.GuestOs, _vssOptions, _taskSess))
                    {

                        bool isVmToolsQuiesce = this._jobOptions.VMToolsQuiesce;

                        // VSS and VMTools quiesce are not combined: while VSS is enabled and has
                        // not failed for this task session, VMTools quiesce is turned off even if
                        // the job asks for it.
                        if (_vssOptions.Enabled && !_taskSess.VssFailed)
                        {
                            LogFile.AppendToLog("Not using VMTools Quiesce.");
                            isVmToolsQuiesce = false;
                        }

                        // On VmwareServer the description is the temporary name itself, which is
                        // what InitSession compares against, and quiesce is never requested.
                        if (CSoapConnection.EHostType.VmwareServer == conn.HostType)
                        {
                            _snapshotRef = conn.CreateSnapshot(
                                _vm.Ref,
                                1800000,
                                "CYLENO BACKUP TEMPORARY SNAPSHOT",
                                "CYLENO BACKUP TEMPORARY SNAPSHOT",
                                _jobOptions.SaveMemoryToBackup,
                                false);
                        }
                        else
                        {
                            // Other hosts get an explanatory description; InitSession finds these
                            // snapshots by name, not by description.
                            _snapshotRef = conn.CreateSnapshot(
                                _vm.Ref,
                                1800000,
                                "CYLENO BACKUP TEMPORARY SNAPSHOT",
                                "Please do not delete this snapshot. It is being used by Cyleno Backup.",
                                _jobOptions.SaveMemoryToBackup,
                                isVmToolsQuiesce);
                        }
                    }
                    _vm.UpdateInfo(conn);
                }
            }
        }

        /// <summary>
        /// List order: VMX, config files except .vmss, all log files, snapshot files that are not
        /// VMDK, then disks. Every non-disk entry has size 0 and its last argument set to true;
        /// disk entries take that flag from the disk filter.
        /// </summary>
        private static List<CFileToBackup> GetFiles(IFileCommander fileComm, CVm vm, CDiskFilter diskFilter)
        {
            // Throws before anything is listed if two disk paths share a file name.
            CheckVmForTheSameNameDisks(vm);

            List<CFileToBackup> allFiles = new List<CFileToBackup>();

            allFiles.Add(CFileToBackup.Create(fileComm, vm.VmxFile, 0, true));

            foreach (CSoapPath configFile in vm.ConfigFiles)
            {
                // The name is lowercased before the extension test, so '.VMSS' is excluded as
                // well.
                if (!configFile.Name.ToLower().EndsWith(".vmss"))
                    allFiles.Add(CFileToBackup.Create(fileComm, configFile, 0, true));
            }

            foreach (CSoapPath logFile in vm.LogFiles)
            {
                allFiles.Add(CFileToBackup.Create(fileComm, logFile, 0, true));
            }

            foreach (CSoapPath snapFile in vm.SnapshotFiles)
            {
                CFileToBackup snap = CFileToBackup.Create(fileComm, snapFile, 0, true);
                if (!snap.IsVmdk())
                {
                    allFiles.Add(snap);
                }
            }

            List<DfInfo> dfs;
            // если оно линезойдно - то получаем информацию о маунтировании
            if (fileComm is LinFileCommander)
            {
                dfs = FileManager.GetDfInfos(((LinFileCommander)fileComm).SSHConnection);
            }
            else
            {
                dfs = new List<DfInfo>();
            }


            foreach (CDiskLayout layMulti in vm.DiskLayouts)
            {
                // The filter is checked once per disk key, and the result applies to every path of
                // that layout and to the parent chain reached from it.
                bool exist = diskFilter.IsExist(layMulti.Key);
                foreach (CSoapPath path in layMulti.Paths)
                {
                    AddVmdkToList(allFiles, fileComm, vm.Datastores, path, exist, dfs);
                }
            }

            return allFiles;
        }

        /// <summary>
        /// Adds the descriptor, then its extents, then recurses into a delta disk's parent
        /// descriptor. A path already in the list (compared ignoring case) returns at once, which
        /// also stops the walk when two disks share a parent chain.
        /// </summary>
        private static void AddVmdkToList(
            List<CFileToBackup> allFiles,
            IFileCommander fileComm,
            List<Datastore> datastores,
            CSoapPath descPath,
            bool exist,
            List<DfInfo> fsc)
        {
            CFileToBackup fileToAdd = CFileToBackup.Create(fileComm, descPath, 0, exist);
            if (IsFileExist(allFiles, fileToAdd)) return;

            allFiles.Add(fileToAdd);

            CVmdkFile vmdkFile = CVmdkFile.Create(fileComm, descPath);
            // Only descriptor-type VMDKs are expanded; any other kind remains the single entry
            // added above.
            if (vmdkFile is CVmdkFileDescriptor)
            {
                CVmdkFileDescriptor vmdkDesc = vmdkFile as CVmdkFileDescriptor;

                // заполняем список экстентов
                foreach (CVmdkFileExtent extent in vmdkDesc.Extents)
                {
                    // если это обычный плоский файл
                    if ( !vmdkDesc.HasParent() &&
                         ((IxreRex.CVmdkFileExtent.EType.VMFS == extent.Type) ||
                         (IxreRex.CVmdkFileExtent.EType.Undefined == extent.Type)) &&
                         (1 == vmdkDesc.Extents.Count))
                    {
                        // A parentless disk with exactly one extent of type VMFS or Undefined
                        // becomes a flat-disk entry tied to its descriptor. Every other extent,
                        // including those of delta or multi-extent disks, becomes a plain file in
                        // the descriptor's folder.
                        allFiles.Add(CFlatDiskToBackup.Create(
                            fileComm,
                            descPath,
                            extent.FileName,
                            extent.Size,
                            exist));
                    }
                    else
                    {

                    allFiles.Add(CFileToBackup.Create(
                        fileComm,
                        descPath.Parent.Combine(extent.FileName),
                        extent.Size,
                        exist));
                    }
                }

                // A delta disk with an empty parent hint has no parent walk.
                if (vmdkDesc.HasParent())
                {
                    // если есть дельта, то рекурсивно обрабатывем и ее
                    if (!String.IsNullOrEmpty(vmdkDesc.ParentFileNameHint))
                    {
                        CSoapPath parentDescPath;


                        // An absolute hint is an SSH path whose leading mount device is swapped
                        // for its mount point; only the first match is used. Example: hint
                        // '/dev/x/p.vmdk' with device '/dev/x' and mount point '/vmfs/volumes/U'
                        // becomes '/vmfs/volumes/U/p.vmdk'.
                        if (vmdkDesc.ParentFileNameHint.StartsWith("/"))
                        {
                            String realFile = vmdkDesc.ParentFileNameHint;
                            foreach (Cyleno.ESX.IO.DfInfo df in fsc)
                            {
                                // если нашли что нужно, то меняем хинт на /vmfs/volumes/UUID/...
                                if (realFile.IndexOf(df.MountDevice) == 0)
                                {
                                    realFile = df.MountPoint + realFile.Substring(df.MountDevice.Length);
                                    break;
                                }
                            }
                            parentDescPath = CSoapPath.CreateFromSshPath(realFile, datastores, descPath.DatacenterRef, descPath.HostRef);
                        }
                        else
                        {
                            // A relative hint is resolved against the folder of the child
                            // descriptor.
                            parentDescPath = descPath.Parent.Combine(vmdkDesc.ParentFileNameHint);
                        }
                        // The child's filter flag is passed down, so the whole chain is either
                        // included or excluded together.
                        AddVmdkToList(allFiles, fileComm, datastores, parentDescPath, exist, fsc);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on SourceFilename, ignoring case, by a linear scan of the list built so far.
        /// </summary>
        private static bool IsFileExist(List<CFileToBackup> files, CFileToBackup fileToSearch)
        {
            foreach (CFileToBackup fileToBackup in files)
            {
                if (String.Compare(fileToBackup.SourceFilename, fileToSearch.SourceFilename, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares only path.Name across every path of every layout, so two disks in different
        /// folders with the same file name still throw. The set is checked before Add, so the
        /// second occurrence is the one that throws.
        /// </summary>
        private static void CheckVmForTheSameNameDisks(CVm vm)
        {
            Set<String> names = new Set<string>();

            foreach (CDiskLayout layMulti in vm.DiskLayouts)
            {
                foreach (CSoapPath path in layMulti.Paths)
                {
                    if (names.Exist(path.Name))
                    {
                        throw new CommonException("Unable to process \"{0}\" VM because it has 2 or more virtual disks with the same VMDK file names. To process this VM, either rename virtual disk files, or use VCB backup mode.", vm.Name);
                    }
                    names.Add(path.Name);
                }
            }
        }
    }
}
