/*
 * Undoes failover of a replica VM. Run refreshes the dataset, refuses while a job is backing up
 * the same backup, finds the object-in-backup row and hands it to ReplicaStop. ReplicaStop marks
 * the row busy, powers off the replica and reverts or checks its files. It then rolls them back to
 * the latest restore point and writes an updated summary into that point. The row's state in the
 * database is the shared state: it is saved as Nothing on success, and the old state is put back
 * on any failure. ReplicaStop uses the status view that Run stores, so it expects Run or an
 * earlier call to have set it.
 */
using System;
using System.Collections.Generic;
using CommonTools;
using DBManager;
using System.IO;
using AgentProvider;
using IxreRex;
using static DBManager.MainDs;
using Cyleno.ESX.XmlFramework;
using ManagerLib;

namespace SyraVo
{
	public class CReplicaStop
	{
		private CDBManager _dbManager;
		private IOperationStatusView _operationStatusView;

		public CReplicaStop(CDBManager dbManager)
		{
			_dbManager = dbManager;
		}

		public void Run(Guid backupID, Guid objID, IOperationStatusView operationStatusView)
		{
			_operationStatusView = operationStatusView;

			// Refreshes the dataset so the running check and row lookup below see current database
			// contents.
			_dbManager.MainDS.UpdateAll();

			string fileId = string.Empty;
			// CheckIsRunning returns through fileId the job holding the backup, which fills the
			// message placeholder.
			if (_dbManager.CheckIsRunning(backupID, out fileId))
				throw new CommonException("Cannot stop replica VM - it is being backuped now in {0} job", fileId);

			BackupsRow backupRow;
			// The owning backup row also comes back through the out parameter but is not used
			// here.
			ObjectsInBackupsRow oib = _dbManager.FindOIB(backupID, objID, out backupRow);

			ReplicaStop(oib);
		}
		
