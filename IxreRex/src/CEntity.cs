using System;
using System.Collections.Generic;
using System.Text;
using VimApi;

namespace IxreRex
{
	public struct CHostHardwareInfo
	{
		public readonly string Refer;
		public readonly string Name;
		public readonly string Uuid;
		public readonly short Cpu;

		public CHostHardwareInfo(string refer, string name, string uuid, short cpu)
		{
			Refer = refer;
			Name = name;
			Uuid = uuid;
			Cpu = cpu;
		}
	}

	public class CDiskLayout
	{
		public readonly int Key;
		public readonly List<CSoapPath> Paths;

		public CDiskLayout(int key, List<CSoapPath> paths)
		{
			Key = key;
			Paths = paths;
		}
	}

	/// <summary>
	/// Node of the inventory tree. Parent is settable and is the only upward link. Child lists live
	/// in CContainerEntity, so only container entities can have children.
	/// </summary>
	public abstract class CEntity
	{
		/// <summary>
		/// Each member is a distinct bit. The lookups below compare Type with ==, so pass a single
		/// member; a combined value matches no entity.
		/// </summary>
		[System.Flags]
		public enum EType
		{
			Datacenter = 1,
			HostSystem = 2,
			Folder = 4,
			VirtualMachine = 8,
			ClusterComputeResource = 16,
			Datastore = 32,
			ComputeResource = 64,
			ResourcePool = 128
		} ;

		public EType Type { get { return _type; } }
		public string Ref { get { return _ref; } }
		public string Name { get { return _name; } }
		public CEntity Parent { get { return _parent; } set { _parent = value; } }

		internal CEntity(EType type, string refer, string name)
		{
			_type = type;
			_ref = refer;
			_name = name;
		}

		// helper string conversion
		public static EType String2Type(string str)
		{ return (EType)Enum.Parse(typeof(EType), str); }
		/// <summary>
		/// For a combined value ToString gives the member names separated by commas, which
		/// String2Type parses back. String2Type throws on an unknown name.
		/// </summary>
		public static string Type2String(EType type)
		{ return type.ToString(); }

		//------------------------------------------ Hierarchy operations

		// Find child object in this object's hierarchy
		// reference - reference of object to find
		// OBJECT_TYPE type - type of object to find
		public CEntity FindChild(string reference, EType type, bool recursive)
		{
			// get the container entity object from this object
			if (!(this is CContainerEntity))
				return null;

			// Depth-first, pre-order: a child is tested before its own subtree, and the first
			// match in Childs order wins. A non-container returns null, so recursion stops at
			// leaves.
			foreach (CEntity child in (this as CContainerEntity).Childs)
			{
				if (child.Ref == reference && child.Type == type)
					return child;
				else
					if (recursive)
				{
					CEntity item = child.FindChild(reference, type, recursive);
					if (item != null)
						return item;
				}
			}
			return null;
		}
		/// <summary>
		/// Same search as FindChild, but a missing child raises CommonException instead of
		/// returning null.
		/// </summary>
		public CEntity GetChild(string reference, EType type, bool recursive)
		{
			CEntity retVal = FindChild(reference, type, recursive);
			if (retVal == null)
				// Child not found, generate an exception
				throw new CommonTools.CommonException(
					"Child {0} ({1}) for object {2} was not found", reference, type, Name);
			return retVal;
		}

		/// <summary>
		/// Walks up the Parent chain and returns the nearest ancestor of the given type. This
		/// entity itself is never tested, and the root gives null.
		/// </summary>
		public CEntity FindParent(EType type)
		{
			if (Parent == null)
				return null;
			if (Parent.Type == type)
				return Parent;
			else
				return Parent.FindParent(type);
		}
		/// <summary>
		/// Throws CommonException when no ancestor has the type.
		/// </summary>
		public CEntity GetParent(EType type)
		{
			CEntity retVal = FindParent(type);
			if (retVal == null)
				// Parent not found, generate an exception
				throw new CommonTools.CommonException(
					"Parent with type {0} for object {1} was not found", ((type)).ToString(), Name);
			return retVal;
		}

		EType _type;
		string _ref;
		string _name;

		CEntity _parent;
	}

	// VM information container
	public class CVm : CEntity
	{
		//--------------------------------------------------

