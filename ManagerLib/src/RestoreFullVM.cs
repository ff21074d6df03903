using System.Collections.Generic;
using System.IO;
using AgentProvider;
using CommonTools;
using IxreRex;
using ManagerLib;

namespace SyraVo
{
	/// <summary>
	/// Restores all files of one VM at the chosen point into a folder named after the VM on the
	/// chosen datastore of the target host, then registers the VM there in the chosen resource
	/// pool and powers it on when asked.
	/// </summary>
	public class RestoreFullVM : RestoreVMFilesOnly
	{
		/// <summary>
		/// Full VM restores get only options 0..4; the datastore and the pool may come as
		/// references (RestoreFactory) or as names (the command line), and are kept as references.
		/// </summary>
		protected override void PreRestore(IFileCommander fileComm, RestoreVMFiles.RestoreFilesInfo restoreFilesInfo, RestoreFactory.RestoreItem restoreItem)
		{
			List<BackupSummary.FilesRow> files = new List<BackupSummary.FilesRow>();
			string vmxName = string.Empty;

			// The files of the point come from its summary inside the archive.
			using (BackupClient client = ClientFactoryEx.StartClient(restoreFilesInfo.backupHost, "RestoreAgent"))
			{
				foreach (BackupSummary.FilesRow fr in Common.GetSummary(client, restoreFilesInfo.OIB).Files)
				{
					if (!fr.exist)
						continue;
					files.Add(fr);
					if (CFileToBackup.IsVmx(fr.filename) || CFileToBackup.IsVmtx(fr.filename))
						vmxName = Path.GetFileName(fr.filename);
				}
			}
			if (string.IsNullOrEmpty(vmxName))
				throw new CommonException("Failed to restore VM - cannot find VMX file");
			restoreFilesInfo.filesInBackupToRestore = files.ToArray();

			using (CSoapConnection soap = SSoapConnection.Create(restoreFilesInfo.restoreHost.GetSoapConnHost()))
			{
				CHierarchy hierarchy = soap.GetHierarchy();
				HostSystem host = (HostSystem) hierarchy.HostsAndDatastores().GetChild(restoreFilesInfo.restoreHost.Reference, CEntity.EType.HostSystem, true);
				Datastore ds = (Datastore) (host.FindChild(restoreFilesInfo.storageRef, CEntity.EType.Datastore, true) ??
					CHierarchyHelper.GetFirstChildByNameAndType(host, restoreFilesInfo.storageRef, CEntity.EType.Datastore, true));
				restoreFilesInfo.storageRef = ds.Ref;

				host = (HostSystem) hierarchy.HostsAndVms().GetChild(host.Ref, CEntity.EType.HostSystem, true);
				ComputeResource res = CHierarchyHelper.GetParentCluster(hierarchy.ResourcePoolsAndVms(), host);
				CEntity pool = res.FindChild(restoreFilesInfo.resourcePoolRef, CEntity.EType.ResourcePool, true) ??
					CHierarchyHelper.GetFirstChildByNameAndType(res, restoreFilesInfo.resourcePoolRef, CEntity.EType.ResourcePool, true);
				restoreFilesInfo.resourcePoolRef = pool.Ref;

				Datacenter dc = (Datacenter) host.GetParent(CEntity.EType.Datacenter);
				restoreFilesInfo.targetVmxPath = CSoapPath.Create(soap, dc.Ref, host.Ref, ds.Ref,
					string.Format("{0}{1}/{2}", ds.DsPath, restoreFilesInfo.vmName, vmxName));
			}
			restoreFilesInfo.targetVmx = restoreFilesInfo.targetVmxPath.FullName;
			restoreFilesInfo.targetDir = fileComm.PathToLink(restoreFilesInfo.targetVmxPath.Parent);

			restoreFilesInfo.operationPogress.SetCaption(string.Format("Restoring \"{0}\" to \"{1}\" ( {2} )",
				restoreFilesInfo.vmName, restoreFilesInfo.restoreHost.Name, restoreFilesInfo.targetVmx));

			if (!fileComm.IsExists(restoreFilesInfo.targetDir))
				fileComm.CreateDir(restoreFilesInfo.targetDir);
		}

		/// <summary>
		/// Registers the restored VMX on the target host in the VM folder of its datacenter.
		/// </summary>
		protected override void PostRestore(IFileCommander fileComm, RestoreVMFiles.RestoreFilesInfo restoreFilesInfo, RestoreFactory.RestoreItem restoreItem)
		{
			restoreFilesInfo.operationPogress.SetStatus(string.Format("Registering VM \"{0}\"", restoreFilesInfo.vmName));

			using (CSoapConnection soap = SSoapConnection.Create(restoreFilesInfo.restoreHost.GetSoapConnHost()))
			{
				CHierarchy hierarchy = soap.GetHierarchy();
				HostSystem host = (HostSystem) hierarchy.HostsAndVms().GetChild(restoreFilesInfo.restoreHost.Reference, CEntity.EType.HostSystem, true);
				Datacenter dc = (Datacenter) host.GetParent(CEntity.EType.Datacenter);
				Datacenter vmfc = (Datacenter) hierarchy.FoldersAndVms().GetChild(dc.Ref, CEntity.EType.Datacenter, true);
				Folder vmFolder = (Folder) CHierarchyHelper.GetFirstChildByName(vmfc, "vm", false);

				soap.RegisterVM(restoreFilesInfo.targetVmx, restoreFilesInfo.vmName, CFileToBackup.IsVmtx(restoreFilesInfo.targetVmx),
					restoreFilesInfo.resourcePoolRef, host.Ref, vmFolder.Ref);

				// The new VM's reference is found by its VMX in the refreshed inventory.
				CVm vm = CHierarchyHelper.FindVmByVmxScPath(soap.GetHierarchy().HostsAndVms(), restoreFilesInfo.targetVmxPath.ScPath);
				if (vm == null)
					throw new CommonException("Restored VM is not registered, config \"{0}\"", restoreFilesInfo.targetVmx);
				restoreFilesInfo.newVmRef = vm.Ref;

				if (restoreFilesInfo.isPowerOn)
					soap.PowerOn(restoreFilesInfo.newVmRef, Common.MAX_POWER_ON_TIMEOUT);
			}
		}
	}
}
