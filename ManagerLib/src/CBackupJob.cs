/*
 * Runs one backup or replica job session over a list of VMs and keeps the database's chain of
 * backups and per-VM backup records in step with the files on the target. Execute builds an
 * instance whose constructor picks a source and a copy method from the job, checks the license and
 * runs Backup at once. Backup builds the VM tasks, creates or reuses the current backup record and
 * calls BackupVM for each VM; BackupVM validates, repairs or trims the VM's previous chain, links
 * a new record and copies files through BackupFiles. Retention, which deletes the oldest backups,
 * and the optional post-job command run only after the VM loop finishes.
 */
using CommonTools;
using DBManager;
using System;
using VimApi;
using IxreRex;
using System.Collections.Generic;
using System.IO;
using ManagerLib.Properties;
using MainDs = DBManager.MainDs;

namespace SyraVo
{
	public class CBackupJob
	{
		/// <summary>
		/// The whole job runs inside the constructor, so this call returns only when the job has
		/// finished, and any exception that escapes Backup reaches the caller. The instance is not
		/// kept.
		/// </summary>
		public static void Execute(CDBJob job, List<CJobTask> jobTasks, CDBSession jobSess)
		{
			new CBackupJob(job, jobTasks, jobSess);
		}

		/// <summary>
		/// Network jobs read VM files through CSourceNet; every other job uses CSourceVcb.
		/// </summary>
		private static CSourceBase CreateSource(CDBJob job)
		{
			return job.IsNetwork() ? (CSourceBase)new CSourceNet() : (CSourceBase)new CSourceVcb();
		}

		/// <summary>
		/// Maps each of the four job types to its copy method. Any other type throws, which aborts
		/// the job before any database record is written.
		/// </summary>
		private static CMethodBase CreateMethod(CDBJob job)
		{
			switch (job.Type)
			{
				case CDBJob.EType.Backup:
					return new CMethodNetBackup();

				case CDBJob.EType.VcbBackup:
					return new CMethodVcbBackup();

				case CDBJob.EType.Replica:
					return new CMethodNetReplica();

				case CDBJob.EType.VcbReplica:
					return new CMethodVcbReplica();

				default:
					throw new CommonException("Wrong job type \"{0}\"", job.Type.ToString());
			}
		}

		/// <summary>
		/// _source and _method must exist before Backup runs, because BackupVM, BackupFiles and
		/// CheckRetention all reuse these two shared instances for every VM. _license must be
		/// created before Backup as well, because CheckLicence depends on it.
		/// </summary>
		private CBackupJob(CDBJob job, List<CJobTask> jobTasks, CDBSession jobSess)
		{
			_job = job;
			_jobTasks = jobTasks;
			_jobSess = jobSess;
			_source = CreateSource(job);
			_method = CreateMethod(job);

			_jobSess.SetOperation("Verifying license");
			_license = new CLicenseValidator(job.DBManager);

			Backup();

		}

