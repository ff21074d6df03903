/*
 * Command objects, one per vSphere SOAP call, that CSoapService hands to the session classes. Each
 * constructor only stores its arguments; the work is done in explicit Do implementations that
 * receive a service binding, so Do is reachable only through an interface cast. Most commands
 * implement Do for both the VimApi and VimApi25Int bindings. The 25Int version converts each
 * stored VimApi reference with CFactory25Int.CreateMor and converts a returned task back with
 * CFactory20.CreateMor, so Task always exposes a VimApi reference whichever binding ran. Four
 * commands implement only the VimApi binding. Retries can call Do more than once, and each
 * successful call overwrites the stored result.
 */
using IxreRex.ServiceOperations;
using CommonTools;

namespace IxreRex.ServiceOperations
{
    #region Delete Operation

    /// <summary>
    /// Deletes a path through a datastore browser. The call yields no task, so nothing is kept
    /// after Do.
    /// </summary>
    class CDeleteFileOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _browser;
        private string _datastorePath;

        public CDeleteFileOperation(VimApi.ManagedObjectReference browser, string datastorePath)
        {
            _browser = browser;
            _datastorePath = datastorePath;
        }
        #region IServiceOperation20 Members

        /// <summary>
        /// CServiceSession20.Execute calls this and may call it up to three times when earlier
        /// attempts fail with retryable errors.
        /// </summary>
        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] DeleteFile, name \"{0}\"", _datastorePath);
            service.DeleteFile(_browser, _datastorePath);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] DeleteFile, name \"{0}\"", _datastorePath);
            // Only the browser reference is converted to the 25Int type; the path string goes
            // through unchanged.
            service.DeleteFile(CFactory25Int.CreateMor(_browser), _datastorePath);
        }

        #endregion
    }

    #endregion

    #region CancelTask Operation

    class CCancelTaskOperation : IServiceOperation20, IServiceOperation25Int
    {
        /// <summary>
        /// This is the task being cancelled, not a result, so unlike the task-creating commands
        /// this class has no Task property.
        /// </summary>
        private VimApi.ManagedObjectReference _task;

        public CCancelTaskOperation(VimApi.ManagedObjectReference task)
        {
            _task = task;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] CancelTask, type \"{0}\", ref \"{1}\"", _task.type, _task.Value);
            service.CancelTask(_task);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[SoapInt] CancelTask, type \"{0}\", ref \"{1}\"", _task.type, _task.Value);
            service.CancelTask(CFactory25Int.CreateMor(_task));
        }

        #endregion
    }

    #endregion

    #region UnregisterVm Operation

    class CUnregisterVmOperation : IServiceOperation20, IServiceOperation25Int
    {
        /// <summary>
        /// The call yields nothing, so unlike the power and snapshot commands no task reference is
        /// recorded.
        /// </summary>
        private VimApi.ManagedObjectReference _mor;

        public CUnregisterVmOperation(VimApi.ManagedObjectReference mor)
        {
            _mor = mor;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] UnregisterVM, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            service.UnregisterVM(_mor);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] UnregisterVM, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            service.UnregisterVM(CFactory25Int.CreateMor(_mor));
        }

        #endregion
    }

    #endregion

    #region RegisterVM Operation

    /// <summary>
    /// Keeps every argument of RegisterVM_Task, so the same request can be sent again on a retry or
    /// on the 25Int fallback.
    /// </summary>
    class CRegisterVmOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;
        private string _path;
        private string _name;
        private bool _asTemplate;
        private VimApi.ManagedObjectReference _pool;
        private VimApi.ManagedObjectReference _host;
        /// <summary>
        /// Null until a Do call succeeds; CSoapService reads it through Task after Execute returns.
        /// </summary>
        private VimApi.ManagedObjectReference _task;

        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }

        public CRegisterVmOperation(VimApi.ManagedObjectReference mor, string path, string name, bool asTemplate, VimApi.ManagedObjectReference pool, VimApi.ManagedObjectReference host)
        {
            _mor = mor;
            _path = path;
            _name = name;
            _asTemplate = asTemplate;
            _pool = pool;
            _host = host;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] RegisterVM, type \"{0}\", ref \"{1}\", path \"{2}\", name \"{3}\", asTemplate \"{4}\", pool \"{5}\", host \"{6}\"", _mor.type, _mor.Value, _path, _name, _asTemplate, _pool, _host);
            _task = service.RegisterVM_Task(_mor, _path, _name, _asTemplate, _pool, _host);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] RegisterVM, type \"{0}\", ref \"{1}\", path \"{2}\", name \"{3}\", asTemplate \"{4}\", pool \"{5}\", host \"{6}\"", _mor.type, _mor.Value, _path, _name, _asTemplate, _pool, _host);
            // Each of the three references is converted separately to the 25Int type before the
            // call. The returned 25Int task reference is then converted back.
            _task = CFactory20.CreateMor(service.RegisterVM_Task(CFactory25Int.CreateMor(_mor), _path, _name, _asTemplate, CFactory25Int.CreateMor(_pool), CFactory25Int.CreateMor(_host)));
        }

        #endregion
    }

    #endregion

    #region PowerOn Operation

    class CPowerOnOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;
        /// <summary>
        /// On the 2.0 path this is sent as given; on the 25Int path it goes through
        /// CFactory25Int.CreateMor first.
        /// </summary>
        private VimApi.ManagedObjectReference _host;
        private VimApi.ManagedObjectReference _task;

        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }

        public CPowerOnOperation(VimApi.ManagedObjectReference mor, VimApi.ManagedObjectReference host)
        {
            _mor = mor;
            _host = host;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] PowerOnVM, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            // Only the returned task reference is stored; the progress or outcome of the power-on
            // is not checked here.
            _task = service.PowerOnVM_Task(_mor, _host);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] PowerOnVM, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            _task = CFactory20.CreateMor(service.PowerOnVM_Task(CFactory25Int.CreateMor(_mor), CFactory25Int.CreateMor(_host)));
        }

        #endregion
    }

    #endregion

    #region PowerOff Operation

    class CPowerOffOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;
        /// <summary>
        /// A Do call that throws leaves this field untouched, so it holds the value from the last
        /// successful call, or null.
        /// </summary>
        private VimApi.ManagedObjectReference _task;

        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }

        public CPowerOffOperation(VimApi.ManagedObjectReference mor)
        {
            _mor = mor;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] PowerOffVM, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            _task = service.PowerOffVM_Task(_mor);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] PowerOffVM, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            _task = CFactory20.CreateMor(service.PowerOffVM_Task(CFactory25Int.CreateMor(_mor)));
        }

        #endregion
    }

    #endregion

    #region Reload Operation

    class CReloadOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;

        public CReloadOperation(VimApi.ManagedObjectReference mor)
        {
            _mor = mor;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] Reload, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            // Reload yields nothing to keep, so this command has no Task property.
            service.Reload(_mor);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] Reload, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value);
            service.Reload(CFactory25Int.CreateMor(_mor));
        }

        #endregion
    }

    #endregion

    #region Rename Operation

    class CRenameOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;
        private string _name;
        private VimApi.ManagedObjectReference _task;

        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }

        public CRenameOperation(VimApi.ManagedObjectReference mor, string name)
        {
            _mor = mor;
            _name = name;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] Rename, type \"{0}\", ref \"{1}\", name \"{2}\"", _mor.type, _mor.Value, _name );
            // The new name is passed as given; the current name is neither read nor compared here.
            _task = service.Rename_Task( _mor, _name );
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] Rename, type \"{0}\", ref \"{1}\", name \"{2}\"", _mor.type, _mor.Value, _name );
            _task = CFactory20.CreateMor( service.Rename_Task( CFactory25Int.CreateMor(_mor), _name ) );
        }

        #endregion
    }

    #endregion

    #region RemoveSnapshot Operation

    class CRemoveSnapshotOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;
        /// <summary>
        /// When true, the server call also removes the child snapshots of the snapshot in _mor.
        /// </summary>
        private bool _removeChildren;

        private VimApi.ManagedObjectReference _task;
        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }

        public CRemoveSnapshotOperation(VimApi.ManagedObjectReference mor, bool removeChildren)
        {
            _mor = mor;
            _removeChildren = removeChildren;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] RemoveSnapshot, type \"{0}\", ref \"{1}\", removeChildren \"{2}\"", _mor.type, _mor.Value, _removeChildren);
            // Like the other task commands, the returned reference replaces any earlier one in
            // _task.
            _task = service.RemoveSnapshot_Task( _mor, _removeChildren );
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] RemoveSnapshot, type \"{0}\", ref \"{1}\", removeChildren \"{2}\"", _mor.type, _mor.Value, _removeChildren);
            _task = CFactory20.CreateMor(service.RemoveSnapshot_Task( CFactory25Int.CreateMor(_mor), _removeChildren ));
        }

        #endregion
    }

    #endregion

    #region RevertSnapshot Operation

    class CRevertSnapshotOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;
        private VimApi.ManagedObjectReference _host;

        private VimApi.ManagedObjectReference _task;
        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }


        public CRevertSnapshotOperation(VimApi.ManagedObjectReference mor, VimApi.ManagedObjectReference host)
        {
            _mor = mor;
            _host = host;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] RevertSnapshot, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value );
            // Sends the snapshot reference in _mor together with the host reference in _host.
            _task = service.RevertToSnapshot_Task(_mor, _host);
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] RevertSnapshot, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value );
            _task = CFactory20.CreateMor(service.RevertToSnapshot_Task(CFactory25Int.CreateMor(_mor), CFactory25Int.CreateMor(_host)));
        }

        #endregion
    }

    #endregion

    #region ReconfigVM Operation

    /// <summary>
    /// Only a VimApi implementation exists, so CSoapService never falls back to the 25Int path for
    /// this command. The config spec object is sent as given.
    /// </summary>
    class CReconfigVmOperation : IServiceOperation20
    {
        private VimApi.ManagedObjectReference _mor;
        private VimApi.VirtualMachineConfigSpec _spec;

        private VimApi.ManagedObjectReference _task;
        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }


        public CReconfigVmOperation(VimApi.ManagedObjectReference mor, VimApi.VirtualMachineConfigSpec spec)
        {
            _mor = mor;
            _spec = spec;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] ReconfigVM, type \"{0}\", ref \"{1}\"", _mor.type, _mor.Value );
            _task = service.ReconfigVM_Task(_mor, _spec);
        }

        #endregion
    }

    #endregion

    #region UpdateOptions Operation

    class CUpdateOptionsOperation : IServiceOperation20
    {
        private VimApi.ManagedObjectReference _mor;
        private VimApi.OptionValue[] _values;

        public CUpdateOptionsOperation(VimApi.ManagedObjectReference mor, VimApi.OptionValue[] values)
        {
            _mor = mor;
            _values = values;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            // _values must not be null: Length is read for this log line before the server call,
            // so a null array fails with NullReferenceException without contacting the server.
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] Update options, ref \"{0}\", type \"{1}\", count \"{2}\"", _mor.Value, _mor.type, _values.Length);
            service.UpdateOptions(_mor, _values);
        }

        #endregion
    }
    #endregion

    #region DatastoreSearchOperation
    /// <summary>
    /// Starts a datastore search and keeps the returned task. On the 25Int path both the browser
    /// reference and the search spec need conversion.
    /// </summary>
    class CSearchDatastoreOperation : IServiceOperation20, IServiceOperation25Int
    {
        private VimApi.ManagedObjectReference _mor;
        private string _path;
        private VimApi.HostDatastoreBrowserSearchSpec _spec;

        
        private VimApi.ManagedObjectReference _task;
        public VimApi.ManagedObjectReference Task
        {
            get { return _task; }
        }


        public CSearchDatastoreOperation(VimApi.ManagedObjectReference morBrowser, string path, VimApi.HostDatastoreBrowserSearchSpec spec)
        {
            _mor = morBrowser;
            _path = path;
            _spec = spec;
        }


        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] SearchDatastore, path \"{0}\"", _path );
            _task = service.SearchDatastore_Task( _mor, _path, _spec );
        }

        #endregion

        #region IServiceOperation25Int Members

        void IServiceOperation25Int.Do(VimApi25Int.VimService service)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap25Int] SearchDatastore, path \"{0}\"", _path );
            // Besides the browser reference, the search spec is converted with
            // CFactory25Int.CreateHostDatastoreBrowserSearchSpec.
            _task = CFactory20.CreateMor( service.SearchDatastore_Task( CFactory25Int.CreateMor( _mor ), _path, CFactory25Int.CreateHostDatastoreBrowserSearchSpec( _spec ) ) );
        }
        #endregion
    }
    #endregion

    #region Log event
    class CLogUserEventOperation : IServiceOperation20
    {
        private string _message;
        private VimApi.ManagedObjectReference _mor;
        /// <summary>
        /// CSoapService takes this reference from the session's ServiceContent when it builds the
        /// command, so a retry after a new login still sends it.
        /// </summary>
        private VimApi.ManagedObjectReference _eventManger;
        public CLogUserEventOperation(string message, VimApi.ManagedObjectReference mor, VimApi.ManagedObjectReference eventManager)
        {
            _message = message;
            _mor = mor;
            _eventManger = eventManager;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            // No log line is written here; CSoapService.LogUserEvent logs before it builds this
            // command.
            service.LogUserEvent( _eventManger, _mor, _message );
        }


        #endregion
    }
    #endregion

    #region Retrieve Properties
    class CRetrievePropertiesOpeartion : IServiceOperation20
    {
        private VimApi.PropertyFilterSpec[] _spec;
        /// <summary>
        /// Supplied at construction; only its propertyCollector reference is used.
        /// </summary>
        private VimApi.ServiceContent _sc;
        private VimApi.ObjectContent[] _objectContentArray;

        public VimApi.ObjectContent[] ObjectContentArray
        {
            get { return _objectContentArray; }
        }

        public CRetrievePropertiesOpeartion( VimApi.PropertyFilterSpec[] pfSpecs, VimApi.ServiceContent sc )
        {
            _spec = pfSpecs;
            _sc = sc;
        }

        #region IServiceOperation20 Members

        void IServiceOperation20.Do(VimApi.VimService service)
        {
            // On a retry, a later successful call replaces the whole array.
            _objectContentArray = service.RetrieveProperties(_sc.propertyCollector, _spec);
            if( _objectContentArray == null )
            {
                // A null reply becomes an empty array, so callers can iterate without a null
                // check.
                _objectContentArray = new VimApi.ObjectContent[ 0 ];
                return;
            }
            if (_objectContentArray.Length > 0)
            {
                // Only the first missing property of the first object is inspected. A NoPermission
                // fault there becomes a CommonException carrying the server's localized message.
                // Other faults, and faults on later objects, reach the caller inside the array.
                if (_objectContentArray[0].missingSet != null && _objectContentArray[0].missingSet[0].fault.fault is VimApi.NoPermission)
                {
                    throw new CommonException("RetrieveProperties problems: " + _objectContentArray[0].missingSet[0].fault.localizedMessage);
                }
            }
        }

        #endregion
    }
    #endregion

}
