/*
 * Drives a backup of one virtual machine through a helper object and records what it writes in a
 * summary stored inside the backup file. StartObjectBackup must run first: it keeps the job state,
 * builds the helper, moves the earlier summary into the rollback file and writes a fresh summary.
 * BackupFile then adds each file that the helper accepts to that summary. CompleteObjectBackup
 * copies the collected redirection policies into the rollback file, updates the VM descriptor
 * files, copies the small files and disposes the helper. The file also holds a machine-wide lock
 * that stops one job from being started twice at once.
 */
using System;
using System.IO;
using Cyleno.ESX;
using Cyleno.ESX.XmlFramework;
using Cyleno.ESX.IO;
using CommonTools;
using IxreRex;
using AgentProvider;
using DBManager;
using ManagerLib;

namespace SyraVo
{
	class CMethodVcbBackup : CMethodNetBackup
    {
		/// <summary>
		/// Created in StartObjectBackup and released by CompleteObjectBackup or Dispose, whichever
		/// runs first; both set it to null so the second call skips it.
		/// </summary>
		private CMethodVcbImpl _vcbMethodImpl;

		public CMethodVcbBackup()
            : base(true)
        {
            LogFile.AppendToLog("Method: VCB Backup");
        }

		public override void Init(CDBJob job, CDBHost host, CVm vm, IFileCommander sourceFileComm, IFileCommander targetFileComm)
		{
			base.Init(job, host, vm, sourceFileComm, targetFileComm);
		}

		public override void StartObjectBackup(CDBHost srcHost, CDBSession jobSess, CDBBackup dbCurrBackup, CDBBackup dbPrevBackup, CDBObjectInBackup vbkOIB, CDBObjectInBackup vrbOIB, CDBSessionInfo taskSess)
		{
			LogLocalInfo();
			LogTargetInfo();

			_currBackup = dbCurrBackup;
			_prevBackup = dbPrevBackup;
			_vbkOIB = vbkOIB;
			_vrbOIB = vrbOIB;
			_jobSess = jobSess;
			_taskSess = taskSess;
			_targetHost = _job.GetTargetHost();
			_vcbMethodImpl = new CMethodVcbImpl(_job);

			// The source host comes from the helper built from the job, not from the srcHost
			// argument; srcHost is used only for its name in the object row below.
			_srcHost = _vcbMethodImpl.Host;
			
            BackupFileName = vbkOIB.FileName;

            #region rollback processing
            // With a rollback file present, the summary already in the backup file is copied into
            // the rollback file before it is overwritten below. The rollback entry is saved as
            // Initializing while the copy runs and as Nothing once it has finished.
            if (_vrbOIB != null)
            {
                RollbackFileName = _vrbOIB.FileName;

                //state: processing
                _vrbOIB.State = CDBObjectInBackup.EState.Initializing;
                _vrbOIB.DBManager.Save();

				string state_file = TargetClient.Tar2Text(vbkOIB.FileName, GetInsideDirectoryName(_vm, _sourceHost), "summary.xml");
				TargetClient.Text2Tar(state_file, vrbOIB.FileName, GetInsideDirectoryName(_vm, _sourceHost), "summary.xml");

                //state: ready
                _vrbOIB.State = CDBObjectInBackup.EState.Nothing;
                _vrbOIB.DBManager.Save();
            }
            #endregion


            //sumamry initialization
			_summary = new BackupSummary();
            // The summary row starts with DateTime.MaxValue as its end time and zero for both
            // numeric fields; these values are written as they stand at this point.
            _summary.Summary.AddSummaryRow(_job.Name, vbkOIB.CreationTime, DateTime.MaxValue, 0, 0, jobSess.Id, dbCurrBackup.Id,
				_job.Id, vbkOIB.FileName, 0, RollbackFileName, false, string.Empty);
			_summary.Object.AddObjectRow(_summary.Summary[0], 1 /* vm */, _vm.Name, _vm.Ref, 0, false, "",
				srcHost.Name, _vm.Name, _vm.ResourcePool, _sourceHost.Id, true);
			
			// Writes the new summary under the same inner folder and name, replacing the one that
			// was copied to the rollback file above.
			TargetClient.Text2Tar(_summary.SaveToString(), vbkOIB.FileName, GetInsideDirectoryName(_vm, _sourceHost), "summary.xml");
        }
        
