/*
 * Abstract base for backup sources: subclasses implement setup, session start, file listing, VM
 * file release, and session finish or abort, and keep their state in the protected fields below.
 */
using System.Collections.Generic;
using DBManager;
using CommonTools;
using IxreRex;

namespace SyraVo
{
    /// <summary>
    /// Base class for files and directory sources.
    /// </summary>
    public abstract class CSourceBase
    {
        public virtual CDBHost VmHost
		{
			// Returns _vmHost, which stays null until a subclass assigns it.
			get { return _vmHost; }
		}

		/// <summary>
		/// A default delay of 15000 that subclasses may read or change.
		/// </summary>
		protected int VM_RELOAD_DELAY = 15000;

		protected CSourceBase()
        {
        }
		
		public abstract void Init(CDBJob dbJob, CDBHost dbHost, CVm vm, CVssOptions vssOptions, CDBSessionInfo taskSess);

        public abstract void InitSession();

        public abstract List<CFileToBackup> GetFiles(CMethodBase method);

        public abstract void ReleaseVMFiles();

        public abstract void FinalizeSession(CMethodBase method);

        public abstract void AbortSession(CMethodBase method);
        
		protected CDBSessionInfo _taskSess;
        protected CVm _vm;
		protected BackupJobOptions _jobOptions;
		protected CVssOptions _vssOptions;
        protected CDBHost _vmHost;

		
    }
}
