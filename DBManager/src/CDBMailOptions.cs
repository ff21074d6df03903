/*
 * Wraps the one Options row, keyed by a fixed Guid, that holds mail notification settings as
 * serialized text. Get returns that row, or adds it when absent, under the name email_notification
 * with an empty CMailOptions element, and saves the data set at once. MailOptions deserializes the
 * row text on every read and serializes on every write.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Data.SqlClient;
using CommonTools;

namespace DBManager
{
	public class CDBMailOptions
	{
		/// <summary>
		/// Must differ from the Guid in CDBLockInfo, since both look up rows in the same Options
		/// table by id.
		/// </summary>
		static readonly Guid ID = new Guid("91bb166b-e197-48f7-a430-7904e013b30b");
		MainDs.OptionsRow _row;
		CDBManager _man;
	
		public CMailOptions MailOptions
		{ 
			get { return CMailOptions.Deserialize(_row.value); }
			// Only changes the in-memory row; nothing is stored until MainDS.UpdateData runs.
			set	{ _row.value = CMailOptions.Serialize(value); }
		}

		public static CDBMailOptions Get(CDBManager man)
		{
			CDBMailOptions res = Find(man);
			if (res == null)
			{
				res = Create(man, ID);
			}

			return res;
		}

		static CDBMailOptions Find(CDBManager man)
		{
			MainDs.OptionsRow row = man.MainDS.Options.FindByid(ID);
			if (row != null)
			{
				return new CDBMailOptions(man, row);
			}

			return null;
		}

		static CDBMailOptions Create(CDBManager man, Guid id)
		{
			MainDs.OptionsRow row = man.MainDS.Options.NewOptionsRow();
			row.id = id;
			row.name = "email_notification";
			row.value = "<CMailOptions />";
			man.MainDS.Options.AddOptionsRow(row);
			man.MainDS.UpdateData();

			return new CDBMailOptions(man, row);
		}

		internal CDBMailOptions(CDBManager man, MainDs.OptionsRow row)
		{
			_man = man;
			_row = row;
		}

	}
}