		public override void BackupFile(CFileToBackup file)
        {
			// A file goes into the summary only when the helper reports that it accepted the file.
			if (_vcbMethodImpl.AddBackupFile(false, BackupFileName, file, GetInsideDirectoryName(_vm, _sourceHost)))
            {
				AddFileToSummary(Path.GetFileName(file.TargetFilename), file.Size, file.IsToBackup);
            }
        }

		public override void HookEnd()
		{
			ReverseCopyClient.HookEnd();
		}

		public override void CompleteObjectBackup(bool withError)
        {
			// A null summary means StartObjectBackup never ran, so nothing is cleaned up and the
			// base completion is skipped as well.
			if (_summary == null)
				return;

			if (!withError)
			{
				long fullSize = _vcbMethodImpl.CalcPolicySize();

				LogFile.AppendToLog(1, "Running redirection policy with {0} items, size {1}", _vcbMethodImpl.Policies.Count, fullSize);
				//register event
				EventHandler<AgentProvider.CopyEventArgs> proxy =
						delegate(object o, AgentProvider.CopyEventArgs arg)
						{
							// Progress from the copy is passed on with the total policy size as
							// its second value and tagged "vcb"; a cancel set by a listener is
							// returned to the copier through arg.Cancel.
							CopyEventArgsEx ex = new CopyEventArgsEx(new AgentProvider.CopyEventArgs(arg.Progress, fullSize, arg.IsCancelable), "vcb");
							RaiseProgressEvent(ex);
							arg.Cancel = ex.Cancel;
						};
				this.ReverseCopyClient.OnCopyProgress += proxy;
				//run copying file
                ReverseCopyClient.Policy(_vcbMethodImpl.Policies, RollbackFileName, GetInsideDirectoryName(_vm, _sourceHost));
				//unregister event
				this.ReverseCopyClient.OnCopyProgress -= proxy;

				ReverseCopyClient.HookEnd();

				// The terminated check comes after the policy copy and its HookEnd, so a stop
				// request raises TerminatedByUserException only once that copy has been closed.
				if (_terminated)
					throw new TerminatedByUserException();


				//arrange save vmx file
				_vcbMethodImpl.UpdateVmx();
				_vcbMethodImpl.UpdateVmdks();



				//3. backup small files
                LogFile.AppendToLog(1, "Backup small files");
				// Flat disk files are skipped here because they were handled by the policy copy;
				// the remaining files are copied only if they exist on the local file system.
				foreach (CFileToBackup fitem in _vcbMethodImpl.Files)
				{
					if (fitem.IsFlatVmdk())
						continue;

					if(File.Exists(fitem.SourceFilename))
						CopyClient.BackupFile(fitem.SourceFilename, BackupFileName, GetInsideDirectoryName(_vm, _sourceHost), Path.GetFileName(fitem.TargetFilename), RollbackFileName);
				}

			}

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

	/// <summary>
	/// Holds a machine-wide mutex keyed by the job id for as long as the object lives, so a second
	/// locker for the same job fails while the first one is still held. It is meant for a using
	/// block.
	/// </summary>
	public class CJobLocker : IDisposable
	{
		private MachineMutex _mmutex = null;
		public CJobLocker(CDBJob job)
		{
			try
			{
				_mmutex = new MachineMutex("vmjob", job.Id.ToString());
			}
			catch (MachineMutexExistException)
			{
				// Another holder of the same job id raises MachineMutexExistException, which is
				// turned into an error naming the job.
				throw new CommonException("Job \"{0}\" ({{{1}}}) is already started", job.Name, job.Id);
			}
		}

		public void Dispose()
		{
			if (_mmutex != null)
			{
				_mmutex.Dispose();
				_mmutex = null;
			}
		}
	}
}
