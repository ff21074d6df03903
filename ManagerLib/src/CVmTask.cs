/*
 * Pairs a job task with either a resolved VM or a VM reference whose lookup failed together with
 * the exception. Callers can keep failed VMs in the same list and report them by name through
 * VmName and Error.
 */
using System;
using IxreRex;
using DBManager;

namespace SyraVo
{
    public class CVmTask
    {
        private CJobTask _jobTask;
        private CVm _vm;
        private string _ref;
        private Exception _exception;
        
        public CDBHost Host
        {
            get
            {
                return _jobTask.ObjectHost;
            }
        }

        public CVssOptions VssOptions
        {
            get
            {
                return _jobTask.VssOptions;
            }
        }
        public CVm Vm
        {
            get { return _vm; }
        }
        /// <summary>
        /// Falls back to the stored reference when no VM object exists, which happens only through
        /// the error constructor.
        /// </summary>
        public string VmName
        {
            get 
            {
                if (_vm == null) return _ref;
                
                return _vm.Name; 
            }
        }
        public System.Exception Error
        {
            get { return _exception; }
        }

        /// <summary>
        /// vm must not be null, because its Ref is read here. Error stays null for tasks built this
        /// way.
        /// </summary>
        public CVmTask(CJobTask jobTask, CVm vm)
        {
            _jobTask = jobTask;
            _vm = vm;
            _ref = vm.Ref;
            _exception = null;
        }
        public CVmTask(CJobTask jobTask, string reference, Exception exception)
        {
            _jobTask = jobTask;
            _vm = null;
            _ref = reference;
            _exception = exception;
        }
    }
}
