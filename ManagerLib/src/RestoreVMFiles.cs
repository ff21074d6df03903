/*
 * Restores the chosen files of one backed-up object from a backup file to a target directory
 * through a restore agent. RestoreFilesInfo.Init collects what is needed first: the object entry,
 * the options the user picked, the hosts, the inner folder, the rollback list and the backup file
 * name. Do then adds up the sizes of the files to restore, subscribes a progress handler that
 * turns the percent done on each file into overall bytes, speed and time left, and restores the
 * files one at a time. Cancelling shows up through the copy callback and through checks between
 * the steps.
 */
using System;
using System.Collections.Generic;
using IxreRex;
using CommonTools;
using DBManager;
using System.IO;
using Cyleno.ESX;
using Cyleno.ESX.IO;
using AgentProvider;
using ElviVia;
using Cyleno.ESX.XmlFramework;
using ManagerLib;

namespace SyraVo
{
	//--------------------------------------------------------------------------
	public class RestoreVMFiles
	{
		//---------------------------------------------
		public RestoreVMFiles(CDBManager dbManager, RestoreFactory.RestoreItem restoreItem)
		{
			_dbManager = dbManager;
			_restoreItem = restoreItem;
		}

		//---------------------------------------------
		public void Do(IFileCommander fileComm, RestoreFilesInfo rfi)
		{
			const string serverName = "RestoreAgent";

			// The client is disposed when the block ends, including when a restore fails or is
			// cancelled.
			using (BackupClient client = ClientFactoryEx.StartClientServer(rfi.restoreHost, rfi.backupHost, false, serverName))
			{
				IOperationProgressView restoreProgress = _restoreItem.OperationProgress;

				//statistic
				long totalSize = 0, currentSize = 0;
				long currentDone = 0, doneSize = 0;
				byte percent = 0;
				int filesCount = 0, filesDone = 0;
				DateTime startTime;

				// 0. Calculate backup size
				foreach (BackupSummary.FilesRow fr in rfi.filesInBackupToRestore)
				{
					if (fr.exist)
					{
						// Only files flagged as present in the backup count toward the totals; a
						// file without the flag still stops the restore in the loop below.
						totalSize += fr.size;
						filesCount++;
					}
				}

				LogFile.AppendToLog(1, "Total number of bytes to copy: {0} ({1})", totalSize, CHumanReadable.FormatSize(totalSize));
				startTime = DateTime.Now;

				//register event
				EventHandler<CopyEventArgs> progressEvent =
						delegate(object o, AgentProvider.CopyEventArgs arg)
						{
							Console.WriteLine(arg.Progress);
							// Each file's percent is turned into bytes and only the growth since
							// the last report is added. For a 1000-byte file, 40% adds 400 and a
							// later 70% adds 700 - 400 = 300. currentDone is reset to 0 for each
							// file, so the totals carry over between files.
							doneSize += currentSize * arg.Progress / 100 - currentDone;
							currentDone = currentSize * arg.Progress / 100;

							byte percentNow = 0;
							if (totalSize != 0)
								percentNow = (byte)(doneSize * 100 / totalSize);

							string sizeRatio = string.Format("{0} / {1}", CHumanReadable.FormatSize(doneSize), CHumanReadable.FormatSize(totalSize));
							restoreProgress.SetRestoreSizeRatio(sizeRatio);
							restoreProgress.SetFilesRemaining(CHumanReadable.FormatFilesRemained(filesCount - filesDone, filesCount, totalSize - doneSize));

							TimeSpan elapsed = DateTime.Now - startTime;
							restoreProgress.SetElapsedTime(CHumanReadable.FormatTimeSpan(elapsed));
							if (elapsed.Ticks > 0)
							{
								// This gives bytes per second: 50,000,000 bytes after 10 s
								// (100,000,000 ticks) gives 50,000,000 * 10,000 * 1000 /
								// 100,000,000 = 5,000,000. The product is computed in long
								// integers before it becomes a double.
								double rate = doneSize * TimeSpan.TicksPerMillisecond * 1000 / elapsed.Ticks;
								restoreProgress.SetTransferSpeed(CHumanReadable.FormatRate(rate));

								long remainingSeconds = 0;

								// With no bytes done yet the rate is 0, so the time left is shown
								// as zero rather than divided by zero.
								if (rate > 0)
									remainingSeconds = (totalSize - doneSize) / (long)rate;
								restoreProgress.SetRemainingTime(CHumanReadable.FormatTimeSpan(TimeSpan.FromSeconds(remainingSeconds)));
							}

							// The percent is passed on only when its whole-number value changes,
							// which keeps progress updates down.
							if (percent != percentNow)
							{
								percent = percentNow;
								restoreProgress.SetProgress(percent);
							}

							// The copier gets the cancel flag on every progress report.
							arg.Cancel = _restoreItem.IsCanceled;
						};

				client.OnCopyProgress += progressEvent;

                LogFile.AppendToLog(1, "{0} files are going to be restored", rfi.filesInBackupToRestore.Length);

				foreach (BackupSummary.FilesRow fr in rfi.filesInBackupToRestore)
				{
					//restore folder + file
					string fileName = Path.GetFileName(fr.filename);
					currentSize = fr.size;
					currentDone = 0;
					
					try
					{
                        restoreProgress.SetStatus(string.Format("Restoring file \"{0}\":", fileName));

						if (!fr.exist)
						{
							throw new CommonException("File \"{0}\" is not exists in the backup", fileName);
						}

						// The agent path and the displayed path both come from the same combined
						// target path; only the agent path is converted with LinkToAgentPath.
						string restoreTargetAgent = fileComm.LinkToAgentPath(fileComm.CombinePath(rfi.targetDir, fileName));
						string restoreTargetDisplay = fileComm.CombinePath(rfi.targetDir, fileName);
						CheckForStop();

						// The target goes into restoredFiles before the copy starts, so a file
						// whose copy failed part way through is still listed. currentRestoringFile
						// is cleared only after a successful copy.
						rfi.restoredFiles.Add(restoreTargetDisplay);
                        rfi.currentRestoringFile = restoreTargetDisplay;

						client.Restore(restoreTargetAgent, rfi.backupFileName, 
							rfi.folderInsideBackup, fileName, rfi.rollbackList.ToArray());
                        rfi.currentRestoringFile = string.Empty;

						filesDone++;
					}
					catch (AgentClosedException)
					{
						// If the agent closed because the user cancelled, the cancel check throws
						// OperationCanceledException instead, so a cancel isn't reported as a lost
						// agent.
						CheckForStop();
						throw;
					}
					catch (CommonException e)
					{
						// Failures that come as CommonException are wrapped with the file name;
						// this also covers a file that is missing from the backup.
						throw new CommonException(e, "Failed to restore file \"{0}\"", fileName);
					}

					//stop checking
					CheckForStop();
				}

				// At the end the remaining count is shown as zero files.
				restoreProgress.SetFilesRemaining(CHumanReadable.FormatFilesRemained(0, filesCount, totalSize - doneSize));
			}
		}

