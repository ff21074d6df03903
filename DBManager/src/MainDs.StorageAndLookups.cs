using System;
using CommonTools;

namespace DBManager
{
	public partial class MainDs
	{
		/// <summary>
		/// Taken by every load, save and refresh of the dataset
		/// </summary>
		public readonly object LOCK_DB = new object();

		/// <summary>
		/// Deployment script that creates the SQL database, next to DBManager.dll
		/// </summary>
		private const string DB_DEPLOY_SCRIPT = "MainDs.sql";

		/// <summary>
		/// Options row that marks the database as updated to version 3.0 (CDBUpdateVersion30)
		/// </summary>
		private static readonly Guid VERSION30_ID = new Guid("DB573E9E-7F4A-497c-937D-F2D6FC11FDEC");

		private int i_LastSeen;
		private bool _myUpdate;
		private bool _initData;
		private bool _updateEnabled = true;
		private bool _synchronizingJobs;
		private System.ComponentModel.ISynchronizeInvoke _synchronizingObject;
		private System.Timers.Timer _timer;
		private System.IO.FileSystemWatcher _dbWatcher;
		private Microsoft.SqlServer.Management.Smo.Server _sqlServer;
		private System.Data.SqlClient.SqlConnection _sqlConnection;
		private System.Data.SqlClient.SqlConnection _sqlRefreshConnection;
		private static string _serverName;
		private static string _instanceName;

		private EventHandler f;
		private EventHandler g;
		private System.IO.FileSystemEventHandler h;
		private ChangeEventHandler i;
		private ChangeEventHandler j;
		private ChangeEventHandler k;
		private ChangeEventHandler l;
		private ChangeEventHandler m;
		private ChangeEventHandler n;
		private ChangeEventHandler o;
		private ChangeEventHandler p;
		private ChangeEventHandler q;
		private ChangeEventHandler t;
		private ChangeEventHandler u;
		private ChangeEventHandler v;

		private delegate void IncrementalUpdateDelegate();

		public enum HostType
		{
			ht_VC = 1
		}

		/// <summary>
		/// Values of ObjectsInBackups.state
		/// </summary>
		public enum ObjectState
		{
			ReplicationStarted = 1
		}

		/// <summary>
		/// Maps Hosts.type to HostType
		/// </summary>
		public static HostType GetHostType(short type)
		{
			return (HostType)type;
		}

		/// <summary>
		/// Brings the SQL database up to the current version: a database without the version 3.0
		/// marker gets it, so the scheduling service runs its jobs.
		/// </summary>
		private void UpdateIfNeeded()
		{
			using (System.Data.SqlClient.SqlCommand c = new System.Data.SqlClient.SqlCommand())
			{
				c.CommandType = System.Data.CommandType.Text;
				c.Connection = SqlConnection;
				c.CommandText = "if not exists (select * from [Options] where [id] = @id) insert into [Options] ([id], [name], [value]) values (@id, @name, @value)";
				c.Parameters.AddWithValue("@id", VERSION30_ID);
				c.Parameters.AddWithValue("@name", "update_version30");
				c.Parameters.AddWithValue("@value", CDBUpdateVersion30.Results.Complete.ToString());

				using (SqlConnectionDoorman s = new SqlConnectionDoorman(SqlConnection))
				{
					c.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Reads the local XML storage into a new dataset (working without SQL)
		/// </summary>
		private MainDs ReadLocalStorage()
		{
			MainDs stored = new MainDs();
			using (new MachineMutex("nosql", "update", true, 15))
			{
				stored.ReadXml(this.GetLocalFilename());
			}
			stored.AcceptChanges();
			return stored;
		}

		public partial class HostsDataTable
		{
			public HostsRow FindByName(string name)
			{
				foreach (HostsRow row in this.Rows)
				{
					if (row.RowState != System.Data.DataRowState.Deleted && string.Equals(row.name, name, StringComparison.InvariantCultureIgnoreCase))
					{
						return row;
					}
				}
				return null;
			}
		}

		public partial class BJobsDataTable
		{
			public BJobsRow FindByName(string name)
			{
				foreach (BJobsRow row in this.Rows)
				{
					if (row.RowState != System.Data.DataRowState.Deleted && string.Equals(row.name, name, StringComparison.InvariantCultureIgnoreCase))
					{
						return row;
					}
				}
				return null;
			}
		}

		public partial class BObjectsDataTable
		{
			public BObjectsRow FindBy_HostId_ObjectId(Guid hostId, string objectId)
			{
				foreach (BObjectsRow row in this.Rows)
				{
					if (row.RowState != System.Data.DataRowState.Deleted && row.host_id == hostId && row.object_id.Equals(objectId, StringComparison.InvariantCultureIgnoreCase))
					{
						return row;
					}
				}
				return null;
			}
		}
	}
}
