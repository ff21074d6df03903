/*
 * Base for an item on a datastore, tying a CSoapPath to the CSoapDatastore it lives on, with
 * subclasses supplying Delete and GetSize. Find picks the datastore class by whether the
 * connection supports file operations. It then tries a file at the path before a directory and
 * returns null if neither exists, while Get throws in that case.
 */
namespace IxreRex
{
	public abstract class CSoapDatastoreItem
	{
		CSoapPath _path;
		protected CSoapDatastore _datastore;

		public abstract void Delete();
		public abstract long GetSize();

		public CSoapPath Path { get { return _path; } }
		public string FullName { get { return _path.FullName; } }
		/// <summary>
		/// Recomputed on each read from the path and the datastore connection's host.
		/// </summary>
		public string NfcPath { get { return Path.GetNfcHostentPath(_datastore.Connection.Host); } }
		public CSoapDatacenter Datacenter { get { return _datastore.Datacenter; } }
		public CSoapDatastore Datastore { get { return _datastore; } }

		internal CSoapDatastoreItem(CSoapPath path, CSoapDatastore datastore)
		{
			_datastore = datastore;
			_path = path;
		}

		public static CSoapDatastoreItem Find(CSoapConnection conn, CSoapPath path)
		{
			CSoapDatastore ds;
			if (!conn.ExistFileOperations())
				ds = new CSoapDatastore(conn, path.DatastoreRef, path.DatacenterRef);
			else
				ds = new CSoapDatastore25(conn, path.DatastoreRef, path.DatacenterRef);

			CSoapDatastoreItem retVal = CSoapDatastoreFile.Find(ds, path.FullName);
			if (retVal == null)
				retVal = CSoapDatastoreDirectory.Find(ds, path.FullName);

			return retVal;
		}
		public static CSoapDatastoreItem Get(CSoapConnection conn, CSoapPath path)
		{
			CSoapDatastoreItem retVal = Find(conn, path);
			if (retVal == null)
				throw new CommonTools.CommonException("Item \"{0}\" not found", path.FullName);
			return retVal;
		}
	}
}
