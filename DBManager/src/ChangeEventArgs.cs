using System;

namespace DBManager
{
	/// <summary>
	/// Handler of the MainDs After* events: a row of a table was inserted, updated or deleted
	/// </summary>
	public delegate void ChangeEventHandler( object sender, ChangeEventArgs e );

	/// <summary>
	/// Names the row (its id) an After* event of MainDs is about
	/// </summary>
	public class ChangeEventArgs : EventArgs
	{
		Guid _id;

		public Guid ID
		{
			get { return _id; }
		}

		public ChangeEventArgs( Guid id )
		{
			_id = id;
		}
	}

	/// <summary>
	/// One entry of the server change log: table, row id and change (0 inserted, 1 updated, 2 deleted)
	/// </summary>
	internal class Changes
	{
		string _name;
		Guid _id;
		int _change;

		public string Name
		{
			get { return _name; }
		}

		public Guid ID
		{
			get { return _id; }
		}

		public int Change
		{
			get { return _change; }
		}

		public Changes( string name, Guid id, int change )
		{
			_name = name;
			_id = id;
			_change = change;
		}
	}
}