		// Construct
		internal CVm(string refer,
			string name,
			string uuid,
			string resourcePool,
			VirtualMachineConnectionState connectionState,
			VirtualMachinePowerState powerState,
			bool isTemplate,
			CVirtualDisk[] disks,
			CHostHardwareInfo hostInfo,
			CSoapPath vmxFile,
			List<CSoapPath> configFiles,
			List<CSoapPath> logFiles,
			List<CDiskLayout> diskLayouts,
			List<CSoapPath> snapshotFiles,
			CGuestOs guestOs,
			string vmFolder,
			List<Datastore> datastores
			)
			: base(EType.VirtualMachine, refer, name)
		{
			_uuid = uuid;
			_resourcePool = resourcePool;
			_connectionState = connectionState;
			_powerState = powerState;
			_isTemplate = isTemplate;
			_disks = disks;
			_hostInfo = hostInfo;
			_vmxFile = vmxFile;
			_configFiles = configFiles;
			_logFiles = logFiles;
			_diskLayouts = diskLayouts;
			_snapshotFiles = snapshotFiles;
			_GuestOs = guestOs;
			_vmFolder = vmFolder;
			_datastores = datastores;
		}
		public VirtualMachinePowerState PowerState { get { return _powerState; } }
		public string Uuid { get { return _uuid; } }
		public string ResourcePool { get { return _resourcePool; } }
		public string VmFolder { get { return _vmFolder; } }
		public CVirtualDisk[] Disks { get { return _disks; } }
		public CHostHardwareInfo Host { get { return _hostInfo; } }
		public CSoapPath VmxFile { get { return _vmxFile; } }
		public List<CSoapPath> ConfigFiles { get { return _configFiles; } }
		public List<CSoapPath> LogFiles { get { return _logFiles; } }
		public List<CDiskLayout> DiskLayouts { get { return _diskLayouts; } }
		public List<CSoapPath> SnapshotFiles { get { return _snapshotFiles; } }
		public bool IsTemplate { get { return _isTemplate; } }
		public CGuestOs GuestOs { get { return _GuestOs; } }
		public VirtualMachineConnectionState ConnectionState { get { return _connectionState; } }
		public List<Datastore> Datastores { get { return _datastores; } }

		/// <summary>
		/// Reloads this VM by building a hierarchy rooted at its own reference and copying the
		/// fresh values over. Ref, Name and Parent are kept.
		/// </summary>
		public void UpdateInfo(CSoapConnection conn)
		{
			CHierarchy hier = new CHierarchy(conn, MorFactory.CreateVirtualMachine(Ref));
			// The cast throws InvalidCastException unless the returned root is a CVm.
			CVm vm = (CVm)hier.HostsAndVms();
			_uuid = vm.Uuid;
			_resourcePool = vm.ResourcePool;
			_connectionState = vm.ConnectionState;
			_powerState = vm.PowerState;
			_isTemplate = vm.IsTemplate;
			_disks = vm.Disks;
			_hostInfo = vm.Host;
			_vmxFile = vm.VmxFile;
			_configFiles = vm.ConfigFiles;
			_logFiles = vm.LogFiles;
			_diskLayouts = vm.DiskLayouts;
			_snapshotFiles = vm.SnapshotFiles;
			_GuestOs = vm.GuestOs;
			_vmFolder = vm.VmFolder;
			_datastores = vm.Datastores;
		}

		//--------------------------------------------------

		VirtualMachinePowerState _powerState;
		string _uuid;
		string _resourcePool;
		string _vmFolder;
		CVirtualDisk[] _disks;
		CHostHardwareInfo _hostInfo;
		CSoapPath _vmxFile;
		List<CSoapPath> _configFiles;
		List<CSoapPath> _logFiles;
		List<CDiskLayout> _diskLayouts;
		List<CSoapPath> _snapshotFiles;
		bool _isTemplate;
		CGuestOs _GuestOs;
		VirtualMachineConnectionState _connectionState;
		/// <summary>
		/// The constructor body runs after this initializer and overwrites it with its argument,
		/// which may be null.
		/// </summary>
		List<Datastore> _datastores = new List<Datastore>();
	}

	/// <summary>
	/// Location of a datastore file: datastore name, directory path and file name, plus the
	/// datacenter, host and datastore references and the datastore guid. Fields are never changed
	/// after construction; derived paths are new instances.
	/// </summary>
	public class CSoapPath
	{
		/// <summary>
		/// Element names of the link string. Link writes them and CreateFromLink reads them in this
		/// exact order, so renaming or reordering one breaks existing links.
		/// </summary>
		const string _datacenterRefName = "datacenterRef";
		const string _hostRefName = "hostRef";
		const string _datastoreRefName = "datastoreRef";
		const string _datastoreGuidName = "datastoreGuid";
		const string _fullNameName = "FullName";

