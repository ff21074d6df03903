/*
 * Wraps the one Options row, keyed by a fixed Guid, that holds lock information as serialized
 * text. Get returns that row, or adds it when absent, under the name lock_info with an empty
 * CLockInfo element, and saves the data set at once. LockInfo deserializes the row text on every
 * read and serializes on every write.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Data.SqlClient;
using CommonTools;

namespace DBManager
{
	//информация о блокировке
	public class CDBLockInfo
	{
		static readonly Guid ID = new Guid("91bb166b-e197-48f7-a430-7904e013b30c");
		MainDs.OptionsRow _row;
		CDBManager _man;

		public CLockInfo LockInfo
		{
			get { return CLockInfo.Deserialize(_row.value); }
			// Only changes the in-memory row; it reaches storage on the next MainDS.UpdateData,
			// for example through CDBManager.Save.
			set { _row.value = CLockInfo.Serialize(value); }
		}

		public static CDBLockInfo Get(CDBManager man)
		{
			CDBLockInfo res = Find(man);
			if (res == null)
			{
				res = Create(man, ID);
			}

			return res;
		}

		static CDBLockInfo Find(CDBManager man)
		{
			MainDs.OptionsRow row = man.MainDS.Options.FindByid(ID);
			if (row != null)
			{
				return new CDBLockInfo(man, row);
			}

			return null;
		}

		static CDBLockInfo Create(CDBManager man, Guid id)
		{
			MainDs.OptionsRow row = man.MainDS.Options.NewOptionsRow();
			row.id = id;
			row.name = "lock_info";
			row.value = "<CLockInfo/>";
			man.MainDS.Options.AddOptionsRow(row);
			man.MainDS.UpdateData();

			return new CDBLockInfo(man, row);
		}

		internal CDBLockInfo(CDBManager man, MainDs.OptionsRow row)
		{
			_man = man;
			_row = row;
		}
	}
}
