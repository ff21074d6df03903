/*
 * Starts a VM replica at a chosen restore point of an object in a backup. It first refuses items
 * that a backup job or a lock holds. It then marks the object-in-backup row Busy, stops any other
 * started replica of the object, and checks that the files in the replica directory still match
 * the summary of the newest point. Next it deletes files absent from the chosen point, patches
 * disk files back with a rollback list, restores the controlled metadata files and powers the VM
 * on over a SOAP connection. The finally block writes the row state back: Failover on success,
 * otherwise the state read at the start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonTools;
using DBManager;
using ManagerLib;
namespace SyraVo
{
	//=========================================================================
    public class CReplicaStart
    {
		//---------------------------------------------------------------------
		public CReplicaStart( CDBManager dbManager)
		{
			_dbManager = dbManager;
		}
		//---------------------------------------------------------------------
		public void Run( Guid backupID, Guid objID, IOperationStatusView operationStatusView)
		{
			LogFile.AppendToLog(1, "Starting replica, backupID \"{0}\", object \"{1}\"",
								backupID.ToString(), objID.ToString() );
			_operationStatusView = operationStatusView;
			_operationStatusView.EnableCloseButton( false );
			string info = String.Empty;
			// CheckIsRunning fills info with the job that is backing up this item, and a running
			// job aborts the start before any state is changed.
			bool started = _dbManager.CheckIsRunning( backupID, out info );
			if (started)
				throw new CommonException("Cannot start replica VM - item is being backuped now in {0} job", info);
			_dbManager.MainDS.UpdateAll();
            MainDs.BackupsRow backupORow;
            MainDs.ObjectsInBackupsRow oIB = _dbManager.FindOIB( backupID, objID, out backupORow );
			// This is the state the finally block restores if the failover does not complete; only
			// a successful power-on replaces it with Failover.
			CDBObjectInBackup.EState oobState = (CDBObjectInBackup.EState)oIB.state;
            string msg = String.Format( "Performing failover for {0}...", oIB.BObjectsRow.object_name );
			LogFile.AppendToLog( 1, msg );
            _operationStatusView.SetCaption( String.Format( "{0} Failover", oIB.BObjectsRow.object_name ) );
			_operationStatusView.SetStatus( msg );
			// The lock check sits before the try, so a busy item is rejected without its stored
			// state being rewritten.
			if ( CDBObjectInBackup.IsLocked( _dbManager, oIB ) )
				throw new CommonException( "Cannot start replica VM - item '{0}' is busy", oIB.BObjectsRow.object_name );
			try
			{
				LogFile.AppendToLog( 1, "Starting replica of {0}", oIB.BObjectsRow.object_name );
				if (oIB.is_corrupted)
					throw new CommonException("Failed to restore to this state object is corrupted: {0}", oIB.id.ToString());
                // Another started point of the same object is stopped first through CReplicaStop,
                // using the same status view.
                MainDs.ObjectsInBackupsRow startedReplica = oIB.GetStartedReplicaInList();
                if( startedReplica != null )
                {
                    new CReplicaStop( _dbManager ).Run( startedReplica.backup_id, startedReplica.object_id, _operationStatusView );
                    // The stop reloads the data set, so the rows of this point are read again.
                    oIB = _dbManager.FindOIB( backupID, objID, out backupORow );
                }
				_operationStatusView.SetCaption( String.Format( "{0} Failover", oIB.BObjectsRow.object_name ) );
				_operationStatusView.SetStatus( msg );
                // Busy is saved with UpdateData before the long file and VM work, so the item
                // shows as busy while that work runs.
                oIB.state = (int)CDBObjectInBackup.EState.Busy;
				_dbManager.MainDS.UpdateData();
				CDBHost hostOfBackup = CDBHost.Get( _dbManager, backupORow.host_id );
                CDBHost hostOfOIB = CDBHost.Get( _dbManager, oIB.BObjectsRow.host_id );
                // The newest point for the VM on the object's host must have a file name ending in
                // VBK, compared case-insensitively; its directory is the replica directory that
                // gets patched.
                MainDs.ObjectsInBackupsRow lastOIB = _dbManager.LastOibForVM( backupORow, hostOfOIB.Id, oIB.BObjectsRow.object_id );
                if( ( lastOIB == null ) || ( ! lastOIB.filename.ToUpper().EndsWith( "VBK" ) ) )
                    throw new CommonException( "Wrong last point \"{0}\"", ( lastOIB != null ) ? lastOIB.filename : "NULL" );
                IFileCommander fileCommander = FileCommanderFactory.GetCommander( hostOfBackup, false );
                try
                {
					string srcDir = fileCommander.GetDir( lastOIB.filename );  /// patching in src directory
                    AgentProvider.BackupClient client = ClientFactoryEx.StartClient( hostOfBackup, false, "CylenoAgent" );
                    try
                    {
						// Collect info for last PIT
						BackupSummary summaryOLastOIB = Common.GetSummary( client, lastOIB );
						/// check that all files in dst directory has the same timestamp
                        MainDs.ObjectsInBackupsRow startedOFOE = _dbManager.FindStartedOIB( backupORow, objID );
						// A point already marked started for this backup and object stops the run.
						if (startedOFOE != null)
							throw new CommonException( "Replica has been started before at state {0}:{1}", startedOFOE.id, startedOFOE.BackupsRow.creation_time.ToString() );
						// The files in the replica directory are compared with the newest point's
						// summary, and any modified file aborts, since the patches below assume
						// the files are exactly as that point recorded them.
						List<Common.FileInfo> summaryFileInfo = Common.SummaryFilesInfo(summaryOLastOIB.Object[0].GetFilesRows());
						List<Common.FileInfo> filesInfo = Common.GetFilesInfo(fileCommander as LinFileCommander, srcDir);
						string[] modFiles = Common.CheckForChange(filesInfo, summaryFileInfo);
						if (modFiles != null && modFiles.Length > 0)
							throw new CommonException("Cannot run machine - file(s) {0} has been modified", string.Join(", ", modFiles));
						LogFile.AppendToLog(1, "files haven't been changed - so we can run");
						BackupSummary summary = Common.GetSummary(client, oIB);
						// running.rbk in the replica directory is passed to every delete and patch
						// call below.
						string rollback = fileCommander.CombinePath( srcDir, "running.rbk" );
						// A leftover rollback file is first handed to Undir against the newest
						// point and then deleted, so this run starts without an earlier rollback
						// file.
						if( fileCommander.IsExists( rollback ) )  // This is strange, but generally can happened
						{  /// if too many rollback are here, then it will be better to delete them all befor start
							LogFile.AppendToLog(1, LogFile.Severity.Warning, "Rollback for states changing ({0})" +
															"is still exists - delete it", rollback );
							client.Undir( lastOIB.filename, "", rollback );
							fileCommander.DeleteFile( rollback );
						}
						/// Searching for file what shodul be deleted
						LogFile.AppendToLog("Detect what files has to be deleted to restore to selected state");
						// Files present in the newest point but missing from the chosen point's
						// summary are removed from the backup; the filter doubles single quotes
						// for DataTable Select syntax, so a'b.vmdk becomes a''b.vmdk.
						foreach (BackupSummary.FilesRow file in summaryOLastOIB.Files)
						{
							BackupSummary.FilesRow[] foundFiles = summary.Files.Select(string.Format("filename = '{0}'", file.filename.Replace("'", "''"))) as BackupSummary.FilesRow[];
							if (foundFiles == null || foundFiles.Length == 0)
							{
								string name = Path.GetFileName(file.filename);
								LogFile.AppendToLog(1, "Deleting extra file \"{0}\"", name);
								client.DeleteFromBackup(lastOIB.filename, "", name, rollback);
							}
						}
						// When this list is empty no file is patched, though controlled files are
						// still restored further down.
						List<string> patches = _dbManager.GetRollbackList(oIB, objID);
						LogFile.AppendToLog(1, "Needs to rollback based on {0} records", patches.Count);
						/// Restoring VM
						string vmPath = String.Empty;
						foreach( BackupSummary.FilesRow file in summary.Files )
						{
							string name = Path.GetFileName( file.filename );
							// Files with controlled extensions are not patched here;
							// RestoreAllControlled writes them later, and the one ending in VMX is
							// kept as the configuration to start.
							if( SReplicaHelper.IsControlledExt( name ) )
							{
								if (name.ToUpper().EndsWith("VMX"))
									vmPath = name;
								continue;
							}
							if (patches.Count == 0)
								continue;
							string patchesStr = string.Join(",", patches.ToArray());
							LogFile.AppendToLog(1, "Restoring \"{0}\" to it's state for \"{1}\" from {2}[{3}]",
								name, oIB.BackupsRow.creation_time.ToString(), lastOIB.filename, patchesStr);
							// Each remaining file is patched with the whole rollback list in one
							// call, with its changes recorded in the rollback file.
							client.Patch(lastOIB.filename, "", name, patches.ToArray(), rollback);
						}
						// Without a VMX among the chosen point's files the run fails before any
						// metadata is restored.
						if( string.IsNullOrEmpty( vmPath ) )
                            throw new CommonException("Failed to restore VM - cannot find VMX file");
						/// Restoring Controlled files (metadata files)
						SReplicaHelper.RestoreAllControlled(fileCommander, summary, oIB.filename, srcDir, client);
						/// Starting VM
                        using( IxreRex.CSoapConnection conn = SSoapConnection.Create( hostOfBackup.GetSoapConnHost() ) )
                        {
							IxreRex.CHierarchy hierarchy = conn.GetHierarchy();
							string vmx = fileCommander.CombinePath(srcDir, vmPath);
							// The VM must already be registered on the host under the replica's
							// VMX path; this code looks it up but does not register it.
							IxreRex.CVm vm = IxreRex.CHierarchyHelper.FindVmByVmxScPath(hierarchy.HostsAndVms(), vmx);
							if (vm == null)
								throw new CommonException("VM replica is not registered, path \"{0}\"", vmx);
							if (fileCommander is LinFileCommander)
							{
								LogFile.AppendToLog("Setting proper permissions for config file");
								// With a Linux file commander the restored VMX gets mode 0755.
								Cyleno.ESX.XmlFramework.ESXManager.Chmod((fileCommander as LinFileCommander).SoapPerl, "0755", vmx);
							}
							// Reload makes the host read the restored configuration before the VM
							// is renamed to its current name, snapshotted and started.
							conn.Reload(vm.Ref);
							conn.RenameVm(vm.Ref, vm.Name);
							IxreRex.CSnapshot snap = conn.GetRootSnapshot(vm.Ref);
							// The named snapshot is created only when it is missing, with a
							// timeout of 1800000 ms, which is 30 minutes.
							if (snap == null || ! snap.IsExist( "CYLENO BACKUP RUNNING SNAPSHOT", true ))
								conn.CreateSnapshot(vm.Ref, 1800000, "CYLENO BACKUP RUNNING SNAPSHOT", "Please do not delete this snapshot. It is being used by Fabrikam Replicator.", false, true);
							// uuid.action set to keep tells the host to keep the VM's UUID rather
							// than ask about it at power-on.
							conn.SetVmCustomConfigOption(vm.Ref, "uuid.action", "keep");
							conn.PowerOn(vm.Ref, 600000); // 10 minutes
                        }
                        // Reached only after PowerOn returns; any exception above leaves oobState
                        // at the value read at the start.
                        oobState = CDBObjectInBackup.EState.Failover;
                    }
                    finally // end off use client
                    {
                        if( client != null ) { client.Dispose(); }
                    }
                }
                finally // end off use fileCommander
                {
                    if( fileCommander != null ) { fileCommander.Dispose(); }
                }
            }
            finally // end off use oIB
            {
                // Runs on success and failure alike, so the row does not stay Busy once the try
                // has been entered.
                oIB.state = (int)oobState;
                _dbManager.MainDS.UpdateData();  /// must be Update not UpdateAll !!!
            }
		}
		//---------------------------------------------------------------------
		CDBManager _dbManager;
		IOperationStatusView _operationStatusView;
		//---------------------------------------------------------------------
    }
}