		string _datacenterRef;
		string _hostRef;
		string _datastoreRef;
		string _datastoreGuid;
		string _datastoreName;
		string _path;
		string _name;

		CSoapPath(string datacenterRef, string hostRef, string datastoreRef, string datastoreGuid,
			string datastoreName, string path, string name)
		{
			_datacenterRef = datacenterRef;
			_hostRef = hostRef;
			_datastoreRef = datastoreRef;
			_datastoreGuid = datastoreGuid;
			_datastoreName = datastoreName;
			_path = path;
			_name = name;
		}

		/// <summary>
		/// Check if string is SoapPath link string
		/// </summary>
		/// <param name="link">Link string</param>
		/// <returns>True if string is SoapPath link string</returns>
		public static bool IsLink(string link)
		{
			// Only the form is checked: trimmed text starting with '<' and ending with '>' that
			// parses as XML. Element names are not checked. A null link throws
			// NullReferenceException, which is not caught here.
			try
			{
				string trimmed = link.Trim();
				if (trimmed.StartsWith("<") && trimmed.EndsWith(">"))
				{
					// looks like XML, parse it
					System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
					// The wrapping element gives the several top-level elements of a link a single
					// root, so LoadXml accepts them.
					xmlDoc.LoadXml("<a>" + link + "</a>");
					return true;
				}
			}
			catch (System.Xml.XmlException)
			{
				// ignore
			}
			return false;
		}

