/*
 * Wraps one row of the Hosts table in the data set shared through CDBManager, exposing its columns
 * as typed properties and enums. It also provides static lookups by name, id and type. Every
 * property reads or writes the row directly, so edits stay in memory until Save calls UpdateData
 * on the data set. The host type and the stored protocol together decide how a host is reached:
 * GetActualProtocol checks the stored choice and resolves Auto, while GetEffectiveProtocol maps
 * from the type alone. Parent links are stored as a host id, and credential records are found or
 * created lazily on first access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonTools;

namespace DBManager
{
	public class CDBHost
	{
		/// <summary>
		/// Id of the host row that GetLocal looks up; CDBJob.Create also writes it as a new job's
		/// vcb host id.
		/// </summary>
		static public Guid LocalId = new Guid( "6745a759-2205-4cd2-b172-8ec8f7e60ef8" );

		/// <summary>
		/// The live row, not a copy, so several wrappers built over the same row see each other's
		/// edits.
		/// </summary>
		MainDs.HostsRow _row;
		CDBManager _man;
		/// <summary>
		/// Filled on the first read of SshCreds or SoapCreds and kept for the life of this wrapper.
		/// </summary>
		CDBSshCreds _sshCreds;
		CDBSoapCreds _soapCreds;

		public MainDs.HostsRow Row
		{
			get { return _row; }
		}

		public CDBManager DbManager
		{
			get { return _man; }
		}

		public Guid Id
		{
			get { return _row.id; }
		}

		public string Name
		{
			get { return _row.name; }
			set { _row.name = value; }
		}

		public string Reference
		{
			get { return _row.reference; }
			set { _row.reference = value; }
		}

		/// <summary>
		/// Stored as a short in api_version through the ApiVersion cast: Unknown is 0 and the
		/// others follow in declaration order, so inserting or reordering members changes what
		/// saved rows mean.
		/// </summary>
		public enum EApiVersion
		{
			Unknown = 0,
			V20,
			V25,
			V25u2,
            V40
		}

		/// <summary>
		/// Defines API version, reported by the server
		/// </summary>
		public EApiVersion ApiVersion
		{
			get { return (EApiVersion)_row.api_version; }
			set { _row.api_version = (short)value; }
		}

		/// <summary>
		/// Exact string match only. Both "2.5u2" and "2.5u2server" give V25u2, and any other text,
		/// including null, falls to the default and gives Unknown.
		/// </summary>
		public void SetApiVersionFromString( string strApiVersion )
		{
			switch ( strApiVersion )
			{
				case "2.0.0":
					ApiVersion = EApiVersion.V20;
					break;
				case "2.5.0":
					ApiVersion = EApiVersion.V25;
					break;
				case "2.5u2":
					ApiVersion = EApiVersion.V25u2;
					break;
				case "2.5u2server":
					ApiVersion = EApiVersion.V25u2;
					break;
				case "4.0":
					ApiVersion = EApiVersion.V40;
					break;
				default:
					ApiVersion = EApiVersion.Unknown;
					break;
			}
		}


		/// <summary>
		/// The values are stored as numbers in the row, so the existing numbers must not change.
		/// </summary>
		public enum EType
		{
			ESX = 0,
			VC,
			Linux,
			Local,
			ESXDirect,
			Windows = 5,
            ESXi = 6
		}

		/// <summary>
		/// Stored as a short in the protocol column; Create writes Auto, which GetActualProtocol
		/// resolves from the host type.
		/// </summary>
		public enum EProtocol
		{
			Auto = 0,
			Ssh,
			Nfc,
			Local,
			RemoteWin
		}

		public EType Type
		{
			get { return (EType)_row.type; }
			set { _row.type = (short)value; }
		}

		public string TypeDescription
		{
			get
			{
				// ESXDirect and any unnamed numeric value have no case here and fall through to
				// the enum's own name.
				switch ( Type )
				{
					case EType.ESX:
						return "VMware ESX Server";
                    case EType.VC:
                        return "VMware Virtual Center";
                    case EType.Linux:
                        return "Linux Host";
                    case EType.Local:
                        return "My Computer";
                    case EType.Windows:
                        return "Microsoft Windows Host";
                    case EType.ESXi:
                        return "VMware ESXi Server";
				}
				return Type.ToString();
			}
		}

		public string Description
		{
			get { return _row.description; }
			set { _row.description = value; }
		}

		public string Info
		{
			get { return _row.info; }
			set { _row.info = value; }
		}

		public bool IsLocal()
		{
			return Type == EType.Local;
		}

		public bool IsRemoteWin()
		{
			return Type == EType.Windows;
		}

		public bool IsLinux()
		{
			return Type == EType.Linux;
		}

		public bool IsEsx()
		{
			return Type == EType.ESX;
		}

        public bool IsESXi()
        {
            return Type == CDBHost.EType.ESXi;
        }

		public bool IsVc()
		{
			return Type == EType.VC;
		}

		/// <summary>
		/// Compares row ids rather than references, so two wrappers over the same row count as the
		/// same host.
		/// </summary>
		public bool IsSameAs( CDBHost host )
		{
			if ( host == null )
				return false;
			return Id == host.Id;
		}

		//
		// parents
		//

		public Guid ParentId
		{
			get
			{
				// A null parent_id column is reported as Guid.Empty, which HasParent treats as
				// having no parent.
				if ( _row.Isparent_idNull() )
					return Guid.Empty;
				else
					return _row.parent_id;
			}
		}

		public bool HasParent()
		{
			return ParentId != Guid.Empty;
		}
 
		public void SetParent( CDBHost parent )
		{
			// Writes only the id, so parent must not be null; nothing is stored until Save.
			_row.parent_id = parent.Id;
		}

		public CDBHost GetParent()
		{
			return Get( _man, _row.parent_id );
		}
 
		public CDBHost GetSoapConnHost()
		{
			// IsNfcCompatable reads the API version from the host returned here, so a child host
			// is judged by its parent's version.
			if ( HasParent() )
				return GetParent();
			else
				return this;
		}

		/// <summary>
		/// Returns a child host if this is esx or linux. 
		/// </summary>
		public List<CDBHost> GetChildHosts()
		{
			DataRowCollection col = _man.MainDS.Hosts.Rows;
			List<CDBHost> hosts = new List<CDBHost>();
			foreach ( DataRow dataRow in col )
			{
				// Reading a column of a Deleted DataRow throws DeletedRowInaccessibleException, so
				// such rows must be skipped before the cast and the parent check.
				if ( dataRow.RowState == DataRowState.Deleted )
					continue;
				MainDs.HostsRow r = (MainDs.HostsRow)dataRow;
				if ( !r.Isparent_idNull() && r.parent_id == Id )
				{
					// Each match gets a fresh wrapper through Get. The list is empty when no live
					// row names this host as parent.
					hosts.Add( Get( _man, r.id ) );
				}
			}
			return hosts;
		}

		public EProtocol Protocol
		{
			get { return (EProtocol)_row.protocol; }
			set { _row.protocol = (short)value; }
		}

		/// <summary>
		/// Returns actual protocol ( it excludes Auto )
		/// </summary>
		public CDBHost.EProtocol GetActualProtocol()
		{
			//
			// analyze host type
			//
			if( IsLocal() )
			{
				// For each host type, only Auto or the one protocol that type supports is
				// accepted. Any other stored value throws instead of being silently replaced.
				if( ( CDBHost.EProtocol.Auto != Protocol ) &&
					( CDBHost.EProtocol.Local != Protocol ) )
				{
					throw new CommonException( "Protocol \"{0}\" is not supported for the host \"{1}\"",
						Protocol.ToString(), Name );
				}

				return CDBHost.EProtocol.Local;
			}
			else if( IsVc() || IsESXi() )
			{
				if( ( CDBHost.EProtocol.Auto != Protocol ) &&
					( CDBHost.EProtocol.Nfc != Protocol ) )
				{
					throw new CommonException( "Protocol \"{0}\" is not supported for the host \"{1}\"",
						Protocol.ToString(), Name );
				}

				return CDBHost.EProtocol.Nfc;
			}
			else if( IsEsx() )
			{
				// ESX accepts two protocols, so the choice between them is made separately.
				return GetEsxActualProtocol();
			}
			else if( IsLinux() )
			{
				if( ( CDBHost.EProtocol.Auto != Protocol ) &&
					( CDBHost.EProtocol.Ssh != Protocol ) )
				{
					throw new CommonException( "Protocol \"{0}\" is not supported for the host \"{1}\"",
						Protocol.ToString(), Name );
				}

				return CDBHost.EProtocol.Ssh;
			}
			else if( IsRemoteWin() )
			{
				if( ( CDBHost.EProtocol.Auto != Protocol ) &&
					( CDBHost.EProtocol.RemoteWin != Protocol ) )
				{
					throw new CommonException( "Protocol \"{0}\" is not supported for the host \"{1}\"",
						Protocol.ToString(), Name );
				}

				return CDBHost.EProtocol.RemoteWin;
			}
			else
			{
				// Reached for ESXDirect and for any type value with no case above.
				throw new CommonException( "Protocol is not defined for host type \"{0}\"", TypeDescription );
			}
		}

		public bool IsNfcCompatable()
		{
            // True only for V25, V25u2 and V40; V20 and Unknown give false.
            CDBHost.EApiVersion apiVer = GetSoapConnHost().ApiVersion;
            return apiVer == EApiVersion.V25 || apiVer == EApiVersion.V25u2 || apiVer == EApiVersion.V40;
		}

        public bool IsSoapCompatible()
        {
            // Decided by host type alone, with no API version check.
            return (this.Type == EType.ESX) || (this.Type == EType.ESXi) || (this.Type == EType.VC);
        }

		/// <summary>
		/// For ESX we have two variants of protocol: Nfc or SSH
		/// </summary>
		private CDBHost.EProtocol GetEsxActualProtocol()
		{
			if( ( CDBHost.EProtocol.Auto != Protocol ) &&
				( CDBHost.EProtocol.Nfc != Protocol ) &&
				( CDBHost.EProtocol.Ssh != Protocol ) )
			{
				throw new CommonException( "Protocol \"{0}\" is not supported for the host \"{1}\"",
					Protocol.ToString(), Name );
			}

			// With Auto, Nfc is chosen only when the API version allows it and ssh credentials are
			// not enabled. For example, a V20 host, or a V40 host with enabled ssh credentials,
			// gets Ssh. Reading SshCreds here may create a credential record.
			if( CDBHost.EProtocol.Auto == Protocol )
			{
				if( IsNfcCompatable() && !SshCreds.Enabled )
				{
					return CDBHost.EProtocol.Nfc;
				}

				return CDBHost.EProtocol.Ssh;
			}

			// After the check above only Ssh or Nfc can remain, so the final return covers Nfc.
			if( CDBHost.EProtocol.Ssh == Protocol )
			{
				return CDBHost.EProtocol.Ssh;
			}

			return CDBHost.EProtocol.Nfc;
		}

        /// <summary>
        /// Returns actual protocol ( it excludes Auto )
        /// </summary>
        public CDBHost.EProtocol GetEffectiveProtocol()
        {
            //
            // analyze host type
            //
           if (IsLocal())
                {
                    // Unlike GetActualProtocol, this never rejects a stored protocol and never
                    // checks the API version or credentials. An ESX host gets Nfc only when Nfc
                    // was chosen explicitly, so an ESX host left on Auto maps to Ssh here.
                    return CDBHost.EProtocol.Local;
                }
            else if (IsVc() || IsESXi() || (IsEsx() && Protocol == EProtocol.Nfc))
                {
                    return CDBHost.EProtocol.Nfc;
                }
			else if( IsLinux() || IsEsx() )
			{
				return CDBHost.EProtocol.Ssh;
			}
			else if( IsRemoteWin() )
			{
				return CDBHost.EProtocol.RemoteWin;
			}
			else
			{
				throw new CommonException("Effective protocol is not defined for host type \"{0}\"", TypeDescription);
			}
        }

		public CDBSshCreds SshCreds
		{
			get
			{
				// Looks up an existing record for this host and creates one only when none is
				// found. The result is cached, so later reads return the same instance.
				if ( _sshCreds == null ) 
				{
					_sshCreds = CDBSshCreds.Find( this );
					if ( _sshCreds == null )
					{
						_sshCreds = CDBSshCreds.Create( this );
					}
				}
				return _sshCreds;
			}
		}

		public CDBSoapCreds SoapCreds
		{
			get
			{
				// Same find-or-create and cache pattern as SshCreds.
				if ( _soapCreds == null ) 
				{
					_soapCreds = CDBSoapCreds.Find( this );					
					if ( _soapCreds == null )
					{
						_soapCreds = CDBSoapCreds.Create( this );
					}
				}
				return _soapCreds;
			}
		}

		static public CDBHost Create( CDBManager man, string name, string reference, EType type )
		{
			LogFile.AppendToLog( 1, "Creating host, name \"{0}\", type \"{1}\")", name, type.ToString() );

			MainDs.HostsRow row = man.MainDS.Hosts.NewHostsRow();

			row.id = Guid.NewGuid();
			row.name = name;
			row.ip = "0.0.0.0";
			row.type = (short)type;
			row.reference = reference;
			row.protocol = (short)EProtocol.Auto;

			man.MainDS.Hosts.AddHostsRow( row );
			return new CDBHost( man, row );
		}

		public void Save()
		{
			// Calls UpdateData on the shared data set rather than on this row alone.
			_man.MainDS.UpdateData();
		}

		public void Delete()
		{
			// Only marks the row Deleted in the table, which is why the row scans in these files
			// skip Deleted rows.
			_row.Delete();
		}

		static public CDBHost Find( CDBManager man, string name )
		{
			MainDs.HostsRow row = man.MainDS.Hosts.FindByName( name );

			// Returns null when nothing matches; the Get overloads turn that case into a
			// CommonException.
			if ( row != null )
				return new CDBHost( man, row );
			else
				return null;
		}

		static public CDBHost Get( CDBManager man, string name )
		{
			CDBHost host = Find( man, name );
			if ( host == null )
				throw new CommonException( "Host \"{0}\" not found", name );
			return host;
		}

		static public CDBHost Find( CDBManager man, Guid id )
		{
			MainDs.HostsRow row = man.MainDS.Hosts.FindByid( id );

			if ( row != null )
				return new CDBHost( man, row );
			else
				return null;
		}

		static public CDBHost Get( CDBManager man, Guid id )
		{
			CDBHost host = Find( man, id );
			if ( host == null )
				throw new CommonException( "Host {{{0}}} not found", id.ToString() );
			return host;
		}

		static public CDBHost GetLocal( CDBManager man )
		{
			// Looks the row up by LocalId.
			MainDs.HostsRow row = man.MainDS.Hosts.FindByid( LocalId );
			return new CDBHost( man, row );
		}

		static public List<CDBHost> GetByType( CDBManager man, EType type )
		{
			List<CDBHost> hosts = new List<CDBHost>();
			// The filter uses the numeric value because type is stored as a short; for example,
			// Linux becomes "type = 2".
			MainDs.HostsRow[] rows = (MainDs.HostsRow[])man.MainDS.Hosts.Select(
				String.Format( "type = {0}", (int)type ) );
			foreach ( MainDs.HostsRow r in rows )
			{
				hosts.Add( new CDBHost( man, r ) );
			}
			return hosts;
		}

		public List<CDBHostInFolder> GetHostInfolder()
		{
			List<CDBHostInFolder> result = new List<CDBHostInFolder>();

			// Follows the data set relation from this host row to its Folder_Host rows and wraps
			// each one by its id.
			foreach ( MainDs.Folder_HostRow r in _row.GetFolder_HostRows() )
			{
                result.Add(CDBHostInFolder.Get(_man, r.id));
			}
			return result;
		}

		/// <summary>
		/// Returns true if this host is included in a virtual folder
		/// </summary>	
		public bool IsInFolders()
		{
			return CDBHostInFolder.ContainsHost( _man, this.Id );
		}

		//
		// Implementation
		//

		internal CDBHost( CDBManager man, MainDs.HostsRow row )
		{
			// Internal, so outside code obtains wrappers through the static Create, Find, Get and
			// GetLocal methods.
			_man = man;
			_row = row;
		}
	}
}
