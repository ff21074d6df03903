using System;
using System.Collections.Generic;
using CommonTools;
using VimApi;

namespace IxreRex
{
    /// <summary>
    /// Connection to an ESX host or a VirtualCenter server through its SOAP service. The logged-in
    /// service is cached per host, port, user, password and proxy: connections with the same
    /// parameters share it, Dispose hands it back, and ClearCache logs every cached service out.
    /// Timeouts are in milliseconds; a task that fails, or does not finish in time, raises
    /// CommonException with the host's message.
    /// </summary>
    public class CSoapConnection : IDisposable
    {
        /// <summary>
        /// Product behind the connection. The short and the long spellings name the same value.
        /// </summary>
        public enum EHostType
        {
            ESX,
            ESXi,
            ESXiEmbeded,
            VC,
            GSX,
            Esx = ESX,
            Vc = VC,
            VmwareServer = GSX
        }

        public enum ELicenseEdition
        {
            LicenseEditionCylenoStandard,
            LicenseEditionCylenoESXiFree
        }

        private static readonly Dictionary<string, CSoapService> _cache = new Dictionary<string, CSoapService>();

        private CSoapService _service;

        public CSoapConnection(string host, int port, string user, string password, bool useProxy, string proxyIP, int proxyPort)
        {
            string proxyHost = useProxy ? proxyIP : null;
            if (!useProxy)
                proxyPort = -1;

            string key = String.Join("\n", new string[] { host, port.ToString(), user, password, proxyHost, proxyPort.ToString() });
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out _service))
                {
                    _service.AddRef();
                    return;
                }
            }
            // The cache keeps the first reference; this connection takes a second one.
            CSoapService service = new CSoapService(host, port, user, password, proxyHost, proxyPort);
            service.AddRef();
            lock (_cache)
            {
                CSoapService cached;
                if (_cache.TryGetValue(key, out cached))
                {
                    service.Release();
                    service.Release();
                    cached.AddRef();
                    service = cached;
                }
                else
                    _cache.Add(key, service);
            }
            _service = service;
        }

        /// <summary>
        /// Logs out every cached service; a service still in use is logged out when its last
        /// connection is disposed.
        /// </summary>
        public static void ClearCache()
        {
            List<CSoapService> services;
            lock (_cache)
            {
                services = new List<CSoapService>(_cache.Values);
                _cache.Clear();
            }
            foreach (CSoapService service in services)
                service.Release();
        }

        public void Dispose()
        {
            if (_service != null)
            {
                _service.Dispose();
                _service = null;
            }
        }

        internal CSoapService Service
        {
            get { return _service; }
        }

        public string Host { get { return _service.Host; } }
        public int Port { get { return _service.Port; } }
        public string User { get { return _service.User; } }
        public string Password { get { return _service.Password; } }

        public AboutInfo About
        {
            get { return _service.Content.about; }
        }

        public EHostType HostType
        {
            get
            {
                if (About.apiType == "VirtualCenter")
                    return EHostType.VC;
                switch (About.productLineId)
                {
                    case "esx":
                        return EHostType.ESX;
                    case "embeddedEsx":
                        return EHostType.ESXi;
                    case "gsx":
                        return EHostType.GSX;
                }
                throw new CommonException("Unknown host product \"{0}\" ({1}) on \"{2}\"", About.productLineId, About.fullName, Host);
            }
        }

        public bool IsApi20()
        {
            return About.apiVersion == "2.0.0";
        }

        /// <summary>
        /// Datastore copy, move and make-directory exist from API 2.5 on (CSoapDatastore25).
        /// </summary>
        public bool ExistFileOperations()
        {
            return !IsApi20();
        }

        /// <summary>
        /// The free ESXi edition refuses every change made through the public API with the
        /// RestrictedVersion fault; an empty update of the host's advanced options changes nothing
        /// on any other host.
        /// </summary>
        public ELicenseEdition GetLicenseEdition()
        {
            ManagedObjectReference options = (ManagedObjectReference)ReadProperty(MorFactory.Create(HostRef(), "HostSystem"), "HostSystem", "configManager.advancedOption");
            try
            {
                _service.UpdateOptions(options, new OptionValue[0]);
            }
            catch (Exception e)
            {
                if (!CServiceConnState.IsRetryableException(e))
                    return ELicenseEdition.LicenseEditionCylenoESXiFree;
                throw;
            }
            return ELicenseEdition.LicenseEditionCylenoStandard;
        }

        #region Inventory

        public CHierarchy GetHierarchy()
        {
            return new CHierarchy(this);
        }

        /// <summary>
        /// Every folder, datacenter, compute resource, host and VM, each parent before its
        /// children (the order CollectionFilter expects). Hosts carry their product line, full name
        /// and API version; VMs their vmx path and template flag.
        /// </summary>
        public EntityCollection ViewHost()
        {
            List<SoapEntity> entities = new List<SoapEntity>();
            foreach (ObjectContent oc in LoadInventory(true, new string[] { "summary.config.product" }))
            {
                SoapEntity e = new SoapEntity(null, oc.obj.Value, oc.obj.type, null, null);
                foreach (DynamicProperty dp in oc.propSet)
                {
                    switch (dp.name)
                    {
                        case "name":
                            e.Name = dp.val as string;
                            break;
                        case "parent":
                            e.ParentRef = ((ManagedObjectReference)dp.val).Value;
                            break;
                        case "summary.config.product":
                            AboutInfo about = (AboutInfo)dp.val;
                            e.ProductLineId = about.productLineId;
                            e.FullName = about.fullName;
                            e.ApiVersion = about.apiVersion;
                            break;
                        case "summary.config.vmPathName":
                            e.ConfigFilePath = dp.val as string;
                            break;
                        case "summary.config.template":
                            e.IsTemplate = (bool)dp.val;
                            break;
                    }
                }
                entities.Add(e);
            }
            // Parents before children: CollectionFilter moves children only to earlier entries.
            EntityCollection ec = new EntityCollection();
            while (entities.Count > 0)
            {
                List<SoapEntity> ready = entities.FindAll(delegate(SoapEntity e) { return e.ParentRef == null || ec.Contains(e.ParentRef) || !entities.Exists(delegate(SoapEntity p) { return p.Ref == e.ParentRef; }); });
                foreach (SoapEntity e in ready)
                {
                    ec.Add(e);
                    entities.Remove(e);
                }
            }
            return ec;
        }

        /// <summary>
        /// Reference, name, CPU packages and system UUID of every host on the connection.
        /// </summary>
        public List<CHostHardwareInfo> GetHardwareInfo()
        {
            List<CHostHardwareInfo> ret = new List<CHostHardwareInfo>();
            foreach (ObjectContent oc in LoadInventory(false, new string[] { "name", "hardware.cpuInfo.numCpuPackages", "hardware.systemInfo.uuid" }))
            {
                if (oc.obj.type != "HostSystem")
                    continue;
                HostSystemInfo info = new HostSystemInfo(oc);
                ret.Add(new CHostHardwareInfo(oc.obj.Value, info.Name, info.Uuid, info.Cpu));
            }
            return ret;
        }

        /// <summary>
        /// One walk from the root folder down through folders, datacenters and compute resources to
        /// the hosts (and, with vms, to the VMs in the VM folders).
        /// </summary>
        ObjectContent[] LoadInventory(bool vms, string[] hostProperties)
        {
            TraversalSpec dcToHostFolder = new TraversalSpec { type = "Datacenter", path = "hostFolder", skip = false, skipSpecified = true, selectSet = new SelectionSpec[] { new SelectionSpec { name = "folder" } } };
            TraversalSpec dcToVmFolder = new TraversalSpec { type = "Datacenter", path = "vmFolder", skip = false, skipSpecified = true, selectSet = new SelectionSpec[] { new SelectionSpec { name = "folder" } } };
            TraversalSpec crToHost = new TraversalSpec { type = "ComputeResource", path = "host", skip = false, skipSpecified = true };
            List<SelectionSpec> fromFolder = new List<SelectionSpec> { new SelectionSpec { name = "folder" }, dcToHostFolder, crToHost };
            if (vms)
                fromFolder.Add(dcToVmFolder);
            TraversalSpec folder = new TraversalSpec { name = "folder", type = "Folder", path = "childEntity", skip = false, skipSpecified = true, selectSet = fromFolder.ToArray() };

            List<PropertySpec> props = new List<PropertySpec>();
            props.Add(new PropertySpec { type = "HostSystem", all = false, allSpecified = true, pathSet = hostProperties });
            if (vms)
            {
                props.Add(new PropertySpec { type = "ManagedEntity", all = false, allSpecified = true, pathSet = new string[] { "name", "parent" } });
                props.Add(new PropertySpec { type = "VirtualMachine", all = false, allSpecified = true, pathSet = new string[] { "summary.config.vmPathName", "summary.config.template" } });
            }

            PropertyFilterSpec pfs = new PropertyFilterSpec
            {
                propSet = props.ToArray(),
                objectSet = new ObjectSpec[] { new ObjectSpec { obj = _service.Content.rootFolder, skip = false, skipSpecified = true, selectSet = new SelectionSpec[] { folder } } }
            };
            return _service.RetrieveProperties(new PropertyFilterSpec[] { pfs });
        }

        /// <summary>
        /// One property of one object, or null when the object does not report it.
        /// </summary>
        object ReadProperty(ManagedObjectReference mor, string type, string path)
        {
            PropertyFilterSpec pfs = new PropertyFilterSpec
            {
                propSet = new PropertySpec[] { new PropertySpec { type = type, all = false, allSpecified = true, pathSet = new string[] { path } } },
                objectSet = new ObjectSpec[] { new ObjectSpec { obj = mor, skip = false, skipSpecified = true } }
            };
            foreach (ObjectContent oc in _service.RetrieveProperties(new PropertyFilterSpec[] { pfs }))
                if (oc.propSet != null)
                    foreach (DynamicProperty dp in oc.propSet)
                        if (dp.name == path)
                            return dp.val;
            return null;
        }

        /// <summary>
        /// The host of a standalone host connection.
        /// </summary>
        string HostRef()
        {
            List<CHostHardwareInfo> hosts = GetHardwareInfo();
            if (hosts.Count == 0)
                throw new CommonException("No host found on \"{0}\"", Host);
            return hosts[0].Refer;
        }

        #endregion // Inventory

        #region Events

        public void LogUserEvent(string refer, string type, string message)
        {
            _service.LogUserEvent(MorFactory.Create(refer, type), message);
        }

        #endregion // Events

        #region Snapshots

        /// <summary>
        /// The VM's first root snapshot with its whole subtree, or null when the VM has none.
        /// </summary>
        public CSnapshot GetRootSnapshot(string vmRef)
        {
            List<CSnapshot> roots = GetRootSnapshots(vmRef);
            return roots.Count > 0 ? roots[0] : null;
        }

        /// <summary>
        /// Every snapshot of the VM, at any depth, whose name equals name.
        /// </summary>
        public List<CSnapshot> GetSnapshotsByName(string vmRef, string name)
        {
            List<CSnapshot> ret = new List<CSnapshot>();
            foreach (CSnapshot root in GetRootSnapshots(vmRef))
                ret.AddRange(root.FindRecursiveByName(name));
            return ret;
        }

        List<CSnapshot> GetRootSnapshots(string vmRef)
        {
            List<CSnapshot> ret = new List<CSnapshot>();
            VirtualMachineSnapshotInfo info = ReadProperty(MorFactory.CreateVirtualMachine(vmRef), "VirtualMachine", "snapshot") as VirtualMachineSnapshotInfo;
            if (info != null && info.rootSnapshotList != null)
                foreach (VirtualMachineSnapshotTree tree in info.rootSnapshotList)
                    ret.Add(CreateSnapshotNode(tree));
            return ret;
        }

        static CSnapshot CreateSnapshotNode(VirtualMachineSnapshotTree tree)
        {
            CSnapshot node = new CSnapshot(tree.name, tree.snapshot.Value, tree.description);
            if (tree.childSnapshotList != null)
                foreach (VirtualMachineSnapshotTree child in tree.childSnapshotList)
                    node.AppendChild(CreateSnapshotNode(child));
            return node;
        }

        /// <summary>
        /// Returns the reference of the new snapshot.
        /// </summary>
        public string CreateSnapshot(string vmRef, int timeout, string name, string description, bool memory, bool quiesce)
        {
            TaskInfo info = Wait(_service.CreateSnapshotTask(MorFactory.CreateVirtualMachine(vmRef), name, description, memory, quiesce), timeout,
                String.Format("Create snapshot \"{0}\" of VM {1}", name, vmRef));
            return ((ManagedObjectReference)info.result).Value;
        }

        /// <summary>
        /// Removes the snapshot only; its children move up to its parent.
        /// </summary>
        public void RemoveSnapshot(string snapshotRef, int timeout)
        {
            Wait(_service.CreateRemoveSnapshotTask(MorFactory.CreateSnapshot(snapshotRef), false), timeout,
                String.Format("Remove snapshot {0}", snapshotRef));
        }

        public void RemoveSnapshots(List<CSnapshot> snapshots, int timeout)
        {
            foreach (CSnapshot snapshot in snapshots)
                RemoveSnapshot(snapshot.Reference, timeout);
        }

        public void RevertSnapshot(string snapshotRef, int timeout)
        {
            Wait(_service.CreateRevertSnapshotTask(MorFactory.CreateSnapshot(snapshotRef), null), timeout,
                String.Format("Revert to snapshot {0}", snapshotRef));
        }

        #endregion // Snapshots

        #region VM operations

        public void PowerOn(string vmRef, int timeout)
        {
            Wait(_service.CreatePowerOnTask(MorFactory.CreateVirtualMachine(vmRef), null), timeout, String.Format("Power on VM {0}", vmRef));
        }

        public void PowerOff(string vmRef, int timeout)
        {
            Wait(_service.CreatePowerOffTask(MorFactory.CreateVirtualMachine(vmRef)), timeout, String.Format("Power off VM {0}", vmRef));
        }

        public void Reload(string vmRef)
        {
            _service.Reload(MorFactory.CreateVirtualMachine(vmRef));
        }

        public void RenameVm(string vmRef, string name)
        {
            Wait(_service.CreateRenameTask(MorFactory.CreateVirtualMachine(vmRef), name), -1, String.Format("Rename VM {0} to \"{1}\"", vmRef, name));
        }

        /// <summary>
        /// Registers the vmx into the folder; a template takes no resource pool.
        /// </summary>
        public void RegisterVM(string vmxPath, string name, bool asTemplate, string poolRef, string hostRef, string folderRef)
        {
            Wait(_service.CreateRegisterVmTask(MorFactory.Create(folderRef, "Folder"), vmxPath, name, asTemplate,
                    asTemplate ? null : MorFactory.Create(poolRef, "ResourcePool"), MorFactory.Create(hostRef, "HostSystem")), -1,
                String.Format("Register VM \"{0}\" from \"{1}\"", name, vmxPath));
        }

        public void UpdateAnnotation(string vmRef, string annotation)
        {
            VirtualMachineConfigSpec spec = new VirtualMachineConfigSpec();
            spec.annotation = annotation;
            Wait(_service.CreateReconfigVmTask(MorFactory.CreateVirtualMachine(vmRef), spec), -1, String.Format("Update notes of VM {0}", vmRef));
        }

        /// <summary>
        /// Sets one key of the VM's configuration (its vmx file).
        /// </summary>
        public void SetVmCustomConfigOption(string vmRef, string key, string value)
        {
            VirtualMachineConfigSpec spec = new VirtualMachineConfigSpec();
            spec.extraConfig = new OptionValue[] { new OptionValue { key = key, value = value } };
            Wait(_service.CreateReconfigVmTask(MorFactory.CreateVirtualMachine(vmRef), spec), -1,
                String.Format("Set option \"{0}\" of VM {1}", key, vmRef));
        }

        #endregion // VM operations

        /// <summary>
        /// Waits for the task; past the timeout (none when negative) it asks the host to cancel it.
        /// Anything but success throws.
        /// </summary>
        static TaskInfo Wait(CSoapTask task, int timeout, string what)
        {
            DateTime start = DateTime.Now;
            if (timeout >= 0)
                task.ProgressChanged += delegate(object sender, CSoapTask.ProgressChangedEventArgs e)
                {
                    return (DateTime.Now - start).TotalMilliseconds > timeout;
                };
            TaskInfo info = task.WaitForTaskComplete();
            if (info.state == TaskInfoState.success)
                return info;
            if (info.state == TaskInfoState.error)
                throw new CommonException("{0} failed: {1}", what, info.error != null ? info.error.localizedMessage : "unknown error");
            throw new CommonException("{0} did not complete in {1} s", what, timeout / 1000);
        }
    }
}
