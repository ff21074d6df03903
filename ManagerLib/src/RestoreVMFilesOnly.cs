/*
 * Restores selected files of a backed-up machine into a target folder. It marks the
 * object-in-backup row as restoring and sets up the progress view. It refuses when the backup
 * belongs to a running job or is marked corrupted. Otherwise it runs PreRestore, RestoreVMFiles.Do
 * and PostRestore on one file commander for the restore host. The finally block deletes the file
 * being restored if the item was canceled, and resets the row state on success or failure.
 * PreRestore and PostRestore are virtual hooks; the base PreRestore takes the file list and target
 * folder from the item options and deletes same-named files in the target.
 */
using System;
using System.IO;
using CommonTools;
using DBManager;
using ManagerLib;

namespace SyraVo
{
	public class RestoreVMFilesOnly
	{
		public void Do (CDBManager dbManager, RestoreFactory.RestoreItem restoreItem)
		{
			MainDs.ObjectsInBackupsRow objInBak	=	null;
			RestoreVMFiles.RestoreFilesInfo restoreFilesInfo = new RestoreVMFiles.RestoreFilesInfo ();

			try
			{
				restoreFilesInfo.Init (dbManager, restoreItem);
				
				MainDs.BackupsRow backup = null;
				objInBak	=	dbManager.FindOIB (restoreItem.BackupID, restoreItem.ObjectID, out backup);

				// The state is saved at once, and the finally block sets it back to Nothing even
				// when a later step throws.
				objInBak.state	=	(int) CDBObjectInBackup.EState.Restore;
				dbManager.MainDS.UpdateData ();

				IOperationProgressView opv = restoreItem.OperationProgress;
				opv.SetCaption ("Initializing...");
				opv.SetStatus (string.Format("Start restoring machine \"{0}\" from \"{1}\"", objInBak.BObjectsRow.object_name, objInBak.filename));
				opv.SetButtonControlMode (ProgressControlMode.Cancel);
				opv.EnableControlButton (true);		
				opv.SetRemainingTime (CHumanReadable.FormatTimeSpan (new TimeSpan ()));
				opv.SetTransferSpeed (CHumanReadable.FormatRate (0));
				opv.SetFilesRemaining (CHumanReadable.FormatFilesRemained (0, 0, 0));

				string taskName = string.Empty;

				// These checks run after the state is set, so a refusal still passes through the
				// finally block that resets it.
				if (dbManager.CheckIsRunning (backup.id, out taskName))
					throw new CommonException ("Cannot restore VM - it is being backuped now in {0} job", taskName);

				if (objInBak.is_corrupted)
					throw new CommonException ("Failed to restore to this state object is corrupted: {{{0}}}", objInBak.id.ToString ()); 

				using (IFileCommander fileComm = FileCommanderFactory.GetCommander (restoreFilesInfo.restoreHost))
				{

					PreRestore (fileComm, restoreFilesInfo, restoreItem);

					RestoreVMFiles restoreVMFiles = new RestoreVMFiles (dbManager, restoreItem);
			
					restoreVMFiles.Do (fileComm, restoreFilesInfo);

					PostRestore (fileComm, restoreFilesInfo, restoreItem);			
				}
			}
			finally
			{
				if (restoreItem.IsCanceled)
					Undo (restoreFilesInfo);

				// objInBak is still null if Init or FindOIB threw, and then there is no
				// state to reset.
				if (null != objInBak)
				{
					objInBak.state	=	(int) CDBObjectInBackup.EState.Nothing;
					dbManager.MainDS.UpdateData ();
				}
			}
		}

		protected virtual void Undo (RestoreVMFiles.RestoreFilesInfo restoreFilesInfo)
		{
			// Makes up to three attempts, 5 seconds apart, each with a new commander. An empty
			// currentRestoringFile means there is nothing to delete, and the first successful
			// delete ends the loop.
			for (int i = 0; i < 3; ++i)
			{
				try
				{
					if (string.IsNullOrEmpty (restoreFilesInfo.currentRestoringFile))
						break;

					using (IFileCommander fileComm = FileCommanderFactory.GetCommander (restoreFilesInfo.restoreHost))
					{
						LogFile.AppendToLog (1, "Deleting file \"{0}\"", restoreFilesInfo.currentRestoringFile);
						fileComm.DeleteFile (restoreFilesInfo.currentRestoringFile);
					}
				}
				catch (Exception exc)
				{
					CCatcher.Write (exc);
					System.Threading.Thread.Sleep (5000);
					continue;
				}
				break;
			}
		}

		protected virtual void PreRestore(IFileCommander fileComm, RestoreVMFiles.RestoreFilesInfo restoreFilesInfo, RestoreFactory.RestoreItem restoreItem)
		{
			// Options index 5 must hold a FilesRow array and index 6 a string, or these casts
			// throw InvalidCastException.
			BackupSummary.FilesRow[] filesInBackupToRestore = (BackupSummary.FilesRow[]) restoreItem.Options[5];
			string targetDir = (string) restoreItem.Options[6];
	
			restoreFilesInfo.filesInBackupToRestore = filesInBackupToRestore;
			restoreFilesInfo.targetDir				= targetDir;

			restoreFilesInfo.operationPogress.SetCaption(string.Format("Restoring \"{0}\" files to \"{1}\" ( {2} )", 
				restoreFilesInfo.OIB.BObjectsRow != null ? restoreFilesInfo.OIB.BObjectsRow.object_name : "", 
				restoreFilesInfo.restoreHost.Name, 
				restoreFilesInfo.targetDir));
			
			DeleteTargetFiles(fileComm, restoreFilesInfo);
		}

		void DeleteTargetFiles(IFileCommander fileComm, RestoreVMFiles.RestoreFilesInfo restoreFilesInfo)
		{
			foreach(BackupSummary.FilesRow fileRow in restoreFilesInfo.filesInBackupToRestore)
			{
				// Only the file name is kept, so same-named files from different backup folders
				// map to one target path.
				string onlyFileName = Path.GetFileName(fileRow.filename);
				string existingFileName = fileComm.CombinePath(restoreFilesInfo.targetDir, onlyFileName);

				if (fileComm.IsExists(existingFileName))
				{
					LogFile.AppendToLog (1, "Deleting file \"{0}\"", existingFileName);

					fileComm.DeleteFile(existingFileName);
				}
			}
		}

		protected virtual void PostRestore(IFileCommander fileComm, RestoreVMFiles.RestoreFilesInfo restoreFilesInfo, RestoreFactory.RestoreItem restoreItem)
		{
		}	
	}
}
