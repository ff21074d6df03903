using System;
using System.Runtime.CompilerServices;
using CommonTools;
using System.Collections.Generic;

namespace DBManager
{
	/// <summary>
	///Represents a strongly typed in-memory cache of data.
	///</summary>
	public partial class MainDs
	{
		/// <summary>
		/// Saves pending changes to SQL Server, or to the local XML file when working without SQL,
		/// and returns the number of rows sent. After a save it accepts all changes locally and
		/// raises the handler in g.
		/// </summary>
		public int UpdateData()
		{
			lock (LOCK_DB)
			{
				int rows = 0;

				if (HasChanges() == false)
				{
					return rows;
				}

				// The file watcher sees our own write as a change. Watcher_Changed clears this
				// flag and skips one notification, so clients are not told to reload data they
				// just saved.
				_myUpdate = true; // no need to update from db if we send data by ourselves
				if (SOptions.Instance.WorkWithoutSQL)
				{
					// The machine-wide mutex keeps other processes on this host from writing the
					// XML file at the same time.
					using (MachineMutex mutex = new MachineMutex("nosql", "update", true, 15))
					{
						if (_updateEnabled)
						{
							WriteXml(this.GetLocalFilename());
						}
						else
						{
							// When updates are disabled it returns before AcceptChanges, so
							// pending changes stay in the dataset and are saved by a later call.
							return rows;
						}
					}
				}
				else
				{
					InitDb();

					// Adding must be ordered: Foreign key rows must be added first not to violate reference

					rows += DBService.UpdateTable(this.SqlConnection, Hosts, "Hosts", System.Data.DataRowState.Added);

					// Links from folders to hosts are deleted before any folder. A folder may be
					// deleted only after nothing refers to it.
					rows += DBService.UpdateTable(this.SqlConnection, Folder_Host, "Folder_Host", System.Data.DataRowState.Deleted);
					// Deleted folders are sent from the deepest child up to the root, so no child
					// row still points at a parent that is already gone.
					rows += CascadeDelete(Folders, "id", "parent_id");
					rows += DBService.UpdateTable(this.SqlConnection, Folders, "Folders", System.Data.DataRowState.Added);
					// adding new licensed hosts must be after Hosts adding due to possible foreign key contraint error
					rows += DBService.UpdateTable(this.SqlConnection, LicensedHosts, "LicensedHosts", System.Data.DataRowState.Added);

					// This runs after CascadeDelete. CascadeDelete has already sent the deleted
					// folders and restored them as unchanged rows, so this call finds mostly
					// modified rows.
					rows += DBService.UpdateTable(this.SqlConnection, Folders, "Folders", System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
					// New folder links need both their folder and their host, so they come after
					// the Hosts and Folders inserts.
					rows += DBService.UpdateTable(this.SqlConnection, Folder_Host, "Folder_Host", System.Data.DataRowState.Added | System.Data.DataRowState.Modified);

					rows += DBService.UpdateTable(this.SqlConnection, Ssh_creds, "Ssh_creds", System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
					rows += DBService.UpdateTable(this.SqlConnection, Soap_creds, "Soap_creds", System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);

					// Only modified session rows go here. Inserts and deletes of sessions come
					// later, after the rows they depend on exist.
					rows += DBService.UpdateTable(this.SqlConnection, BSessions, "BSessions", System.Data.DataRowState.Modified);
					rows += DBService.UpdateTable(this.SqlConnection, BSessionInfo, "BSessionInfo", System.Data.DataRowState.Modified);

					// Rows that link objects to backups or jobs are deleted before the BObjects
					// and BJobs rows they refer to.
					rows += DBService.UpdateTable(this.SqlConnection, ObjectsInBackups, "ObjectsInBackups", System.Data.DataRowState.Deleted);
					rows += DBService.UpdateTable(this.SqlConnection, ObjectsInJobs, "ObjectsInJobs", System.Data.DataRowState.Deleted);
					rows += DBService.UpdateTable(this.SqlConnection, BObjects, "BObjects", System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);

					// Backups are deleted before BJobs, so no backup row still points at a job
					// that is being deleted.
					rows += DBService.UpdateTable(this.SqlConnection, Backups, "Backups", System.Data.DataRowState.Deleted);
					rows += DBService.UpdateTable(this.SqlConnection, BJobs, "BJobs", System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
					// Object-to-job links need both their job and their object, so they are added
					// after BJobs and BObjects.
					rows += DBService.UpdateTable(this.SqlConnection, ObjectsInJobs, "ObjectsInJobs", System.Data.DataRowState.Added | System.Data.DataRowState.Modified);

					rows += DBService.UpdateTable(this.SqlConnection, Backups, "Backups", System.Data.DataRowState.Added);
					rows += DBService.UpdateTable(this.SqlConnection, Backups, "Backups", System.Data.DataRowState.Modified);

					// When unfinished session is added other operations may be added in it before it is ended.
					// That's why BSessions should be modified AFTER all insert/updates but BEFORE modifying related tables: delete and update
					// Although BObjects are added before all almost all other operations, it also should be modified before BJobs
					// But none of these operations (BJobs insertion and BSession insertion) happen simultaneously: jobs are created (one transaction)
					// and then sessions are created and inserted by MS SQL server service  

					// If we add ObjectInBackups and modiify backups BEFORE backups are inserted we will get
					// foreign key constraint violation
					rows += DBService.UpdateTable(this.SqlConnection, ObjectsInBackups, "ObjectsInBackups", System.Data.DataRowState.Added);
					// Modified links are sent after the inserts, so a link row whose backup was
					// just added can refer to it.
					rows += DBService.UpdateTable(this.SqlConnection, ObjectsInBackups, "ObjectsInBackups", System.Data.DataRowState.Modified);

					// Session info and sessions are added and deleted after all the job and backup
					// rows they may depend on.
					rows += DBService.UpdateTable(this.SqlConnection, BSessionInfo, "BSessionInfo", System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
					rows += DBService.UpdateTable(this.SqlConnection, BSessions, "BSessions", System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);

					// Hosts are deleted last, once no folder link or licensed host row refers to
					// them any more.
					rows += DBService.UpdateTable(this.SqlConnection, Hosts, "Hosts", System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
					rows += DBService.UpdateTable(this.SqlConnection, LicensedHosts, "LicensedHosts", System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);

					rows += DBService.UpdateTable(this.SqlConnection, Options, "Options", System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
				}

				// This runs for both the SQL and the XML path. It marks every row unchanged, so
				// HasChanges returns false until the next edit.
				AcceptChanges();
				if (g != null)
				{
					g(this, EventArgs.Empty);
				}

				return rows;
			}
		}

		private string GetLocalFilename()
		{
			return String.Format("{0}\\Cyleno\\FastSCP and Backup\\database.xml", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));
		}

		/// <summary>
		/// Deletes rows of a self-referencing table one level at a time, from the leaves up, and
		/// returns the number of rows sent. For example, if A is the parent of B and B is the
		/// parent of C, the first pass sends C, the second B, and the third A.
		/// </summary>
		public int CascadeDelete(System.Data.DataTable parTable, string parParentColumn, string parChildColumn)
		{
			int rows = 0;

			// This works on a copy that holds only the deleted rows. When the table has no deleted
			// rows, the result is null and nothing is sent.
			System.Data.DataTable deletedRows = DBService.GetChanges(parTable, System.Data.DataRowState.Deleted);

			if (deletedRows == null)
			{
				return rows;
			}

			// Deleted rows cannot be read, so the copy is restored first to make its parent and
			// child values readable.
			deletedRows.RejectChanges();
			List<System.Data.DataRow> rowsToDelete = new List<System.Data.DataRow>();
			foreach (System.Data.DataRow row in deletedRows.Rows)
			{
				// A row may go in this pass only if no other deleted row names it as its parent,
				// so that it is a leaf among the deleted rows.
				bool mayBeDeleted = true;
				foreach (System.Data.DataRow check in deletedRows.Rows)
				{
					if (row[parParentColumn].ToString() == check[parChildColumn].ToString() && row != check)
					{
						mayBeDeleted = false;
					}

					if (!mayBeDeleted)
					{
						break;
					}
				}

				if (mayBeDeleted)
				{
					rowsToDelete.Add(row);
				}
			}

			foreach (System.Data.DataRow row in rowsToDelete)
			{
				row.Delete();
			}

			// Only the leaf rows are marked deleted in the copy at this point, so only they reach
			// the database in this pass.
			rows += DBService.UpdateTable(this.SqlConnection, deletedRows, deletedRows.TableName, System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);

			foreach (System.Data.DataRow row in rowsToDelete)
			{
				// The sent rows are restored so their key values can be read when they are matched
				// below.
				row.RejectChanges();
			}

			// delete child rows logic
			foreach (System.Data.DataRow row in rowsToDelete)
			{
				foreach (System.Data.DataRow child in parTable.Rows)
				{
					if (child.RowState == System.Data.DataRowState.Deleted)
					{
						child.RejectChanges();
					}

					// Drops the matching row from the source table itself, so the later Folders
					// update does not send it a second time.
					if (row[parParentColumn].ToString() == child[parParentColumn].ToString())
					{
						child.Delete();
						parTable.Rows.Remove(child);
						break;
					}
				}

				deletedRows.Rows.Remove(row);
			}

			// The rows left over were not leaves. They are marked deleted again and go to the next
			// recursive pass.
			foreach (System.Data.DataRow row in deletedRows.Rows)
			{
				row.Delete();
			}

			// Each pass removes at least every current leaf, so the set of remaining rows shrinks
			// until it is empty.
			if (deletedRows.Rows.Count > 0)
			{
				rows += this.CascadeDelete(deletedRows, parParentColumn, parChildColumn);
			}
			
			return rows;
		}

		/// <summary>
		/// Local changes are saved before the reload, so FillData does not discard them.
		/// </summary>
		public void RefreshData()
		{
			UpdateData();
			FillData();
		}

		/// <summary>
		/// If some of DB files in watched directory are changed, client program should
		/// reflect this changes and update data from database
		/// </summary>
		public event System.IO.FileSystemEventHandler DBChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.h = (System.IO.FileSystemEventHandler)System.Delegate.Combine(this.h, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.h = (System.IO.FileSystemEventHandler)System.Delegate.Remove(this.h, value);
			}
		}

		private void Watcher_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			// One change event is dropped after each save of our own. See the flag set in
			// UpdateData.
			if (this._myUpdate)
			{
				this._myUpdate = false;
				return;
			}
			// The delegate is copied to a local first, so a handler removed on another thread
			// cannot leave a null between the check and the call.
			System.IO.FileSystemEventHandler eventHandler = this.h;
			if (eventHandler != null)
			{
				eventHandler(sender, e);
			}
		}

		private void init_ds()
		{
			// The guard makes this safe to call more than once. Handlers are attached only once
			// until clear_ds runs.
			if (!this._initData)
			{
				this.Folders.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Folder_Host.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Hosts.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.BJobs.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.BObjects.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.ObjectsInJobs.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Backups.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.ObjectsInBackups.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Ssh_creds.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Soap_creds.TableNewRow += new System.Data.DataTableNewRowEventHandler(this.TableNewRow);

				if (_dbWatcher != null)
				{
					_dbWatcher.Changed -= new System.IO.FileSystemEventHandler(Watcher_Changed);
					_dbWatcher.Dispose();
					_dbWatcher = null;
				}

				_initData = true;
			}
		}

		private void clear_ds()
		{
			if (_initData)
			{
				// The data is cleared and accepted before the handlers are detached, so no pending
				// deletes remain afterwards.
				this.Clear();
				AcceptChanges();

				this.Folders.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Folder_Host.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Hosts.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.BJobs.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.BObjects.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.ObjectsInJobs.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Backups.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.ObjectsInBackups.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Ssh_creds.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);
				this.Soap_creds.TableNewRow -= new System.Data.DataTableNewRowEventHandler(this.TableNewRow);

				if (_dbWatcher != null)
				{
					_dbWatcher.Changed -= new System.IO.FileSystemEventHandler(Watcher_Changed);
					_dbWatcher.Dispose();
				}

				_initData = false;
			}
		}

		/// <summary>
		/// Gives a new row a fresh id and sets its date/time columns to the current time
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TableNewRow(object sender, System.Data.DataTableNewRowEventArgs e)
		{
			// Every key is a new Guid made on the client, so a row can be linked to others before
			// it reaches the database.
			e.Row["id"] = System.Guid.NewGuid();
			System.Data.DataTable table = e.Row.Table;
			if (table != null)
			{
				foreach (System.Data.DataColumn dc in table.Columns)
				{
					if (dc.DataType == typeof(System.DateTime))
					{
						// Every DateTime column gets local time, not UTC. A caller who needs
						// another value has to set it after the row is created.
						e.Row[dc] = System.DateTime.Now;
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Handlers and the watcher are released before the base dataset is disposed.
			this.clear_ds();
			base.Dispose(disposing);
		}

		private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (SOptions.Instance.WorkWithoutSQL)
			{
				return;
			}

			if (_initData == false)
			{
				return;
			}

			// TryEnter skips this tick if the previous one is still running, so timer updates
			// never overlap.
			if (System.Threading.Monitor.TryEnter(_timer) == false)
			{
				return;
			}

			try
			{
				UpdateJobInfoWithCheckChanges();
			}
			catch (System.Exception exc)
			{
				// Errors are logged and not thrown further, so one failed refresh does not stop
				// the timer.
				CCatcher.Write(new CommonException(exc, "Failed update from database by timer"));
			}

			finally
			{
				System.Threading.Monitor.Exit(_timer);
			}
		}

		public void UpdateAll()
		{
			if (SOptions.Instance.WorkWithoutSQL)
			{
				// nosql variant works in another thread, so no need for locking
				this.Clear();
				// In XML mode all data is reloaded from scratch. In SQL mode only the changes
				// since the last seen index are pulled.
				this.FillData();
			}
			else
			{
				UpdateJobInfo();
			}
		}

		/// <summary>
		/// Deleguate for BSession rows modifiation event (jobs endings and blocks endings) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterUpdateBSessionsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				i = (ChangeEventHandler)Delegate.Combine(i, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				i = (ChangeEventHandler)Delegate.Remove(i, value);
			}
		}

		/// <summary>
		/// Deleguate for BSession rows deletion events (consequenses of rollbacks) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterDeleteBSessionsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				j = (ChangeEventHandler)Delegate.Combine(j, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				j = (ChangeEventHandler)Delegate.Remove(j, value);
			}
		}

