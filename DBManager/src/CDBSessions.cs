/*
 * Wraps an array of BSessions rows from the manager's MainDS so callers can count them or walk
 * them as CDBSession objects. The static helpers build such a wrapper from a DataTable Select
 * query, or pick the newest session of one job. The wrapper and its enumerator share the same row
 * array and manager, and session objects are created on demand rather than stored.
 */
using System;
using System.Collections.Generic;

namespace DBManager
{
    public class CDBSessions
        :           
          System.Collections.IEnumerable
    {
        private CDBManager _man;
        private MainDs.BSessionsRow[] _rows;

        public int Length
        {
            get { return _rows.Length; }
        }

        public CDBSessions(CDBManager man, MainDs.BSessionsRow[] rows)
        {
            _man = man;
            _rows = rows;
        }

        /// <summary>
        /// Get running sessions
        /// </summary>
        /// <param name="man"></param>
        /// <returns></returns>
        public static CDBSessions GetRunning(CDBManager man)
        {
            // Rows whose overall_status is 3, 4 or 5 are returned; their order is whatever Select
            // yields.
            MainDs.BSessionsRow[] rows = (MainDs.BSessionsRow[])man.MainDS.BSessions.Select(
                "overall_status = 5 OR overall_status = 4 OR overall_status = 3");

            return new CDBSessions(man, rows);
        }

        public static CDBSession FindLastJobSession(CDBManager man, Guid jobId)
        {
            return FindLastJobSession(man, jobId, null);
        }

        public static CDBSession FindLastJobSession(CDBManager man, Guid jobId, string additionalFilter)
        {
            string filter = String.Format("job_id = '{0}'", jobId.ToString());
            // The extra filter is appended directly after the job clause, so it must carry its own
            // connector, e.g. " AND overall_status = 5" gives "job_id = '<id>' AND overall_status
            // = 5".
            if (!string.IsNullOrEmpty(additionalFilter))
                filter += additionalFilter;
            // Descending creation_time puts the newest session in rows[0]; no match returns null.
            MainDs.BSessionsRow[] rows = (MainDs.BSessionsRow[])man.MainDS.BSessions.Select(filter, "creation_time DESC");

            if (rows.Length > 0)
            {
                return new CDBSession(man, rows[0]);
            }
            else
            {
                return null;
            }
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new CEnumerator(_man, _rows);
        }

        public class CEnumerator : System.Collections.IEnumerator
        {
            private CDBManager _man;
            private MainDs.BSessionsRow[] _rows;
            /// <summary>
            /// Starts before the first row, so MoveNext must run before Current; Reset returns
            /// here.
            /// </summary>
            private int _num = -1;

            internal CEnumerator(CDBManager man, MainDs.BSessionsRow[] rows)
            {
                _man = man;
                _rows = rows;
            }

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current
            {
                // Builds a new CDBSession on every read, so two reads of one position give
                // distinct objects over the same row.
                get { return new CDBSession(_man, _rows[_num]); }
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                return (++_num) < _rows.Length;
            }

            void System.Collections.IEnumerator.Reset()
            {
                _num = -1;
            }

            #endregion
        }

        #endregion
    }
}
