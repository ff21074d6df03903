/*
 * Holds an array of BSessionInfo rows and exposes it as an enumerable of CDBSessionInfo wrappers,
 * built fresh on each read of Current. The query helpers walk that array in order through the same
 * enumerator. One counts rows by status, and the others return the first match on object id or
 * object name, or null.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace DBManager
{
    public class CDBSessionInfos : IEnumerable
    {
        private readonly CDBManager _man;
        private readonly MainDs.BSessionInfoRow[] _rows;
        
        //*****************************************************************

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return new CEnumerator(_man, _rows);
        }

        #endregion

        //*****************************************************************
        public int Length
        {
            get { return _rows.Length; }
        }

        //*****************************************************************

        public CDBSessionInfos(CDBManager man, MainDs.BSessionInfoRow[] rows)
        {
            _man = man;
            _rows = rows;
        }

        public class CEnumerator : IEnumerator
        {
            private readonly CDBManager _man;
            private readonly MainDs.BSessionInfoRow[] _rows;
            /// <summary>
            /// -1 means before the first row, so Current is valid only after MoveNext returns true,
            /// and Reset starts over from that position.
            /// </summary>
            private int _num = -1;

            internal CEnumerator(CDBManager man, MainDs.BSessionInfoRow[] rows)
            {
                _man = man;
                _rows = rows;
            }

            #region IEnumerator Members

            object IEnumerator.Current
            {
                get { return new CDBSessionInfo(_man, _rows[_num]); }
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

        public int CountByStatus(params CDBSessionInfo.EStatus[] statuses)
        {
            int count = 0;
            foreach (CDBSessionInfo sess in this)
            {
                // The break counts each session once even if a status is listed twice, and an
                // empty status list gives 0.
                foreach (CDBSessionInfo.EStatus status in statuses)
                {
                    if (status == sess.Status)
                    {
                        count++;
                        break;
                    }
                }
            }
            return count;
        }

        public CDBSessionInfo FindFirstByObjectId(Guid objectId)
        {
            foreach (CDBSessionInfo sess in this)
            {
                // Passing Guid.Empty matches sessions whose object_id is null, since ObjectId maps
                // null to Guid.Empty.
                if (sess.ObjectId == objectId)
                {
                    return sess;
                }
            }
            return null;
        }

        public CDBSessionInfo FindByVMName(string vmName)
        {
            foreach (CDBSessionInfo sess in this)
            {
                // Uses an exact, case-sensitive comparison against the stored object name.
                if (sess.ObjectName == vmName)
                {
                    return sess;
                }
            }
            return null;
        }
    }
}
