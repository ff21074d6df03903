/*
 * Exposes virtual-infrastructure SOAP calls for one host connection and is cached through
 * CachableObject. The constructor installs a certificate check, logs in through
 * CServiceSession20.Create, and keeps the spec and session together in a CServiceConnState. Each
 * operation builds a command object from ServiceOperations and hands it to the private Execute.
 * The method then returns nothing, a result read back from the command, or a CSoapTask wrapping
 * the command's task reference and this service. Execute chooses the session class by the
 * interface the command implements, and falls back to the 25Int path when the command supports it.
 */
using System;
using System.Net;
using CommonTools;
using CommonTools.Caching;

using IxreRex.ServiceOperations;

namespace IxreRex
{
    internal class CSoapService : CachableObject, IDisposable
    {
        /// <summary>
        /// Members reach the connection only through this field, and close sets it to null, so any
        /// call after close fails with a NullReferenceException.
        /// </summary>
        private CServiceConnState _connState;

        #region Properties
        public string Host
        {
            get { return _connState.ConnSpec.Host; }
        }

        public int Port
        {
            get { return _connState.ConnSpec.Port; }
        }

        public string User
        {
            get { return _connState.ConnSpec.User; }
        }

        public string Password
        {
            get { return _connState.ConnSpec.Password; }
        }

        /// <summary>
        /// This comes from whatever session the state holds now, which CServiceSession20.Execute
        /// may have replaced after a retry.
        /// </summary>
        public VimApi.ServiceContent Content
        {
            get { return _connState.ServiceSession20.ServiceContent; }

        }
        #endregion // Properties

        /// <summary>
        /// Connects to a service.
        /// <parameter name="host">Target host name.</parameter>
        /// <parameter name="user">User name.</parameter>
        /// <parameter name="password">Password.</parameter>
        /// <parameter name="port">Port.</parameter>
        /// <parameter name="proxyHost">Proxy address, null if proxy isn't configured.</parameter>
        /// <parameter name="proxyPort">Proxy port. -1 if proxy isn't configured.</parameter>
        /// </summary>
        public CSoapService(string host, int port, string user, string password, string proxyHost, int proxyPort)
        {
            // Each construction replaces the process-wide ServicePointManager callback, so the
            // check covers every HTTPS request in the process, not only this service. Any
            // certificate with a policy error, such as a name mismatch or an unverifiable chain,
            // is logged and refused.
            System.Net.ServicePointManager.ServerCertificateValidationCallback =
                delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                    System.Security.Cryptography.X509Certificates.X509Chain chain,
                    System.Net.Security.SslPolicyErrors sslPolicyErrors) 
                {
                    if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
                    {
                        LogFile.AppendToLog("[Soap] SSL error with certificate: " + sslPolicyErrors);
                        return false;
                    }
                    return true;
                };

            // Login happens here. If it fails, the CommonException from Create leaves the
            // constructor and no instance is produced.
            CServiceConnSpec connSpec = new CServiceConnSpec(host, port, user, password, proxyHost, proxyPort);
            CServiceSession20 serviceSession20 = CServiceSession20.Create(connSpec);
            _connState = new CServiceConnState(connSpec, serviceSession20);
        }

        #region CachableObject implementation
        /// <summary>
        /// This CachableObject hook disposes the connection state; the null check lets it run more
        /// than once without error.
        /// </summary>
        override public void close()
        {
            if (_connState != null)
            {
                _connState.Dispose();
                _connState = null;
            }
        }
        #endregion // CachableObject implementation

        public void Dispose()
        {
            // This goes through the inherited Release instead of calling close directly.
            Release();
        }


        public VimApi.ObjectContent[] RetrieveProperties(VimApi.PropertyFilterSpec[] pfSpecs)
        {
            // The command takes the current session's ServiceContent now, for its
            // propertyCollector reference, before Execute runs.
            CRetrievePropertiesOpeartion op = new CRetrievePropertiesOpeartion(pfSpecs, _connState.ServiceSession20.ServiceContent);
            Execute(op);

            // After a successful call this is never null, because the command turns a null server
            // reply into an empty array.
            return op.ObjectContentArray;
        }