		public void ReplicaStop(ObjectsInBackupsRow oib)
		{
			LogFile.AppendToLog(LogFile.LM_INFO, "Stopping \"{0}\" replica, iD \"{1}\"", oib.BObjectsRow.object_name, oib.id);

			string status = string.Format("Undoing failover for {0}...", oib.BObjectsRow.object_name);
			_operationStatusView.SetCaption(string.Format("{0} Undo Failover", oib.BObjectsRow.object_name));
			_operationStatusView.SetStatus(status);
			_operationStatusView.EnableCloseButton(false);

			// Only a row in Failover state can be undone; this check and the lock check run before
			// the state is changed.
			if (oib.state != (int)CDBObjectInBackup.EState.Failover)
				throw new CommonException("Selected state ({0}) is not running", oib.id);

			if (CDBObjectInBackup.IsLocked(_dbManager, oib))
				throw new CommonException("Cannot stop replica VM - item '{0}' is busy", oib.BObjectsRow.object_name);

			// Kept so the catch block can restore the row to exactly this state if any later step
			// throws.
			CDBObjectInBackup.EState oldState = (CDBObjectInBackup.EState)oib.state;
			try 
			{
				// Busy is saved before any remote work, so the item already reads as locked while
				// the undo runs.
				oib.state = (int)CDBObjectInBackup.EState.Busy;
				_dbManager.MainDS.UpdateData();

				// vmHost is the original VM's host, used to find the restore point; targetHost
				// holds the replica files and runs the agent and SOAP calls.
				CDBHost vmHost = CDBHost.Get(_dbManager, oib.BObjectsRow.host_id);

				CDBHost targetHost = CDBHost.Get(_dbManager, oib.BackupsRow.host_id);

				// The latest restore point of this VM in this backup; the replica files are rolled
				// back to it.
				ObjectsInBackupsRow oibToRestore = _dbManager.LastOibForVM(oib.BackupsRow, vmHost.Id, oib.BObjectsRow.object_id);
				if (oibToRestore == null)
					throw new CommonException("There is no proper backup");
				
				IFileCommander commander = FileCommanderFactory.GetCommander(targetHost, false);
				try
				{
					string fullBackupFolder = commander.GetDir(oib.filename);
					BackupClient client = ClientFactoryEx.StartClient(targetHost, false, "CylenoAgent");
					try
					{
						// The summary of the failover point lists the replica files; the first one
						// ending in .VMX, matched case-insensitively, is the VM config.
						BackupSummary fullVrbSummary = Common.GetSummary(client, oib);

						string vmx = string.Empty;
						foreach (BackupSummary.FilesRow file in fullVrbSummary.Files)
						{
							if (file.filename.ToUpper().EndsWith(".VMX"))
							{
								vmx = file.filename;
								break;
							}
						}

						if (string.IsNullOrEmpty(vmx))
							throw new CommonException("VMX file not found in the backup {0}", oib.filename);

						using (CSoapConnection soap = SSoapConnection.Create(targetHost.GetSoapConnHost()))
						{
							CHierarchy hierarchy = soap.GetHierarchy();
							string configVMPath = commander.CombinePath(fullBackupFolder, vmx);
							// The replica is found by its config path, which is built by joining
							// the backup folder and the .vmx name.
							CVm replicaVm = CHierarchyHelper.FindVmByVmxScPath(hierarchy.HostsAndVms(), configVMPath);
							if (replicaVm == null)
								throw new CommonException("VM replica is not registered, config \"{0}\"", configVMPath);

							// The timeout is in milliseconds: 10 * 60 * 1000 = 600000, or ten
							// minutes.
							if (replicaVm.PowerState == VimApi.VirtualMachinePowerState.poweredOn ||
								replicaVm.PowerState == VimApi.VirtualMachinePowerState.suspended)
							{
								// power off the running or suspended replica VM
								soap.PowerOff(replicaVm.Ref, 10 * 60 * 1000);
							}

							string runningRollbackPath = commander.CombinePath(fullBackupFolder, "running.rbk");
							// Started at the newest point, the replica was not patched and has no
							// running rollback.
							bool patched = oib.id != oibToRestore.id;
							// Only a patched replica needs the rollback file; when the failover
							// point is the restore point itself, its absence is fine.
							if (patched && !commander.IsExists(runningRollbackPath))
								throw new CommonException("Cannot find running rollback file {0})", runningRollbackPath );

							LogFile.AppendToLog(LogFile.LM_INFO, "Revert VM to snapshoted state");

							CSnapshot rootSnapshot = soap.GetRootSnapshot(replicaVm.Ref);
							// 1. check that we have correct snapshot
							List<CSnapshot> runSnaphots = null;
							if (rootSnapshot != null)
								runSnaphots = rootSnapshot.FindRecursiveByName("CYLENO BACKUP RUNNING SNAPSHOT");
							// Two or more running snapshots are ambiguous and abort the undo; none
							// means the else branch below.
							if (runSnaphots != null && runSnaphots.Count > 1)
								throw new CommonException("There are {0} snapshots instead of 1", runSnaphots.Count);

							if (runSnaphots != null && runSnaphots.Count == 1)
							{
								// backup has not completed - revert to the snapshot
								soap.RevertSnapshot(runSnaphots[0].Reference, 60 * 60 * 1000);
								// remove 'hide-from-view' snapshots
								foreach (CSnapshot childSnap in runSnaphots[0].ChildrenRecursive)
								{
									// Child snapshots are removed one by one, each with a one-hour
									// timeout (60 * 60 * 1000 ms), before the running snapshot
									// itself.
									LogFile.AppendToLog(LogFile.LM_INFO, "Removing extra snapshot \"{0}\", ref \"{1}\"", childSnap.Name, childSnap.Reference);
									soap.RemoveSnapshot(childSnap.Reference, 60 * 60 * 1000);
								}
								// from VI SDK documentation on reverting to a snapshot:
								// When reverting to a snapshot, all child snapshots are removed. 
								// To retain a child snapshot, remove the revertToCurrentSnapshot_Task method and revert to that child.
								soap.RemoveSnapshot(runSnaphots[0].Reference, 60 * 60 * 1000);
							}
							else
							{
								// Without a running snapshot nothing can be reverted, so the
								// replica folder is compared with the file list in the summary and
								// any changed file aborts the undo.
								List<Common.FileInfo> fullBackupFileInfo = Common.SummaryFilesInfo(fullVrbSummary.Object[0].GetFilesRows());

								List<Common.FileInfo> replicaFileInfo = Common.GetFilesInfo(commander as LinFileCommander, fullBackupFolder);
								if (replicaFileInfo == null)
									throw new CommonException("Files not found");
								string[] notEqalFileList = Common.CheckForChange(replicaFileInfo, fullBackupFileInfo);
								if (notEqalFileList != null && notEqalFileList.Length > 0)
									throw new CommonException("Cannot undo failover - file(s) \"{0}\" has been modified", string.Join(", ", notEqalFileList));
							}

							LogFile.AppendToLog(LogFile.LM_INFO, "Restoration from \"{0}\" to latest state \"{1}\"", runningRollbackPath, oibToRestore.filename);
							if (patched)
							{
								// The running rollback is applied to the restore point and then
								// deleted, so the file remains only while a patch is pending.
								client.Undir(oibToRestore.filename, "", runningRollbackPath);

								LogFile.AppendToLog(LogFile.LM_INFO, "Deleting running rollback");
								commander.DeleteFile(runningRollbackPath);
							}

							// Runs for both patched and unpatched replicas and brings the folder's
							// files back from the restore point.
							SReplicaHelper.RestoreAllControlled(commander, fullVrbSummary, oibToRestore.filename, fullBackupFolder, client);

							if (commander is LinFileCommander)
							{
								CommonTools.LogFile.AppendToLog("Setting proper permissions for config file");
								// The config file's mode is reset only when the commander is a
								// LinFileCommander.
								ESXManager.Chmod((commander as LinFileCommander).SoapPerl, "0755", configVMPath);
							}

							// operation Reload for VM helps sometimes 
							// vCenter Server returns the error when we are tring to rename the VM: Unable to access file since it is locked. 
							// Reload operation helps to remove lock 
							soap.Reload(replicaVm.Ref);

							// the power off operation breaks the displayed VM name in vCenter.
							// the name should be set exactly as it already lokks in vCenter.
							// this operation helps to even out VM name
							soap.RenameVm(replicaVm.Ref, replicaVm.Name);

							// The restore point's summary is reloaded, updated with the folder's
							// current file modification data and saved back into it as
							// summary.xml.
							BackupSummary bNewSum = Common.GetSummary(client, oibToRestore);

							Common.UpdateFilesModification(commander, fullBackupFolder, bNewSum.Object[0]);

							LogFile.AppendToLog(LogFile.LM_INFO, "Save summary to \"{0}\"", oibToRestore.filename);
							client.Text2Tar(bNewSum.SaveToString(), oibToRestore.filename, "", "summary.xml");
						}
					}
					finally
					{
						if (client != null)
							client.Dispose();
					}
				}
				finally
				{
					if (commander != null)
						commander.Dispose();
				}

				// Reached only when every step and both disposals succeeded; the row returns to
				// the idle Nothing state.
				oib.state = (int)CDBObjectInBackup.EState.Nothing;
				_dbManager.MainDS.UpdateData();

				LogFile.AppendToLog(LogFile.LM_INFO, "Replica \"{0}\" ({{{1}}}) has been stopped sucessfully", oib.BObjectsRow.object_name, oib.id);
			}
			catch
			{
				// Also runs when a disposal in the finally blocks throws; the saved state is
				// written back before the exception is rethrown.
				oib.state = (int)oldState;
				_dbManager.MainDS.UpdateData();
				throw;
			}
		}
	}
}
