using System;
using CommonTools;

namespace DBManager
{
	/// <summary>
	/// A host's place in a virtual folder (a Folder_Host row)
	/// </summary>
	public class CDBHostInFolder
	{
		MainDs.Folder_HostRow _row;
		CDBManager _man;

		public Guid Id
		{
			get { return _row.id; }
		}

		public Guid FolderId
		{
			get { return _row.folder_id; }
		}

		public Guid HostId
		{
			get { return _row.host_id; }
		}

		static public CDBHostInFolder Get( CDBManager man, Guid id )
		{
			MainDs.Folder_HostRow row = man.MainDS.Folder_Host.FindByid( id );
			if ( row == null )
				throw new CommonException( "Host in folder with id {{{0}}} not found", id.ToString() );
			return new CDBHostInFolder( man, row );
		}

		/// <summary>
		/// Returns true if the host is included in some folder
		/// </summary>
		static public bool ContainsHost( CDBManager man, Guid hostId )
		{
			foreach ( MainDs.Folder_HostRow r in man.MainDS.Folder_Host )
			{
				if ( r.RowState != System.Data.DataRowState.Deleted && r.host_id == hostId )
					return true;
			}
			return false;
		}

		internal CDBHostInFolder( CDBManager man, MainDs.Folder_HostRow row )
		{
			_man = man;
			_row = row;
		}
	}
}