        public void LogUserEvent(VimApi.ManagedObjectReference mor, string message)
        {
            LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] LogUserEvent, ref {0}, type {1}, message \"{2}\"", mor.Value, mor.type, message);
            // The event manager reference is read from the session here, before Execute, so a
            // retry sends this same reference.
            CLogUserEventOperation op = new CLogUserEventOperation(message, mor, _connState.ServiceSession20.ServiceContent.eventManager);
            Execute(op);
        }

        public CSoapTask CreateDatastoreSearchTask(VimApi.ManagedObjectReference morBrowser, string path, VimApi.HostDatastoreBrowserSearchSpec spec)
        {
            CSearchDatastoreOperation op = new CSearchDatastoreOperation(morBrowser, path, spec);
            Execute(op);

            // The task reference is read after Execute returns, so it comes from whichever attempt
            // or fallback succeeded.
            return new CSoapTask(op.Task, this);
        }

        private void Execute(IServiceOperation op)
        {
            // The order of checks matters. Commands implementing both IServiceOperation20 and
            // IServiceOperation25Int, as most in CoreOperations do, take the 2.0 path first.
            try
            {
                if (op is IServiceOperation20)
                {
                    CServiceSession20.Execute(_connState, (IServiceOperation20)op);
                }
                else if (op is IServiceOperation25)
                {
                    CServiceSession25.Execute(_connState, (IServiceOperation25)op);
                }
                else if (op is IServiceOperation25Int)
                {
                    CServiceSession25Int.Execute(_connState, (IServiceOperation25Int)op);
                }
                else
                {
                    // This is thrown inside the try, but such a command does not implement
                    // IServiceOperation25Int, so the catch rethrows it unchanged.
                    throw new CommonException("Operation interface is not supported, name \"{0}\"", op.GetType().Name);
                }
            }
            catch (Exception)
            {
                // Any exception triggers one run of the 25Int path when the command supports it,
                // even one the 2.0 loop chose not to retry. A command that supports only 25Int
                // gets that same path run a second time. An exception from this fallback replaces
                // the first one.
                if (op is IServiceOperation25Int)
                {
                    CServiceSession25Int.Execute(_connState, (IServiceOperation25Int)op);
                }
                else
                {
                    // Commands without a 25Int implementation, such as the reconfigure,
                    // update-options, log-event and retrieve-properties commands, surface the
                    // original failure here.
                    throw;
                }
            }
        }

        #region Operations

        internal void DeleteFile(VimApi.ManagedObjectReference browser, string datastorePath)
        {
            // DeleteFile, CancelTask, UnregisterVM and Reload return nothing and report failure
            // only by exception.
            Execute(new CDeleteFileOperation(browser, datastorePath));
        }

        internal void CancelTask(VimApi.ManagedObjectReference _this)
        {
            Execute(new CCancelTaskOperation(_this));
        }

        internal void UnregisterVM(VimApi.ManagedObjectReference _this)
        {
            Execute(new CUnregisterVmOperation(_this));
        }

        internal void Reload(VimApi.ManagedObjectReference _this)
        {
            Execute(new CReloadOperation(_this));
        }

        internal CSoapTask CreateRenameTask(VimApi.ManagedObjectReference _this, string name)
        {
            CRenameOperation op = new CRenameOperation(_this, name);
            Execute(op);

            // Each Create...Task method has this shape: run the command, then wrap its Task in a
            // CSoapTask bound to this service.
            return new CSoapTask(op.Task, this);
        }

        internal CSoapTask CreateRegisterVmTask(VimApi.ManagedObjectReference _this, string path, string name, bool asTemplate, VimApi.ManagedObjectReference pool, VimApi.ManagedObjectReference host)
        {
            CRegisterVmOperation op = new CRegisterVmOperation(_this, path, name, asTemplate, pool, host);
            Execute(op);
            return new CSoapTask(op.Task, this);
        }

        internal CSoapTask CreatePowerOnTask(VimApi.ManagedObjectReference _this, VimApi.ManagedObjectReference host)
        {
            CPowerOnOperation op = new CPowerOnOperation(_this, host);
            Execute(op);

            return new CSoapTask(op.Task, this);
        }

        internal CSoapTask CreatePowerOffTask(VimApi.ManagedObjectReference _this)
        {
            CPowerOffOperation op = new CPowerOffOperation(_this);
            Execute(op);

            return new CSoapTask(op.Task, this);
        }

        internal CSoapTask CreateSnapshotTask(VimApi.ManagedObjectReference _this, string name, string description, bool memory, bool quiesce)
        {
            CCreateSnapshotOperation op = new CCreateSnapshotOperation(_this, name, description, memory, quiesce);
            Execute(op);
            return new CSoapTask(op.Task, this);
        }

        internal CSoapTask CreateRemoveSnapshotTask(VimApi.ManagedObjectReference _this, bool removeChildren)
        {
            CRemoveSnapshotOperation op = new CRemoveSnapshotOperation(_this, removeChildren);
            Execute(op);

            return new CSoapTask(op.Task, this);
        }

        internal CSoapTask CreateRevertSnapshotTask(VimApi.ManagedObjectReference _this, VimApi.ManagedObjectReference host)
        {
            CRevertSnapshotOperation op = new CRevertSnapshotOperation(_this, host);
            Execute(op);

            return new CSoapTask(op.Task, this);
        }

        internal CSoapTask CreateReconfigVmTask(VimApi.ManagedObjectReference _this, VimApi.VirtualMachineConfigSpec spec)
        {
            CReconfigVmOperation op = new CReconfigVmOperation(_this, spec);
            // Reconfigure has only a 2.0 implementation, so a failure here never goes to the 25Int
            // fallback.
            Execute(op);

            return new CSoapTask(op.Task, this);
        }

        internal void UpdateOptions(VimApi.ManagedObjectReference _this, VimApi.OptionValue[] values)
        {
            // Option updates have only the 2.0 path as well. The values array must not be null,
            // because the command reads its Length for logging before the call.
            Execute(new CUpdateOptionsOperation(_this, values));
        }

        #endregion // Operations
    }
}