		/// <summary>
		/// Deleguate for BSession rows insertion event (new jobs/block start) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterInsertBSessionsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				k = (ChangeEventHandler)Delegate.Combine(k, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				k = (ChangeEventHandler)Delegate.Remove(k, value);
			}
		}

		/// <summary>
		/// Deleguate for BSession event rows deletion events (consequenses of rollbacks) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterDeleteBSessionInfoRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				l = (ChangeEventHandler)Delegate.Combine(l, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				l = (ChangeEventHandler)Delegate.Remove(l, value);
			}
		}

		/// <summary>
		/// Deleguate for BSession event rows modifiation event (jobs endings and blocks endings) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterUpdateBSessionInfoRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m = (ChangeEventHandler)Delegate.Combine(m, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m = (ChangeEventHandler)Delegate.Remove(m, value);
			}
		}

		/// <summary>
		/// Deleguate for BSession event rows insertion event (new jobs/block start) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterInsertBSessionInfoRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				n = (ChangeEventHandler)Delegate.Combine(n, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				n = (ChangeEventHandler)Delegate.Remove(n, value);
			}
		}

		/// <summary>
		/// Deleguate for BJobs rows modifiation event will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterUpdateBJobsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				o = (ChangeEventHandler)Delegate.Combine(o, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				o = (ChangeEventHandler)Delegate.Remove(o, value);
			}
		}

		/// <summary>
		/// Deleguate for BJobs rows insertion event will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterInsertBJobsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				p = (ChangeEventHandler)Delegate.Combine(p, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				p = (ChangeEventHandler)Delegate.Remove(p, value);
			}
		}

		/// <summary>
		/// Deleguate for BJobs rows deletion events (consequenses of rollbacks) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterDeleteBJobsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				q = (ChangeEventHandler)Delegate.Combine(q, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				q = (ChangeEventHandler)Delegate.Remove(q, value);
			}
		}

		/// <summary>
		/// Deleguate for Backups rows modifiation event will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterUpdateBackupsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				t = (ChangeEventHandler)Delegate.Combine(t, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				t = (ChangeEventHandler)Delegate.Remove(t, value);
			}
		}

		/// <summary>
		/// Deleguate for Backups rows insertion event will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterInsertBackupsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				u = (ChangeEventHandler)Delegate.Combine(u, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				u = (ChangeEventHandler)Delegate.Remove(u, value);
			}
		}

		/// <summary>
		/// Deleguate for Backups rows deletion events (consequenses of rollbacks) will be fired after such event occured
		/// </summary>
		public event ChangeEventHandler AfterDeleteBackupsRow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				v = (ChangeEventHandler)Delegate.Combine(v, value);
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				v = (ChangeEventHandler)Delegate.Remove(v, value);
			}
		}

		/// <summary>
		/// Updates DataSet with changes which occurred since last update using last seen index updated in each row
		/// </summary>
		private void UpdateJobInfo()
		{
			lock (LOCK_DB)
			{
				if (HasChanges())
				{
					LogFile.AppendToLog(3, "Staring incremental update of dataset with changes!");
				}

				using (SqlConnectionDoorman s = new SqlConnectionDoorman(SqlRefreshConnection))
				{
					IncrementalUpdate();
				}
			}
		}

		/// <summary>
		/// Check table for changes before updating (SQL - server side etc) 
		/// </summary>
		private void UpdateJobInfoWithCheckChanges()
		{
			// Warning: Data may be still ok, because changes may be rejected
			if (HasChanges())
			{
				LogFile.AppendToLog(String.Format("Won't update - there are changes in DS"), 5);
				return;
			}

			using (new SqlConnectionDoorman(SqlRefreshConnection))
			{
				// When the dataset is bound to UI, the update runs on that object's thread so
				// bound controls are changed on the right thread.
				if (_synchronizingObject != null && _synchronizingObject.InvokeRequired)
				{
					_synchronizingObject.Invoke(new IncrementalUpdateDelegate(IncrementalUpdate), null);
				}
				else
				{
					IncrementalUpdate();
				}
			}
		}

		/// <summary>
		/// Pulls every change with an index greater than i_LastSeen, applies it to the dataset, and
		/// raises the matching After* events.
		/// </summary>
		private void IncrementalUpdate()
		{
			lock (LOCK_DB)
			{
				// The index is read into a local and written back only after every change has been
				// applied. If reading fails and the exception is rethrown, the same changes are
				// fetched again next time.
				int lastSeen = i_LastSeen;
				List<Changes> changes = new List<Changes>();
				using (new SqlConnectionDoorman(SqlRefreshConnection))
				{
					using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand())
					{
						command.CommandType = System.Data.CommandType.Text;
						command.CommandText = "select * from dbo.GetChangeList(@last_seen_index)";
						command.Connection = SqlRefreshConnection;
						command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@last_seen_index", System.Data.SqlDbType.Int));
						command.Parameters[0].Value = lastSeen;

						using (System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader())
						{

							if (reader.HasRows)
							{
								int oldRowsCount = 0;
								try
								{
									while (reader.Read())
									{
										string name = (string)reader["table_name"];
										Guid id = (Guid)reader["row_id"];
										int change = (int)reader["change_type"];
										int newLastSeen = (int)reader["id"];
										// Remember the highest change index seen
										if (lastSeen < newLastSeen)
										{
											lastSeen = newLastSeen;
										}
										changes.Add(new Changes(name, id, change));
									}
								}
								catch (Exception exc)
								{
									CCatcher.Write(new CommonException(exc, "Failed to read changed data. Last seen index {0}", lastSeen));
									LogFile.AppendToLog(1, "There {0} changed rows found", reader.HasRows ? "are" : "are no");
									if (oldRowsCount < changes.Count)
									{
										for (int i = oldRowsCount; i < changes.Count; i++)
										{
											Changes c = changes[i];
											LogFile.AppendToLog(1, "Change '{0}': {1}, {2}", c.Change, c.Name, c.ID);
										}
									}
									// The rows read before the failure are logged first, then the
									// error is rethrown to the caller.
									throw;
								}
							}
						}
					}
				}

				using (new SqlConnectionDoorman(SqlRefreshConnection))
				{
					bool bConstraint = this.EnforceConstraints;
					// Constraints are turned off while changes are applied one by one, because a
					// child row may arrive before its parent. The previous setting is restored
					// afterwards.
					this.EnforceConstraints = false;

					foreach (Changes ch in changes)
					{
						switch (ch.Change)
						{
							// Delete events are raised before the row is removed, so handlers can
							// still read the row.
							case 2: // Deleted 

								if (ch.Name == "BSessions")
								{
									if (j != null)
									{
										j(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "BSessionInfo")
								{
									if (l != null)
									{
										l(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "BJobs")
								{
									if (q != null)
									{
										q(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "Backups")
								{
									if (v != null)
									{
										v(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "ObjectsInBackups")
								{
									// The backup that owns the removed link gets an update event.
									// This works only while the link row is still in the dataset.
									MainDs.ObjectsInBackupsRow tempRow = ObjectsInBackups.FindByid(ch.ID);
									if (tempRow != null)
									{
										if (tempRow.BackupsRow != null)
										{
											System.Guid backup = tempRow.BackupsRow.id;
											if (t != null)
											{
												t(this, new ChangeEventArgs(backup));
											}
										}
									}
								}

								System.Data.DataRow row = this.Tables[ch.Name].Rows.Find(ch.ID);
								if (row != null)
								{
									row.Delete();
									// AcceptChanges right after Delete removes the row for good,
									// so the next UpdateData will not send this delete back to the
									// server.
									row.AcceptChanges();
								}
								break;
							case 0: // Inserted
								// The new row is filled first, so the insert handlers and the
								// parent lookups below can find it.
								FillRow(ch);
								if (ch.Name == "BSessions")
								{
									if (k != null)
									{
										k(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "BSessionInfo")
								{
									if (n != null)
									{
										n(this, new ChangeEventArgs(ch.ID));
									}

									MainDs.BSessionInfoRow tempRow = BSessionInfo.FindByid(ch.ID);
									if (tempRow != null)
									{
										if ((tempRow.BSessionsRow != null) && (i != null))
										{
											// A new info row also counts as an update of the
											// session it belongs to.
											i(this, new ChangeEventArgs(tempRow.BSessionsRow.id));
										}
									}
								}
								else if (ch.Name == "BJobs")
								{
									if (p != null)
									{
										p(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "Backups")
								{
									if (u != null)
									{
										u(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "ObjectsInBackups")
								{
									MainDs.ObjectsInBackupsRow tempRow = ObjectsInBackups.FindByid(ch.ID);
									if (tempRow != null)
									{
										if ((tempRow.BackupsRow != null) && (t != null))
										{
											t(this, new ChangeEventArgs(tempRow.BackupsRow.id));
										}
									}
								}
								break;
							case 1: // Updated
								// The adapter matches the key added by AddWithKey and overwrites
								// the existing row in place.
								FillRow(ch);
								if (ch.Name == "BSessions")
								{
									MainDs.BSessionsRow tempRow = BSessions.FindByid(ch.ID);
									if (tempRow != null)
									{
										if ((tempRow.BJobsRow != null) && (o != null))
										{
											// A session update also raises an update for its job,
											// so job views can refresh the state of their
											// sessions.
											o(this, new ChangeEventArgs(tempRow.BJobsRow.id));
										}
									}

									if (i != null)
									{
										i(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "BSessionInfo")
								{
									if (m != null)
									{
										m(this, new ChangeEventArgs(ch.ID));
									}

									MainDs.BSessionInfoRow tempRow = BSessionInfo.FindByid(ch.ID);
									if (tempRow != null)
									{
										if ((tempRow.BSessionsRow != null) && (i != null))
										{
											i(this, new ChangeEventArgs(tempRow.BSessionsRow.id));
										}
									}
								}
								else if (ch.Name == "BJobs")
								{
									if (o != null)
									{
										o(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "Backups")
								{
									if (t != null)
									{
										t(this, new ChangeEventArgs(ch.ID));
									}
								}
								else if (ch.Name == "ObjectsInBackups")
								{
									MainDs.ObjectsInBackupsRow tempRow = ObjectsInBackups.FindByid(ch.ID);
									if (tempRow != null)
									{
										if ((tempRow.BackupsRow != null) && (t != null))
										{
											t(this, new ChangeEventArgs(tempRow.BackupsRow.id));
										}
									}
								}
								break;
						}
					}

					EnforceConstraints = bConstraint;
					i_LastSeen = lastSeen;
				}
			}
		}

		/// <summary>
		/// Fills row from database in dataset 
		/// </summary>
		/// <param name="ch">row description</param>
		private void FillRow(Changes ch)
		{
			using (System.Data.SqlClient.SqlCommand c = new System.Data.SqlClient.SqlCommand())
			{
				c.CommandType = System.Data.CommandType.Text;
				c.Connection = SqlRefreshConnection;
				// Replace brackets to reduce chance of sql injection in cmd string
				c.CommandText = String.Format("Select * From [{0}] Where id='{1}'", ch.Name.Replace("]", "]]"), ch.ID.ToString());

				using (System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter())
				{
					// AddWithKey brings the primary key along, so Fill updates an existing row
					// instead of adding a copy of it.
					da.MissingSchemaAction = System.Data.MissingSchemaAction.AddWithKey;
					da.SelectCommand = c;
					da.Fill(this.Tables[ch.Name]);
				}
			}
		}

		/// <summary>
		/// Fills given datatable with information from db
		/// (e.g. useful for Backups and ObjectsInBackups)
		/// </summary>
		public void FillTable(System.Data.DataTable table)
		{
			if (SOptions.Instance.WorkWithoutSQL)
			{
				using (MainDs stored = this.ReadLocalStorage())
				{
					table.Merge(stored.Tables[table.TableName], false, System.Data.MissingSchemaAction.Ignore);
				}
				return;
			}

			using (System.Data.SqlClient.SqlCommand c = new System.Data.SqlClient.SqlCommand())
			{
				c.CommandType = System.Data.CommandType.Text;
				c.Connection = SqlRefreshConnection;
				// Replace brackets to reduce chance of sql injection in cmd string
				c.CommandText = String.Format("Select * From [{0}]", table.TableName.Replace("]", "]]"));

				using (System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter())
				{
					da.MissingSchemaAction = System.Data.MissingSchemaAction.AddWithKey;
					da.SelectCommand = c;
					da.Fill(table);
				}
			}
		}

		/// <summary>
		/// Retrieve last update rows changed count
		/// </summary>
		protected int LastUpdateCount()
		{
			// The local XML storage keeps no change log
			if (SOptions.Instance.WorkWithoutSQL)
			{
				return 0;
			}

			using (System.Data.SqlClient.SqlCommand c = new System.Data.SqlClient.SqlCommand())
			{
				c.CommandType = System.Data.CommandType.StoredProcedure;
				c.CommandText = "dbo.GetLastChange";
				c.Connection = SqlRefreshConnection;
				c.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Variant, 0, System.Data.ParameterDirection.ReturnValue, true, ((byte)(0)), ((byte)(0)), "", System.Data.DataRowVersion.Current, null));

				using (SqlConnectionDoorman s = new SqlConnectionDoorman(SqlRefreshConnection))
				{
					c.ExecuteNonQuery();
					object result = c.Parameters[0].Value;
					// A result that is not an int, such as null from an empty change log, is
					// returned as 0.
					return (result is int) ? (int)result : 0;
				}
			}
		}

		/// <summary>
		/// Splits a script into batches on lines that are just GO, in any case. A GO line with
		/// spaces or a comment is kept as part of the batch. Text after the last GO is never added
		/// to the list.
		/// </summary>
		private System.Collections.Specialized.StringCollection ReadTSQLScript(System.IO.StreamReader reader)
		{
			System.Collections.Specialized.StringCollection commandsList = new System.Collections.Specialized.StringCollection();
			System.Text.StringBuilder command = new System.Text.StringBuilder();
			System.Text.StringBuilder whole = new System.Text.StringBuilder("\n");
			
			while (!reader.EndOfStream)
			{
				string line = reader.ReadLine();
				whole.AppendFormat("{0}\n", line);
				// GO is a batch separator for client tools, not T-SQL, so it must not be sent to
				// the server.
				if (line.ToUpper() == "GO")
				{
					commandsList.Add(command.ToString());
					command = new System.Text.StringBuilder();
				}
				else
				{
					command.AppendFormat("{0}\n", line);
				}
			}
			LogFile.AppendToLog(String.Format("Following script has been read: {0}", whole.ToString()), 3);
			return commandsList;
		}

		private void CreateDB()
		{
			// The deployment script is expected next to the executing assembly.
			string script = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + DB_DEPLOY_SCRIPT;

			if (!System.IO.File.Exists(script)) // Never shoud be so
			{
				throw new CommonException("Failed to find deployment script in {0}", script);
			}

			System.Collections.Specialized.StringCollection sl = null;
			LogFile.AppendToLog(String.Format("Read deployment script from: {0}", script), 3);

			// The script is read as ASCII, so any character outside that range becomes a question
			// mark.
			using (System.IO.StreamReader reader = new System.IO.StreamReader(script, System.Text.Encoding.ASCII))
			{
				sl = ReadTSQLScript(reader);
			}

			LogFile.AppendToLog(String.Format("Create database {0} on server {1}", SOptions.Instance.SqlDatabaseName, _sqlServer.Name), 3);
			Microsoft.SqlServer.Management.Smo.Database db = new Microsoft.SqlServer.Management.Smo.Database(_sqlServer, SOptions.Instance.SqlDatabaseName);
			// The database is created empty before the script runs, so the script must not create
			// it again.
			db.Create();
			LogFile.AppendToLog(String.Format("Init database from script ({0} clauses)", sl.Count), 3);
			// Each batch is sent separately, in the order it appears in the file.
			db.ExecuteNonQuery(sl);
			LogFile.AppendToLog(String.Format("Database {0} has been successfully created", SOptions.Instance.SqlDatabaseName), 3);
		}
	}
}
