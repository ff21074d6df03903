// Stand-in for the VI SOAP endpoint (https://<host>/sdk) of one standalone ESX host. A real ESX host or
// vCenter cannot be had here, so this small HTTPS server lets the program's SOAP layer (IxreRex) run for
// real: it serves a datacenter, a compute resource, a resource pool, the host, one datastore whose files
// are a folder on this machine, and the VMs found there (folders holding a .vmx). The methods the program
// calls change and report this state and the folder: snapshots (.vmsn files), power state, registration,
// rename/reload (displayName in the .vmx), reconfigure (.vmx keys), datastore search and delete, events.
// It answers the urn:vim2, urn:vim25 and urn:internalvim25 dialects alike. The datastore's files are
// also served as ESX hosts serve them over HTTPS: GET and PUT of /folder/<path>?dsName=<datastore>
// (its name or its reference), with the host's user and password as basic authentication.
//
// Usage: ViHost.exe --port N --datastore DIR --cert FILE.pfx [--cert-password P] [--user U] [--password P]
//                   [--ds-name ds1] [--ds-uuid UUID] [--api 2.0.0] [--product esx|embeddedEsx|gsx] [--restricted true]
// --restricted true acts as the free edition: every change through urn:vim2 fails with RestrictedVersion.
// It listens on 127.0.0.1 only and prints "ViHost listening on https://127.0.0.1:N/sdk" when ready;
// every call is logged to stdout (user events as "LogUserEvent <ref> <message>").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace ViHost
{
    /// <summary>A SOAP fault: Name is the fault type written into the detail.</summary>
    class VimFault : Exception
    {
        public readonly string Name;
        public VimFault(string name, string message) : base(message) { Name = name; }
    }

    /// <summary>One value as it goes on the wire: xsi:type, extra attributes and inner XML.</summary>
    class Val
    {
        public string Type, Attrs, Inner;
        public Val(string type, string attrs, string inner) { Type = type; Attrs = attrs; Inner = inner; }
        public string El(string name)
        {
            return "<" + name + (Attrs != null ? " " + Attrs : "") + (Type != null ? " xsi:type=\"" + Type + "\"" : "") + ">" + Inner + "</" + name + ">";
        }
    }

    class Snap
    {
        public string Id, Name, Desc, File, PowerState;
        public DateTime Created;
        public bool Quiesced;
        public Snap Parent;
        public List<Snap> Children = new List<Snap>();
    }

    class Vm
    {
        public string Id, Name, VmxRel, Uuid, Power = "poweredOff";
        public bool Template;
        public List<Snap> Roots = new List<Snap>();
        public Snap Current;
    }

    class TaskRec
    {
        public string Id, DescriptionId, EntityType, EntityId, EntityName, Error, ErrorFault;
        public Val Result;
        public DateTime Time = DateTime.UtcNow;
    }

    class Host
    {
        public string DsDir, DsName = "ds1", DsUuid, User = "root", Password = "", Api = "2.0.0", Product = "esx";
        public string HostName = "localhost", HostUuid = "44454c4c-0000-1000-8000-000000000001";
        /// <summary>Free edition: changes through the public dialect (urn:vim2) fail with RestrictedVersion.</summary>
        public bool Restricted;
        readonly object _lock = new object();
        readonly List<Vm> _vms = new List<Vm>();
        readonly Dictionary<string, TaskRec> _tasks = new Dictionary<string, TaskRec>();
        readonly HashSet<string> _sessions = new HashSet<string>();
        readonly Dictionary<string, string> _options = new Dictionary<string, string>();
        int _nextVm = 16, _nextTask = 1, _nextSnap = 1;

        const string Root = "ha-folder-root", Dc = "ha-datacenter", VmFolder = "ha-folder-vm", HostFolder = "ha-folder-host",
            Cr = "ha-compute-res", Pool = "ha-root-pool", HostId = "ha-host", Browser = "ha-datastore-browser";

        // ------------------------------------------------------------------ datastore folder

        /// <summary>Registers every VM found in the datastore folder: each subfolder holding a .vmx.</summary>
        public void Scan()
        {
            foreach (string dir in Directory.GetDirectories(DsDir).OrderBy(d => d, StringComparer.Ordinal))
                foreach (string vmx in Directory.GetFiles(dir, "*.vmx"))
                    AddVm(Path.GetFileName(dir) + "/" + Path.GetFileName(vmx), null, false);
        }

        Vm AddVm(string vmxRel, string name, bool template)
        {
            Vm vm = new Vm { Id = (_nextVm++).ToString(), VmxRel = vmxRel, Template = template };
            Dictionary<string, string> vmx = ReadVmx(vm);
            vm.Name = name ?? Get(vmx, "displayName") ?? Path.GetFileNameWithoutExtension(vmxRel);
            vm.Uuid = Get(vmx, "uuid.bios") ?? Guid.NewGuid().ToString();
            _vms.Add(vm);
            return vm;
        }

        static string Get(Dictionary<string, string> d, string key)
        {
            string v;
            return d.TryGetValue(key.ToLowerInvariant(), out v) ? v : null;
        }

        string Local(string rel) { return Path.Combine(DsDir, rel.Replace('/', Path.DirectorySeparatorChar)); }
        string VmDirRel(Vm vm) { return vm.VmxRel.Substring(0, vm.VmxRel.LastIndexOf('/') + 1); }
        string DsPath(string rel) { return "[" + DsName + "] " + rel; }

        Dictionary<string, string> ReadVmx(Vm vm)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            string file = Local(vm.VmxRel);
            if (!File.Exists(file))
                return d;
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.TrimStart().StartsWith("#"))
                    d[line.Substring(0, eq).Trim().ToLowerInvariant()] = line.Substring(eq + 1).Trim().Trim('"');
            }
            return d;
        }

        /// <summary>Sets one key of the VM's .vmx file, as the host does on reconfigure or rename.</summary>
        void SetVmx(Vm vm, string key, string value)
        {
            string file = Local(vm.VmxRel);
            List<string> lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
            string entry = key + " = \"" + value + "\"";
            int i = lines.FindIndex(l => l.IndexOf('=') > 0 && l.Substring(0, l.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase));
            if (i >= 0) lines[i] = entry; else lines.Add(entry);
            File.WriteAllLines(file, lines.ToArray());
        }

        void VmLog(Vm vm, string text)
        {
            File.AppendAllText(Local(VmDirRel(vm) + "vmware.log"), DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "| " + text + "\n");
        }

        /// <summary>"[ds1] dir/file" to the path relative to the datastore folder; FileNotFound for another datastore.</summary>
        string ParseDsPath(string dsPath)
        {
            Match m = Regex.Match(dsPath ?? "", @"^\[([^\]]*)\]\s*(.*)$");
            if (!m.Success || m.Groups[1].Value != DsName || m.Groups[2].Value.Contains(".."))
                throw new VimFault("FileNotFound", "A file was not found: " + dsPath);
            return m.Groups[2].Value.Trim().Trim('/');
        }

        /// <summary>GET or PUT of /folder/&lt;path&gt;?dsName=&lt;datastore name or reference&gt;; the file's data for GET.</summary>
        public byte[] Folder(string method, string url, string auth, byte[] body, out int status)
        {
            Match m = Regex.Match(url, @"^/folder/([^?]*)\?dsName=([^&]*)$");
            string rel = m.Success ? Uri.UnescapeDataString(m.Groups[1].Value) : "";
            string ds = m.Success ? Uri.UnescapeDataString(m.Groups[2].Value) : "";
            status = auth != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password)) ? 401 :
                (ds != DsName && ds != DsUuid) || rel.Contains("..") ? 404 : 200;
            Console.WriteLine("{0} {1}", method, url);
            if (status != 200)
                return new byte[0];
            try
            {
                if (method != "PUT")
                    return File.ReadAllBytes(Local(rel));
                File.WriteAllBytes(Local(rel), body);
            }
            catch (Exception e)
            {
                if (!(e is FileNotFoundException || e is DirectoryNotFoundException)) throw;
                status = 404;
            }
            return new byte[0];
        }

        // ------------------------------------------------------------------ managed objects

        static Val S(string s) { return new Val("xsd:string", null, Esc(s)); }
        static Val L(long v) { return new Val("xsd:long", null, v.ToString(CultureInfo.InvariantCulture)); }
        static Val B(bool v) { return new Val("xsd:boolean", null, v ? "true" : "false"); }
        static Val E(string type, string v) { return new Val(type, null, v); }
        static Val M(string type, string id) { return new Val("ManagedObjectReference", "type=\"" + type + "\"", Esc(id)); }
        static string Mel(string name, string type, string id) { return "<" + name + " type=\"" + type + "\">" + Esc(id) + "</" + name + ">"; }
        static Val Ms(string type, IEnumerable<string> ids)
        {
            return new Val("ArrayOfManagedObjectReference", null, string.Concat(ids.Select(id => Mel("ManagedObjectReference", type, id))));
        }
        static string Time(DateTime t) { return t.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture); }
        public static string Esc(string s) { return SecurityElementEscape(s ?? ""); }
        static string SecurityElementEscape(string s) { return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;"); }

        string AboutXml()
        {
            string name = Product == "gsx" ? "Server" : "ESX Server";
            return "<name>" + name + "</name><fullName>" + name + " " + (Api == "2.0.0" ? "3.0.2" : "3.5.0") + " build-1 (stand-in)</fullName>" +
                "<vendor>stand-in</vendor><version>" + (Api == "2.0.0" ? "3.0.2" : "3.5.0") + "</version><build>1</build><localeVersion>INTL</localeVersion>" +
                "<localeBuild>000</localeBuild><osType>vmnix-x86</osType><productLineId>" + Product + "</productLineId><apiType>HostAgent</apiType><apiVersion>" + Api + "</apiVersion>";
        }

        string TypeOf(string id)
        {
            switch (id)
            {
                case Root: case VmFolder: case HostFolder: return "Folder";
                case Dc: return "Datacenter";
                case Cr: return "ComputeResource";
                case Pool: return "ResourcePool";
                case HostId: return "HostSystem";
                case Browser: return "HostDatastoreBrowser";
            }
            if (id == DsUuid) return "Datastore";
            if (_vms.Any(v => v.Id == id)) return "VirtualMachine";
            if (_tasks.ContainsKey(id)) return "Task";
            if (FindSnap(id) != null) return "VirtualMachineSnapshot";
            return null;
        }

        static bool IsA(string type, string wanted)
        {
            if (type == wanted) return true;
            if (wanted == "ManagedEntity") return type == "Folder" || type == "Datacenter" || type == "ComputeResource" || type == "ResourcePool" || type == "HostSystem" || type == "VirtualMachine" || type == "Datastore";
            return false;
        }

        IEnumerable<string> VmIds { get { return _vms.Select(v => v.Id); } }

        /// <summary>The value of one property path of one object, or null when it is unset.</summary>
        Val Prop(string type, string id, string path)
        {
            switch (type)
            {
                case "Folder":
                    if (path == "name") return S(id == VmFolder ? "vm" : id == HostFolder ? "host" : id);
                    if (path == "parent") return id == Root ? null : M("Datacenter", Dc);
                    if (path == "childEntity")
                        return id == Root ? Ms("Datacenter", new[] { Dc }) : id == VmFolder ? Ms("VirtualMachine", VmIds) : Ms("ComputeResource", new[] { Cr });
                    break;
                case "Datacenter":
                    switch (path)
                    {
                        case "name": return S(Dc);
                        case "parent": return M("Folder", Root);
                        case "vmFolder": return M("Folder", VmFolder);
                        case "hostFolder": return M("Folder", HostFolder);
                        case "datastore": return Ms("Datastore", new[] { DsUuid });
                    }
                    break;
                case "ComputeResource":
                    switch (path)
                    {
                        case "name": return S(HostName);
                        case "parent": return M("Folder", HostFolder);
                        case "host": return Ms("HostSystem", new[] { HostId });
                        case "resourcePool": return M("ResourcePool", Pool);
                        case "datastore": return Ms("Datastore", new[] { DsUuid });
                    }
                    break;
                case "ResourcePool":
                    switch (path)
                    {
                        case "name": return S("Resources");
                        case "parent": return M("ComputeResource", Cr);
                        case "owner": return M("ComputeResource", Cr);
                        case "resourcePool": return Ms("ResourcePool", new string[0]);
                        case "vm": return Ms("VirtualMachine", VmIds);
                    }
                    break;
                case "HostSystem":
                    switch (path)
                    {
                        case "name": return S(HostName);
                        case "parent": return M("ComputeResource", Cr);
                        case "vm": return Ms("VirtualMachine", VmIds);
                        case "datastore": return Ms("Datastore", new[] { DsUuid });
                        case "hardware.cpuInfo.numCpuPackages": return new Val("xsd:short", null, "1");
                        case "hardware.systemInfo.uuid": return S(HostUuid);
                        case "summary.config.product": case "config.product": return new Val("AboutInfo", null, AboutXml());
                        case "configManager.advancedOption": return M("OptionManager", "ha-adv-options");
                    }
                    break;
                case "Datastore":
                    long capacity, free;
                    DiskSpace(out capacity, out free);
                    switch (path)
                    {
                        case "name": case "info.name": case "summary.name": return S(DsName);
                        case "info.url": case "summary.url": return S("/vmfs/volumes/" + DsUuid);
                        case "info.freeSpace": case "summary.freeSpace": return L(free);
                        case "summary.capacity": return L(capacity);
                        case "summary.accessible": return B(true);
                        case "browser": return M("HostDatastoreBrowser", Browser);
                        case "host": return new Val("ArrayOfDatastoreHostMount", null, "<DatastoreHostMount>" + Mel("key", "HostSystem", HostId) + "</DatastoreHostMount>");
                        case "vm": return Ms("VirtualMachine", VmIds);
                    }
                    break;
                case "VirtualMachine":
                    return VmProp(_vms.First(v => v.Id == id), path);
                case "Task":
                    return TaskProp(_tasks[id], path);
            }
            return null;
        }

        void DiskSpace(out long capacity, out long free)
        {
            string full = Path.GetFullPath(DsDir);
            DriveInfo best = null;
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                try
                {
                    if (full.StartsWith(d.RootDirectory.FullName) && (best == null || d.RootDirectory.FullName.Length > best.RootDirectory.FullName.Length) && d.TotalSize > 0)
                        best = d;
                }
                catch (Exception) { }
            }
            capacity = best != null ? best.TotalSize : 0;
            free = best != null ? best.AvailableFreeSpace : 0;
        }

        Val VmProp(Vm vm, string path)
        {
            Dictionary<string, string> vmx = ReadVmx(vm);
            bool on = vm.Power == "poweredOn";
            switch (path)
            {
                case "name": case "config.name": case "summary.config.name": return S(vm.Name);
                case "parent": return vm.Template ? M("Folder", VmFolder) : M("Folder", VmFolder);
                case "resourcePool": return vm.Template ? null : M("ResourcePool", Pool);
                case "runtime.host": return M("HostSystem", HostId);
                case "runtime.powerState": return E("VirtualMachinePowerState", vm.Power);
                case "runtime.connectionState": return E("VirtualMachineConnectionState", "connected");
                case "config.uuid": return S(vm.Uuid);
                case "config.annotation": return S(Get(vmx, "annotation") ?? "");
                case "summary.config.vmPathName": case "config.files.vmPathName": return S(DsPath(vm.VmxRel));
                case "summary.config.template": case "config.template": return B(vm.Template);
                case "config.files.logDirectory": return S(DsPath(VmDirRel(vm)));
                case "datastore": return Ms("Datastore", new[] { DsUuid });
                case "guest":
                    {
                        string guestOs = Get(vmx, "guestOS");
                        return new Val("GuestInfo", null, "<toolsStatus>toolsNotRunning</toolsStatus>" +
                            (guestOs != null ? "<guestId>" + Esc(guestOs + "Guest") + "</guestId>" : "") +
                            "<guestState>" + (on ? "running" : "notRunning") + "</guestState>");
                    }
                case "layout": return new Val("VirtualMachineFileLayout", null, LayoutXml(vm, vmx));
                case "config.hardware.device":
                    return new Val("ArrayOfVirtualDevice", null, string.Concat(Disks(vm, vmx).Select((d, i) =>
                        "<VirtualDevice xsi:type=\"VirtualDisk\"><key>" + (2000 + i) + "</key><deviceInfo><label>Hard Disk " + (i + 1) + "</label><summary>" + DiskKb(d) + " KB</summary></deviceInfo>" +
                        "<backing xsi:type=\"VirtualDiskFlatVer2BackingInfo\"><fileName>" + Esc(DsPath(d)) + "</fileName><diskMode>persistent</diskMode></backing>" +
                        "<controllerKey>1000</controllerKey><unitNumber>" + i + "</unitNumber><capacityInKB>" + DiskKb(d) + "</capacityInKB></VirtualDevice>")));
                case "snapshot":
                    if (vm.Roots.Count == 0) return null;
                    return new Val("VirtualMachineSnapshotInfo", null, (vm.Current != null ? Mel("currentSnapshot", "VirtualMachineSnapshot", vm.Current.Id) : "") +
                        string.Concat(vm.Roots.Select(s => SnapTree("rootSnapshotList", vm, s))));
            }
            return null;
        }

        string SnapTree(string el, Vm vm, Snap s)
        {
            return "<" + el + ">" + Mel("snapshot", "VirtualMachineSnapshot", s.Id) + Mel("vm", "VirtualMachine", vm.Id) + "<name>" + Esc(s.Name) + "</name><description>" + Esc(s.Desc) +
                "</description><createTime>" + Time(s.Created) + "</createTime><state>" + s.PowerState + "</state><quiesced>" + (s.Quiesced ? "true" : "false") + "</quiesced>" +
                string.Concat(s.Children.Select(c => SnapTree("childSnapshotList", vm, c))) + "</" + el + ">";
        }

        /// <summary>The VM's disks: every "*.fileName" key of the .vmx naming a .vmdk, relative to the datastore folder.</summary>
        List<string> Disks(Vm vm, Dictionary<string, string> vmx)
        {
            return vmx.Where(p => p.Key.EndsWith(".filename") && p.Value.EndsWith(".vmdk", StringComparison.OrdinalIgnoreCase) && Get(vmx, p.Key.Substring(0, p.Key.Length - 9) + ".present") != "FALSE")
                .Select(p => p.Value.StartsWith("/") ? p.Value : VmDirRel(vm) + p.Value).ToList();
        }

        /// <summary>Capacity from the extents of a disk descriptor ("RW sectors ..."), else from the file size.</summary>
        long DiskKb(string rel)
        {
            string file = Local(rel);
            if (!File.Exists(file)) return 0;
            if (new System.IO.FileInfo(file).Length < 65536)
            {
                long sectors = 0;
                foreach (Match m in Regex.Matches(File.ReadAllText(file), @"^\s*(RW|RDONLY|NOACCESS)\s+(\d+)", RegexOptions.Multiline))
                    sectors += long.Parse(m.Groups[2].Value);
                if (sectors > 0) return sectors / 2;
            }
            return new System.IO.FileInfo(file).Length / 1024;
        }

        string LayoutXml(Vm vm, Dictionary<string, string> vmx)
        {
            string dir = Local(VmDirRel(vm));
            string[] names = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
            StringBuilder sb = new StringBuilder();
            foreach (string n in names.Where(n => n.EndsWith(".nvram") || n.EndsWith(".vmsd") || n.EndsWith(".vmxf")))
                sb.Append("<configFile>" + Esc(n) + "</configFile>");
            foreach (string n in names.Where(n => n.StartsWith("vmware") && n.EndsWith(".log")))
                sb.Append("<logFile>" + Esc(n) + "</logFile>");
            int key = 2000;
            foreach (string d in Disks(vm, vmx))
            {
                sb.Append("<disk><key>" + key++ + "</key><diskFile>" + Esc(DsPath(d)) + "</diskFile>");
                string flat = d.Substring(0, d.Length - 5) + "-flat.vmdk";
                if (File.Exists(Local(flat))) sb.Append("<diskFile>" + Esc(DsPath(flat)) + "</diskFile>");
                sb.Append("</disk>");
            }
            foreach (Snap s in AllSnaps(vm))
                sb.Append("<snapshot>" + Mel("key", "VirtualMachineSnapshot", s.Id) + "<snapshotFile>" + Esc(DsPath(VmDirRel(vm) + s.File)) + "</snapshotFile></snapshot>");
            return sb.ToString();
        }

        static IEnumerable<Snap> Tree(IEnumerable<Snap> list) { return list.SelectMany(s => new[] { s }.Concat(Tree(s.Children))); }
        IEnumerable<Snap> AllSnaps(Vm vm) { return Tree(vm.Roots); }

        Snap FindSnap(string id) { return _vms.SelectMany(AllSnaps).FirstOrDefault(s => s.Id == id); }

        Val TaskProp(TaskRec t, string path)
        {
            switch (path)
            {
                case "info.state": return E("TaskInfoState", t.Error != null ? "error" : "success");
                case "info.progress": return new Val("xsd:int", null, "100");
                case "info.cancelable": return B(false);
                case "info.result": return t.Result;
                case "info":
                    return new Val("TaskInfo", null, "<key>" + t.Id + "</key>" + Mel("task", "Task", t.Id) + "<descriptionId>" + t.DescriptionId + "</descriptionId>" +
                        (t.EntityId != null ? Mel("entity", t.EntityType, t.EntityId) + "<entityName>" + Esc(t.EntityName) + "</entityName>" : "") +
                        "<state>" + (t.Error != null ? "error" : "success") + "</state><cancelled>false</cancelled><cancelable>false</cancelable>" +
                        (t.Error != null ? "<error><localizedMessage>" + Esc(t.Error) + "</localizedMessage></error>" : "") +
                        (t.Result != null ? t.Result.El("result") : "") +
                        "<queueTime>" + Time(t.Time) + "</queueTime><startTime>" + Time(t.Time) + "</startTime><completeTime>" + Time(t.Time) + "</completeTime><eventChainId>" + t.Id.Substring(7) + "</eventChainId>");
            }
            return null;
        }

        // ------------------------------------------------------------------ property collector

        /// <summary>
        /// RetrieveProperties: walks each filter's object specs along their traversal specs (named
        /// selection specs are looked up in the whole filter), then returns every object reached once,
        /// with the requested properties in the requested order.
        /// </summary>
        string RetrieveProperties(XmlElement req)
        {
            StringBuilder sb = new StringBuilder();
            foreach (XmlElement spec in Children(req, "specSet"))
            {
                Dictionary<string, XmlElement> named = new Dictionary<string, XmlElement>();
                foreach (XmlElement ts in spec.SelectNodes(".//*[local-name()='selectSet']").OfType<XmlElement>())
                    if (Child(ts, "type") != null && Text(ts, "name") != null)
                        named[Text(ts, "name")] = ts;

                List<KeyValuePair<string, string>> found = new List<KeyValuePair<string, string>>();
                HashSet<string> visited = new HashSet<string>();
                foreach (XmlElement os in Children(spec, "objectSet"))
                {
                    XmlElement obj = Child(os, "obj");
                    string id = obj.InnerText, type = TypeOf(id);
                    if (type == null)
                        throw new VimFault("ManagedObjectNotFound", "The object has already been deleted or has not been completely created");
                    Walk(type, id, Text(os, "skip") == "true", Children(os, "selectSet"), named, found, visited);
                }

                foreach (var o in found)
                {
                    List<string> paths = new List<string>();
                    foreach (XmlElement ps in Children(spec, "propSet"))
                        if (IsA(o.Key, Text(ps, "type")))
                            foreach (XmlElement p in Children(ps, "pathSet"))
                                if (!paths.Contains(p.InnerText)) paths.Add(p.InnerText);
                    sb.Append("<returnval>" + Mel("obj", o.Key, o.Value));
                    foreach (string p in paths)
                    {
                        Val v = Prop(o.Key, o.Value, p);
                        if (v != null)
                            sb.Append("<propSet><name>" + Esc(p) + "</name>" + v.El("val") + "</propSet>");
                    }
                    sb.Append("</returnval>");
                }
            }
            return sb.ToString();
        }

        void Walk(string type, string id, bool skip, IEnumerable<XmlElement> selects, Dictionary<string, XmlElement> named,
            List<KeyValuePair<string, string>> found, HashSet<string> visited)
        {
            if (!skip && !found.Any(f => f.Key == type && f.Value == id))
                found.Add(new KeyValuePair<string, string>(type, id));
            foreach (XmlElement sel in selects)
            {
                XmlElement ts = sel;
                if (Child(sel, "type") == null)
                {
                    string name = Text(sel, "name");
                    if (name == null || !named.TryGetValue(name, out ts)) continue;
                }
                if (!IsA(type, Text(ts, "type")) && !(Text(ts, "type") == "ComputeResource" && type == "ClusterComputeResource"))
                    continue;
                string key = id + "|" + ts.GetHashCode();
                if (!visited.Add(key)) continue;
                Val v = Prop(type, id, Text(ts, "path"));
                if (v == null) continue;
                foreach (var target in MorsOf(v))
                    Walk(target.Key, target.Value, Text(ts, "skip") == "true", Children(ts, "selectSet"), named, found, visited);
            }
        }

        static IEnumerable<KeyValuePair<string, string>> MorsOf(Val v)
        {
            if (v.Type == "ManagedObjectReference")
                return new[] { new KeyValuePair<string, string>(Regex.Match(v.Attrs, "type=\"([^\"]*)\"").Groups[1].Value, XmlUnesc(v.Inner)) };
            if (v.Type == "ArrayOfManagedObjectReference")
                return Regex.Matches(v.Inner, "<ManagedObjectReference type=\"([^\"]*)\">([^<]*)</ManagedObjectReference>").Cast<Match>()
                    .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, XmlUnesc(m.Groups[2].Value))).ToList();
            return new KeyValuePair<string, string>[0];
        }

        static string XmlUnesc(string s) { return s.Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&"); }

        // ------------------------------------------------------------------ tasks and methods

        string NewTask(string descriptionId, string entityType, string entityId, string entityName, Action<TaskRec> work)
        {
            TaskRec t = new TaskRec { Id = "haTask-" + (_nextTask++), DescriptionId = descriptionId, EntityType = entityType, EntityId = entityId, EntityName = entityName };
            try { work(t); }
            catch (VimFault f) { t.Error = f.Message; t.ErrorFault = f.Name; }
            _tasks[t.Id] = t;
            Console.WriteLine("  task {0} {1}: {2}", t.Id, descriptionId, t.Error ?? "success");
            return Mel("returnval", "Task", t.Id);
        }

        Vm VmOf(XmlElement req, string el)
        {
            string id = Text(req, el);
            Vm vm = _vms.FirstOrDefault(v => v.Id == id);
            if (vm == null) throw new VimFault("ManagedObjectNotFound", "The object has already been deleted or has not been completely created");
            return vm;
        }

        Snap SnapOf(XmlElement req, out Vm owner)
        {
            string id = Text(req, "_this");
            owner = _vms.FirstOrDefault(v => AllSnaps(v).Any(s => s.Id == id));
            if (owner == null) throw new VimFault("ManagedObjectNotFound", "The object has already been deleted or has not been completely created");
            return AllSnaps(owner).First(s => s.Id == id);
        }

        static readonly string[] ReadOnly = { "RetrieveServiceContent", "RetrieveInternalContent", "Login", "Logout", "CurrentTime", "RetrieveProperties", "SearchDatastore_Task", "CancelTask" };

        static string PowerText(string p) { return p == "poweredOn" ? "Powered on" : p == "suspended" ? "Suspended" : "Powered off"; }

        /// <summary>Runs one SOAP method and returns the inner XML of its response element.</summary>
        public string Call(string method, XmlElement req, ref string session)
        {
            lock (_lock)
            {
                if (Restricted && req.NamespaceURI == "urn:vim2" && Array.IndexOf(ReadOnly, method) < 0)
                    throw new VimFault("RestrictedVersion", "fault.RestrictedVersion.summary");
                if (method != "RetrieveServiceContent" && method != "RetrieveInternalContent" && method != "Login" && method != "CurrentTime"
                    && (session == null || !_sessions.Contains(session)))
                    throw new VimFault("NotAuthenticated", "The session is not authenticated.");
                switch (method)
                {
                    case "RetrieveServiceContent":
                        return "<returnval>" + Mel("rootFolder", "Folder", Root) + Mel("propertyCollector", "PropertyCollector", "ha-property-collector") +
                            Mel("setting", "OptionManager", "HostAgentSettings") + Mel("userDirectory", "UserDirectory", "ha-user-directory") +
                            Mel("sessionManager", "SessionManager", "ha-sessionmgr") + Mel("authorizationManager", "AuthorizationManager", "ha-authmgr") +
                            Mel("perfManager", "PerformanceManager", "ha-perfmgr") + Mel("eventManager", "EventManager", "ha-eventmgr") +
                            Mel("taskManager", "TaskManager", "ha-taskmgr") + Mel("customFieldsManager", "CustomFieldsManager", "ha-customfieldsmgr") +
                            Mel("diagnosticManager", "DiagnosticManager", "ha-diagnosticmgr") + Mel("licenseManager", "LicenseManager", "ha-license-manager") +
                            Mel("searchIndex", "SearchIndex", "ha-searchindex") + Mel("fileManager", "FileManager", "ha-nfc-file-manager") +
                            "<about>" + AboutXml() + "</about></returnval>";
                    case "RetrieveInternalContent":
                        return "<returnval></returnval>";
                    case "Login":
                        if (Text(req, "userName") != User || (Text(req, "password") ?? "") != Password)
                            throw new VimFault("InvalidLogin", "Cannot complete login due to an incorrect user name or password.");
                        session = Guid.NewGuid().ToString("N");
                        _sessions.Add(session);
                        return "<returnval><key>" + session + "</key><userName>" + Esc(User) + "</userName><fullName>" + Esc(User) + "</fullName><loginTime>" + Time(DateTime.UtcNow) +
                            "</loginTime><lastActiveTime>" + Time(DateTime.UtcNow) + "</lastActiveTime><locale>en</locale><messageLocale>en</messageLocale></returnval>";
                    case "Logout":
                        _sessions.Remove(session);
                        session = null;
                        return "";
                    case "CurrentTime":
                        return "<returnval>" + Time(DateTime.UtcNow) + "</returnval>";
                    case "RetrieveProperties":
                        return RetrieveProperties(req);
                    case "LogUserEvent":
                        Console.WriteLine("LogUserEvent {0} {1}", Text(req, "entity"), Text(req, "msg"));
                        return "";
                    case "CancelTask":
                        return "";
                    case "UpdateOptions":
                        foreach (XmlElement ov in Children(req, "changedValue"))
                            _options[Text(ov, "key")] = Text(ov, "value");
                        return "";
                    case "Reload":
                        {
                            Vm vm = VmOf(req, "_this");
                            vm.Name = Get(ReadVmx(vm), "displayName") ?? vm.Name;
                            return "";
                        }
                    case "UnregisterVM":
                        _vms.Remove(VmOf(req, "_this"));
                        return "";
                    case "PowerOnVM_Task":
                        {
                            Vm vm = VmOf(req, "_this");
                            return NewTask("VirtualMachine.powerOn", "VirtualMachine", vm.Id, vm.Name, t =>
                            {
                                if (vm.Template) throw new VimFault("NotSupported", "The operation is not supported on the object.");
                                if (vm.Power == "poweredOn")
                                    throw new VimFault("InvalidPowerState", "The attempted operation cannot be performed in the current state (Powered on).");
                                vm.Power = "poweredOn";
                                VmLog(vm, "VM powered on");
                            });
                        }
                    case "PowerOffVM_Task":
                        {
                            Vm vm = VmOf(req, "_this");
                            return NewTask("VirtualMachine.powerOff", "VirtualMachine", vm.Id, vm.Name, t =>
                            {
                                if (vm.Power != "poweredOn")
                                    throw new VimFault("InvalidPowerState", "The attempted operation cannot be performed in the current state (" + PowerText(vm.Power) + ").");
                                vm.Power = "poweredOff";
                                VmLog(vm, "VM powered off");
                            });
                        }
                    case "Rename_Task":
                        {
                            Vm vm = VmOf(req, "_this");
                            return NewTask("VirtualMachine.rename", "VirtualMachine", vm.Id, vm.Name, t =>
                            {
                                string name = Text(req, "newName");
                                if (string.IsNullOrEmpty(name)) throw new VimFault("InvalidName", "The name '' is invalid.");
                                vm.Name = name;
                                SetVmx(vm, "displayName", name);
                            });
                        }
                    case "ReconfigVM_Task":
                        {
                            Vm vm = VmOf(req, "_this");
                            XmlElement spec = Child(req, "spec");
                            return NewTask("VirtualMachine.reconfigure", "VirtualMachine", vm.Id, vm.Name, t =>
                            {
                                if (Text(spec, "name") != null) { vm.Name = Text(spec, "name"); SetVmx(vm, "displayName", vm.Name); }
                                if (Text(spec, "annotation") != null) SetVmx(vm, "annotation", Text(spec, "annotation"));
                                foreach (XmlElement ov in Children(spec, "extraConfig"))
                                    SetVmx(vm, Text(ov, "key"), Text(ov, "value") ?? "");
                            });
                        }
                    case "CreateSnapshot_Task":
                        {
                            Vm vm = VmOf(req, "_this");
                            return NewTask("VirtualMachine.createSnapshot", "VirtualMachine", vm.Id, vm.Name, t =>
                            {
                                if (vm.Template) throw new VimFault("NotSupported", "The operation is not supported on the object.");
                                bool memory = Text(req, "memory") == "true" && vm.Power == "poweredOn";
                                int n = _nextSnap++;
                                Snap s = new Snap
                                {
                                    Id = vm.Id + "-snapshot-" + n, Name = Text(req, "name"), Desc = Text(req, "description") ?? "", Created = DateTime.UtcNow,
                                    Quiesced = Text(req, "quiesce") == "true" && vm.Power == "poweredOn", PowerState = memory ? "poweredOn" : "poweredOff",
                                    File = Path.GetFileNameWithoutExtension(vm.VmxRel) + "-Snapshot" + n + ".vmsn", Parent = vm.Current
                                };
                                File.WriteAllText(Local(VmDirRel(vm) + s.File), "snapshot \"" + s.Name + "\" of " + vm.Name + ", memory " + memory + "\n");
                                (vm.Current != null ? vm.Current.Children : vm.Roots).Add(s);
                                vm.Current = s;
                                t.Result = M("VirtualMachineSnapshot", s.Id);
                            });
                        }
                    case "RemoveSnapshot_Task":
                        {
                            Vm vm;
                            Snap s = SnapOf(req, out vm);
                            bool children = Text(req, "removeChildren") == "true";
                            return NewTask("vm.Snapshot.remove", "VirtualMachine", vm.Id, vm.Name, t =>
                            {
                                List<Snap> siblings = s.Parent != null ? s.Parent.Children : vm.Roots;
                                int at = siblings.IndexOf(s);
                                siblings.RemoveAt(at);
                                List<Snap> gone = children ? Tree(new[] { s }).ToList() : new List<Snap> { s };
                                if (!children)
                                {
                                    foreach (Snap c in s.Children) c.Parent = s.Parent;
                                    siblings.InsertRange(at, s.Children);
                                }
                                foreach (Snap g in gone)
                                {
                                    File.Delete(Local(VmDirRel(vm) + g.File));
                                    if (vm.Current == g) vm.Current = s.Parent;
                                }
                            });
                        }
                    case "RevertToSnapshot_Task":
                        {
                            Vm vm;
                            Snap s = SnapOf(req, out vm);
                            return NewTask("vm.Snapshot.revert", "VirtualMachine", vm.Id, vm.Name, t =>
                            {
                                vm.Current = s;
                                vm.Power = s.PowerState;
                                VmLog(vm, "Reverted to snapshot " + s.Name);
                            });
                        }
                    case "RegisterVM_Task":
                        {
                            string path = Text(req, "path"), name = Text(req, "name");
                            bool template = Text(req, "asTemplate") == "true";
                            return NewTask("Folder.registerVm", "Folder", VmFolder, "vm", t =>
                            {
                                string rel = ParseDsPath(path);
                                if (!File.Exists(Local(rel)))
                                    throw new VimFault("NotFound", "The object or item referred to could not be found.");
                                if (_vms.Any(v => v.VmxRel == rel))
                                    throw new VimFault("AlreadyExists", "The specified key, name, or identifier already exists.");
                                if (template == (Text(req, "pool") != null))
                                    throw new VimFault("InvalidArgument", "A specified parameter was not correct. pool");
                                Vm vm = AddVm(rel, string.IsNullOrEmpty(name) ? null : name, template);
                                if (!string.IsNullOrEmpty(name)) SetVmx(vm, "displayName", name);
                                t.Result = M("VirtualMachine", vm.Id);
                            });
                        }
                    case "SearchDatastore_Task":
                        {
                            string dsPath = Text(req, "datastorePath");
                            XmlElement spec = Child(req, "searchSpec");
                            return NewTask("HostDatastoreBrowser.search", "Datastore", DsUuid, DsName, t => t.Result = Search(dsPath, spec));
                        }
                    case "DeleteFile":
                        {
                            string rel = ParseDsPath(Text(req, "datastorePath"));
                            string local = Local(rel);
                            if (rel.Length > 0 && Directory.Exists(local)) Directory.Delete(local, true);
                            else if (rel.Length > 0 && File.Exists(local)) File.Delete(local);
                            else throw new VimFault("FileNotFound", "A file was not found: " + Text(req, "datastorePath"));
                            return "";
                        }
                    case "MakeDirectory":
                        Directory.CreateDirectory(Local(ParseDsPath(Text(req, "name"))));
                        return "";
                    case "CopyDatastoreFile_Task":
                    case "MoveDatastoreFile_Task":
                        {
                            string src = Text(req, "sourceName"), dst = Text(req, "destinationName");
                            bool force = Text(req, "force") == "true";
                            return NewTask(method == "CopyDatastoreFile_Task" ? "FileManager.copy" : "FileManager.move", null, null, null, t => CopyOrMove(src, dst, force, method == "MoveDatastoreFile_Task"));
                        }
                }
                throw new VimFault("MethodNotFound", "The method " + method + " is not implemented by this stand-in host.");
            }
        }

        void CopyOrMove(string src, string dst, bool force, bool move)
        {
            string s = Local(ParseDsPath(src)), d = Local(ParseDsPath(dst));
            if (!File.Exists(s) && !Directory.Exists(s))
                throw new VimFault("FileNotFound", "A file was not found: " + src);
            if ((File.Exists(d) || Directory.Exists(d)) && !force)
                throw new VimFault("FileAlreadyExists", "Cannot complete the operation because the file or folder " + dst + " already exists");
            if (File.Exists(s))
            {
                if (move) { if (File.Exists(d)) File.Delete(d); File.Move(s, d); } else File.Copy(s, d, true);
            }
            else
            {
                CopyDir(s, d);
                if (move) Directory.Delete(s, true);
            }
        }

        static void CopyDir(string s, string d)
        {
            Directory.CreateDirectory(d);
            foreach (string f in Directory.GetFiles(s)) File.Copy(f, Path.Combine(d, Path.GetFileName(f)), true);
            foreach (string sub in Directory.GetDirectories(s)) CopyDir(sub, Path.Combine(d, Path.GetFileName(sub)));
        }

        /// <summary>One folder's entries: FolderFileInfo for folders when fileType is asked for, else FileInfo.</summary>
        Val Search(string dsPath, XmlElement spec)
        {
            string rel = ParseDsPath(dsPath);
            string local = Local(rel);
            if (!Directory.Exists(local))
                throw new VimFault("FileNotFound", "File " + dsPath + " was not found");
            XmlElement details = spec != null ? Child(spec, "details") : null;
            bool type = details != null && Text(details, "fileType") == "true";
            bool size = details != null && Text(details, "fileSize") == "true";
            bool modification = details != null && Text(details, "modification") == "true";
            List<Regex> patterns = spec == null ? new List<Regex>() : Children(spec, "matchPattern")
                .Select(p => new Regex("^" + Regex.Escape(p.InnerText).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase)).ToList();

            StringBuilder sb = new StringBuilder(Mel("datastore", "Datastore", DsUuid) + "<folderPath>" + Esc(DsPath(rel.Length > 0 ? rel + "/" : "")) + "</folderPath>");
            foreach (string entry in Directory.GetFileSystemEntries(local).OrderBy(e => e, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(entry);
                if (patterns.Count > 0 && !patterns.Any(p => p.IsMatch(name)))
                    continue;
                bool isDir = Directory.Exists(entry);
                sb.Append("<file xsi:type=\"" + (isDir && type ? "FolderFileInfo" : "FileInfo") + "\"><path>" + Esc(name) + "</path>");
                if (size && !isDir) sb.Append("<fileSize>" + new System.IO.FileInfo(entry).Length + "</fileSize>");
                if (modification) sb.Append("<modification>" + Time(isDir ? Directory.GetLastWriteTimeUtc(entry) : File.GetLastWriteTimeUtc(entry)) + "</modification>");
                sb.Append("</file>");
            }
            return new Val("HostDatastoreBrowserSearchResults", null, sb.ToString());
        }

        // ------------------------------------------------------------------ XML helpers

        public static IEnumerable<XmlElement> Children(XmlElement e, string name)
        {
            return e == null ? new List<XmlElement>() : e.ChildNodes.OfType<XmlElement>().Where(c => c.LocalName == name).ToList();
        }
        public static XmlElement Child(XmlElement e, string name) { return Children(e, name).FirstOrDefault(); }
        public static string Text(XmlElement e, string name) { XmlElement c = Child(e, name); return c == null ? null : c.InnerText; }
    }

    class Program
    {
        static Host _host;
        static X509Certificate2 _cert;

        static int Main(string[] args)
        {
            Dictionary<string, string> a = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                a[args[i].TrimStart('-')] = args[i + 1];
            if (!a.ContainsKey("port") || !a.ContainsKey("datastore") || !a.ContainsKey("cert"))
            {
                Console.Error.WriteLine("usage: ViHost.exe --port N --datastore DIR --cert FILE.pfx [--cert-password P] [--user U] [--password P] [--ds-name ds1] [--ds-uuid UUID] [--api 2.0.0] [--product esx]");
                return 2;
            }
            string v;
            _host = new Host { DsDir = a["datastore"] };
            if (a.TryGetValue("user", out v)) _host.User = v;
            if (a.TryGetValue("password", out v)) _host.Password = v;
            if (a.TryGetValue("ds-name", out v)) _host.DsName = v;
            _host.DsUuid = a.TryGetValue("ds-uuid", out v) ? v : "4a5b6c7d-00000000-0000-" + _host.DsName.GetHashCode().ToString("x8") + "0000";
            if (a.TryGetValue("api", out v)) _host.Api = v;
            if (a.TryGetValue("product", out v)) _host.Product = v;
            if (a.TryGetValue("restricted", out v)) _host.Restricted = v == "true";
            _host.Scan();
            _cert = new X509Certificate2(a["cert"], a.TryGetValue("cert-password", out v) ? v : "", X509KeyStorageFlags.Exportable);

            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(a["port"]));
            listener.Start();
            Console.WriteLine("ViHost listening on https://127.0.0.1:{0}/sdk, datastore [{1}] {2} ({3})", a["port"], _host.DsName, _host.DsUuid, _host.DsDir);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (SslStream ssl = new SslStream(client.GetStream(), false))
            {
                try
                {
                    ssl.AuthenticateAsServer(_cert, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                    while (true)
                    {
                        string line = ReadLine(ssl);
                        if (string.IsNullOrEmpty(line)) return;
                        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string h;
                        while (!string.IsNullOrEmpty(h = ReadLine(ssl)))
                        {
                            int c = h.IndexOf(':');
                            if (c > 0) headers[h.Substring(0, c).Trim()] = h.Substring(c + 1).Trim();
                        }
                        string value;
                        if (headers.TryGetValue("Expect", out value) && value.ToLowerInvariant().Contains("100-continue"))
                            Write(ssl, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                        byte[] body = ReadBody(ssl, headers);
                        string session = null;
                        if (headers.TryGetValue("Cookie", out value))
                        {
                            Match m = Regex.Match(value, @"vihost_session=""?([0-9a-f]+)");
                            if (m.Success) session = m.Groups[1].Value;
                        }
                        string before = session;
                        int status;
                        string[] request = line.Split(' ');
                        bool folder = request.Length > 1 && request[1].StartsWith("/folder/");
                        byte[] bytes = folder ? _host.Folder(request[0], request[1], headers.TryGetValue("Authorization", out value) ? value : "", body, out status)
                            : Encoding.UTF8.GetBytes(Handle(line, body, ref session, out status));
                        string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Internal Server Error") + "\r\nContent-Type: " + (folder ? "application/octet-stream" : "text/xml; charset=utf-8") + "\r\nContent-Length: " + bytes.Length + "\r\n" +
                            (session != null && session != before ? "Set-Cookie: vihost_session=\"" + session + "\"; Path=/; HttpOnly\r\n" : "") + "\r\n";
                        Write(ssl, Encoding.ASCII.GetBytes(head));
                        Write(ssl, bytes);
                    }
                }
                catch (IOException) { }
                catch (Exception e) { Console.WriteLine("connection error: " + e.Message); }
            }
        }

        static string Handle(string requestLine, byte[] body, ref string session, out int status)
        {
            const string env = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><soapenv:Body>";
            string ns = "urn:vim2";
            string method = "?";
            try
            {
                if (!requestLine.StartsWith("POST ") || !requestLine.Contains(" /sdk"))
                    throw new VimFault("InvalidRequest", "Only POST /sdk is served");
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Encoding.UTF8.GetString(body));
                XmlElement soapBody = Host.Child(doc.DocumentElement, "Body");
                XmlElement req = soapBody.ChildNodes.OfType<XmlElement>().First();
                ns = req.NamespaceURI;
                method = req.LocalName;
                Console.WriteLine("{0} {1}", method, Host.Text(req, "_this"));
                string inner = _host.Call(method, req, ref session);
                status = 200;
                return env + "<" + method + "Response xmlns=\"" + ns + "\">" + inner + "</" + method + "Response></soapenv:Body></soapenv:Envelope>";
            }
            catch (Exception e)
            {
                VimFault f = e as VimFault ?? new VimFault("SystemError", e.Message);
                if (!(e is VimFault)) Console.WriteLine(e);
                Console.WriteLine("  fault {0}: {1}", f.Name, f.Message);
                status = 500;
                return env + "<soapenv:Fault><faultcode>ServerFaultCode</faultcode><faultstring>" + Host.Esc(f.Message) + "</faultstring><detail><" + f.Name +
                    "Fault xmlns=\"" + ns + "\" xsi:type=\"" + f.Name + "\"/></detail></soapenv:Fault></soapenv:Body></soapenv:Envelope>";
            }
        }

        static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                if (b == '\n') return sb.ToString().TrimEnd('\r');
                sb.Append((char)b);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        static byte[] ReadBody(Stream s, Dictionary<string, string> headers)
        {
            string value;
            MemoryStream ms = new MemoryStream();
            if (headers.TryGetValue("Transfer-Encoding", out value) && value.ToLowerInvariant().Contains("chunked"))
            {
                while (true)
                {
                    int size = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16);
                    if (size == 0) { while (!string.IsNullOrEmpty(ReadLine(s))) { } break; }
                    ReadExact(s, ms, size);
                    ReadLine(s);
                }
            }
            else if (headers.TryGetValue("Content-Length", out value))
                ReadExact(s, ms, int.Parse(value));
            return ms.ToArray();
        }

        static void ReadExact(Stream s, MemoryStream to, int count)
        {
            byte[] buf = new byte[8192];
            while (count > 0)
            {
                int n = s.Read(buf, 0, Math.Min(buf.Length, count));
                if (n <= 0) throw new IOException("connection closed");
                to.Write(buf, 0, n);
                count -= n;
            }
        }

        static void Write(Stream s, byte[] data) { s.Write(data, 0, data.Length); s.Flush(); }
    }
}
