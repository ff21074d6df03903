/*
 * Loads a vSphere inventory snapshot with one PropertyCollector request and rebuilds it on demand
 * as CEntity trees of several shapes. A constructor passes a root reference to Init, which calls
 * LoadContent and then files each returned ObjectContent into several structures: _elements, a
 * per-type dictionary, the parent-to-children _inventoryTree and the child-to-parent _parents map,
 * all keyed through MorComparer. The public builders walk _inventoryTree recursively from
 * _rootObject and turn each reference into an entity through CreateEntity and CreateVm. The
 * connection is not kept after construction, so every builder call works only from the loaded
 * snapshot and returns newly created entity objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using CommonTools;
using IxreRex;

namespace IxreRex
{
    public class CHierarchy
    {
        //
        // Hierarchy root. Contains all entities
        //
        ManagedObjectReference _rootObject;

        //
        // Dictionaries with hierarchy elements
        //                   parent -> list of children
        Dictionary<ManagedObjectReference, List<ManagedObjectReference>> _inventoryTree
            = new Dictionary<ManagedObjectReference, List<ManagedObjectReference>>(new MorComparer());
        /// <summary>
        /// Inverse of _inventoryTree: each loaded reference maps to the key it was filed under
        /// there. For objects loaded without a parent, that key is the shared empty reference made
        /// in Init.
        /// </summary>
        Dictionary<ManagedObjectReference, ManagedObjectReference> _parents                     // element -> parent
            = new Dictionary<ManagedObjectReference, ManagedObjectReference>(new MorComparer());
        /// <summary>
        /// Holds every loaded object, including those also kept in a per-type dictionary below.
        /// CreateEntity reads names from here, so a non-VM reference that was not loaded makes it
        /// throw KeyNotFoundException.
        /// </summary>
        Dictionary<ManagedObjectReference, ManagedEntityInfo> _elements                         // all type of entities
            = new Dictionary<ManagedObjectReference, ManagedEntityInfo>(new MorComparer());
        /// <summary>
        /// The per-type dictionaries hold the same info objects as _elements, under the same
        /// references. CreateVm and the tree builders read host VM lists, datastore host lists,
        /// GUIDs and sizes from them.
        /// </summary>
        Dictionary<ManagedObjectReference, DatacenterInfo> _datacenters                         // datacenters only
            = new Dictionary<ManagedObjectReference, DatacenterInfo>(new MorComparer());
        Dictionary<ManagedObjectReference, HostSystemInfo> _hosts                               // hosts only
            = new Dictionary<ManagedObjectReference, HostSystemInfo>(new MorComparer());
        Dictionary<ManagedObjectReference, VirtualMachineInfo> _vms                             // virtual machines only
            = new Dictionary<ManagedObjectReference, VirtualMachineInfo>(new MorComparer());
        Dictionary<ManagedObjectReference, DatastoreInfo> _datastores                           // datastores only
            = new Dictionary<ManagedObjectReference, DatastoreInfo>(new MorComparer());
        /// <summary>
        /// Filled during loading and counted in the load log; no builder reads it.
        /// </summary>
        List<ManagedObjectReference> _resourcePools
            = new List<ManagedObjectReference>();                                               // resource pools only


        /// <summary>
        /// Builds one PropertyFilterSpec that starts at rootObject and follows the traversal specs
        /// below. Those specs lead to folders, datacenters, compute resources, clusters, hosts with
        /// their VMs and datastores, and resource pools. The listed properties of every object
        /// reached are then fetched in a single RetrieveProperties call.
        /// </summary>
        static ObjectContent[] LoadContent(CSoapConnection conn, ManagedObjectReference rootObject)
        {
            LogFile.AppendToLog(LogLevel.D1, "[Soap] Loading '{0}:{1}' hierarchy", rootObject.Value, rootObject.type);

            // Unnamed specs such as these host steps can be reused only by placing them directly
            // in another spec's selectSet, as ts_Cr_Host and ts_Ccr_Host do. With skip false, each
            // object they reach is also reported.
            TraversalSpec ts_Host_Vm = new TraversalSpec
            {
                type = "HostSystem",
                path = "vm",
                skip = false,
                skipSpecified = true
            };
            TraversalSpec ts_Host_Datastore = new TraversalSpec
            {
                type = "HostSystem",
                skip = false,
                skipSpecified = true,
                path = "datastore"
            };
            TraversalSpec ts_Cr_Host = new TraversalSpec
            {
                type = "ComputeResource",
                path = "host",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[] { ts_Host_Vm, ts_Host_Datastore }
            };
            // The SelectionSpec named objectName refers back to ts_Folder_Childs. The datacenter's
            // host folder is therefore walked with the same recursive folder traversal, and
            // ts_Dc_Ef does the same for the VM folder.
            TraversalSpec ts_Dc_Hf = new TraversalSpec
            {
                type = "Datacenter",
                path = "hostFolder",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[]
                {
                    new SelectionSpec { name = "objectName" }
                }
            };
            TraversalSpec ts_Dc_Ef = new TraversalSpec
            {
                type = "Datacenter",
                path = "vmFolder",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[]
                {
                    new SelectionSpec { name = "objectName" }
                }
            };
            TraversalSpec ts_Ccr_Host = new TraversalSpec
            {
                type = "ClusterComputeResource",
                path = "host",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[] { ts_Host_Vm, ts_Host_Datastore }
            };
            // Steps from a Folder to its parent once. It has no selectSet, so the walk upward ends
            // after that step.
            TraversalSpec ts_Parent = new TraversalSpec
            {
                type = "Folder",
                skip = false,
                skipSpecified = true,
                path = "parent"
            };
            // This spec is named resourcepool and selects itself by that name, so nested resource
            // pools are followed to any depth.
            TraversalSpec ts_RP = new TraversalSpec
            {
                type = "ResourcePool",
                path = "resourcePool",
                skip = false,
                skipSpecified = true,
                name = "resourcepool",
                selectSet = new SelectionSpec[]
                {
                    new SelectionSpec { name = "resourcepool" }
                }
            };
            // Enters a compute resource's root resource pool, then hands over to the recursive
            // resourcepool spec.
            TraversalSpec ts_RP_by_Childs = new TraversalSpec
            {
                type = "ComputeResource",
                path = "resourcePool",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[]
                {
                    new SelectionSpec { name = "resourcepool" }
                }
            };
            // Recursive core of the walk. From a folder's childEntity it reapplies itself through
            // the objectName selection. It also branches into datacenter folders, cluster and
            // compute-resource hosts, folder parents and root resource pools.
            TraversalSpec ts_Folder_Childs = new TraversalSpec
            {
                type = "Folder",
                path = "childEntity",
                skip = false,
                skipSpecified = true,
                name = "objectName",
                selectSet = new SelectionSpec[]
                {
                    new SelectionSpec { name = "objectName" },
                    ts_Dc_Hf,
                    ts_Dc_Ef,
                    ts_Ccr_Host,
                    ts_Cr_Host,
                    ts_Parent,
                    ts_RP_by_Childs
                }
            };
            TraversalSpec ts_Ccr_Parent = new TraversalSpec
            {
                type = "ClusterComputeResource",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[] { ts_Parent },
                path = "parent"
            };
            TraversalSpec ts_Cr_Parent = new TraversalSpec
            {
                type = "ComputeResource",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[] { ts_Parent },
                path = "parent"
            };
            TraversalSpec ts_Host_Parent = new TraversalSpec
            {
                type = "HostSystem",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[] { ts_Ccr_Parent, ts_Cr_Parent },
                path = "parent"
            };
            
            // ts_Ccr_Parent, ts_Cr_Parent, ts_Host_Parent and this spec serve the VM-rooted
            // constructor. The walk goes from the VM to runtime.host, then to that host's
            // datastores, and up through its cluster or compute resource to one folder. The
            // ObjectSpec below lists all starting traversals; each one applies only where its type
            // matches the object being visited.
            TraversalSpec ts_Vm_Host = new TraversalSpec
            {
                type = "VirtualMachine",
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[] { ts_Host_Datastore, ts_Host_Parent },
                path = "runtime.host"
            };
            // -------------------

            ObjectSpec os = new ObjectSpec
            {
                obj = rootObject,
                skip = false,
                skipSpecified = true,
                selectSet = new SelectionSpec[]
                {
                    ts_RP,
                    ts_RP_by_Childs,
                    ts_Parent,
                    ts_Folder_Childs,
                    ts_Dc_Hf,
                    ts_Ccr_Host,
                    ts_Cr_Host,
                    ts_Vm_Host
                }
            };

            // Only the properties named in each pathSet are returned for objects of that type. The
            // info classes built in Init have no other data to work from.
            PropertySpec ps_Vm = new PropertySpec
            {
                type = "VirtualMachine",
                all = false,
                allSpecified = true,
                pathSet = new string[] { "guest", "name", "runtime.powerState", "runtime.connectionState",
                                         "config.uuid", "parent", "summary.config.vmPathName", "summary.config.template",
                                         "datastore", "layout", "config.files.logDirectory",
                                         "config.hardware.device", "resourcePool", "runtime.host" }
            };
            // Requests name and parent for every managed entity type. This gives Init the parent
            // link it uses to file each object.
            PropertySpec ps_MngEntity = new PropertySpec
            {
                type = "ManagedEntity",
                all = false,
                allSpecified = true,
                pathSet = new string[] { "name", "parent" }
            };
            PropertySpec ps_Host = new PropertySpec
            {
                type = "HostSystem",
                all = false,
                allSpecified = true,
                pathSet = new string[] { "vm", "datastore", "hardware.cpuInfo.numCpuPackages", "hardware.systemInfo.uuid" }
            };
            PropertySpec ps_Datastore = new PropertySpec
            {
                type = "Datastore",
                all = false,
                allSpecified = true,
                pathSet = new string[] { "info.name", "info.url", "host", "info.freeSpace", "summary.capacity" }
            };
            PropertySpec ps_ResourcePool = new PropertySpec
            {
                type = "ResourcePool",
                all = false,
                allSpecified = true,
                pathSet = new string[] { "name", "parent", "resourcePool" }
            };
            PropertySpec ps_Datacenter = new PropertySpec
            {
                type = "Datacenter",
                all = false,
                allSpecified = true,
                pathSet = new string[] { "datastore" }
            };

            // One filter combines every property set with the single starting ObjectSpec.
            PropertyFilterSpec pfs = new PropertyFilterSpec
            {
                propSet = new PropertySpec[] { ps_MngEntity, ps_Vm, ps_Datacenter, ps_Host, ps_Datacenter, ps_Datastore, ps_ResourcePool },
                objectSet = new ObjectSpec[] { os }
            };

            // The result holds one ObjectContent per object reached, each carrying only the
            // requested properties.
            return conn.Service.RetrieveProperties(new PropertyFilterSpec[] { pfs });
        }


        /// <summary>
        /// Loads only the part of the inventory reachable from one VM. Any other reference type is
        /// rejected before a request is sent.
        /// </summary>
        internal CHierarchy(CSoapConnection conn, ManagedObjectReference vmMor)
        {
            if (vmMor.type != "VirtualMachine")
            {
                throw new CommonException("Can not load hierarchy for {0}{1}", vmMor.Value, vmMor.type);
            }
            Init(conn, vmMor);
        }


        /// <summary>
        /// Loads the whole inventory, starting at the service's root folder.
        /// </summary>
        public CHierarchy(CSoapConnection conn)
        {
            Init(conn, conn.Service.Content.rootFolder);
        }

        /// <summary>
        /// Stores the root, fetches the snapshot and indexes it. Every structure is filled with
        /// Dictionary.Add, so a reference appearing twice in the result raises ArgumentException
        /// and aborts construction.
        /// </summary>
        void Init(CSoapConnection conn, ManagedObjectReference rootMor)
        {
            _rootObject = rootMor;
            ObjectContent[] contents = LoadContent(conn, _rootObject);

            // Dictionary keys cannot be null. This empty reference serves as the parent key for
            // every object whose Parent is null, so all such objects are listed together under it
            // in _inventoryTree.
            ManagedObjectReference null_mor = new ManagedObjectReference();

            ManagedEntityInfo e = null;  // entity
            HostSystemInfo host;
            VirtualMachineInfo vm;
            DatacenterInfo dc;
            DatastoreInfo ds;
            foreach (ObjectContent oc in contents)
            {
                // Datacenters, hosts, VMs and datastores get typed info objects and a per-type
                // entry. Folders, compute resources, clusters and any other type fall to the
                // default and are known only through _elements.
                switch (oc.obj.type)
                {
                    case "Datacenter":
                        dc = new DatacenterInfo(oc);
                        e = dc;
                        _datacenters.Add(oc.obj, dc);
                        break;
                    case "HostSystem":
                        host = new HostSystemInfo(oc);
                        e = host;
                        _hosts.Add(oc.obj, host);
                        break;
                    case "VirtualMachine":
                        vm = new VirtualMachineInfo(oc);
                        e = vm;
                        _vms.Add(oc.obj, vm);
                        break;
                    case "Datastore":
                        ds = new DatastoreInfo(oc);
                        _datastores.Add(oc.obj, ds);
                        e = ds;
                        break;
                    // Resource pools use the plain entity info and are recorded only by reference.
                    case "ResourcePool":
                        e = new ManagedEntityInfo(oc);
                        _resourcePools.Add(oc.obj);
                        break;
                    default:
                        e = new ManagedEntityInfo(oc);
                        break;
                }

                ManagedObjectReference parent = e.Parent != null ? e.Parent : null_mor;

                // Add to all elements
                _elements.Add(oc.obj, e);

                // Children are appended in result order, and the builders later visit siblings in
                // that same order.
                if (!_inventoryTree.ContainsKey(parent))
                {
                    _inventoryTree.Add(parent, new List<ManagedObjectReference>());
                }
                _inventoryTree[parent].Add(oc.obj);
                _parents.Add(oc.obj, parent);
            }            

            LogFile.AppendToLog(LogLevel.D1, "[Soap] Loaded {0} hierarchy objects from '{1}', {2} Datacenter(s), {3} HostSystem(s), {4} VirtualMachine(s), {5} Datastore(s), {6} ResourcePool(s).",
                _elements.Count, conn.Host, _datacenters.Count, _hosts.Count, _vms.Count, _datastores.Count, _resourcePools.Count);            
        }

        /// <summary>
        /// Create entity object by MOR
        /// </summary>
        CEntity CreateEntity(ManagedObjectReference mor)
        {
            // VMs are built by CreateVm from _vms and host data rather than from _elements, so
            // they need a loaded host that lists them.
            if (mor.type == "VirtualMachine")
            {
                return CreateVm(mor);
            }
            else
            {
                ManagedEntityInfo info = _elements[mor];

                switch (mor.type)
                {
                    case "Datacenter":
                        return new Datacenter(mor.Value, info.Name);
                    case "Folder":
                        return new Folder(mor.Value, info.Name);
                    case "HostSystem":
                        return new HostSystem(mor.Value, info.Name);
                    case "ClusterComputeResource":
                        return new ClusterComputeResource(mor.Value, info.Name);
                    case "Datastore":
                        // Datastore entities also carry GUID, capacity, free space and file-system
                        // id from the typed info, so the reference must be in _datastores.
                        return new Datastore(mor.Value, info.Name, _datastores[mor].Guid, _datastores[mor].Capacity, _datastores[mor].FreeSpace, _datastores[mor].FsId);
                    case "ComputeResource":
                        return new ComputeResource(mor.Value, info.Name);
                    case "ResourcePool":
                        return new ResourcePool(mor.Value, info.Name);
                    default:
                        {
                            // Any type not listed yields null, and the tree builders skip such
                            // children.
                            return null;
                        }
                }
            }
        }

        /// <summary>
        /// Linear scan of every host's VM list, comparing only the reference Value. The first host
        /// that lists the VM wins. A VM that no loaded host lists makes this throw, which aborts
        /// whichever builder asked for it.
        /// </summary>
        ManagedObjectReference FindVmHost(ManagedObjectReference vm)
        {
            foreach (var hpair in _hosts)
            {
                foreach (ManagedObjectReference hostVm in hpair.Value.VirtualMachines)
                {
                    if (hostVm.Value == vm.Value)
                    {
                        return hpair.Key;
                    }
                }
            }
            throw new CommonException("Cannot find host for {0}:{1}", vm.Value, vm.type);
        }

        /// <summary>
        /// Returns the key the object was filed under, which for a top-level object is the empty
        /// reference. It returns null only for references that were never loaded, and that null is
        /// what ends upward walks.
        /// </summary>
        ManagedObjectReference FindParent(ManagedObjectReference host)
        {
            if (_parents.ContainsKey(host))
            {
                return _parents[host];
            }
            return null;
        }

        /// <summary>
        /// Climbs parents until it finds a Datacenter. Example: host, then cluster, then host
        /// folder, then datacenter returns the datacenter. For a host with no Datacenter above it,
        /// the climb reaches the empty key, whose own lookup gives null, so null is returned.
        /// </summary>
        ManagedObjectReference FindHostDatacenter(ManagedObjectReference host)
        {
            ManagedObjectReference parent = FindParent(host);
            while (parent != null && parent.type != "Datacenter")
            {
                parent = FindParent(parent);
            };

            return parent;
        }

        /// <summary>
        /// Resolves a datastore path to a datastore mounted on host, returning null for an empty
        /// path or no match. A datastore not visible to host is never returned even when its name
        /// matches, so the same name on different hosts resolves to each host's own datastore.
        /// </summary>
        ManagedObjectReference DatastoreMorByPath(string path, ManagedObjectReference host)
        {
            if (String.IsNullOrEmpty(path))
            {
                return null;
            }

            string dsName = CSoapPath.ExtractDsNameFromFullPath(path);

            if (String.IsNullOrEmpty(dsName))
            {
                // vCenter can return object path in following form:
                // /vmfs/volumes/Vol_name/VM_name.vmx
                // vm.config.files.vmPathName             // like this [Datastore_name] VM_name.vmx
                // vm.summary.config.vmPathName           // like this [Datastore_name] VM_name/VM_name.vmx
                // Use GUID (xxxxxxxx-xxxxxxxx-xxxx-xxxxxxxxxxxx) to identify Datastore

                foreach (var p in _datastores)
                {
                    // GUID match: returns the first datastore, in dictionary order, whose GUID
                    // occurs anywhere in the path and whose host list contains host.
                    if ((!String.IsNullOrEmpty(p.Value.Guid))
                        && (path.IndexOf(p.Value.Guid) != -1)
                        && (p.Value.Hosts.Exists(r => ((r.type == host.type) && (r.Value == host.Value))))
                       )
                    {
                        return p.Key;
                    }
                }
            }

            // Reached both after a failed GUID search and for paths that yielded a name. It
            // matches the exact, case-sensitive name among the host's datastores.
            foreach (var p in _datastores)
            {
                if ((p.Value.Name == dsName)
                    && (p.Value.Hosts.Exists(r => ((r.type == host.type) && (r.Value == host.Value))))
                   )
                {
                    return p.Key;
                }
            }
            LogFile.AppendToLog(LogLevel.D3, "[Soap] Cannot identify '{0}' datastore", path);
            return null;
        }

        // Create VM object
        // LogFilesPath - relative path to vmx file. Format like that: /vmfs/volumes/Datastore_name/VM_name, but without first symbol - '/'
        // VM can have multiply copies of log, disk, configs in a few folders at different datastores. So we need to find VM disks and
        // VM log by different datastore\folder
        CEntity CreateVm(ManagedObjectReference mor)
        {
            // Throws KeyNotFoundException if the VM was not loaded. FindVmHost throws if no host
            // lists the VM, so one such VM aborts a whole tree build.
            VirtualMachineInfo vm = _vms[mor];

            ManagedObjectReference host = FindVmHost(mor);
            HostSystemInfo hostInfo = _hosts[host];
            CHostHardwareInfo hostHardware = new CHostHardwareInfo(host.Value, hostInfo.Name, hostInfo.Uuid, hostInfo.Cpu);

            ManagedObjectReference hostDatacenter = FindHostDatacenter(host);
            // Hosts with no Datacenter above them get the fixed ha-datacenter value in all their
            // file paths.
            string datacenterMorValue = (hostDatacenter != null) ? hostDatacenter.Value : "ha-datacenter";

            CSoapPath vmxFileFullPathObj = null;
            List<CSoapPath> configFilesPath = new List<CSoapPath>();
            List<CSoapPath> logFilesPath = new List<CSoapPath>();
            List<CDiskLayout> disks = new List<CDiskLayout>();
            List<CSoapPath> snapshots = new List<CSoapPath>();

            ManagedObjectReference vmxFilDatastoreMor = DatastoreMorByPath(vm.VmxFileName, host);
            // File paths are resolved only for VMs whose connection state is not inaccessible,
            // invalid or orphaned, and whose vmx datastore is found on this host. Otherwise the VM
            // keeps a null vmx path and empty config, log, disk and snapshot lists, though it
            // still gets its datastore list.
            if (vm.ConnectionState != VirtualMachineConnectionState.inaccessible
                && vm.ConnectionState != VirtualMachineConnectionState.invalid
                && vm.ConnectionState != VirtualMachineConnectionState.orphaned
                && vmxFilDatastoreMor != null)
            {
                //for vm folder in datastore
                string vmxDatastoreMorValue = vmxFilDatastoreMor.Value;
                string vmxFileDatastoreGuid = _datastores[vmxFilDatastoreMor].Guid;

                vmxFileFullPathObj = CSoapPath.Create(datacenterMorValue, host.Value, vmxDatastoreMorValue, vmxFileDatastoreGuid, vm.VmxFileName);

                foreach (string s in vm.ConfigFiles)
                {
                    // Config file names are relative, so each is prefixed with the vmx file's
                    // ParentDir and placed on the vmx datastore.
                    configFilesPath.Add(CSoapPath.Create(datacenterMorValue, host.Value, vmxDatastoreMorValue, vmxFileDatastoreGuid, s.Insert(0, vmxFileFullPathObj.ParentDir)));
                }

                //for log folder
                string logDir = vm.LogDir;
                // The log directory may sit on a different datastore, so it is resolved
                // separately. If that fails, no log paths are produced.
                ManagedObjectReference vmLogMor = DatastoreMorByPath(logDir, host);
                if (vmLogMor != null)
                {
                    string logDsMorValue = vmLogMor.Value;
                    string logFileDatastoreGuid = _datastores[vmLogMor].Guid;

                    foreach (string s in vm.LogFiles)
                    {
                        // Joins directory and file name with exactly one slash. For example,
                        // logDir '[ds1] vm1/' with file 'vmware.log' gives '[ds1] vm1/vmware.log',
                        // and logDir '[ds1] vm1' gives the same result through the else branch.
                        if (logDir.LastIndexOf("/") == logDir.Length - 1)
                        {
                            logFilesPath.Add(CSoapPath.Create(datacenterMorValue, host.Value, logDsMorValue, logFileDatastoreGuid, s.Insert(0, logDir)));                            
                        }
                        else
                        {
                            logFilesPath.Add(CSoapPath.Create(datacenterMorValue, host.Value, logDsMorValue, logFileDatastoreGuid, s.Insert(0, logDir + "/")));
                        }
                    }
                }
            
                //for vm disks folder in datastore
                foreach (VirtualMachineFileLayoutDiskLayout layout in vm.DiskLayouts)
                {
                    // Each disk file is resolved on its own, since files of one layout can sit on
                    // different datastores. Files that do not resolve are dropped.
                    List<CSoapPath> layoutFilesPath = new List<CSoapPath>();
                    foreach (string s in layout.diskFile)
                    {
                        ManagedObjectReference diskDatastoreMor = DatastoreMorByPath(s, host);
                        if (diskDatastoreMor != null)
                        {
                            string diskDsGuid = _datastores[diskDatastoreMor].Guid;
                            layoutFilesPath.Add(CSoapPath.Create(datacenterMorValue, host.Value, diskDatastoreMor.Value, diskDsGuid, s));
                        }
                    }
                    // The layout is added even if none of its files resolved, so its key is kept
                    // with an empty path list.
                    disks.Add(new CDiskLayout(layout.key, layoutFilesPath));
                }

                //for snapshots folder in datastore
                foreach (string s in vm.SnapshotsFiles)
                {
                    // Snapshot files are also resolved one by one, and any whose datastore is not
                    // found on this host are left out.
                    ManagedObjectReference snapDatastoreMor = DatastoreMorByPath(s, host);
                    if (snapDatastoreMor != null)
                    {
                        string snapDsMorValue = snapDatastoreMor.Value;
                        string snapDsGuid = _datastores[snapDatastoreMor].Guid;
                        snapshots.Add(CSoapPath.Create(datacenterMorValue, host.Value, snapDsMorValue, snapDsGuid, s));
                    }                    
                }
            }

            // Collects every datastore mounted on the VM's host, not only those the VM uses.
            // vm.Datastores.Count serves only as the list's initial capacity.
            Predicate<ManagedObjectReference> hostMorCompreator = r => ((r.type == host.type) && (r.Value == host.Value));
            List<Datastore> datastores = new List<Datastore>(vm.Datastores.Count);
            foreach (var pair in _datastores)
            {
                if (pair.Value.Hosts.Exists(hostMorCompreator))
                {
                    // The cast holds because every key of _datastores has type Datastore, for
                    // which CreateEntity builds a Datastore.
                    datastores.Add((Datastore)CreateEntity(pair.Key));
                }
            }

            CVm vme = new CVm(mor.Value, vm.Name, vm.Uuid, vm.ResourcePool, vm.ConnectionState, vm.PowerState, vm.IsTemplate, 
                vm.Disks, hostHardware, vmxFileFullPathObj, configFilesPath, logFilesPath, disks, snapshots, vm.GuestOs, vm.VmFolder, datastores);

            return vme;
        }

        /// <summary>
        /// Hosts and VMs - hierarchy only ESX(i) hosts and nested VMs
        /// </summary>
        public CEntity HostsAndVms()
        {
            return HostsAndVms(_rootObject);
        }
        /// <summary>
        /// Hosts and VMs - hierarchy only ESX(i) hosts and nested VMs
        /// </summary>
        public CEntity HostsAndVms(ManagedObjectReference rootObject)
        {
            // Returns null when rootObject's type has no entity class. Children are added only
            // when the root is a container with loaded children.
            CEntity entity = CreateEntity(rootObject);
            if ((entity is CContainerEntity) && _inventoryTree.ContainsKey(rootObject))
            {
                HostsAndVmsPopulateChilds(entity as CContainerEntity, rootObject);
            }
            return entity;
        }
        
        /// <summary>
        /// Recursive depth-first fill. VMs are filed under their VM folders by their parent
        /// property, so this tree skips a datacenter's vm folder. Instead it hangs each host's VMs,
        /// taken from the host info, directly under the host.
        /// </summary>
        void HostsAndVmsPopulateChilds(CContainerEntity entity, ManagedObjectReference entityMor)
        {
            if (!_inventoryTree.ContainsKey(entityMor))
            {
                return;
            }

            // The vm folder is recognised by name only, and only as a direct child of a
            // Datacenter; a folder with that name anywhere else is kept.
            foreach (ManagedObjectReference mor in _inventoryTree[entityMor])
            {
                //Exclude from load sub dirs of vm
                if ((entityMor.type == "Datacenter")
                    && (mor.type == "Folder")
                    && (_elements[mor].Name == "vm"))
                {
                    continue;
                }

                CEntity childEntity = CreateEntity(mor);
                if (childEntity == null)
                {
                    continue;
                }

                //this is hirarchy for host and vm - so we should load vms for each host
                if (childEntity.Type == CEntity.EType.HostSystem)
                {
                    // A host's own inventory children are not walked; its only children here are
                    // its VMs.
                    HostSystemInfo hostInfo = _hosts[mor];
                    foreach (ManagedObjectReference vmMor in hostInfo.VirtualMachines)
                    {
                        CEntity vmEntity = CreateVm(vmMor);
                        if (vmEntity == null)
                        {
                            continue;
                        }

                        vmEntity.Parent = childEntity;
                        (childEntity as CContainerEntity).Childs.Add(vmEntity);
                    }
                }
                else if ((childEntity is CContainerEntity) && _inventoryTree.ContainsKey(mor))
                {
                    HostsAndVmsPopulateChilds(childEntity as CContainerEntity, mor);
                }
                
                // The child is attached after its subtree is complete, and Parent links point to
                // the entity objects of this build.
                childEntity.Parent = entity;
                entity.Childs.Add(childEntity);
            }
        }

        /// <summary>
        /// Folders and VMs. Each branch contains: folders, dcs, resource pools and vms
        /// </summary>
        public CEntity FoldersAndVms()
        {
            return FoldersAndVms(_rootObject);
        }
        /// <summary>
        /// Folders and VMs
        /// </summary>
        CEntity FoldersAndVms(ManagedObjectReference rootObject)
        {
            // Same shape as HostsAndVms, but VM folders are kept and the host side is dropped, so
            // VMs appear under the folders holding them.
            CEntity entity = CreateEntity(rootObject);
            if ( (entity is CContainerEntity) && _inventoryTree.ContainsKey(_rootObject))
            {
                FoldersAndVmsPopulateChilds(entity as CContainerEntity, _rootObject);                
            }
            return entity;
        }
       
        void FoldersAndVmsPopulateChilds(CContainerEntity entity, ManagedObjectReference entityMor)
        {
            if (!_inventoryTree.ContainsKey(entityMor))
            {
                return;
            }

            // Skipping a datacenter's folder named host removes clusters, compute resources, hosts
            // and the resource pools below them from this tree.
            foreach (ManagedObjectReference mor in _inventoryTree[entityMor])
            {
                //Exclude from load sub dirs of host
                if ((entityMor.type == "Datacenter")
                    && (mor.type == "Folder")
                    && (_elements[mor].Name == "host"))
                {
                    continue;
                }

                CEntity childEntity = CreateEntity(mor);
                if (childEntity == null)
                {
                    continue;
                }

                if ((childEntity is CContainerEntity) && _inventoryTree.ContainsKey(mor))
                {
                    FoldersAndVmsPopulateChilds(childEntity as CContainerEntity, mor);
                }

                childEntity.Parent = entity;
                entity.Childs.Add(childEntity);
            }            
        }

        /// <summary>
        /// Hosts and Datastores - hierarchy only ESX(i) hosts and datastores. Each datastore in profile for each host.
        /// </summary>
        public CEntity HostsAndDatastores()
        {
            return HostsAndDatastores(_rootObject);
        }
        /// <summary>
        /// Hosts and Datastores - hierarchy only ESX(i) hosts and datastores
        /// </summary>
        CEntity HostsAndDatastores(ManagedObjectReference rootObject)
        {
            // Children are added only when the root is a container with loaded children; a root of
            // unknown type gives null.
            CEntity entity = CreateEntity(rootObject);
            if ((entity is CContainerEntity) && _inventoryTree.ContainsKey(rootObject))
            {
                HostsAndDatastoresPopulateChilds(entity as CContainerEntity, rootObject);
            }
            return entity;
        }
      
        /// <summary>
        /// Works like HostsAndVmsPopulateChilds, but gives each host, as its children, the
        /// datastores that list it. A datastore shared by several hosts becomes a separate entity
        /// under each of them.
        /// </summary>
        void HostsAndDatastoresPopulateChilds(CContainerEntity parent, ManagedObjectReference parentMor)
        {
            if (!_inventoryTree.ContainsKey(parentMor))
            {
                return;
            }

            MorComparer morComparer = new MorComparer();
            foreach (ManagedObjectReference mor in _inventoryTree[parentMor])
            {
                //Exclude from load sub dirs of vm
                if ((parentMor.type == "Datacenter")
                    && (mor.type == "Folder")
                    && (_elements[mor].Name == "vm"))
                {
                    continue;
                }

                CEntity childEntity = CreateEntity(mor);
                if (childEntity == null)
                {
                    continue;
                }

                if (childEntity.Type == CEntity.EType.HostSystem)
                {
                    // For each host, scans every datastore's host list, comparing type and Value
                    // through MorComparer.
                    foreach (var pair in _datastores)
                    {
                        foreach (ManagedObjectReference hostMor in pair.Value.Hosts)
                        {
                            if (morComparer.Equals(hostMor, mor))
                            {
                                CEntity dsEntity = CreateEntity(pair.Key);
                                if (dsEntity != null)
                                {
                                    dsEntity.Parent = childEntity;
                                    (childEntity as CContainerEntity).Childs.Add(dsEntity);
                                }
                            }
                        }
                    }
                }
                else if ((childEntity is CContainerEntity)
                    && _inventoryTree.ContainsKey(mor))
                {
                    HostsAndDatastoresPopulateChilds(childEntity as CContainerEntity, mor);
                }

                childEntity.Parent = parent;
                parent.Childs.Add(childEntity);
            }
        }

        /// <summary>
        /// ResourcePoolsAndVms = hierarchy without ESX(i) hosts
        /// </summary>
        public CEntity ResourcePoolsAndVms()
        {
            return ResourcePoolsAndVms(_rootObject);
        }
        /// <summary>
        /// ResourcePoolsAndVms = hierarchy without ESX(i) hosts
        /// </summary>
        CEntity ResourcePoolsAndVms(ManagedObjectReference rootObject)
        {
            CEntity entity = CreateEntity(rootObject);
            if ((entity is CContainerEntity) && _inventoryTree.ContainsKey(_rootObject))
            {
                ResourcePoolsAndVmsPopulateChilds(entity as CContainerEntity, _rootObject);
            }
            return entity;
        }
        
        /// <summary>
        /// Keeps only resource pools, folders, compute resources, clusters and datacenters. Hosts,
        /// VMs, datastores and every other type are dropped, along with their subtrees.
        /// </summary>
        void ResourcePoolsAndVmsPopulateChilds(CContainerEntity entity, ManagedObjectReference entityMor)
        {
            if (!_inventoryTree.ContainsKey(entityMor))
            {
                return;
            }

            foreach (ManagedObjectReference mor in _inventoryTree[entityMor])
            {
                if ((mor.type != "ResourcePool")
                    && (mor.type != "Folder")
                    && (mor.type != "ComputeResource")
                    && (mor.type != "ClusterComputeResource")
                    && (mor.type != "Datacenter"))
                {
                    continue;
                }

                //Exclude from load sub dirs of vm
                if ((entityMor.type == "Datacenter")
                    && (mor.type == "Folder")
                    && (_elements[mor].Name == "vm"))
                {
                    continue;
                }

                CEntity childEntity = CreateEntity(mor);
                if (childEntity == null)
                {
                    continue;
                }
                

                if ((childEntity is CContainerEntity) && _inventoryTree.ContainsKey(mor))
                {
                    ResourcePoolsAndVmsPopulateChilds(childEntity as CContainerEntity, mor);
                }

                childEntity.Parent = entity;
                entity.Childs.Add(childEntity);
            }
        }

        /// <summary>
        /// Raw datacenter tree = whole hierarchy with VMs under their hosts
        /// </summary>
        public CEntity RawDatacenterTree()
        {
            // Builds the tree with no folder skipped, and hosts get their VMs from the host info.
            // VMs reached through their folder are therefore built there as well as under their
            // host, as separate objects.
            CEntity entity = CreateEntity(_rootObject);
            if ((entity is CContainerEntity) && _inventoryTree.ContainsKey(_rootObject))
            {
                RawDatacenterTreePopulateChilds(entity as CContainerEntity, _rootObject);
            }
            return entity;
        }
        
        void RawDatacenterTreePopulateChilds(CContainerEntity entity, ManagedObjectReference entityMor)
        {
            if (!_inventoryTree.ContainsKey(entityMor))
            {
                return;
            }

            foreach (ManagedObjectReference mor in _inventoryTree[entityMor])
            {
                CEntity childEntity = CreateEntity(mor);
                if (childEntity == null)
                {
                    continue;
                }

                if (childEntity.Type == CEntity.EType.HostSystem)
                {
                    HostSystemInfo hostInfo = _hosts[mor];
                    foreach (ManagedObjectReference vmMor in hostInfo.VirtualMachines)
                    {
                        CEntity vmEntity = CreateVm(vmMor);
                        if (vmEntity == null)
                        {
                            continue;
                        }

                        vmEntity.Parent = childEntity;
                        (childEntity as CContainerEntity).Childs.Add(vmEntity);
                    }
                }
                else if ((childEntity is CContainerEntity) && _inventoryTree.ContainsKey(mor))
                {
                    RawDatacenterTreePopulateChilds(childEntity as CContainerEntity, mor);
                }

                childEntity.Parent = entity;
                entity.Childs.Add(childEntity);
            }
        }

        /// <summary>
        /// Returns all object in hierarchy
        /// </summary>
        public List<CEntity> GetAllEntities()
        {            
            // Skips any loaded object whose type CreateEntity does not know, such as a VirtualApp.
            List<CEntity> entities = new List<CEntity>(_elements.Count);
            // Iterates every loaded object. One VM that no host lists makes CreateVm throw, and
            // then nothing is returned.
            foreach (ManagedObjectReference mor in _elements.Keys)
            {
                CEntity entity = CreateEntity(mor);
                if (entity != null)
                {
                    entities.Add(entity);
                }
            }
            return entities;
        }

        /// <summary>
        /// The server returns separate ManagedObjectReference objects even for the same managed
        /// object. Every dictionary here therefore compares references by type and Value through
        /// this class.
        /// </summary>
        private class MorComparer : IEqualityComparer<ManagedObjectReference>
        {
            public MorComparer()
            {
            }

            public bool Equals(ManagedObjectReference x, ManagedObjectReference y)
            {
                return ((x.type == y.type) && (x.Value == y.Value));
            }

            public int GetHashCode(ManagedObjectReference obj)
            {
                // Concatenating type and Value can collide, for example type 'ab' with value 'c'
                // against type 'a' with value 'bc'. Equals still tells such pairs apart, so a
                // collision only costs hashing spread.
                string mix = obj.type + obj.Value;
                return mix.GetHashCode();
            }
        }
    }
}
