/*
 * Answers queries over the MainDs data set about chains of backups and the objects stored in them.
 * A backup row points to another through linked_rollback, and a row linked to itself is the base
 * of its chain. EarliestBackup walks from the base to the far end of a chain, and AllBackupsInList
 * walks back from there, giving the list that LastOibForVM and FindStartedOIB search. NextBackup
 * and GetRollbackList follow the same links for a single object. Changes made here stay in memory
 * until Save.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Data.SqlClient;
using System.Xml.Serialization;
using CommonTools;

namespace DBManager
{
	public class CDBManager
	{
		static public DateTime EmptyDateTime = new DateTime(1900, 1, 1);

		MainDs _mainDs;
		public MainDs MainDS
		{ get { return _mainDs; } }


		public CDBManager()
		{
			// FillData loads the data set here; the other constructor uses the given data set as
			// it is, so the caller must have filled it.
			_mainDs = new MainDs();
			_mainDs.FillData();
		}

		public CDBManager(MainDs mainDs)
		{
			_mainDs = mainDs;
		}

		public void Save()
		{
			_mainDs.UpdateData();
		}

		public void DeleteBackupFromBase(CDBBackup backup)
		{
			// The list is the given backup followed by each backup FindRollback leads to, so
			// deleting from the end removes the farthest one first and the given backup last.
			// Nothing is saved here.
			List<CDBBackup> backups = FindAllBackups(backup);
			for (int i = backups.Count - 1; i >= 0; i--)
			{
				backups[i].Delete();
			}
		}

		private List<CDBBackup> FindAllBackups(CDBBackup backup)
		{
			List<CDBBackup> res = new List<CDBBackup>();

			res.Add(backup);

			// Stops only when FindRollback returns null, so the chain must end.
			for (CDBBackup curr = backup; ; )
			{
				CDBBackup next = curr.FindRollback();
				if (next != null)
				{
					res.Add(next);
				}
				else
				{
					break;
				}

				curr = next;
			}

			return res;
		}

		public MainDs.BackupsRow EarliestBackup(MainDs.BackupsRow backup)
		{
            return EarliestBackup(backup, null);
		}

        public MainDs.BackupsRow EarliestNotRetryBackup(MainDs.BackupsRow backup)
        {
            return EarliestBackup(backup, " and ( is_retry = 0 )");
        }


        /// <summary>
        /// The filter text is appended straight after the link condition, so it must begin with "
        /// and ".
        /// </summary>
        public MainDs.BackupsRow EarliestBackup(MainDs.BackupsRow backup, string filter)
        {
            for (MainDs.BackupsRow curr = backup; ; )
            {
                // Picks the backups whose linked_rollback points at curr; a base row points at
                // itself, so it turns up in its own result.
                string filterStr = string.Format("linked_rollback = '{0}'", curr.id.ToString());
                if (!String.IsNullOrEmpty(filter))
                    filterStr += filter;
                MainDs.BackupsRow[] backUps = _mainDs.Backups.Select(filterStr) as MainDs.BackupsRow[];

                if (backUps == null || backUps.Length == 0)
                {
                    // Nothing links to curr, so curr is the far end of the chain.
                    return curr;
                }
                else if (backUps.Length == 2)
                {
                    // Two results from a base are the base itself and its one follower; the walk
                    // moves to the follower. Example: base B (linked to B) and C (linked to B):
                    // from B the result is {B, C}, so curr becomes C; nothing links to C, so C is
                    // returned.
                    if (backUps[0].id == backUps[0].linked_rollback)
                        curr = backUps[1];
                    else
                        curr = backUps[0];
                }
                else
                {
                    // One result that is a self-linked base means a base with no follower, which
                    // is returned; otherwise the walk moves on.
                    curr = backUps[0];
                    if (curr.id == curr.linked_rollback)
                        return curr;
                }

            }
        }

		public List<MainDs.ObjectsInBackupsRow> GetAllObjectsInBackups()
		{
			List<MainDs.ObjectsInBackupsRow> res = new List<MainDs.ObjectsInBackupsRow>();
			foreach (DataRow dataRow in _mainDs.ObjectsInBackups.Rows)
			{
				res.Add(dataRow as MainDs.ObjectsInBackupsRow);
			}

			return res;
		}

		public List<MainDs.BackupsRow> AllBackupsInList(MainDs.BackupsRow backup)
		{
			List<MainDs.BackupsRow> res = new List<MainDs.BackupsRow>();

			// Order is far end first, base last: with base B, C linked to B and D linked to C, the
			// list is D, C, B.
			MainDs.BackupsRow currBackup = EarliestBackup(backup);
			while (currBackup.id != currBackup.linked_rollback)
			{
				res.Add(currBackup);
				currBackup = currBackup.BackupsRowParent;
			}
			res.Add(currBackup); //добавляем последнюю

			return res;
		}

		//находит первую резервную копию для выбранного виртуального окружения
		//она является по сути базовой, к ней можно будет применить все остальные
		//если базовой она не является, она может пропасть и ее никак не сделать базовой
		public MainDs.ObjectsInBackupsRow LastOibForVM(MainDs.BackupsRow backup, Guid hostID, string objectID)
		{
			MainDs.ObjectsInBackupsRow res = null;
			List<MainDs.BackupsRow> backupsList = AllBackupsInList(backup);
			// Walks from the base toward the far end, so the first match is the oldest backup of
			// the chain holding the object.
			if (backupsList.Count > 0)
				for (int i = backupsList.Count - 1; i >= 0; i--) //сделал с конца, чтобы работала ситуация когда резерв стартанул, но сервер перезапустился и найти обьект надо в фейльнувшемся резерве
				{
					MainDs.ObjectsInBackupsRow[] oibs = backupsList[i].GetObjectsInBackupsRows();

					foreach (MainDs.ObjectsInBackupsRow oib in oibs)
					{
						// The host must match exactly, while the object id is compared ignoring
						// case.
						if (oib.BObjectsRow.host_id == hostID &&
							oib.BObjectsRow.object_id.Equals(objectID, StringComparison.InvariantCultureIgnoreCase))
						{
							res = oib; //находим совпадение объекта
							break;
						}
					}
					if (res != null)
						break; //...в последнем известном резерве

				}
			return res;
		}


		//при сегментарной очистке дней срок успевал истечь, из-за этого срывалась очередная резервная копия
		public MainDs.ObjectsInBackupsRow LastOibForVM(Guid jobID, Guid hostID, string objectID)
		{
			MainDs.ObjectsInBackupsRow res = null;

			MainDs.BObjectsRow bobj = _mainDs.BObjects.FindBy_HostId_ObjectId(hostID, objectID);
			if (bobj != null)
			{
				MainDs.ObjectsInBackupsRow[] oibs = bobj.GetObjectsInBackupsRows();
				DateTime date = DateTime.MinValue;
				if (oibs.Length > 0)
				{
					//define for initial backupID for job in object history
					MainDs.ObjectsInBackupsRow jobOibItem = null;
					foreach (MainDs.ObjectsInBackupsRow oib in oibs)
					{
						// Takes the first of the object's entries whose backup belongs to the job.
						if (oib.BackupsRow.Isjob_idNull() == false && oib.BackupsRow.job_id == jobID)
						{
							jobOibItem = oib;
							break;
						}
					}


					if (jobOibItem != null)
					{
						// Follows parent entries until one has no next_id; if the parents run out
						// first, the result is null.
						for (res = jobOibItem; res != null; res = res.ObjectsInBackupsRowParent)
						{
							if (res.Isnext_idNull())
							{
								break;
							}
						}
					}
				}
			}
			return res;
		}

		public MainDs.ObjectsInBackupsRow PrevBackupForVM(MainDs.ObjectsInBackupsRow oib)
		{
			MainDs.ObjectsInBackupsRow res = null;

			// Backups linked to this one, excluding the base row linking to itself; only the first
			// is used.
			MainDs.BackupsRow[] backups = _mainDs.Backups.Select(string.Format("linked_rollback = '{0}' AND id <> '{0}'", oib.BackupsRow.id.ToString())) as MainDs.BackupsRow[];
			if (backups.Length > 0) //can be zero
			{
				MainDs.BObjectsRow[] bobjs = _mainDs.BObjects.Select(string.Format("object_id = '{0}' AND host_id = '{1}'", oib.BObjectsRow.object_id, oib.BObjectsRow.host_id.ToString())) as MainDs.BObjectsRow[];
				if (bobjs.Length > 0)
				{
					// ObjectsInBackups.object_id holds the BObjects row id, not the object's own
					// object_id string.
					MainDs.ObjectsInBackupsRow[] oibs = _mainDs.ObjectsInBackups.Select(string.Format("object_id = '{0}' AND backup_id = '{1}'", bobjs[0].id.ToString(), backups[0].id.ToString())) as MainDs.ObjectsInBackupsRow[];
					if (oibs.Length > 0)
					{
						res = oibs[0];
					}
				}
			}

			return res;
		}

		public MainDs.ObjectsInBackupsRow FindStartedOIB(MainDs.BackupsRow currBackupRow, Guid objID)
		{
			List<MainDs.BackupsRow> backupsList = AllBackupsInList(currBackupRow);
			foreach (MainDs.BackupsRow next in backupsList)
			{
				// State 1 marks a started entry; the list order means the entry nearest the far
				// end is found first.
				string filter = string.Format("backup_id = '{0}' AND object_id = '{1}' AND state=1", next.id.ToString(), objID.ToString()); //found started
				MainDs.ObjectsInBackupsRow[] oibs = _mainDs.ObjectsInBackups.Select(filter) as MainDs.ObjectsInBackupsRow[];
				if (oibs.Length > 0)
				{
					MainDs.ObjectsInBackupsRow prev = oibs[0];
					return prev;
				}
			}
			return null;
		}





		public List<string> GetRollbackList(MainDs.ObjectsInBackupsRow oib, Guid objID)
		{
			List<string> lst = new List<string>();
			// A base backup gives an empty list.
			if (oib.BackupsRow.linked_rollback != oib.BackupsRow.id)
			{
				//есть базовая копия
                lst.Add(oib.filename);
				//надо идти в обратном порядке, начиная с первой до последней включительно
				MainDs.ObjectsInBackupsRow retOIB = NextBackup(oib, objID);
				if (retOIB == null)
				{
					// With no earlier entry for the object the list is empty, even though this
					// entry's file was added.
					return new List<string>();
				}

				// Stops at the base backup or at a .vbk file, and neither is added. Example: entry
				// in D, chain D to C to base B: the result is D's file, then C's file.
				while (retOIB != null &&
					retOIB.BackupsRow.id != retOIB.BackupsRow.linked_rollback &&
					!retOIB.filename.EndsWith(".vbk", StringComparison.InvariantCultureIgnoreCase))
				{
					//8.0 Diff and reverseInc files that suited to amazon quarterly backup, we must ignore them
					if (!retOIB.is_corrupted)
					{
						lst.Add(retOIB.filename);
					}

					//ищем следующую копию для выбранного объекта
					retOIB = NextBackup(retOIB, objID);
				}
			}
			return lst;
		}

		public MainDs.ObjectsInBackupsRow FindOIB(Guid backupID, Guid objID, out MainDs.BackupsRow backupRow)
		{
			// The out row is set before either exception, so it may be non-null when FindOIB
			// throws.
			backupRow = _mainDs.Backups.FindByid(backupID);
			if (backupRow == null)
			{
				throw new CommonException("Cannot find backup by id: {0}", backupID.ToString());
			}

			//select ObjectInBackups
			MainDs.ObjectsInBackupsRow[] oibRows = _mainDs.ObjectsInBackups.Select(string.Format("backup_id = '{0}' AND object_id = '{1}'", backupID.ToString(), objID.ToString())) as MainDs.ObjectsInBackupsRow[];
			if (oibRows.Length == 0)
			{
				throw new CommonException("Cannot find object by id: {0}-{1}", backupID.ToString(), objID.ToString());
			}

			MainDs.ObjectsInBackupsRow oibRow = oibRows[0];

			return oibRow;
		}

		public MainDs.ObjectsInBackupsRow NextBackup(MainDs.ObjectsInBackupsRow nextOib, Guid objID)
		{
			//по идее нам понадобится следующий backup, пройдемся по fullpath и найдем его
			MainDs.ObjectsInBackupsRow res = null;
			MainDs.BackupsRow backupRow = nextOib.BackupsRow;
			// Moves to the parent before checking, so the start backup is skipped but the base is
			// checked; backups that lack the object are passed over.
			while (backupRow != null && backupRow.linked_rollback != backupRow.id)
			{
				//есть линк
				backupRow = backupRow.BackupsRowParent;
				MainDs.ObjectsInBackupsRow[] oibRows = _mainDs.ObjectsInBackups.Select(string.Format("object_id = '{0}' AND backup_id = '{1}'", objID.ToString(), backupRow.id.ToString())) as MainDs.ObjectsInBackupsRow[];
				if (oibRows.Length > 0)
				{
					res = oibRows[0];
					break;
				}
			}
			return res;
		}


		public MainDs.BObjectsRow GetBObject(int objType, Guid host, string name, string objID, string viObjType)
		{
			MainDs.BObjectsRow objRow = null;
			DataRow[] rows = _mainDs.BObjects.Select(string.Format("object_id = '{0}' AND host_id = '{1}'", objID, host.ToString()));
			if (rows.Length > 0)
			{
				objRow = rows[0] as MainDs.BObjectsRow;
				// Only a name differing other than by case is written back.
				if (!objRow.object_name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
				{
					objRow.object_name = name;
				}
			}
			else
			{
				MainDs.HostsRow hostRow = _mainDs.Hosts.FindByid(host);

				// A new row gets a fresh Guid; the host row comes from FindByid and the last three
				// columns are set to empty strings.
				objRow = _mainDs.BObjects.AddBObjectsRow(Guid.NewGuid(), objType, hostRow, name, objID, viObjType, "", "", "");
			}
			return objRow;
		}

		public bool CheckIsRunning(Guid backupID, out string jobName)
		{
			MainDs.BackupsRow backupRow = _mainDs.Backups.FindByid(backupID);
			if (backupRow != null && backupRow.Isjob_idNull() == false)
			{
				jobName = backupRow.BJobsRow.name;
				CDBJob dbJob = CDBJob.Get(this, backupRow.BJobsRow.id);
                return dbJob.IsRun();
			}

			// A missing backup or one without a job counts as not running.
			jobName = String.Empty;
			return false;
		}
	}

}