		/// <summary>
		/// A VM counts as done only if the backup holds an uncorrupted object whose name, object
		/// ref and host id all match the task. The first match returns true; an empty backup gives
		/// false.
		/// </summary>
		private bool IsVmTaskSucessfulInBackup(CVmTask vmTask, CDBBackup backup)
		{
			foreach (CDBObjectInBackup oib in backup.GetObjectsInBackup())
			{
				if (oib.DBObject.Name == vmTask.Vm.Name &&
					oib.DBObject.ObjectId == vmTask.Vm.Ref &&
					vmTask.Host.Id == oib.DBObject.Host.Id &&
					!oib.IsCorrupted)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Keeps the tasks that have no good object in the job's last backup. If the job has no
		/// backup at all, the input list itself is returned, so every task is retried.
		/// </summary>
		private List<CVmTask> GetRetriedTasks(List<CVmTask> vmTasks)
		{
			List<CVmTask> retriedTasks = new List<CVmTask>();
			CDBBackup backup = _job.LastBackupForAll();
			if (backup == null)
			{
				return vmTasks;
			}
			foreach (CVmTask task in vmTasks)
			{
				if (!IsVmTaskSucessfulInBackup(task, backup))
				{
					retriedTasks.Add(task);
				}
			}
			return retriedTasks;
		}

		private void Backup()
		{
			// The version check comes first so that a legacy backup stops the job before anything
			// is deleted or created.
			CheckBackupVersion();
			// Zero retain cycles means cleanup only. CheckRetention(0) deletes every backup in the
			// chain, no VM is processed, and the post-job command does not run.
			if (_job.GetOptions().RetainCycles == 0)
			{
				CheckRetention(0);
				return;
			}

			List<CVmTask> vmTasks = CVmTaskBuilder.BuildVmTasks(_jobTasks, _job, _jobSess);
			if (_jobSess.IsRetryMode)
			{
				LogFile.AppendToLog(LogFile.Severity.Informational, "Building VM's list to retry");
				vmTasks = GetRetriedTasks(vmTasks);
				foreach (CVmTask task in vmTasks)
				{
					LogFile.AppendToLog(LogFile.Severity.Informational, "Task to retry \"{0}\"", task.VmName);
				}
			}
			// Returns before any backup record is created, so an empty or fully successful retry
			// leaves the database unchanged.
			if (vmTasks.Count == 0)
			{
				_jobSess.SetOperation("");
				_jobSess.SetResult(CDBSession.EResultType.Info, "There are no objects to backup");
				return;
			}

			// The job totals are set before the loop so that the progress handler in BackupFiles
			// can add processed bytes against a known total.
			_jobSess.IncrementTotalObjects(vmTasks.Count);
			_jobSess.SetOperation("Calculating job size");
			_jobSess.IncrementTotalSize(CalcVMsSize(vmTasks));
			LogFile.AppendToLog(LogFile.Severity.Informational, "Total size of {0} objects is {1}", vmTasks.Count, CommonTools.CHumanReadable.FormatSize((double)_jobSess.TotalSize));
			_jobSess.SetOperation("Creating DB records for backup");

			CDBBackup lastBackup = null;
			CDBBackup backup = null;

			// A normal run creates a new backup record and turns the previous last backup into a
			// rollback of it. Both are saved before any VM is touched, so each VM's record can
			// refer to a stored backup.
			if (!_jobSess.IsRetryMode)
			{
				lastBackup = _job.LastBackupForAll();
				backup = CDBBackup.Create(_job.DBManager, _job.GetTargetHost().Id, _job.Id, _jobSess.IsRetryMode);
				if (lastBackup != null)
				{
					lastBackup.TransformToRollback(backup);
				}
				_job.DBManager.Save();
			}
			else
			{
				// A retry adds to the last backup instead of creating one, and that backup's
				// predecessor plays the role of the previous backup. A retry with no prior backup
				// cannot continue.
				backup = _job.LastBackupForAll();
				if (backup == null)
				{
					throw new CommonException("Failed to retry job. Previous backup was not found.");
				}
				lastBackup = backup.PrevBackup;
			}
			LogFile.AppendToLog(LogFile.Severity.Informational, "Current backup id: {{{0}}}, Previous backup id: {{{1}}}", backup != null ? backup.Id.ToString() : "null", lastBackup != null ? lastBackup.Id.ToString() : "null");

			// Loop from Start to End for VMs
			foreach (CVmTask vmTask in vmTasks)
			{
				// A failure in one VM is logged and the loop moves on to the next VM.
				// TerminatedException is rethrown so that a stop ends the whole job. The save
				// after each VM runs in both cases.
				try
				{
					CheckStop();
					_jobSess.IncrementCurrentObject(1);
					_jobSess.SetOperation("Processing object \"{0}\" ({1} of {2})", vmTask.VmName, _jobSess.CurrentObject, _jobSess.TotalObjects);

					BackupVM(vmTask, backup, lastBackup);
				}
				catch (TerminatedException)
				{
					throw;
				}
				catch (Exception e)
				{
					CCatcher.Write(e);
				}
				_job.DBManager.Save();
			}

			// Retention and the post command run only if the loop finishes, so neither runs when a
			// termination propagates out of the loop.
			_jobSess.SetOperation("Checking retention policy");
			CheckRetention(_job.GetOptions().RetainCycles);

			_jobSess.SetOperation("Running post job command");
			RunCustomCommand(_job.GetOptions().PostCommand);
		}

		/// <summary>
		/// The checks run in order, and the first one that fails throws. A null VM wraps the task's
		/// stored Error as the inner exception.
		/// </summary>
		private void ValidateTask(CVmTask vmTask)
		{
			CVm vm = vmTask.Vm;
			if (vm == null)
			{
				throw new CommonTools.CommonException(vmTask.Error, "Unable to process VM \"{0}\"", vmTask.VmName);
			}
			// Templates are rejected only for VCB jobs that have the Templates option set.
			if (vm.IsTemplate && _job.GetOptions().Templates && _job.IsVcb())
			{
				throw new CommonException("Unable to process template \"{0}\" (\"{1}\") in VCB backup mode.", vm.Name, vm.Ref);
			}
			if (vm.ConnectionState != VirtualMachineConnectionState.connected)
			{
				throw new CommonTools.CommonException("VM \"{0}\" (ref: \"{1}\") is \"{2}\"", vm.Name, vm.Ref, vm.ConnectionState.ToString());
			}
			if (vm.VmxFile == null)
			{
				throw new CommonException("Unable to process VM \"{0}\" (\"{1}\"). Config file is not found.", vm.Name, vm.Ref);
			}
			if (_job.GetOptions().OnlyPoweredOn && vm.PowerState != VirtualMachinePowerState.poweredOn)
			{
				throw new CommonTools.CommonException("VM \"{0}\" (ref: \"{1}\") is \"{2}\"", vm.Name, vm.Ref, vm.PowerState.ToString());
			}
		}

		/// <summary>
		/// Processes one VM in a fixed order: validate, lock, refresh its data, license it,
		/// connect, find and repair its previous chain, link a new record into the chain, copy the
		/// files, set a status. The previousBackup parameter may be replaced after a repair.
		/// </summary>
		private void BackupVM(CVmTask vmTask, CDBBackup currentBackup, CDBBackup previousBackup)
		{
			// The per-VM session record is created before validation, so any failure can still be
			// recorded on it by the outer catch.
			CDBSessionInfo taskSess = CDBSessionInfo.Create(_jobSess, vmTask.VmName, currentBackup);

			LogFile.AppendToLog("-----------------------------------------------------");
			LogFile.AppendToLog(LogFile.Severity.Informational, "Current object \"{0}\", target host \"{1}\", dir \"{2}\", file \"{3}\"",
								vmTask.VmName, _job.GetTargetHost().Name, _job.TargetDir, _job.TargetFile);

			CDBObjectInBackup oib = null;
			MainDs.BObjectsRow bOBJ = null;

			try
			{
				taskSess.SetOperation("Validating object");
				ValidateTask(vmTask);
				// The lock and the event logger stay in place until the whole VM has been
				// processed, because both using blocks enclose every later step.
				using (CVmLocker vmLocker = new CVmLocker(vmTask))
				using (CAutoVmEventLogger logger = new CAutoVmEventLogger(new CVmEventLogger(vmTask.Host, taskSess, vmTask.Vm.Ref)))
				{
					CVm vm = vmTask.Vm;
					// vmTask.Host if is not vc or Host of Virtual Center where target VM resides
					CDBHost vmEffectiveHost = vmTask.Host.IsVc() ? CDBHost.Get(_job.DBManager, vm.Host.Name) : vmTask.Host;

					taskSess.SetMode(_job, vmEffectiveHost);

					// The SOAP connection is opened only to refresh the VM's information and is
					// disposed at once.
					using (CSoapConnection conn = SSoapConnection.Create(vmTask.Host))
					{
						vm.UpdateInfo(conn);

						CHierarchyHelper.LogVmDataNoThrow(vm);
					}

					// The per-VM total uses the same disk filter as CalcVMsSize, so the per-VM
					// totals add up to the job total.
					taskSess.TotalSize = CalcVMSize(vm, CDiskFilter.CreateFromString(_job.GetOptions().DiskFilter));
					_source.Init(_job, vmTask.Host, vmTask.Vm, vmTask.VssOptions, taskSess);

					taskSess.SetOperation("Checking license");
					CheckLicence(vmTask);

					taskSess.SetOperation("Connecting");
					// The second argument is true for the source and is false for the target only
					// when the job is a replica.
					using (IFileCommander fcSource = FileCommanderFactory.GetCommander(_source.VmHost, true))
					using (IFileCommander fcTarget = FileCommanderFactory.GetCommander(_job.GetTargetHost(), !_job.IsReplica()))
					{
						_method.Init(_job, vmTask.Host, vm, fcSource, fcTarget);

						taskSess.SetOperation("Searching for last backup");
						MainDs.ObjectsInBackupsRow lastOIB = _job.DBManager.LastOibForVM(_job.Id, vmTask.Host.Id, vm.Ref);

						taskSess.SetOperation("Checking VM running state");
						// Throws if any record in the VM's chain is in a state other than Nothing
						// or Initializing.
						CheckVMRunningState(lastOIB);

						taskSess.SetOperation("Searching for last successful backup");
						MainDs.ObjectsInBackupsRow lastSuccessfulOIB = null;
						// May set lastOIB to null when its file is missing or incomplete, after
						// deleting the whole chain. lastSuccessfulOIB is filled only when lastOIB
						// is corrupted.
						FindLastSuccessfullOibForVM(taskSess, fcTarget, out lastSuccessfulOIB, ref lastOIB);

						LogFile.AppendToLog(LogFile.Severity.Informational, " lastSuccessfulOIB: {{{0}}}, lastOIB: {{{1}}}",
							lastSuccessfulOIB == null ? "null" : lastSuccessfulOIB.id.ToString(), lastOIB == null ? "null" : lastOIB.id.ToString());
						LogFile.AppendToLog(LogFile.Severity.Informational, "Preparation stage has been completed");
						LogFile.AppendToLog(LogFile.Severity.Informational, "Now: lastBackup = {0} and prevSuccesBackup={1}", 
											lastOIB == null ? "null" : lastOIB.id.ToString(), lastSuccessfulOIB == null ? "null" : lastSuccessfulOIB.id.ToString());

						taskSess.SetOperation("Retrieving backup file name");
						string backupFilename = _method.GetBackupFile();
						LogFile.AppendToLog(LogFile.Severity.Informational, "Backup file: \"{0}\"", backupFilename);
						LogFile.AppendToLog(LogFile.Severity.Informational, "Make sure that this machine can be backed up");

						// A corrupted head is repaired in a way that depends on the mode, and the
						// repair may replace lastOIB or set it to null. When a head remains, the
						// previous backup becomes the backup that owns that head.
						if (lastOIB != null && lastOIB.is_corrupted)
						{
							if (_jobSess.IsRetryMode)
							{
								RepairBackupOnRetry(taskSess, lastSuccessfulOIB, ref lastOIB);
							}
							else
							{
								RepareBackup(taskSess, backupFilename, lastSuccessfulOIB, ref lastOIB);
							}
							if (lastOIB != null)
					{
						previousBackup = new CDBBackup(currentBackup.DBManager, lastOIB.BackupsRow);
					}
							LogFile.AppendToLog(LogFile.Severity.Informational, " After repair lastOIB: {{{0}}}",  lastOIB != null ? lastOIB.id.ToString() : "null");
						}
				// With no previous backup, an existing file would be overwritten. Backup jobs
				// check this only for the first VM, because all their VMs share one file, while
				// replicas check it for each VM.
				if (previousBackup == null && !_jobSess.IsRetryMode)
				{
					if (currentBackup.JobType == CDBJob.EType.Backup || currentBackup.JobType == CDBJob.EType.VcbBackup)
					{
						if (_jobSess.CurrentObject == 1)
						{
							CheckBackupExists(currentBackup, backupFilename);
						}
					}
					else
					{
						CheckBackupExists(currentBackup, backupFilename);
					}
				}
						LogFile.AppendToLog(LogFile.Severity.Informational, "Backup stage");
						// The EndsWith test runs after ToUpper, so "x.vbk" and "x.VBK" both pass.
						// A head that is still corrupted after repair cannot be built upon.
						if (lastOIB != null && !lastOIB.filename.ToUpper().EndsWith("VBK"))
						{
							throw new CommonException("Filename of latest backup must be vbk");
						}
						if (lastOIB != null && lastOIB.is_corrupted)
						{
							throw new CommonException("Backup is corrupted");
						}
						LogFile.AppendToLog(LogFile.Severity.Informational, "Backup has been started to \"{0}\"", backupFilename);
						taskSess.SetOperation("Checking target path and creating directories if needed");
						string dirName = fcTarget.GetDir(backupFilename);
						taskSess.SetOperation("Building path for backup");
						fcTarget.CreateDir(dirName);

						if (lastOIB != null)
						{
							LogFile.AppendToLog(LogFile.Severity.Informational, "Last successful backup was made at \"{0}\"", lastOIB.BackupsRow.creation_time);
						}
						else
						{
							LogFile.AppendToLog(LogFile.Severity.Informational, "There is no successful backup");
						}
						// The rollback name stays empty when there is no previous head. It is used
						// only when lastOIB is non-null, to rename that head.
						string rollbackFile = string.Empty;

						if (lastOIB != null)
						{
							taskSess.SetOperation("Constructing rollback file name");
							rollbackFile = _method.ConstuctRollbackForDate(lastOIB.BackupsRow.creation_time);
							LogFile.AppendToLog(LogFile.Severity.Informational, "New rollback file name \"{0}\"", rollbackFile);
						}

						taskSess.SetOperation("Creating DB record for VM");
						// Templates and ordinary VMs are stored with different type codes, 4 and
						// 1.
						bOBJ = _job.DBManager.GetBObject(vm.IsTemplate ? 4 : 1, vmTask.Host.Id, vm.Name, vm.Ref, vm.Type.ToString());
						taskSess.SetObjectId(bOBJ.id);

						if (lastOIB != null && !lastOIB.filename.Equals(backupFilename, StringComparison.InvariantCultureIgnoreCase))
						{
							LogFile.AppendToLog(LogFile.Severity.Informational, "Backup file path has been changed, old value \"{0}\", new value \"{1}\"",
												lastOIB.filename, backupFilename);
						}

						// Checking if backup already exists for current template
						if (vm.IsTemplate && lastOIB != null && !lastOIB.is_corrupted && _job.GetOptions().TemplatesOnce)
						{
							lastOIB.backup_id = currentBackup.Id;
							_job.DBManager.Save();
							taskSess.SetResult("Skipping template \"{0}\" because backup already exists for this template.", vm.Name);
							taskSess.Complete(CDBSessionInfo.EStatus.Success);
							return;
						}

			// A retry reuses this VM's record in the current backup if one exists; otherwise a new
			// record is created.
			if (_jobSess.IsRetryMode)
			{
				oib = currentBackup.FindObjectInBackupByObjectId(bOBJ.id);
			}
						if (oib == null)
						{
							oib = CDBObjectInBackup.Create(_job.DBManager, bOBJ.id, currentBackup, backupFilename, null, CMethodNetBackup.GetInsideDirectoryName(vm, vmTask.Host), DateTime.Now);
						}
						// The old head becomes a rollback: it takes the rollback file name and
						// points next_id at the new record. The id test stops a retry whose reused
						// record is lastOIB itself from linking to itself.
						if (lastOIB != null && lastOIB.id != oib.Id)
						{
							LogFile.AppendToLog(LogFile.Severity.Informational, "Changing latest VM Backup into rollback. lastOIB.filename = \"{0}\",  lastOIB.next_id: {{{1}}}", rollbackFile, oib.Id);
							lastOIB.filename = rollbackFile;
							lastOIB.next_id = oib.Id;
						}
						_job.DBManager.Save();

						// If copying fails, the outcome depends on IsCorrupted. If the record is
						// not marked corrupted, the VM ends as Warning and the job continues. If
						// it is marked corrupted, the method is completed with failure and the
						// exception is rethrown.
						try
						{
							taskSess.SetOperation("Starting VM backup process");
							_method.StartObjectBackup(_source.VmHost, _jobSess, currentBackup, previousBackup, oib, lastOIB != null ? new CDBObjectInBackup(oib.DBManager, lastOIB) : null, taskSess);

							BackupFiles(taskSess, vm, oib);
							taskSess.SetOperation("");
							// A VSS failure wins over the protocol warning. Success is given only
							// when neither applies.
							if (taskSess.VssFailed)
							{
								taskSess.Complete(CDBSessionInfo.EStatus.Warning);
							}
							else if (!IsHostProtocolEffective(_job, vmEffectiveHost))
							{
								taskSess.Complete(CDBSessionInfo.EStatus.Warning,
									"This VM has been processed using non-optimal data transfer engine. We recommend using service console agent mode for VM located on regular ESX servers. To enable service console agent mode, provide Cyleno Backup with ESX host administrator credentials. To stop receiving this warning, change ESX server data transfer mode to \"Force agentless mode\". ");
							}
							else
							{
								taskSess.Complete(CDBSessionInfo.EStatus.Success);
							}
						}
						catch (Exception e)
						{
							CCatcher.Write(e);
							if (!oib.IsCorrupted)
							{
								taskSess.Complete(CDBSessionInfo.EStatus.Warning, CCatcher.FormatMessage(e));
							}
							else
							{
								taskSess.Complete(CDBSessionInfo.EStatus.Failed, CCatcher.FormatMessage(e));
								_method.CompleteObjectBackup(true);
								throw;
							}
						}

						// Runs only when the inner try did not rethrow, so notes are written for
						// both Success and Warning outcomes.
						UpdateVmNotesNoThrow(vmTask, taskSess, backupFilename);
					}
				}
			}
			catch (Exception ee)
			{
				// Marks the VM as Failed and rethrows, so the Backup loop logs the error and goes
				// on to the next VM.
				taskSess.Complete(CDBSessionInfo.EStatus.Failed, CCatcher.FormatMessage(ee));
				throw;
			}

			taskSess.SetOperation("");
		}

		/// <summary>
		/// Writes results to VM notes only for successful or warning outcomes of backup jobs that
		/// have the option on. Any error here is logged and swallowed so it cannot change the VM's
		/// status.
		/// </summary>
		private void UpdateVmNotesNoThrow(CVmTask vmTask, CDBSessionInfo taskSess, string backupFilename)
		{
			try
			{
				if ((taskSess.Status == CDBSessionInfo.EStatus.Success || taskSess.Status == CDBSessionInfo.EStatus.Warning) &&
					_job.GetOptions().SetResultsToVmNotes)
				{
					if (_job.IsBackup())
					{
						CVmNotesUpdater.Do(vmTask.Host, _job, vmTask.Vm, taskSess, _job.GetTargetHost(), backupFilename);
					}
				}
			}
			catch (Exception ex)
			{
				CCatcher.Write(ex);
			}
		}

		/// <summary>
		/// Only network jobs can be non-effective: they are when the host's actual protocol differs
		/// from its effective protocol. Other jobs always return true.
		/// </summary>
		private static bool IsHostProtocolEffective(CDBJob job, CDBHost host)
		{
			if (job.IsNetwork() && host.GetActualProtocol() != host.GetEffectiveProtocol())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies the VM's files in two passes and marks the record not corrupted only after the
		/// method completes. The progress handler is always detached and the source session is
		/// always finalized, even when a copy throws.
		/// </summary>
		private void BackupFiles(CDBSessionInfo taskSess, CVm vm, CDBObjectInBackup runningOIB)
		{
			try
			{
				taskSess.SetOperation("Initializing source");
				_source.InitSession();

				taskSess.SetOperation("Retrieving file list");
				List<CFileToBackup> files = _source.GetFiles(_method);
				long copied = 0;
				string fileName = "";
				// Progress comes as a percentage of each file, so the handler turns it into a byte
				// delta. Example: a 1000-byte file at 30% adds 300 bytes; at 50% it adds 500 - 300
				// = 200. A new file name resets copied to 0. A stop request cancels the copy from
				// inside the callback.
				EventHandler<CopyEventArgsEx> OnCopyProgressEvent = delegate(object o, CopyEventArgsEx args)
				{
					if (fileName != args.FileName)
					{
						fileName = args.FileName;
						copied = 0;
					}
					long toAdd = args.TotalBytes * args.Progress / 100 - copied;
					taskSess.IncrementProcessedSize(toAdd);
					_jobSess.IncrementProcessedSize(toAdd);
					copied += toAdd;
					_job.LoadControl();
					if (_job.Control == CDBJob.EControl.Stop)
					{
						_jobSess.Status = CDBSession.EStatus.Stopping;
						_jobSess.Save();
						_method.Terminate();
						_source.AbortSession(_method);
						args.Cancel = true;
					}
				};
				_method.OnCopyProgressEventEx += OnCopyProgressEvent;
				try
				{
					taskSess.IncrementTotalObjects(files.Count);

					// First we copy output files(VMX, VMTX, VMSD) to be able to use VCB for the rest of VM files
					foreach (CFileToBackup file in files)
					{
						if (file.IsVmx() || file.IsVmtx() || file.IsVmsd())
						{
							CheckStop();
							taskSess.IncrementCurrentObject(1);
							taskSess.SetOperation("Backing file \"{0}\"", file.SourceFilename);
							_method.BackupFile(file);
						}

					}
					taskSess.SetOperation("Releasing VM files");
					// Releasing comes between the two passes, so the remaining files are read only
					// after the VMX, VMTX and VMSD files are copied.
					_source.ReleaseVMFiles();

					// Now we can copy the rest of VM files
					foreach (CFileToBackup file in files)
					{
						if (!file.IsVmx() && !file.IsVmtx() && !file.IsVmsd())
						{
							CheckStop();
							taskSess.SetOperation("Backing file \"{0}\"", file.SourceFilename);
							taskSess.IncrementCurrentObject(1);
							_method.BackupFile(file);
						}
					}

					taskSess.SetOperation("Completing current object backup process");
					// IsCorrupted is cleared only after a successful completion, so a failure in
					// any earlier step leaves the flag unchanged for the catch in BackupVM.
					_method.CompleteObjectBackup(false);
					runningOIB.IsCorrupted = false;

				}
				finally
				{
					_method.OnCopyProgressEventEx -= OnCopyProgressEvent;
				}
			}
			finally
			{
				_source.FinalizeSession(_method);
			}
		}

		/// <summary>
		/// A job with no backup passes. Any last backup whose version is below 1 stops the job with
		/// the legacy-backup message.
		/// </summary>
		private void CheckBackupVersion()
		{
			_jobSess.SetOperation("Checking backup version");
			CDBBackup backup = _job.LastBackupForAll();
			if (backup == null)
			{
				return;
			}
			LogFile.AppendToLog(LogFile.Severity.Informational, "Backup version {0}, current supported version {1}", backup.Version, 1);
			if (backup.Version < 1)
			{
				throw new CommonTools.CommonException(Resources.LegacyBackupWarning);
			}
		}

		/// <summary>
		/// Counts the chain from the earliest backup up to the row whose linked_rollback equals its
		/// own id, and deletes the earliest backup while that count exceeds retainCycles. Example:
		/// with 5 backups and retainCycles 3, the earliest is deleted at counts 5 and 4, then the
		/// loop stops at 3. Zero retains nothing.
		/// </summary>
		private void CheckRetention(int retainCycles)
		{
			if (retainCycles == 0)
			{
				_jobSess.SetOperation("Cleaning backup");
			}
			CDBBackup backup = _job.LastBackupForAll();
			if (backup == null)
			{
				return;
			}
			using (IFileCommander fcTrg = FileCommanderFactory.GetCommander(_job.GetTargetHost()))
			{
				// Only the job and the target commander are passed, because deleting backup files
				// needs nothing from a VM.
				_method.Init(_job, null, null, null, fcTrg);
				for (MainDs.BackupsRow bcp = backup.DBManager.EarliestBackup(backup.Row); ; bcp = backup.DBManager.EarliestBackup(backup.Row))
				{
					int count = 1;
					for (MainDs.BackupsRow row = bcp; row.id != row.linked_rollback; row = row.BackupsRowParent)
					{
						++count;
					}

					if (count <= retainCycles)
					{
						break;
					}

					MainDs.ObjectsInBackupsRow[] oibs = bcp.GetObjectsInBackupsRows();
					// An earliest backup with no objects is deleted as a row. Otherwise each
					// object's files and records are deleted, with a save after each one.
					if (oibs.Length == 0)
					{
						bcp.Delete();
					}
					else
					{
						foreach (MainDs.ObjectsInBackupsRow oib in oibs)
						{
							_method.DeleteBackup(oib);
							oib.LinkwiseDelete();
							backup.DBManager.Save();
						}
					}
					// A count of 1 means the backup just cleaned was the last in the chain, so the
					// loop stops instead of looking up the earliest backup again.
					if (count == 1)
					{
						break;
					}
				}
			}
			if (retainCycles == 0)
			{
				_jobSess.SetResult(CDBSession.EResultType.Info, "The Backup has been cleaned");
			}
		}

		/// <summary>
		/// Walks from lastBackup toward the row whose linked_rollback is its own id and counts only
		/// non-retry rows; the initial 1 stands for that final row. Example: A (normal) → B (retry)
		/// → C (final) gives 2.
		/// </summary>
		private static int GetBackupsCount(MainDs.BackupsRow lastBackup)
		{
			int count = 1;
			for (MainDs.BackupsRow row = lastBackup; row.id != row.linked_rollback; row = row.BackupsRowParent)
			{
				if (!row.is_retry)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Deletes a backup's objects, their files and database records, with a save after each
		/// object. A backup without objects is deleted as a row directly.
		/// </summary>
		private void DeleteBackup(CDBBackup currentBackup, MainDs.BackupsRow backup)
		{
			MainDs.ObjectsInBackupsRow[] oibs = backup.GetObjectsInBackupsRows();
			if (oibs.Length == 0)
			{
				backup.Delete();
				return;
			}
			foreach (MainDs.ObjectsInBackupsRow oib in oibs)
			{
				_method.DeleteBackup(oib);
				oib.LinkwiseDelete();
				currentBackup.DBManager.Save();
			}
		}

		/// <summary>
		/// Deletes backup and its retry backup if exists.
		/// </summary>
		private void DeleteBackupWithRetryBackups(CDBBackup currentBackup, MainDs.BackupsRow backupToDelete)
		{
			// The recursion deletes the oldest retry predecessor first and works forward, so each
			// backup is deleted only after the retry backups that precede it.
			MainDs.BackupsRow retryBackup = backupToDelete.PrevBackup;
			if (retryBackup != null && retryBackup.is_retry)
			{
				DeleteBackupWithRetryBackups(currentBackup, retryBackup);
			}
			DeleteBackup(currentBackup, backupToDelete);
		}

		/// <summary>
		/// Runs the command only every Frequency-th job run. Example: with Frequency 3, runs 1 and
		/// 2 only raise and save the counter; run 3 starts the process and resets the counter to 0.
		/// A Frequency of 0 or 1 runs it every time.
		/// </summary>
		private void RunCustomCommand(CCustomCommand customCommand)
		{
			if (customCommand == null || !customCommand.Enabled)
			{
				return;
			}

			if (++_job.PostCommandRunCount < customCommand.Frequency)
			{
				_job.Save();
				LogFile.AppendToLog(LogFile.Severity.Informational, "Skip custom command execution. Job run {0} of {1}.", _job.PostCommandRunCount, customCommand.Frequency);
				return;
			}

			string fileName;
			string arguments;
			// Environment variables are expanded before the command line is split into the program
			// and its arguments.
			CommandLine.Split(Environment.ExpandEnvironmentVariables(customCommand.CommandLine), out fileName, out arguments);

			LogFile.AppendToLog(LogFile.Severity.Informational, "Executing custom command '{0}', arguments '{1}'", fileName, arguments);

			System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
			startInfo.FileName = fileName;
			startInfo.Arguments = arguments;
			startInfo.UseShellExecute = true;
			System.Diagnostics.Process ps = new System.Diagnostics.Process();
			ps.StartInfo = startInfo;
			// The process is started through the shell and not waited on, so its exit code and
			// runtime do not affect the job.
			ps.Start();

			_job.PostCommandRunCount = 0;
			_job.Save();
		}

		/// <summary>
		/// Returns the previous files whose file name matches no current entry, compared without
		/// case. Backslashes in current entries become forward slashes before the name is taken. A
		/// null match, or an empty-string match, counts as missing.
		/// </summary>
		private static List<string> CompareBackupFiles(List<string> prevState, List<string> currentState)
		{
			LogFile.AppendToLog(LogFile.Severity.Informational, "There were {0} files: {1}", prevState.Count, string.Join("\t", prevState.ToArray()));
			LogFile.AppendToLog(LogFile.Severity.Informational, "And now there are {0} files: {1}", currentState.Count, string.Join("\t", currentState.ToArray()));
			List<string> filesToDestroy = new List<string>();
			foreach (string prevFile in prevState)
			{
				Predicate<string> findFile = delegate(string s)
				{
					s = s.Replace('\\', '/');
					s = Path.GetFileName(s);

					return s.Equals(Path.GetFileName(prevFile), StringComparison.InvariantCultureIgnoreCase);
				};
				if (string.IsNullOrEmpty(currentState.Find(findFile)))
				{
					filesToDestroy.Add(prevFile);
				}

			}
			return filesToDestroy;
		}

		private long CalcVMsSize(List<CVmTask> vmTasks)
		{
			CDiskFilter filter = CDiskFilter.CreateFromString(_job.GetOptions().DiskFilter);
			long size = 0;
			foreach (CVmTask task in vmTasks)
			{
				size += CalcVMSize(task.Vm, filter);
			}
			return size;
		}

		/// <summary>
		/// A null VM or disk list adds 0. Otherwise the capacities of the disks whose key passes
		/// the filter are summed.
		/// </summary>
		private long CalcVMSize(CVm vm, CDiskFilter diskFilter)
		{
			long size = 0;

			if (vm != null && vm.Disks != null)
			{
				foreach (CVirtualDisk disk in vm.Disks)
				{
					if (diskFilter.IsExist(disk.Key))
					{
						size += disk.Capacity;
					}
				}
			}
			return size;
		}

		/// <summary>
		/// Reloads the job's control value on every call, so a stop set elsewhere is seen at the
		/// next check between VMs or files.
		/// </summary>
		private void CheckStop()
		{
			_job.LoadControl();
			if (_job.Control == CDBJob.EControl.Stop)
			{
				_jobSess.Status = CDBSession.EStatus.Stopping;
				_jobSess.Save();
				throw new TerminatedByUserException();
			}
		}

		/// <summary>During this method
		/// <list><item>checks the last OIB of current VM passed in</item>
		/// <item>if OIB found then check existance of referenced file on target side</item>
		/// <item>if file doesn't exists then deletes the whole backup list</item>
		/// <item>if OIB is corrupted, tries to find last successfull</item></list></summary>
		private void FindLastSuccessfullOibForVM(CDBSessionInfo taskSess, IFileCommander fcTrg, out MainDs.ObjectsInBackupsRow lastSuccessfulOIB, ref MainDs.ObjectsInBackupsRow lastOIB)
		{
			// When the head's file is missing, or present but without files for the machine, the
			// head must be the newest link (next_id null). The whole list is then deleted and
			// lastOIB becomes null, so the VM is backed up as if for the first time.
			lastSuccessfulOIB = null;
			// If OIB exists searching for its last succesfull dependent OIB
			if (lastOIB != null)
			{
				LogFile.AppendToLog(LogFile.Severity.Informational, string.Format("Last backup found, id \"{0}\", fileName \"{1}\", creationTime {2}", lastOIB.id.ToString(), lastOIB.filename, lastOIB.BackupsRow.creation_time.ToString()));
				taskSess.SetOperation("Make sure backup exists on target side");
				bool shouldDeleteLastOIB = true;
				if (fcTrg.IsExists(lastOIB.filename))
				{
					taskSess.SetOperation("Checking backup consistence");
					if (_method.IsThereFilesForMachine(lastOIB.filename))
					{
						shouldDeleteLastOIB = false;
					}
				}
				else
				{
					LogFile.AppendToLog(LogFile.Severity.Informational, "Last backup file \"{0}\" was not found on target side", lastOIB.filename);
				}

				// If oib file was not found, deleting OIB curren list and continue backup process as it is the first backup
				if (shouldDeleteLastOIB)
				{
					if (!lastOIB.Isnext_idNull())
					{
						throw new CommonTools.CommonException("Last backup must be full");
					}
					taskSess.SetOperation("Deleting the whole list of backups");
					foreach (MainDs.ObjectsInBackupsRow oib in lastOIB.GetAllList())
					{
						_method.DeleteBackup(oib);
						oib.LinkwiseDelete();
						_job.DBManager.Save();
					}
					lastOIB = null;
				}

				// If last OIB is corrupted, we try to find last sucessfull dependent OIB
				if (lastOIB != null && lastOIB.is_corrupted)
				{
					taskSess.SetOperation("Trying to find successful backup");
					// The predecessor of a corrupted head must itself be good; otherwise the
					// method throws instead of repairing from a corrupted base.
					lastSuccessfulOIB = lastOIB.PrevObjectInBackups;
					if (lastSuccessfulOIB != null)
					{
						if (lastSuccessfulOIB.is_corrupted)
						{
							throw new CommonException("Previous backup for failed must be successful");
						}
						LogFile.AppendToLog(LogFile.Severity.Informational, "Found successful backup in \"{0}\" created at {1} : {2}",
							lastSuccessfulOIB.filename, lastSuccessfulOIB.BackupsRow.creation_time.ToString(), lastSuccessfulOIB.id.ToString());
					}
				}
			}
			else
			{
				LogFile.AppendToLog(LogFile.Severity.Informational, "Found no last backup");
			}
		}

		/// <summary>
		/// Removes incompleted backup and moves backup head to previous successful backup
		/// </summary>
		private void RepareBackup(CDBSessionInfo taskSess, string backupFilename, MainDs.ObjectsInBackupsRow lastSuccessfulOIB, ref MainDs.ObjectsInBackupsRow lastOIB)
		{
			// The running file name must equal the corrupted head's, because the repair keeps that
			// file name. With no good predecessor, the head's files and record are deleted.
			// Otherwise the predecessor is repaired into the head's file, stripped of next_id and
			// made the new head, and the corrupted record is removed.
			taskSess.SetOperation("Repairing backup, because it was unsuccesfull");
			if (!lastOIB.filename.Equals(backupFilename, StringComparison.InvariantCultureIgnoreCase))
			{
				throw new CommonException("Filename of backup running must be just the same as previousely performed backup");
			}
			if (lastSuccessfulOIB == null)
			{
				taskSess.SetOperation("Deleting the whole backup, because it was the first backup");
				_method.DeleteBackup(lastOIB);
				lastOIB.LinkwiseDelete();
				lastOIB = null;
			}
			else
			{
				taskSess.SetOperation("Repairing backup from previous rollback", lastSuccessfulOIB.filename);
				_method.Repair(lastOIB, lastSuccessfulOIB);
				lastSuccessfulOIB.filename = lastOIB.filename;
				lastSuccessfulOIB["next_id"] = DBNull.Value;
				lastOIB.LinkwiseDelete();
				lastOIB = lastSuccessfulOIB;
			}
			_job.DBManager.Save();
		}

		private void RepairBackupOnRetry(CDBSessionInfo taskSess, MainDs.ObjectsInBackupsRow lastSuccessfulOIB, ref MainDs.ObjectsInBackupsRow lastOIB)
		{
			// Unlike RepareBackup, the records are kept: with no predecessor only the files are
			// deleted, and the method returns before saving. With a predecessor, it becomes the
			// head with the current time as its creation time.
			taskSess.SetOperation("Repairing backup, because it was unsuccesfull");
			if (lastSuccessfulOIB == null)
			{
				taskSess.SetOperation("Deleting the whole backup, because it was the first backup");
				_method.DeleteBackup(lastOIB);
				lastOIB = null;
				return;
			}
			else
			{
				taskSess.SetOperation("Repairing backup from previous rollback", lastSuccessfulOIB.filename);
				_method.Repair(lastOIB, lastSuccessfulOIB);
				lastSuccessfulOIB.filename = lastOIB.filename;
				lastSuccessfulOIB["next_id"] = DBNull.Value;
				lastOIB = lastSuccessfulOIB;
				lastOIB.creation_time = DateTime.Now;
			}
			_job.DBManager.Save();
		}

		private void CheckVMRunningState(MainDs.ObjectsInBackupsRow lastOIB)
		{
			// A null lastOIB passes. Otherwise every earlier record in the chain is checked as
			// well, not only the head.
			for (MainDs.ObjectsInBackupsRow row = lastOIB; row != null; row = row.PrevObjectInBackups)
			{
				if (row.state != (int)CDBObjectInBackup.EState.Nothing && 
					row.state != (int)CDBObjectInBackup.EState.Initializing)
				{
					throw new CommonTools.CommonException("Cannot process the VM because the target VM state is \"{0}\".", (CDBObjectInBackup.EState)row.state);
				}
			}
		}

		private void CheckBackupExists(CDBBackup backup, string backupFilename)
		{
			// Deletes the current backup record before throwing TerminatedException. Backup
			// rethrows that exception, so the whole job stops.
			if (_method.IsBackupExists(backupFilename))
			{
				backup.Delete();
				throw new TerminatedException("Backup file already exists");
			}
		}

		// A check for license
		private void CheckLicence(CVmTask vmTask)
		{
			// For VC hosts the license goes to the VM's actual host, found by name. Replicas also
			// license the target host.
			if (vmTask.Host.IsVc())
				_license.LicenseHost(CDBHost.Get(_job.DBManager, vmTask.Vm.Host.Name));
			else
				_license.LicenseHost(vmTask.Host);
			if (_job.IsReplica())
				_license.LicenseHost(_job.GetTargetHost());

		}

		/// <summary>
		/// All six fields are set once in the constructor. _source and _method are shared across
		/// every VM and are re-initialised for each one, so BackupVM must not run for two VMs at
		/// the same time.
		/// </summary>
		private CDBJob				_job;
		private CDBSession			_jobSess;
		private List<CJobTask>		_jobTasks;
		private CSourceBase			_source;
		private CMethodBase			_method;
		private CLicenseValidator	_license;

	}
}
