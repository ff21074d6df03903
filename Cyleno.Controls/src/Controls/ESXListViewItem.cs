/*
 * Shows one ESX file system entry as a row in a Windows Forms list view. The constructor stores
 * the entry and a set of column flags, then the private Refresh builds the row's text and
 * sub-items from them. The public Refresh overload replaces the flags and rebuilds the row.
 * Setting ColumnsVisible alone changes nothing shown until a refresh.
 */
using System;
using System.Windows.Forms;
using Cyleno.ESX.IO;
using System.Drawing;

namespace Cyleno.Controls
{
    public class ESXListViewItem : ListViewItem
    {
        private ESXFileSystemInfo _fileSystemItem;
        /// <summary>
        /// Bit flags; each flag that is set adds one sub-item column in Refresh.
        /// </summary>
        private ViewESXColumns _columnsVisible;

        public ESXListViewItem( ESXFileSystemInfo parESXFileSystemItem, ViewESXColumns parViewESXColumns )
            : base( parESXFileSystemItem.Name )
        {
            _fileSystemItem = parESXFileSystemItem;
            _columnsVisible = parViewESXColumns;
            // Lets each sub-item keep its own colors and font, which the Rights column needs for
            // its fixed-width font.
            base.UseItemStyleForSubItems = false;

            Refresh();
        }

        public ESXFileSystemInfo FileSystemItem
        {
            get
            {
                return _fileSystemItem;
            }
        }

        public ViewESXColumns ColumnsVisible
        {
            get
            {
                return _columnsVisible;
            }
            set
            {
                _columnsVisible = value;
            }
        }

        private void Refresh()
        {
            SubItems.Clear();
            ESXDirectoryInfo tmpDir = _fileSystemItem as ESXDirectoryInfo;
            // Text is set after the clear so the first column holds the name again; the root
            // directory shows a slash instead of its own name.
            if (tmpDir!=null && tmpDir.IsRootDirectory)
                Text = Name = @"/";
            else
                Text = Name = _fileSystemItem.Name;

            if ( _fileSystemItem.Hide )
                ForeColor = SystemColors.GrayText;

            // Columns are added in a fixed order and unset flags are skipped, so positions shift:
            // with only Type and Owner set, the row is name, type, owner. The list view's columns
            // must follow the same order.
            if ((_columnsVisible & ViewESXColumns.Type) == ViewESXColumns.Type)
            {
                // Folders use the entry's own type text; other entries get a type looked up from
                // the file name.
                if (_fileSystemItem.Type == FileSystemType.Folder)
                    SubItems.Add( _fileSystemItem.ToTypeString() );
                else
                    SubItems.Add( FileInfoRetriever.GetType(_fileSystemItem.Name) );
            }
            if ((_columnsVisible & ViewESXColumns.Size) == ViewESXColumns.Size)
                SubItems.Add( _fileSystemItem.ToSizeString() );
            if ((_columnsVisible & ViewESXColumns.DateModified) == ViewESXColumns.DateModified)
                SubItems.Add( _fileSystemItem.ToChangedDateString() );
            if ((_columnsVisible & ViewESXColumns.Rights) == ViewESXColumns.Rights)
                SubItems.Add(_fileSystemItem.Rights.Trim() ,SystemColors.ControlText, SystemColors.Window, new Font("Courier New", 9, Font.Style, Font.Unit));
            if ((_columnsVisible & ViewESXColumns.Owner) == ViewESXColumns.Owner)
                SubItems.Add(_fileSystemItem.Owner);
            if ((_columnsVisible & ViewESXColumns.Group) == ViewESXColumns.Group)
                SubItems.Add(_fileSystemItem.Group);
            if ((_columnsVisible & ViewESXColumns.LinkTarget) == ViewESXColumns.LinkTarget)
                SubItems.Add(_fileSystemItem.LinkTo);
        }

        /// <summary>
        /// Replaces the visible columns and rebuilds the row; this is the only public way to redraw
        /// it.
        /// </summary>
        public void Refresh(ViewESXColumns parViewESXColumns)
        {
            _columnsVisible = parViewESXColumns;
            this.Refresh();
        }
    }
}
