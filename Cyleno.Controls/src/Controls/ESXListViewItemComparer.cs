namespace Cyleno.Controls
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using Cyleno.ESX.IO;

    /// <summary>
    /// Sorts list rows by one column: folders before files, sizes and dates by value, other
    /// columns by text. Rows that are not ESXListViewItem (such as a new-folder placeholder)
    /// sort by text.
    /// </summary>
    public class ESXListViewItemComparer : IComparer
    {
        private int _column;
        private bool _asc;

        public ESXListViewItemComparer(int parColumn, bool parAsc)
        {
            _column = parColumn;
            _asc = parAsc;
        }

        public int Compare(object x, object y)
        {
            ListViewItem lx = (ListViewItem)x;
            ListViewItem ly = (ListViewItem)y;
            ESXListViewItem ex = lx as ESXListViewItem;
            ESXListViewItem ey = ly as ESXListViewItem;
            int result;
            if (ex != null && ey != null)
            {
                bool dx = ex.FileSystemItem is ESXDirectoryInfo;
                bool dy = ey.FileSystemItem is ESXDirectoryInfo;
                if (dx != dy)
                    return dx ? -1 : 1;
                ViewESXColumns col = ColumnOf(lx.ListView, _column);
                if (col == ViewESXColumns.Size && !dx)
                    result = ex.FileSystemItem.Size.CompareTo(ey.FileSystemItem.Size);
                else if (col == ViewESXColumns.DateModified)
                    result = ex.FileSystemItem.Changed.CompareTo(ey.FileSystemItem.Changed);
                else
                    result = string.Compare(Text(lx), Text(ly), StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                result = string.Compare(Text(lx), Text(ly), StringComparison.CurrentCultureIgnoreCase);
            }
            return _asc ? result : -result;
        }

        private string Text(ListViewItem item)
        {
            return _column < item.SubItems.Count ? item.SubItems[_column].Text : string.Empty;
        }

        /// <summary>
        /// The column at a display position, counting only the visible ones.
        /// </summary>
        private static ViewESXColumns ColumnOf(ListView listView, int position)
        {
            CylenoListView clv = listView as CylenoListView;
            int visible = clv == null ? (int)ViewESXColumns.All : clv.ColumnsVisible;
            for (int bit = 1; bit <= (int)ViewESXColumns.LinkTarget; bit <<= 1)
            {
                if ((visible & bit) == 0)
                    continue;
                if (position == 0)
                    return (ViewESXColumns)bit;
                position--;
            }
            return ViewESXColumns.Name;
        }
    }
}
