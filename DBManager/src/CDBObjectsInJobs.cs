/*
 * Holds a fixed array of ObjectsInJobs rows, chosen when the set is built with Deleted rows
 * already left out, and enumerates them as new CDBObjectInJob wrappers. Static helpers build such
 * a set for the whole table or for one job, and delete matching rows in place. The array does not
 * follow later changes to the table.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace DBManager
{
	public class CDBObjectsInJobs : IEnumerable
	{
		CDBManager _man;
		MainDs.ObjectsInJobsRow[] _rows;

		public int Length
		{
			get { return _rows.Length; }
		}

		public CDBObjectInJob Find( Predicate<CDBObjectInJob> pred )
		{
			// Returns the first match in array order, or null. A fresh wrapper is created for
			// every item visited.
			foreach ( CDBObjectInJob item in this )
			{
				if ( pred( item ) )
				{
					return item;
				}
			}
			return null;
		}

		// construction

		internal CDBObjectsInJobs( CDBManager man, MainDs.ObjectsInJobsRow[] rows )
		{
			_man = man;
			_rows = rows;
		}

		static public CDBObjectsInJobs GetAll( CDBManager man )
		{
			System.Data.DataRowCollection dataCol = man.MainDS.ObjectsInJobs.Rows;
			MainDs.ObjectsInJobsRow[] rows = new MainDs.ObjectsInJobsRow[dataCol.Count];
			// The collection is copied to an array first so the Deleted filter can run over a
			// plain array.
			dataCol.CopyTo( rows, 0 );

			// leave out all deleted rows
			List<MainDs.ObjectsInJobsRow> live = new List<MainDs.ObjectsInJobsRow>();
			Array.ForEach<MainDs.ObjectsInJobsRow>( rows, delegate( MainDs.ObjectsInJobsRow r )
				{
					if ( r.RowState != System.Data.DataRowState.Deleted )
					{
						live.Add( r );
					}
				} );

			return new CDBObjectsInJobs( man, live.ToArray() );
		}

		static public CDBObjectsInJobs GetAll( CDBManager man, CDBJob job )
		{
            System.Data.DataRowCollection dataCol = man.MainDS.ObjectsInJobs.Rows;
			List<MainDs.ObjectsInJobsRow> rows = new List<MainDs.ObjectsInJobsRow>();

			foreach ( MainDs.ObjectsInJobsRow r in dataCol )
			{
				if ( r.RowState != System.Data.DataRowState.Deleted && r.job_id == job.Id )
				{
					rows.Add( r );
				}
			}
			return new CDBObjectsInJobs( man, rows.ToArray() );
		}

		static public void Remove( CDBManager man, CDBJob job, CDBObject obj )
		{
			System.Data.DataRowCollection dataCol = man.MainDS.ObjectsInJobs.Rows;
			foreach ( MainDs.ObjectsInJobsRow r in dataCol )
			{
				// Deletes only the first matching row and does not call UpdateData; the caller
				// must save.
				if ( r.RowState != System.Data.DataRowState.Deleted && r.job_id == job.Id && r.object_id == obj.Id )
				{
					r.Delete();
					break;
				}
			}
		}

		static public void Remove( CDBManager man, Guid objId )
		{
			System.Data.DataRowCollection dataCol = man.MainDS.ObjectsInJobs.Rows;
			foreach ( MainDs.ObjectsInJobsRow r in dataCol )
			{
				// Unlike the overload above, this one writes the change immediately through
				// UpdateData.
				if ( r.RowState != System.Data.DataRowState.Deleted && r.id == objId )
				{
					r.Delete();
					man.MainDS.UpdateData();
					break;
				}
			}
		}

		//
		// implement IEnumerable
		//

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new CEnumerator( _man, _rows );
		}

		class CEnumerator : System.Collections.IEnumerator
		{
			CDBManager _man;
			/// <summary>
			/// Starts at -1 so that the first MoveNext moves to index 0; Current builds a new
			/// wrapper on every read.
			/// </summary>
			int _num = -1;
			MainDs.ObjectsInJobsRow[] _rows;

			internal CEnumerator( CDBManager man,  MainDs.ObjectsInJobsRow[] rows )
			{
				_man = man;
				_rows = rows;
			}

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return new CDBObjectInJob( _man, _rows[_num] ); }
			}

			bool IEnumerator.MoveNext()
			{
				return ( ++_num ) < _rows.Length;
			}

			void IEnumerator.Reset()
			{
				_num = -1;
			}

			#endregion
		}
	}
}
