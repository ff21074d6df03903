/*
 * Turns property-collector results into typed snapshots of server objects, and builds API 2.5
 * object references. Each info class takes one ObjectContent and lets ManagedEntityInfo pick out
 * name and parent. It then scans the same property list again for its own properties by name. Only
 * properties that were returned get set; the rest keep their defaults, and property order does not
 * matter to these constructors. CFactory25 converts references from either API family, or from a
 * plain value and type string, into VimApi25 references.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Services.Protocols;
using CommonTools;

namespace IxreRex
{
    #region vAPI

    /// <summary>
    /// Base for the info snapshots: holds the entity name and parent reference.
    /// </summary>
    internal class ManagedEntityInfo
    {
        /// <summary>
        /// Protected so DatastoreInfo can replace it with the info.name property.
        /// </summary>
        protected string _name;
        public string Name { get { return _name; } }

        private VimApi.ManagedObjectReference _parent;
        public VimApi.ManagedObjectReference Parent { get { return _parent; } }

        /// <summary>
        /// Stops scanning once a non-empty name and a non-null parent have both been seen. A value
        /// of the wrong type becomes null through as, so the scan continues.
        /// </summary>
        public ManagedEntityInfo(VimApi.ObjectContent obj)
        {
            foreach (VimApi.DynamicProperty dp in obj.propSet)
            {
                if (dp.name == "name")
                    _name = dp.val as string;
                else if (dp.name == "parent")
                    _parent = dp.val as VimApi.ManagedObjectReference;

                if (!String.IsNullOrEmpty(_name) && _parent != null)
                    return;
            }
        }
    }

    internal class DatacenterInfo : ManagedEntityInfo
    {
        private VimApi.ManagedObjectReference[] _datastores;
        public VimApi.ManagedObjectReference[] Datastores { get { return _datastores; } }

        /// <summary>
        /// Keeps the first "datastore" property; Datastores stays null if that property is missing
        /// or is not a reference array.
        /// </summary>
        public DatacenterInfo(VimApi.ObjectContent obj) : base(obj)
        {
            foreach (VimApi.DynamicProperty dp in obj.propSet)
                if (dp.name == "datastore")
                {
                    _datastores = dp.val as VimApi.ManagedObjectReference[];
                    break;
                }
        }
    }

    internal class HostSystemInfo : ManagedEntityInfo
    {
        private VimApi.ManagedObjectReference[] _vms;
        public VimApi.ManagedObjectReference[] VirtualMachines { get { return _vms; } }

        private Int16 _cpu;
        public Int16 Cpu { get { return _cpu; } }

        private string _uuid;
        public string Uuid { get { return _uuid; } }

        /// <summary>
        /// The CPU package count is unboxed straight to Int16, which throws InvalidCastException
        /// unless the boxed value is a short.
        /// </summary>
        public HostSystemInfo(VimApi.ObjectContent obj) : base(obj)
        {
            foreach (VimApi.DynamicProperty dp in obj.propSet)
            {
                switch (dp.name)
                {
                    case "vm":
                        _vms = dp.val as VimApi.ManagedObjectReference[];
                        break;
                    case "hardware.cpuInfo.numCpuPackages":
                        _cpu = (Int16)dp.val;
                        break;
                    case "hardware.systemInfo.uuid":
                        _uuid = dp.val as string;
                        break;
                }
            }
        }
    }

    internal class DatastoreInfo : ManagedEntityInfo
    {
        private string _guid;
        public string Guid { get { return _guid; } }

        private string _fsId;
        public string FsId { get { return _fsId; } }

        private List<VimApi.ManagedObjectReference> _hosts 
            = new List<VimApi.ManagedObjectReference>();
        public List<VimApi.ManagedObjectReference> Hosts { get {return _hosts;}}

        private long _freeSpace;
        public long FreeSpace { get { return _freeSpace; } }

        private long _capacity;
        public long Capacity { get { return _capacity; } }

        public DatastoreInfo(VimApi.ObjectContent obj) : base(obj)
        {
            foreach (VimApi.DynamicProperty dp in obj.propSet)
            {
                switch (dp.name)
                {
                    case "info.url":
                        string url = dp.val as string;
                        if (url.IndexOf("sanfs:") == 0)
                        {
                            // For "sanfs:a:b/" the third colon-separated part without trailing
                            // slashes, b, serves as both guid and fsId.
                            string[] urlParts = url.Split(':');
                            _guid = urlParts[2].TrimEnd('/');
                            _fsId = _guid;
                        }
                        else if (url.IndexOf("netfs://") == 0)
                        {

                            int pos = url.IndexOf("netfs://");
                            _fsId = url.Substring(pos + "netfs://".Length);
                            _fsId = _fsId.Trim('/').Replace("//", @":/");
                        }
                        else
                        {
                            // Otherwise the text after the last '/' is both guid and fsId.
                            _guid = url.Substring(url.LastIndexOf('/') + 1);
                            _fsId = _guid;
                        }
                        break;
                    case "info.name":
                        // Overrides any value the base constructor took from "name".
                        _name = dp.val as string;
                        break;
                    case "host":
                        // Each mount's key is the host reference added to Hosts; the cast assumes
                        // the value is a mount array.
                        VimApi.DatastoreHostMount[] hostMounts = (VimApi.DatastoreHostMount[])dp.val;
                        foreach (VimApi.DatastoreHostMount hostMount in hostMounts)
                            _hosts.Add(hostMount.key);
                        break;
                    case "summary.capacity":
                        _capacity = (long)dp.val;
                        break;
                    // Free space is read from "info.freeSpace", while capacity comes from
                    // "summary.capacity".
                    case "info.freeSpace":
                        _freeSpace = (long)dp.val;
                        break;
                }
            }
            // This fallback sets Guid whenever a name was found.
            if (string.IsNullOrEmpty(_guid))
                _guid = _name;
        }
    }

    /// <summary>
    /// Snapshot of a virtual machine's state, identity, files and disks. The collection fields
    /// start empty and are never replaced, so ConfigFiles, LogFiles, SnapshotsFiles, DiskLayouts
    /// and Datastores are never null. Disks, GuestOs and the other references stay null when not
    /// returned.
    /// </summary>
    internal class VirtualMachineInfo : ManagedEntityInfo
    {
        public CGuestOs GuestOs
        { get { return _GuestOs; } }

        public String VmFolder
        { get { return _vmFolder; } }

        public string ResourcePool
        { get { return _resourcePool; } }

        public CVirtualDisk[] Disks
        { get { return _disks; } }

        public VimApi.VirtualMachinePowerState PowerState
        { get { return _powerState; } }

        public VimApi.VirtualMachineConnectionState ConnectionState
        { get { return _connectionState; } }

        public string Uuid
        { get { return _uuid; } }

        public string VmxFileName
        { get { return _vmxFileName; } }

        public bool IsTemplate
        { get { return _isTemplate; } }

        public string LogDir
        { get { return _logDir; } }

        public StringCollection ConfigFiles
        { get { return _configFilesColl; } }

        public StringCollection LogFiles
        { get { return _logFilesColl; } }

        public StringCollection SnapshotsFiles
        { get { return _snapshotFilesColl; } }

        public List<VimApi.VirtualMachineFileLayoutDiskLayout> DiskLayouts
        {
            get { return _diskLayoutsInt; }
        }

        public List<VimApi.ManagedObjectReference> Datastores
        {
            get
            {
                return _datastores;
            }
        }

        public VirtualMachineInfo(VimApi.ObjectContent obj)
            : base(obj)
        {
            foreach (VimApi.DynamicProperty dp in obj.propSet)
            {
                switch (dp.name)
                {
                    case "datastore":
                        // Appends rather than replaces, so Datastores accumulates entries.
                        _datastores.AddRange(dp.val as VimApi.ManagedObjectReference[]);
                        break;
                    case "guest":
                        _GuestOs = CGuestOs.Create((VimApi.GuestInfo)dp.val);
                        break;
                    case "resourcePool":
                        // Only the reference's Value string is kept.
                        _resourcePool = (dp.val as VimApi.ManagedObjectReference).Value.ToString();
                        break;
                    case "config.hardware.device":
                        List<CVirtualDisk> disks = new List<CVirtualDisk>();
                        VimApi.VirtualDevice[] devices = dp.val as VimApi.VirtualDevice[];
                        // continue moves to the next property without touching _disks, so with no
                        // device list Disks stays null.
                        if (devices == null)
                            continue;
                        foreach (VimApi.VirtualDevice device in devices)
                        {
                            // Only devices that are virtual disks are kept; other hardware is
                            // dropped.
                            VimApi.VirtualDisk disk = device as VimApi.VirtualDisk;
                            if (disk != null)
                                disks.Add(CVirtualDisk.Create(disk));
                        }
                        _disks = disks.ToArray();
                        break;
                    case "runtime.powerState":
                        _powerState = (VimApi.VirtualMachinePowerState)dp.val;
                        break;
                    case "runtime.connectionState":
                        _connectionState = (VimApi.VirtualMachineConnectionState)dp.val;
                        break;
                    case "config.uuid":
                        _uuid = dp.val as string;
                        break;
                    case "summary.config.vmPathName":
                        _vmxFileName = dp.val as string;
                        break;
                    case "summary.config.template":
                        _isTemplate = (bool)dp.val;
                        break;
                    case "layout":
                        VimApi.VirtualMachineFileLayout layout = dp.val as VimApi.VirtualMachineFileLayout;
                        // Log and config file names are appended as given; missing lists are
                        // skipped.
                        if (layout.logFile != null)
                            _logFilesColl.AddRange(layout.logFile);
                        if (layout.configFile != null)
                            _configFilesColl.AddRange(layout.configFile);
                        VimApi.VirtualMachineFileLayoutDiskLayout[] diskLayouts = layout.disk;
                        if (diskLayouts != null)
                        {
                            // Disk layouts without a file list are left out.
                            foreach (var diskFileLayout in diskLayouts)
                            {
                                if (diskFileLayout.diskFile != null)
                                    _diskLayoutsInt.Add(diskFileLayout);
                            }
                        }
                        VimApi.VirtualMachineFileLayoutSnapshotLayout[] snapshotFileLayouts = layout.snapshot;
                        // The file names of every snapshot are flattened into one collection.
                        if (snapshotFileLayouts != null)
                            foreach (var snapshotFileLayout in snapshotFileLayouts)
                                if (snapshotFileLayout.snapshotFile != null)
                                    _snapshotFilesColl.AddRange(snapshotFileLayout.snapshotFile);
                        break;
                    case "config.files.logDirectory":
                        // A null log directory keeps the String.Empty default.
                        if (dp.val == null)
                            continue;
                        _logDir = dp.val as string;
                        break;
                    case "parent":
                        // The parent's Value is kept as the folder; the base class also stores the
                        // full reference as Parent.
                        _vmFolder = ((VimApi.ManagedObjectReference)dp.val).Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Defaults to empty so VmxFileName is not null when the path property is absent.
        /// </summary>
        private String _vmxFileName = String.Empty;
        private String _vmFolder;
        private CGuestOs _GuestOs;
        private String _logDir = String.Empty;
        private String _resourcePool;
        private CVirtualDisk[] _disks;
        private VimApi.VirtualMachinePowerState _powerState;
        private VimApi.VirtualMachineConnectionState _connectionState;
        private string _uuid;
        private bool _isTemplate;

        private System.Collections.Specialized.StringCollection _configFilesColl
            = new System.Collections.Specialized.StringCollection();
        private System.Collections.Specialized.StringCollection _logFilesColl
            = new System.Collections.Specialized.StringCollection();
        private System.Collections.Specialized.StringCollection _snapshotFilesColl
            = new System.Collections.Specialized.StringCollection();
        private List<VimApi.VirtualMachineFileLayoutDiskLayout> _diskLayoutsInt
            = new List<VimApi.VirtualMachineFileLayoutDiskLayout>();
        private List<VimApi.ManagedObjectReference> _datastores
            = new List<VimApi.ManagedObjectReference>();
    }
    #endregion


    #region vAPI 2.5

    /// <summary>
    /// Builds VimApi25 references, either from a value and type or by copying Value and type from a
    /// reference of another API family.
    /// </summary>
    public class CFactory25
    {
        public static VimApi25.ManagedObjectReference CreateMor(string refer,
            string type)
        {
            return new VimApi25.ManagedObjectReference() { Value = refer, type = type };
        }
        public static VimApi25.ManagedObjectReference CreateMor(VimApi.ManagedObjectReference mor)
        {
            return CreateMor(mor.Value, mor.type);
        }
        public static VimApi25.ManagedObjectReference CreateMor(VimApi25Int.ManagedObjectReference
            mor)
        {
            return CreateMor(mor.Value, mor.type);
        }

        /// <summary>
        /// These helpers fix the type name for common object kinds, so callers pass only the
        /// reference value.
        /// </summary>
        public static VimApi25.ManagedObjectReference CreateVirtualMachine(string refer)
        {
            return CreateMor(refer, "VirtualMachine");
        }

        public static VimApi25.ManagedObjectReference CreateDatacenter(string refer)
        {
            return CreateMor(refer, "Datacenter");
        }

        public static VimApi25.ManagedObjectReference CreateSnapshot(string refer)
        {
            return CreateMor(refer, "VirtualMachineSnapshot");
        }
    }
    #endregion
}
