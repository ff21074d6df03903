/*
 * Presents a fixed array of host rows from the manager's dataset as an indexable, enumerable
 * collection, wrapping a row in a new CDBHost on each access. GetAll takes a snapshot of either
 * every row or only those passing a predicate, optionally sorted, and FindFirst takes the first
 * match or null. Rows added to the table after a snapshot is taken do not appear in it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DBManager {
  public class CDBHosts: IEnumerable {
    private CDBManager _man;
    private MainDs.HostsRow[] _rows;

    public int Length { get { return _rows.Length; } }

    internal CDBHosts(CDBManager man, MainDs.HostsRow[] rows) {
      _man = man;
      _rows = rows;
    }

    /// <summary>
    /// Each read builds a new wrapper, so two reads of the same index give separate CDBHost objects
    /// over one row.
    /// </summary>
    public CDBHost this[int index] { get { return new CDBHost(_man, _rows[index]); } }

    public static CDBHosts GetAll(CDBManager man) {
      var rows = man.MainDS.Hosts.Rows;
      MainDs.HostsRow[] result = new MainDs.HostsRow[rows.Count]; 
      rows.CopyTo(result, 0);
      return new CDBHosts(man, result);
    }

    public static CDBHosts GetAll(CDBManager man, HostGettingPredicate pred) {
      return GetAll(man, pred, null);
    }

    /// <summary>
    /// Rows are wrapped before filtering because the predicate and comparer work on CDBHost; after
    /// sorting, only the underlying rows are kept, in the sorted order.
    /// </summary>
    public static CDBHosts GetAll(CDBManager man, HostGettingPredicate pred, IComparer<CDBHost> sorter) {
      var rows = man.MainDS.Hosts.Rows;
      List<CDBHost> dbhosts = new List<CDBHost>();
      CDBHost h;
      foreach (MainDs.HostsRow r in rows) {
        h = new CDBHost(man, r);
        if (pred(h)) {
          dbhosts.Add(h);
        }
      }

      if (sorter != null) {
        dbhosts.Sort(sorter);
      }

      MainDs.HostsRow[] hosts_rows = new MainDs.HostsRow[dbhosts.Count];
      for (int i = 0; i < dbhosts.Count; i++) {
        hosts_rows[i] = dbhosts[i].Row;
      }

      return new CDBHosts(man, hosts_rows);
    }

    public static CDBHost FindFirst(CDBManager man, HostGettingPredicate pred) {
      CDBHosts result = GetAll(man, pred);
      // An empty match gives null rather than an exception.
      return (result.Length == 0) ? null : result[0];
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return new CEnumerator(_man, _rows);
    }

    private class CEnumerator : IEnumerator {
      private CDBManager _man;
      private MainDs.HostsRow[] _rows;
      /// <summary>
      /// Starts before the first row; MoveNext pre-increments, so Current is valid only after
      /// MoveNext has returned true.
      /// </summary>
      private int _num = -1;

      internal CEnumerator(CDBManager man, MainDs.HostsRow[] rows) {
        _man = man;
        _rows = rows;
      }

      object System.Collections.IEnumerator.Current {
        get { return new CDBHost(_man, _rows[_num]); }
      }

      bool System.Collections.IEnumerator.MoveNext() {
        return (++_num) < _rows.Length;
      }

      void System.Collections.IEnumerator.Reset() {
        _num = -1;
      }
    }
  }
}
