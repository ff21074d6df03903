/*
 * Shows one directory of an ESX file system as a tree node whose children are loaded on demand. A
 * placeholder child gives the node an expand glyph until Refresh replaces the children. Refresh
 * adds one ESXDirectoryNode for each visible subfolder and records every visible entry, files
 * included, in FileSystemItems. The RunRefresh flag guards that load, so the load runs again only
 * after a caller sets the flag back to true.
 */
namespace Cyleno.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Windows.Forms;
    using Cyleno.ESX.IO;

    public class ESXDirectoryNode : MainTreeNode
    {
        private ESXDirectoryInfo _directory;
        /// <summary>
        /// Visible entries from the last load, files and folders alike; child nodes are created
        /// only for the folders among them.
        /// </summary>
        private List<ESXFileSystemInfo> _fileSystemItems = new List<ESXFileSystemInfo>();
        /// <summary>
        /// Starts true so the first Refresh loads; it is cleared after any load attempt, including
        /// one that failed.
        /// </summary>
        private bool _runRefresh = true;

        public ESXDirectoryNode(ESXDirectoryInfo parDirectory)
        {
            Directory = parDirectory;
            if (_directory.HasSubDirs)
            {
                Nodes.Add(new MainTreeNode());
            }
        }

        public ESXDirectoryInfo Directory
        {
            get { return _directory; }
            set
            {
                _directory = value;
                Text = _directory.Name;
                // The full name becomes the node key, so key-based TreeNodeCollection lookups such
                // as Find locate the node by path.
                Name = _directory.FullName;

                // Image list indices: 0 and 1 for plain folders, 2 and 3 for symbolic links, as
                // unselected and selected images.
                if (_directory.SymLink)
                {
                    ImageIndex = 2;
                    SelectedImageIndex = 3;
                }
                else
                {
                    ImageIndex = 0;
                    SelectedImageIndex = 1;
                }

                if (_directory.HasSubDirs)
                {
                    // An empty child makes the tree draw an expand glyph before the real children
                    // exist; Refresh clears it.
                    Nodes.Add(new MainTreeNode());
                }

                if (_directory.Hide)
                {
                    ForeColor = System.Drawing.SystemColors.GrayText;
                }
            }
        }

        public void RefreshDirectory()
        {
            // Re-reads the directory metadata and updates the label, key and hidden coloring;
            // child nodes and FileSystemItems are not reloaded.
            _directory.Refresh();
            Text = _directory.Name;
            Name = _directory.FullName;
            if (_directory.Hide)
            {
                ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        public List<ESXFileSystemInfo> FileSystemItems
        {
            get { return _fileSystemItems; }
        }

        public bool RunRefresh
        {
            get { return _runRefresh; }
            set { _runRefresh = value; }
        }

        public void Refresh(bool parShowHiddenFiles)
        {
            if (_runRefresh)
            {
                // Clearing first drops the placeholder, so if the load fails the node is left with
                // no children.
                Nodes.Clear();
                _fileSystemItems.Clear();
                try
                {
                    if (TreeView != null)
                    {
                        TreeView.Cursor = Cursors.WaitCursor;
                    }

                    List<ESXFileSystemInfo> entries = _directory.GetFileSystemItems();
                    foreach (ESXFileSystemInfo item in entries)
                    {
                        // Hidden entries are skipped unless the caller asks for them, both in the
                        // list and among the child nodes.
                        if (parShowHiddenFiles || !item.Hide)
                        {
                            _fileSystemItems.Add(item);

                            if (item.Type == FileSystemType.Folder)
                            {
                                Nodes.Add(new ESXDirectoryNode((ESXDirectoryInfo)item));
                            }
                        }
                    }
                }

                catch (ESXIOExceptions ex)
                {
                    // Entries added before the error stay, and control goes on to clear the flag
                    // below.
                    MessageBox.Show(ex.Message, ex.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (SocketException se)
                {
                    MessageBox.Show(se.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // A network failure also stops further loads until RunRefresh is set to true;
                    // finally still restores the cursor.
                    _runRefresh = false;
                    return;
                }
                finally
                {
                    if (TreeView != null)
                    {
                        TreeView.Cursor = Cursors.Default;
                    }
                }
                _runRefresh = false; //при раскрытии каждой папки не будем обновлять
            }
        }


        public override VisualItemType NodeType
        {
            // The type is derived from the directory each time, so the setter ignores any assigned
            // value.
            get { return Directory.SymLink ? VisualItemType.EsxFolderLink : VisualItemType.EsxFolder; }
            set { }
        }
    }
}