		/// <summary>
		/// Create CSoapPath object from SoapPath link string
		/// </summary>
		/// <param name="link">SoapPath link string</param>
		/// <returns>CSoapPath object</returns>
		public static CSoapPath CreateFromLink(string link)
		{
			try
			{
				string datacenterRef;
				string hostRef;
				string datastoreRef;
				string datastoreGuid;
				string fullName;
				System.Xml.XmlReaderSettings xmlReaderSettings = new System.Xml.XmlReaderSettings();
				// Fragment level lets the reader accept five top-level elements with no root.
				xmlReaderSettings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
				using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(link), xmlReaderSettings))
				{
					// ReadElementString throws when the next element has another name, so this
					// order must match Link. Any failure is rethrown as CommonException.
					datacenterRef = xmlReader.ReadElementString(_datacenterRefName);
					hostRef = xmlReader.ReadElementString(_hostRefName);
					datastoreRef = xmlReader.ReadElementString(_datastoreRefName);
					datastoreGuid = xmlReader.ReadElementString(_datastoreGuidName);
					fullName = xmlReader.ReadElementString(_fullNameName);
				}
				string datastoreName;
				string path;
				string name;
				parseFullName(fullName, out datastoreName, out path, out name);
				return new CSoapPath(datacenterRef, hostRef, datastoreRef, datastoreGuid, datastoreName, path, name);
			}
			catch (System.Exception exception)
			{
				throw new CommonTools.CommonException(exception,
					"Invalid SoapPath link: '{0}'.", link);
			}
		}

		/// <summary>
		/// Create the same CSoapPath but refer to another fullName on the same datacenter and datastore
		/// </summary>
		/// <param name="soapPath">SoapPath object of what to clone</param>
		/// <param name="fullName">FullName to refer to</param>
		/// <returns>Another CSoapPath referring to another fullName</returns>
		public static CSoapPath PathOnTheSameDatastore(CSoapPath soapPath, string fullName)
		{
			// A null fullName yields null instead of throwing. References and guid are copied from
			// soapPath. The datastore name comes from fullName and is not checked against them.
			if (fullName == null)
				return null;
			string datastoreName;
			string path;
			string name;
			parseFullName(fullName, out datastoreName, out path, out name);
			return new CSoapPath(soapPath._datacenterRef, soapPath._hostRef, soapPath._datastoreRef,
				soapPath._datastoreGuid, datastoreName, path, name);
		}
		/// <summary>
		/// Create CSoapPath object on specified datastore
		/// </summary>
		/// <param name="hostRef">Host reference</param>
		/// <param name="ds">Datastore</param>
		/// <param name="fullName">Full name of the path</param>
		/// <returns>CSoapPath object</returns>
		public static CSoapPath CreateOnDatastore(string hostRef, CSoapDatastore ds, string fullName)
		{
			string datastoreName;
			string path;
			string name;
			parseFullName(fullName, out datastoreName, out path, out name);
			return new CSoapPath(ds.Datacenter.Reference, hostRef, ds.Ref, ds.Guid, datastoreName, path, name);
		}
		/// <summary>
		/// Create CSoapPath object from buggy SSH path
		/// </summary>
		/// <param name="sshPath">SSH path to convert</param>
		/// <param name="possibleDatastores">Datastores to search for a path correspondence</param>
		/// <param name="datacenterRef">Datacenter reference</param>
		/// <param name="hostRef">Host reference</param>
		/// <returns>CSoapPath object</returns>
		public static CSoapPath CreateFromSshPath(string sshPath, List<Datastore> possibleDatastores,
			string datacenterRef, string hostRef)
		{
			// Matches sshPath against each datastore's ScPath, or against /vmfs/volumes/ plus its
			// name. A '/' must follow the prefix, so datastore ds1 does not match a path under
			// ds10. Example: ScPath /vmfs/volumes/abc, name ds1, sshPath
			// /vmfs/volumes/abc/vm/vm.vmx gives "[ds1] vm/vm.vmx". With no match, including an
			// empty list, CommonException is thrown.
			foreach (Datastore ds in possibleDatastores)
			{
				const string beginCandidate = "/vmfs/volumes/";
				string shortCandidate = ds.ScPath;
				string longCandidate = string.Format("{0}{1}", beginCandidate, ds.Name);

				// Skips datastores whose ScPath is no longer than the bare prefix.
				if (shortCandidate.Length > beginCandidate.Length)
				{
					if ((sshPath.IndexOf(shortCandidate) == 0 && sshPath.Length > shortCandidate.Length && sshPath[shortCandidate.Length] == '/') ||
						(sshPath.IndexOf(longCandidate) == 0 && sshPath.Length > longCandidate.Length && sshPath[longCandidate.Length] == '/'))
					{
						int prefixLength = sshPath.IndexOf(shortCandidate + "/") == 0 ? shortCandidate.Length : longCandidate.Length;
						string fullName = "[" + ds.Name + "] " + sshPath.Substring(prefixLength + 1);
						return Create(datacenterRef, hostRef, ds.Ref, ds.Uuid, fullName);
					}
				}
			}
			throw new CommonTools.CommonException(
				"Cannot create CSoapPath from ssh path '{0}'.", sshPath);
		}
		internal static CSoapPath Create(string datacenterRef, string hostRef, string datastoreRef, string datastoreGuid, string fullName)
		{
			string datastoreName;
			string path;
			string name;
			parseFullName(fullName, out datastoreName, out path, out name);
			return new CSoapPath(datacenterRef, hostRef, datastoreRef, datastoreGuid, datastoreName, path, name);
		}
		/// <summary>
		/// Create CSoapPath object on specified datacenter
		/// </summary>
		/// <param name="conn">SOAP connection</param>
		/// <param name="datacenterRef">Datacenter reference</param>
		/// <param name="hostRef">Host reference</param>
		/// <param name="datastoreRef">Datastore reference</param>
		/// <param name="fullName">Full name of the path</param>
		/// <returns>CSoapPath object</returns>
		public static CSoapPath Create(CSoapConnection conn, string datacenterRef, string hostRef,
			string datastoreRef, string fullName)
		{
			// When datacenterRef is exactly "ha-datacenter", the datastore reference doubles as
			// the guid and no datastore lookup is made. Otherwise CSoapDatastore is queried for
			// the guid.
			string datastoreGuid = datastoreRef;
			if ("ha-datacenter" != datacenterRef)
			{
				CSoapDatastore ds = new CSoapDatastore(conn, datastoreRef, datacenterRef);
				datastoreGuid = ds.Guid;
			}
			return Create(datacenterRef, hostRef, datastoreRef, datastoreGuid, fullName);
		}

		/// <summary>
		/// Splits "[ds] dir/file". Example: "[ds1] vm/vm.vmx" gives ds "ds1", path "vm/" (trailing
		/// slash kept), name "vm.vmx". Without a slash the path is empty: "[ds1] vm.vmx" gives name
		/// "vm.vmx", and "[ds1]" gives an empty name. Trailing spaces and slashes are dropped
		/// first, so "[ds1] vm/" gives name "vm". Text not starting with '[' or lacking ']' throws
		/// CommonException, and so does an empty string.
		/// </summary>
		static void parseFullName(string fullName, out string dsName, out string path, out string name)
		{
			fullName = fullName.TrimEnd(new char[] { ' ', '/' });
			int indexOfSemicolon = fullName.IndexOf(']');
			if (-1 == indexOfSemicolon || fullName[0] != '[')
			{
				throw new CommonTools.CommonException(
					"Invalid SoapPath fullName: '{0}'.", fullName);
			}
			dsName = fullName.Substring(1, indexOfSemicolon - 1);
			int indexOfLastSlash = fullName.LastIndexOf('/');
			if (-1 == indexOfLastSlash)
			{
				path = string.Empty;
				if (fullName.Length > indexOfSemicolon + 1)
				{
					name = fullName.Substring(indexOfSemicolon + 1).Trim(new char[] { ' ' });
					return;
				}
				name = string.Empty;
				return;
			}
			path = fullName.Substring(indexOfSemicolon + 1, indexOfLastSlash - indexOfSemicolon)
				.Trim(new char[] { ' ' });
			name = fullName.Substring(indexOfLastSlash + 1).Trim(new char[] { ' ' });
		}
		public static string ExtractDsNameFromFullPath(string fullName)
		{
			string dsName;
			string path;
			string name;
			parseFullName(fullName, out dsName, out path, out name);
			return dsName;
		}

		public string HostRef { get { return _hostRef; } }
		public string DatastoreRef { get { return _datastoreRef; } }
		public string DatacenterRef { get { return _datacenterRef; } }

		/// <summary>
		/// Writes the five fields as sibling elements with no root, in the order CreateFromLink
		/// reads them, so a link round-trips.
		/// </summary>
		public string Link
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
				xmlWriterSettings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
				using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(stringBuilder, xmlWriterSettings))
				{
					xmlWriter.WriteElementString(_datacenterRefName, _datacenterRef);
					xmlWriter.WriteElementString(_hostRefName, _hostRef);
					xmlWriter.WriteElementString(_datastoreRefName, _datastoreRef);
					xmlWriter.WriteElementString(_datastoreGuidName, _datastoreGuid);
					xmlWriter.WriteElementString(_fullNameName, FullName);
					xmlWriter.Flush();
				}
				return stringBuilder.ToString();
			}
		}

		public string Name { get { return _name; } }
		/// <summary>
		/// Unlike FullName there is no space after the bracket; parseFullName trims it. Example:
		/// path "vm/" on ds1 gives "[ds1]vm/", whose Parent has an empty path and name "vm".
		/// </summary>
		public string ParentDir { get { return string.Format("[{0}]{1}", _datastoreName, _path); } }
		public CSoapPath Parent { get { return PathOnTheSameDatastore(this, ParentDir); } }

		public CSoapPath Combine(string name)
		{
			// Treats this path as a directory: its path and name become the new directory, and the
			// argument becomes the new name.
			return new CSoapPath(_datacenterRef, _hostRef, _datastoreRef, _datastoreGuid, _datastoreName, Combine(_path, _name), name);
		}
		public static string Combine(string dir, string name) { return CommonTools.PathEx.Combine(dir, name, '/'); }

		public string FullName
		{
			// A path of "/" is treated as empty.
			get { return string.Format("[{0}] {1}", _datastoreName, CommonTools.PathEx.Combine(_path == "/" ? "" : _path, _name, '/')); }
		}
		public string ScPath
		{
			// Uses the datastore guid, not the datastore name, in the volumes path.
			get { return string.Format("/vmfs/volumes/{0}/{1}", _datastoreGuid, CommonTools.PathEx.Combine(_path, _name, '/')); }
		}

		public string GetNfcPath(string connName)
		{ return string.Format("nfc://conn:{0},stg:{1}@{2}", connName, _datastoreRef, CommonTools.PathEx.Combine(_path, _name, '/')); }
		/// <summary>
		/// Without a host reference this gives the same string as GetNfcPath.
		/// </summary>
		public string GetNfcHostentPath(string connName)
		{
			if (string.IsNullOrEmpty(_hostRef))
				return string.Format("nfc://conn:{0},stg:{1}@{2}", connName, _datastoreRef, CommonTools.PathEx.Combine(_path, _name, '/'));
			return string.Format("nfc://conn:{0},nfchost:{1},stg:{2}@{3}", connName, _hostRef, _datastoreRef, CommonTools.PathEx.Combine(_path, _name, '/'));
		}
	}
}