		private void CheckForStop()
		{
			if (_restoreItem.IsCanceled)
				throw new OperationCanceledException();
		}

		public class RestoreFilesInfo
		{
			public BackupSummary.FilesRow[] filesInBackupToRestore;

			public string backupFileName;
			public string targetDir; //not inside backup
			public List<string> rollbackList;
			public string folderInsideBackup;
			public CDBHost restoreHost;
			public CDBHost backupHost;

			private MainDs.ObjectsInBackupsRow oib;

			public List<string> restoredFiles = new List<string>();

			public string currentRestoringFile = string.Empty;

			public MainDs.ObjectsInBackupsRow OIB
			{
				get { return oib; }
			}

			public string vmName;
			public string resourcePoolRef;
			public bool isPowerOn;
			public string storageRef;

			public CSoapPath targetVmxPath;

			public string targetVmx = string.Empty;
			public string newVmRef = string.Empty;
			public IOperationProgressView operationPogress;

			public void Init(CDBManager dbManager, RestoreFactory.RestoreItem restoreItem)
			{
				// The data set is refreshed before the lookups so the rows found below reflect
				// what is stored at this moment.
				dbManager.MainDS.UpdateAll();	//get fresh data

				MainDs.BackupsRow bkpsrow = null;

				oib = dbManager.FindOIB(restoreItem.BackupID, restoreItem.ObjectID, out bkpsrow);
				// The options are read by position: 0 is the VM name, 1 is the restore host Guid,
				// 2 is the storage ref, 3 is the resource pool ref and 4 is the power-on flag. Any
				// other layout fails the casts.
				vmName = (string)restoreItem.Options[0];
				Guid restoreHostGuid = (Guid)restoreItem.Options[1];
				resourcePoolRef = (string)restoreItem.Options[3];
				isPowerOn = (bool)restoreItem.Options[4];
				storageRef = (string)restoreItem.Options[2];

				backupHost = CDBHost.Get(dbManager, bkpsrow.host_id);
				restoreHost = CDBHost.Get(dbManager, restoreHostGuid);

                {
				    //The folder inside backup file name is in the oib.inside_dir field; a replica keeps its files at the root
				    folderInsideBackup = CDBJob.IsReplica((CDBJob.EType)bkpsrow.job_type) ? "" : oib.inside_dir;
				    rollbackList = dbManager.GetRollbackList(oib, oib.object_id);

                    LogFile.AppendToLog(1, "Find {0} rollbacks for this state", rollbackList.Count);

                    //the last oib specially for VM object.
                    MainDs.BObjectsRow pbbrow = dbManager.MainDS.BObjects.FindByid(oib.object_id);
				    
                    // The host comes from the object's own row, and it is used together with the
                    // backup row to find the newest entry for this VM.
                    CDBHost bhost = CDBHost.Get(dbManager, oib.BObjectsRow.host_id);
				    MainDs.ObjectsInBackupsRow last_oib = dbManager.LastOibForVM(bkpsrow, bhost.Id, pbbrow.object_id);
				    this.backupFileName = last_oib.filename;  //cannot use oib.filename due to the oib is the state for not vbk
				    operationPogress = restoreItem.OperationProgress;
                }
			}

		}

		//---------------------------------------------

		private RestoreFactory.RestoreItem _restoreItem;
		private CDBManager _dbManager;
		//---------------------------------------------
	}
	//--------------------------------------------------------------------------
}
