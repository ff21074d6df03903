/*
 * Wraps a snapshot of the rows of the BJobs table in the manager's dataset as an enumerable
 * collection. GetAll copies the rows into an array, and the nested enumerator walks that array,
 * wrapping each row in a new CDBJob on every read of Current.
 */
using System;
using System.Collections;


namespace DBManager
{
	public class CDBJobs: IEnumerable
	{
		//*****************************************************************
		public static CDBJobs GetAll(CDBManager man)
		{
			System.Data.DataRowCollection rows = man.MainDS.BJobs.Rows;
			MainDs.BJobsRow[] resRows = new MainDs.BJobsRow[rows.Count];
			// Copying into an array fixes the set of rows, so rows added to the table after GetAll
			// are not seen by this collection.
			rows.CopyTo(resRows, 0);

			return new CDBJobs(man, resRows);
		}
		//*****************************************************************
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new CEnumerator(_man, _rows);
		}

		#endregion
		//*****************************************************************
		class CEnumerator: IEnumerator
		{
			CDBManager _man;
			MainDs.BJobsRow[] _rows;
			/// <summary>
			/// -1 places the cursor before the first row, so Current is valid only after MoveNext
			/// has returned true, and Reset returns to that position.
			/// </summary>
			int _num = -1;
			internal CEnumerator(CDBManager man, MainDs.BJobsRow[] rows)
			{
				_man = man;
				_rows = rows;
			}

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get
				{
					return new CDBJob(_man, _rows[_num]);
				}
			}

			bool IEnumerator.MoveNext()
			{
				return ++_num < _rows.Length;
			}

			void IEnumerator.Reset()
			{
				_num = -1;
			}

			#endregion
		}
		//*****************************************************************
		private CDBManager _man;
		private MainDs.BJobsRow[] _rows;

		//*****************************************************************
		#region Properties

		public int Length
		{
			get
			{
				return _rows.Length;
			}
		}

		#endregion
		//*****************************************************************
		#region Constructor

		public CDBJobs(CDBManager man, MainDs.BJobsRow[] rows)
		{
			_man = man;
			_rows = rows;
		}
		#endregion
	}
}
