/*
 * A user control that lists the contents of a remote ESX directory in a CylenoListView and carries
 * out file operations on it. It works in one of two modes: tied to an ESXDirectoryNode, whose tree
 * view it hooks for selection, keys, rename and context menus, or on a bare ESXDirectoryInfo
 * browsed by double-click and Up. Setting ParentDirectoryNode only marks a refresh as pending; the
 * designer timer later calls MiniRefresh, which reloads the list through Refresh. Copy, paste,
 * drag and drop turn items into IFileSystemInfo lists and start FileCopyManager jobs through
 * frmCopyProcess. When a job ends, frmCopyProcess_CopyEnd deletes the sources of a finished move
 * and refreshes the affected nodes, using what the shared PublicBuffer (DDBuffer) recorded about
 * the drag or paste. The clipboard list and the list of directories that received copies are
 * static, so every instance of the control shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using DataObjects;
using CommonTools;
using Cyleno.ESX.XmlFramework;
using Cyleno.ESX.IO;
using Cyleno.Common;
using ElviVia;

namespace Cyleno.Controls
{
    public partial class FileSystemListView : UserControl
    {
        /// <summary>
        /// Maps each remote file being opened by double-click to the Process that will launch its
        /// local temporary copy. The entry is added before the copy starts, found again in
        /// OnAfterEndCopyOpen by comparing StartInfo.FileName with the copied path, and removed
        /// once the program exits. While a file is in this map, another double-click on it starts
        /// no second copy.
        /// </summary>
        private Dictionary<ESXFileInfo, Process> _openProcList = new System.Collections.Generic.Dictionary<ESXFileInfo, Process>();
        /// <summary>
        /// One-shot debounce for the status bar labels. ItemSelectionChanged stops and restarts it
        /// on every change, and its tick stops it and updates the labels once, 200 ms after the
        /// last change.
        /// </summary>
        private System.Windows.Forms.Timer selectionTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Icon indexes for folders, files and their link variants; GetIndex and the new-folder
        /// placeholder read them.
        /// </summary>
        private FileSystemImageIndex _fileSystemImageIndex = new FileSystemImageIndex();
        /// <summary>
        /// Time stamp for the deferred refresh. The ParentDirectoryNode setter stamps it and
        /// MiniRefresh compares it with the current time.
        /// </summary>
        private DateTime _lastRefr = DateTime.Now;
        /// <summary>
        /// Minimum gap in milliseconds between the stamp and the deferred reload. Example: a node
        /// is set at t = 0; a tick at t = 100 ms does nothing, and the first tick after t = 200 ms
        /// reloads the list.
        /// </summary>
        private int _refrMillSek = 200;
        /// <summary>
        /// True while a reload is pending. It is set by the ParentDirectoryNode setter and cleared
        /// at the start of Refresh(), so timer_Tick stops calling MiniRefresh once one reload has
        /// run.
        /// </summary>
        private bool _refr;
        /// <summary>
        /// Root node shown as a single item by SetRootDirectoryNode. Double-clicking that item
        /// makes it the ParentDirectoryNode, after which this field is set back to null.
        /// </summary>
        private ESXDirectoryNode _rootNode;
        /// <summary>
        /// Item used as the F2 rename target and as the anchor of the keyboard-opened context menu.
        /// ItemSelectionChanged sets it to the last entry of SelectedItems whenever an item becomes
        /// selected.
        /// </summary>
        private ListViewItem _firstSelectedItem;
        /// <summary>
        /// List item highlighted as the current drop target. dragOver sets it, and dragLeave and
        /// dragDrop restore its colours and clear it.
        /// </summary>
        private ESXListViewItem _drLvi;
        /// <summary>
        /// Tree node highlighted as the current drop target. It has the same life cycle as _drLvi,
        /// and dragOver also uses it to detect hovering over one node.
        /// </summary>
        private TreeNode _drTrNode;
        /// <summary>
        /// Empty while a tree label edit is a rename. Holds the pending folder name while the
        /// placeholder node added by New Folder on the tree is being edited;
        /// _parentTreeView_AfterLabelEdit chooses its branch by this value.
        /// </summary>
        private string _newEsxFolderNode = string.Empty;

        public FileSystemListView()
        {
            // Builds the designer controls first; the lines below rely on the menu items and list
            // view existing.
            InitializeComponent();
            // The status bar update runs 200 ms after the last selection change, so selecting many
            // items updates the labels once.
            this.selectionTimer.Interval = 200;
            this.selectionTimer.Tick += new EventHandler(this.selectionTimer_Tick);
            // Installs the first sorter on column 0 with _aAsc still true; assigning
            // ListViewItemSorter sorts the list at once.
            listViewFileSystem.ListViewItemSorter = new ESXListViewItemComparer(0, _aAsc);
            // Flipped here so the first header click passes false to its comparer.
            _aAsc = !_aAsc;
            // Each View drop-down item carries its View in Tag. SelectViewMode and
            // toolStripMenuItemContextView_DropDownOpening read it, and the latter casts every
            // item's Tag, so every item in that drop-down needs one.
            this.toolStripMenuItem_ViewLargeIcons.Tag = View.LargeIcon;
            this.toolStripMenuItem_ViewList.Tag = View.List;
            this.toolStripMenuItem_ViewSmallIcon.Tag = View.SmallIcon;
            this.toolStripMenuItem_ViewDetails.Tag = View.Details;
            this.tileToolStripMenuItem_ViewTile.Tag = View.Tile;

            // Subscribes to a static event shared by all FileCopyManager jobs. Dispose in the
            // designer part unsubscribes it; otherwise the static event would keep this control
            // referenced after it is closed.
            FileCopyManager.OnCompleteFileCopy += new EventHandler<FileCopyManager.CompleteFileCopyEventArgs>(CompleteFileCopy);
        }

        /// <summary>
        /// Wraps the inner list view's View; the setter raises OnChangeView only when the value
        /// actually changes, with the list view as sender.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(null)]
        public View View
        {
            set
            {
                if (value != listViewFileSystem.View)
                {
                    listViewFileSystem.View = value;
                    if (OnChangeView != null)
                        OnChangeView(listViewFileSystem, new ViewEventArgs(value));
                }
            }
            get
            {
                return listViewFileSystem.View;
            }
        }
        /// <summary>
        /// Backing field for PerformUpOneLevel. When true, the Up command navigates inside this
        /// control through UpOneLevel; when false, it only raises AfterUpOneLevel so the host can
        /// navigate.
        /// </summary>
        private bool _performUpOneLevel;
        /// <summary>
        /// Global UpOneLevel operation 
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool PerformUpOneLevel
        {
            get { return _performUpOneLevel; }
            set
            {
                _performUpOneLevel = value;
            }
        }

        /// <summary>
        /// Sort direction handed to the next comparer and then inverted. One flag serves all
        /// columns, so clicking another column continues the alternation rather than starting
        /// again. SetHeaderSate reads it before the flip to choose the header arrow.
        /// </summary>
        private bool _aAsc = true;
        /// <summary>
        /// Represents the small image list for the FileSystemListView.
        /// </summary>
        [DefaultValue(null)]
        [Category("Behavior")]
        public ImageList SmallImageList
        {
            // Assigning null restores the built-in small image list, and the getter reports that
            // built-in list as null, so the designer's default of null stays consistent.
            set
            {
                if (value == null)
                    listViewFileSystem.SmallImageList = imageListSmall; //could not set back to null so sets it back to default pictures
                else
                    listViewFileSystem.SmallImageList = value;

                // Outside the designer, the list is given generic "File" and "LinkFile" icons when
                // missing. They are taken from IconReader with the dummy name "test" and the link
                // flag false or true, and GetIndex falls back on them.
                if (DesignMode == false)
                {
                    Icon icon;
                    if (listViewFileSystem.SmallImageList.Images.ContainsKey("File") == false)
                    {
                        icon = IconReader.GetFileIcon("test", IconReader.IconSize.Small, false);
                        listViewFileSystem.SmallImageList.Images.Add("File", icon);
                    }
                    if (listViewFileSystem.SmallImageList.Images.ContainsKey("LinkFile") == false)
                    {
                        icon = IconReader.GetFileIcon("test", IconReader.IconSize.Small, true);
                        listViewFileSystem.SmallImageList.Images.Add("LinkFile", icon);
                    }
                }
            }
            get
            {
                if (listViewFileSystem.SmallImageList == imageListSmall)
                    return null;
                return listViewFileSystem.SmallImageList;
            }
        }

        /// <summary>
        /// Buffer shared with other controls that records the copied, dragged, dropped and pasted
        /// items and the items to delete after a move. Copy, paste, drag and drop and the end of a
        /// copy job use its members directly, so it has to be assigned before those run.
        /// </summary>
        private PublicBuffer _DDBuffer = null;

        public PublicBuffer DDBuffer
        {
            get { return _DDBuffer; }
            set { _DDBuffer = value; }
        }

        /// <summary>
        /// Represents the large image list for the FileSystemListView.
        /// </summary>
        [DefaultValue(null)]
        [Category("Behavior")]
        public ImageList LargeImageList
        {
            // Same scheme as SmallImageList, for large icons: null maps to the built-in list, and
            // the generic file icons are added at large size.
            set
            {
                if (value == null)
                    listViewFileSystem.LargeImageList = imageListLarge; //could not set back to null so sets it back to default pictures
                else
                    listViewFileSystem.LargeImageList = value;

                if (DesignMode == false)
                {
                    Icon icon;
                    if (listViewFileSystem.LargeImageList.Images.ContainsKey("File") == false)
                    {
                        icon = IconReader.GetFileIcon("test", IconReader.IconSize.Large, false);
                        listViewFileSystem.LargeImageList.Images.Add("File", icon);
                    }
                    if (listViewFileSystem.LargeImageList.Images.ContainsKey("LinkFile") == false)
                    {
                        icon = IconReader.GetFileIcon("test", IconReader.IconSize.Large, true);
                        listViewFileSystem.LargeImageList.Images.Add("LinkFile", icon);
                    }
                }
            }
            get
            {
                if (listViewFileSystem.LargeImageList == imageListLarge)
                    return null;
                return listViewFileSystem.LargeImageList;
            }
        }

        /// <summary>
        /// Setting this to true deletes the whole temporary folder, recursively and at once, each
        /// time true is assigned. The TempDir getter creates the folder again on its next use.
        /// </summary>
        private bool _clearTempDir = false;
        [Category("FileSystemListView")]
        [DefaultValue(false)]
        public bool ClearTempDir
        {
            get { return _clearTempDir; }
            set 
            {
                if (value)
                {
                    DirectoryInfo di = TempDir;
                    di.Delete(true);
                }
                _clearTempDir = value; 
            }
        }

        /// <summary>
        /// Specifies whether the item you click gets selected or not.
        /// True if the item is selected; otherwise, false.
        /// </summary>
        [DefaultValue(false)]
        [Category("FileSystemListView")]
        public bool FullRowSelect
        {
            get
            {
                return listViewFileSystem.FullRowSelect;
            }
            set
            {
                listViewFileSystem.FullRowSelect = value;
            }
        }

        [Category("FileSystemListView")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuStrip ContextMenuListView
        {
            get
            {
                return this.contextMenuStripListView;
            }
        }

        [Category("FileSystemListView")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuStrip ContextMenuFileItems
        {
            get
            {
                return this.contextMenuStripFileItems;
            }
        }

        [Category("FileSystemListView")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuStrip ContextMenuParentNode
        {
            get
            {
                return this.contextMenuStripParentNode;
            }
        }

        void MenuItemsEnabled()
        {
        }

        [Category("FileSystemListView")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FileSystemImageIndex FileSystemImageIndex
        {
            get
            {
                return _fileSystemImageIndex;
            }
        }

        /// <summary>
        /// Whether entries whose Hide flag is set are listed. Refresh(List) skips them when false,
        /// and node refreshes receive this flag.
        /// </summary>
        private bool _showHiddenFiles = false;

        [Category("FileSystemListView")]
        [DefaultValue(false)]
        public bool ShowHiddenFiles
        {
            get 
            {
                return _showHiddenFiles;
            }
            set 
            {
                // A real change reloads the listing with a rebuild request through Refresh(true);
                // assigning the same value does nothing.
                if (_showHiddenFiles != value)
                {
                    _showHiddenFiles = value;
                    Refresh(true);
                }
            }
        }

        #region Public Properties

        /// <summary>
        /// Gives hosts direct access to the inner list view, for example to its columns or
        /// selection.
        /// </summary>
        [Browsable(false)]
        public CylenoListView CylenoListView
        {
            get
            {
                return this.listViewFileSystem;
            }
        }
        /// <summary>
        /// The directory currently shown. It is set from the node in ParentDirectoryNode, or
        /// directly by double-click and UpOneLevel when no node is attached.
        /// </summary>
        [Browsable(false)]
        public ESXDirectoryInfo ParentDirectory
        {
            get
            {
                return _parentDirectory;
            }
        }
        /// <summary>
        /// Bit mask of visible columns, passed to CylenoListView.ColumnsVisible; new items are
        /// built with it as ViewESXColumns.
        /// </summary>
        [Browsable(false)]
        public int ColumnsView
        {
            get
            {
                return this.listViewFileSystem.ColumnsVisible;
            }
            set
            {
                this.listViewFileSystem.ColumnsVisible = value;
            }
        }
        [Browsable(false)]
        public ContextMenuStrip ContextMenuControl
        {
            get
            {
                return this.contextMenuStripListView;
            }
        }
        [Browsable(false)]
        public ContextMenuStrip ContextMenuSelectedFiles
        {
            get
            {
                return this.contextMenuStripFileItems;
            }
        }
        /// <summary>
        /// The tree used as drag source and drop target. Assigning it also makes it _parentTreeView
        /// until a ParentDirectoryNode from another tree replaces it.
        /// </summary>
        private TreeView _myCompTreeView = null;
        [Category("FileSystemListView")]
        public TreeView MyCompTreeView
        {
            get { return _myCompTreeView; }
            set 
            {
                _myCompTreeView = value;
                _parentTreeView = _myCompTreeView;
                // These subscriptions run on every assignment, and a null value throws here, so
                // this property expects a non-null tree.
                _myCompTreeView.DragOver += new DragEventHandler(this.dragOver);
                _myCompTreeView.DragLeave += new EventHandler(this.dragLeave);
                _myCompTreeView.DragDrop += new DragEventHandler(this.dragDrop);
                _myCompTreeView.ItemDrag += new ItemDragEventHandler(this.itemDrag);
            }
        }



        /// <summary>
        /// Attaches the control to a directory node in a tree. Null empties the list, forgets the
        /// directory and the node, and unhooks the tree handlers while keeping the reference to the
        /// tree. A different node takes over its directory, moves the handlers onto that node's
        /// tree and marks a reload as pending. Assigning the same node only re-runs the enable
        /// helpers.
        /// </summary>
        [Browsable(false)]
        public ESXDirectoryNode ParentDirectoryNode
        {
            set
            {
                if (value == null)
                {
                    listViewFileSystem.Items.Clear();
                    _parentDirectory = null;
                    _parentDirectoryNode = null;
                    // Detaches exactly the handlers added below, so a detached control no longer
                    // reacts to clicks, selection, keys or edits in its old tree.
                    if (_parentTreeView != null)
                    {
                        _parentTreeView.NodeMouseClick -= new TreeNodeMouseClickEventHandler(_parentTreeView_NodeMouseClick);
                        _parentTreeView.AfterSelect -= new TreeViewEventHandler(_parentTreeView_AfterSelect);
                        _parentTreeView.KeyUp -= new KeyEventHandler(_parentTreeView_KeyUp);
                        _parentTreeView.AfterLabelEdit -= new NodeLabelEditEventHandler(_parentTreeView_AfterLabelEdit);
                        _parentTreeView.PreviewKeyDown -= new PreviewKeyDownEventHandler(_parentTreeView_PreviewKeyDown);
                        _parentTreeView.BeforeCollapse -= new TreeViewCancelEventHandler(this._parentTreeView_BeforeCollapse);
                    }
                    this.CopyButtonsEnabled();
                    this.MenuItemsEnabled();
                    return;
                }
                // The reference comparison skips re-hooking and reloading when the same node is
                // assigned again.
                if (_parentDirectoryNode != value)
                {
                    _parentDirectoryNode = value;
                    if (_parentDirectoryNode != null)
                        _parentDirectory = _parentDirectoryNode.Directory;
                    if (_parentDirectoryNode != null)
                    {
                        // Removing before adding keeps exactly one subscription per handler, even
                        // when the new node lives in the same tree as the old one.
                        if (_parentTreeView != null)
                        {
                            _parentTreeView.NodeMouseClick -= new TreeNodeMouseClickEventHandler(_parentTreeView_NodeMouseClick);
                            _parentTreeView.AfterSelect -= new TreeViewEventHandler(_parentTreeView_AfterSelect);
                            _parentTreeView.KeyUp -= new KeyEventHandler(_parentTreeView_KeyUp);
                            _parentTreeView.AfterLabelEdit -= new NodeLabelEditEventHandler(_parentTreeView_AfterLabelEdit);
                            _parentTreeView.PreviewKeyDown -= new PreviewKeyDownEventHandler(_parentTreeView_PreviewKeyDown);
                            _parentTreeView.BeforeCollapse -= new TreeViewCancelEventHandler(this._parentTreeView_BeforeCollapse);
                        }
                        // The tree reference follows the node, so a node without a TreeView leaves
                        // _parentTreeView null and the tree-based handlers inactive.
                        _parentTreeView = _parentDirectoryNode.TreeView;
                        if (_parentDirectoryNode.TreeView != null)
                        {
                            _parentTreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(_parentTreeView_NodeMouseClick);
                            _parentTreeView.AfterSelect += new TreeViewEventHandler(_parentTreeView_AfterSelect);
                            _parentTreeView.KeyUp += new KeyEventHandler(_parentTreeView_KeyUp);
                            _parentTreeView.AfterLabelEdit += new NodeLabelEditEventHandler(_parentTreeView_AfterLabelEdit);
                            _parentTreeView.PreviewKeyDown += new PreviewKeyDownEventHandler(_parentTreeView_PreviewKeyDown);
                            _parentTreeView.BeforeCollapse += new TreeViewCancelEventHandler(this._parentTreeView_BeforeCollapse);
                            // Lets the tree receive drops, which the handlers subscribed through
                            // MyCompTreeView or AllowDrop then handle.
                            _parentTreeView.AllowDrop = true;
                        }
                    }
                    // The listing is not reloaded here. timer_Tick sees _refr and calls
                    // MiniRefresh once more than _refrMillSek milliseconds have passed since this
                    // stamp.
                    _refr = true;
                    _lastRefr = DateTime.Now;
                }
                this.CopyButtonsEnabled();
                this.MenuItemsEnabled();
            }
            get
            {
                return _parentDirectoryNode;
            }
        }




        /// <summary>
        /// Subscribes the shared drag handlers to the control itself when true and removes them
        /// when false; dragOver and dragDrop tell list drops from tree drops by comparing the
        /// sender with this.
        /// </summary>
        public override bool AllowDrop
        {
            get
            {
                return base.AllowDrop;
            }
            set
            {
                base.AllowDrop = value;
                if (value)
                {
                    this.DragOver += new DragEventHandler(this.dragOver);
                    this.DragLeave += new EventHandler(this.dragLeave);
                    this.DragDrop += new DragEventHandler(this.dragDrop);
                }
                else
                {
                    this.DragOver -= new DragEventHandler(this.dragOver);
                    this.DragLeave -= new EventHandler(this.dragLeave);
                    this.DragDrop -= new DragEventHandler(this.dragDrop);
                }
            }
        }


        private ToolStripStatusLabel statusBarType;

        [Category("FileSystemListView")]
        [DefaultValue(null)]
        public ToolStripStatusLabel StatusBarType
        {
            get { return statusBarType; }
            set { statusBarType = value; }
        }


        private ToolStripStatusLabel statusBarSize;

        [Category("FileSystemListView")]
        [DefaultValue(null)]
        public ToolStripStatusLabel StatusBarSize
        {
            get { return statusBarSize; }
            set { statusBarSize = value; }
        }

        #endregion
        #region Public Methods


        /// <summary>
        /// Selects every item, with a wait cursor on the control and the tree. With 1000 or more
        /// items it returns without selecting anything.
        /// </summary>
        public void SelectAll()
        {
            if (this.listViewFileSystem.Items.Count >= 1000)
                return;
            this.Cursor = Cursors.WaitCursor;
            if (_parentTreeView != null)
                _parentTreeView.Cursor = this.Cursor;
            // Focuses the list first, so the selection is shown as active.
            listViewFileSystem.Select();
            // BeginUpdate and SuspendLayout hold back repainting while each index is added. Every
            // addition still raises ItemSelectionChanged, which restarts selectionTimer, so the
            // status bar updates once at the end.
            this.listViewFileSystem.BeginUpdate();
            this.listViewFileSystem.SuspendLayout();
            foreach (ListViewItem lvi in listViewFileSystem.Items)
                this.listViewFileSystem.SelectedIndices.Add(lvi.Index);
            this.listViewFileSystem.ResumeLayout();
            this.listViewFileSystem.EndUpdate();
            this.Cursor = Cursors.Default;
            if (_parentTreeView != null)
                _parentTreeView.Cursor = this.Cursor;
        }

        /// <summary>
        /// Flips the Selected state of each item, under the same 1000-item limit and the same
        /// wait-cursor and repaint handling as SelectAll.
        /// </summary>
        public void InvertSelection()
        {
            if (this.listViewFileSystem.Items.Count >= 1000)
                return;
            this.Cursor = Cursors.WaitCursor;
            if (_parentTreeView != null)
                _parentTreeView.Cursor = this.Cursor;
            this.listViewFileSystem.Select();
            this.listViewFileSystem.BeginUpdate();
            this.listViewFileSystem.SuspendLayout();
            foreach (ListViewItem lvi in listViewFileSystem.Items)
                lvi.Selected = !lvi.Selected;
            this.listViewFileSystem.ResumeLayout();
            this.listViewFileSystem.EndUpdate();
            this.Cursor = Cursors.Default;
            if (_parentTreeView != null)
                _parentTreeView.Cursor = this.Cursor;
        }
        /// <summary>
        /// Runs the deferred reload only when more than _refrMillSek milliseconds have passed since
        /// _lastRefr, and moves the stamp forward when it does; earlier ticks return without
        /// effect.
        /// </summary>
        private void MiniRefresh()
        {
            if ((DateTime.Now - _lastRefr).TotalMilliseconds > _refrMillSek)
            {
                _lastRefr = DateTime.Now;
                this.Refresh();
            }
        }
        /// <summary>
        /// Replaces all list items with entries built from the given list. Each entry gets the
        /// current column mask and an icon from GetIndex, and hidden entries are skipped unless
        /// ShowHiddenFiles is true. An empty list, or one holding only hidden entries, leaves the
        /// list empty.
        /// </summary>
        public void Refresh(List<ESXFileSystemInfo> parListItems)
        {
            SuspendLayout();
            listViewFileSystem.SuspendLayout();
            listViewFileSystem.Items.Clear();
            List<ListViewItem> itemList = new List<ListViewItem>();
            foreach (ESXFileSystemInfo fsi in parListItems)
            {
                if ((!_showHiddenFiles) && (fsi.Hide))
                    continue;
                ESXListViewItem lvi = new ESXListViewItem(fsi, (ViewESXColumns)listViewFileSystem.ColumnsVisible);
                lvi.ImageIndex = GetIndex(fsi);
                itemList.Add(lvi);
            }
            // The items are added in one AddRange call instead of one Add per entry.
            if (itemList.Count > 0)
                listViewFileSystem.Items.AddRange(itemList.ToArray());
            listViewFileSystem.ResumeLayout();
            ResumeLayout();
        }
        /// <summary>
        /// Reloads the listing from the attached node if there is one, otherwise from the bare
        /// directory, and then repaints. With neither, it only repaints. A NullReferenceException
        /// is reported as a lost server connection; any other exception goes to CCatcher.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                // Clearing the flag first stops timer_Tick from starting another reload for the
                // same request.
                _refr = false;
                Form f = this.FindForm();
                if (_parentDirectoryNode != null)
                {
                    if (f != null)
                        f.Cursor = Cursors.WaitCursor;
                    // Decides whether AfterRefresh is raised in the node branch: when the node was
                    // asked to rebuild and a handler exists, or when a completed copy targeted
                    // this directory.
                    bool runRefr = false;
                    if (AfterRefresh != null)
                        if (_parentDirectoryNode.RunRefresh)
                        {
                            runRefr = true;
                        }
                    // _refreshDirList is static and is filled by CompleteFileCopy. A directory
                    // found in it forces one rebuild of this node and is then removed, so the next
                    // refresh of the same directory does not force another.
                    if (_refreshDirList.Contains(_parentDirectoryNode.Directory))
                    {
                        runRefr = true;
                        _parentDirectoryNode.RunRefresh = true;
                        _refreshDirList.Remove(_parentDirectoryNode.Directory);
                    }
                    // The node reloads its own items with the hidden-files setting, and the list
                    // is rebuilt from the node's FileSystemItems.
                    _parentDirectoryNode.Refresh(_showHiddenFiles);
                    Refresh(_parentDirectoryNode.FileSystemItems);
                    if ((runRefr) && (AfterRefresh != null))
                    {
                        AfterRefresh(this, EventArgs.Empty);
                    }
                    if (f != null)
                        f.Cursor = Cursors.Default;
                }
                else
                    if (_parentDirectory != null)
                    {
                        // Without a node, the directory reloads itself and AfterRefresh is raised
                        // on every such refresh.
                        if (f != null)
                            f.Cursor = Cursors.WaitCursor;
                        _parentDirectory.Refresh();
                        Refresh(_parentDirectory.GetFileSystemItems());
                        if (AfterRefresh != null)
                        {
                            AfterRefresh(this, EventArgs.Empty);
                        }
                        if (f != null)
                            f.Cursor = Cursors.Default;
                    }
                // Repaints the control after the list has been rebuilt.
                base.Refresh();

            }
            catch (NullReferenceException)
            {
                MessageBox.Show("Please reconnect to server", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                CCatcher.Show(e);
            }
        }

        /// <summary>
        /// Sets the node's RunRefresh to the given value before reloading, so false also clears a
        /// rebuild request that was still pending. Without a node, this is a plain Refresh().
        /// </summary>
        public void Refresh(bool parRebuild)
        {
            if (_parentDirectoryNode != null)
                _parentDirectoryNode.RunRefresh = parRebuild;
            this.Refresh();
        }

        /// <summary>
        /// Opens the column chooser of CylenoListView; when columns change,
        /// listViewFileSystem_AfterColumnsSet re-fills every item's subitems.
        /// </summary>
        public void SelectColumnsVisible()
        {
            this.SuspendLayout();
            listViewFileSystem.SuspendLayout();
            this.listViewFileSystem.SelectColumnsVisible("Select the details you want to display for the files in this folder.");
            listViewFileSystem.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Up one level in file system tree
        /// </summary>
        public void UpOneLevel()
        {
            // Goes to the parent directory. It does nothing without a directory or at the root.
            // With a node attached, it moves to the parent tree node (if that is an
            // ESXDirectoryNode) and selects it in the tree. Without a node, it takes GetParent,
            // reloads at once and raises AfterUpOneLevel with this control as sender. Example:
            // showing /a/b without a node lists /a.
            if (_parentDirectory == null) return;
            if (_parentDirectory.IsRootDirectory) return;

            if (ParentDirectoryNode != null)
            {
                // A parent that is not an ESXDirectoryNode, such as a top node of another type,
                // leaves everything unchanged.
                ESXDirectoryNode parDirNode = ParentDirectoryNode.Parent as ESXDirectoryNode;
                if (parDirNode != null)
                {
                    // This only attaches the node and marks a reload as pending; the listing
                    // follows on a later timer tick.
                    ParentDirectoryNode = parDirNode;

                    // In this branch the event's sender is the inner list view, while the no-node
                    // branch passes this control.
                    if (AfterUpOneLevel != null)
                        AfterUpOneLevel(listViewFileSystem, EventArgs.Empty);

                    // Selecting the node in its tree raises the tree's AfterSelect and keeps the
                    // tree in step with the list.
                    if (_parentDirectoryNode.TreeView != null)
                    {
                        _parentDirectoryNode.TreeView.SelectedNode = _parentDirectoryNode;
                    }
                }
            }
            else
                if (_parentDirectory.IsRootDirectory == false)
                {
                    ESXDirectoryInfo prnt = _parentDirectory.GetParent();
                    _parentDirectory = prnt;
                    Refresh();

                    if (AfterUpOneLevel != null)
                        AfterUpOneLevel(this, EventArgs.Empty);
                }

        }

        /// <summary>
        /// Sets the parent directory node. 
        /// </summary>
        /// <param name="parRootNode"></param>
        public void SetRootDirectoryNode(ESXDirectoryNode parRootNode)
        {
            // Accepts only a root directory. The list then shows that root as its single item,
            // which the user opens by double-click.
            if (parRootNode.Directory.IsRootDirectory == false) return;

            _rootNode = parRootNode;
            listViewFileSystem.Items.Clear();
            ESXListViewItem lvi = new ESXListViewItem(_rootNode.Directory, (ViewESXColumns)listViewFileSystem.ColumnsVisible);
            lvi.ImageIndex = GetIndex(_rootNode.Directory);

            _parentDirectory = null;
            // Detaches from any node, which also clears the list items, so the root item has to be
            // added after this line and not before.
            ParentDirectoryNode = null;

            listViewFileSystem.Items.Add(lvi);
        }

        #endregion Public Methods
        /// <summary>
        /// Tree whose events this control handles; it is set by MyCompTreeView or by the tree of
        /// the attached ParentDirectoryNode.
        /// </summary>
        private System.Windows.Forms.TreeView _parentTreeView;

        /// <summary>
        /// Node whose directory is listed, or null when a bare directory or the root item is shown.
        /// </summary>
        ESXDirectoryNode _parentDirectoryNode;
        private ESXDirectoryInfo _parentDirectory;
        /// <summary>
        /// Time at which dragging started over the current tree node. Hovering on the same node for
        /// more than one second expands it.
        /// </summary>
        private System.DateTime _nodeSelectTime = DateTime.Now;
        /// <summary>
        /// Cached answer for a tree node dragged over one list item, so dragOver does not refresh
        /// that item's tree node on every mouse move.
        /// </summary>
        private bool _drOkToDrop = true;

        #region Event handlers
        /// <summary>
        /// Signature of OnChangeView; ViewEventArgs carries the new View.
        /// </summary>
        public delegate void ChangeViewDelegate(object sender, ViewEventArgs e);

        /// <summary>
        /// Raised after the Up command: by UpOneLevel after navigating, or directly when
        /// PerformUpOneLevel is false so the host navigates.
        /// </summary>
        [Category("FileSystemListView")]
        public event EventHandler AfterUpOneLevel;
        /// <summary>
        /// Raised after reloads that changed content: refreshes that rebuilt or followed a copy,
        /// deletes, permission changes and new tree folders.
        /// </summary>
        [Category("FileSystemListView")]
        public event EventHandler AfterRefresh;

        /// <summary>
        /// Raised by the View setter only when the view really changes.
        /// </summary>
        [Category("FileSystemListView")]
        public event ChangeViewDelegate OnChangeView;

        /// <summary>
        /// Raised after a folder rename in the list, with the matching child tree node, which may
        /// be null if that node is not an ESXDirectoryNode.
        /// </summary>
        [Category("FileSystemListView")]
        public event EventHandler<TreeViewEventArgs> AfterNodeRename;

        #endregion Event handlers

        /// <summary>
        /// Local folder "tmp" next to the per-user configuration file, created when missing. Files
        /// opened or edited from the server are copied into it.
        /// </summary>
        private System.IO.DirectoryInfo TempDir
        {
            get
            {
                // The per-user configuration is opened on every access, only to find its folder.
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
                System.IO.FileInfo configFile = new System.IO.FileInfo(config.FilePath);
                if (!System.IO.Directory.Exists(configFile.Directory.FullName + "\\tmp"))
                    return System.IO.Directory.CreateDirectory(configFile.Directory.FullName + "\\tmp");
                return new System.IO.DirectoryInfo(configFile.Directory.FullName + "\\tmp");
            }
        }

        /// <summary>
        /// Chooses the icon index for an entry. Folders get Folder or LinkFolder from
        /// _fileSystemImageIndex. Files start with File or LinkFile; when both image lists exist, a
        /// per-type icon is loaded once into both lists under the type key, prefixed with "Link"
        /// for symbolic links, and its small-list index is returned. Example: the first "a.txt"
        /// adds one key to both lists, and every later file of the same type reuses that index.
        /// </summary>
        private int GetIndex(ESXFileSystemInfo parFsi)
        {
            int index = _fileSystemImageIndex.File;
            // Any entry whose Type is not Folder, including types other than File, goes to the
            // file branch.
            if (parFsi.Type == FileSystemType.Folder)
            {
                index = _fileSystemImageIndex.Folder;
                if (parFsi.SymLink)
                    index = _fileSystemImageIndex.LinkFolder;
            }
            else
            {
                if (parFsi.Type == FileSystemType.File && parFsi.SymLink)
                    index = _fileSystemImageIndex.LinkFile;
                // Without both image lists, the generic index from _fileSystemImageIndex is kept.
                if (listViewFileSystem.SmallImageList != null && listViewFileSystem.LargeImageList != null)
                {
                    string fileType = FileInfoRetriever.GetType(parFsi.Name);
                    // A blank type falls back to the key "test", so files without a detected type
                    // share one icon.
                    if (fileType.Trim().Length == 0)
                        fileType = "test";
                    Icon icon;
                    // Link icons are keyed separately ("Link" + type), so a link and a plain file
                    // of the same type can show different icons.
                    if (parFsi.SymLink)
                    {
                        if (listViewFileSystem.SmallImageList.Images.ContainsKey("Link" + fileType) == false)
                        {
                            icon = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Small, true);
                            if (icon != null)
                                listViewFileSystem.SmallImageList.Images.Add("Link" + fileType, icon);
                            icon = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Large, true);
                            if (icon != null)
                                listViewFileSystem.LargeImageList.Images.Add("Link" + fileType, icon);
                        }
                        // The list view uses one ImageIndex for both image lists, so each key is
                        // added to both lists in the same call. If IconReader returned no icon,
                        // IndexOfKey gives -1 and the item shows no image.
                        index = listViewFileSystem.SmallImageList.Images.IndexOfKey("Link" + fileType);
                    }
                    else
                    {
                        if (listViewFileSystem.SmallImageList.Images.ContainsKey(fileType) == false)
                        {
                            icon = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Small, false);
                            if (icon != null)
                                listViewFileSystem.SmallImageList.Images.Add(fileType, icon);
                            icon = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Large, false);
                            if (icon != null)
                                listViewFileSystem.LargeImageList.Images.Add(fileType, icon);
                        }
                        index = listViewFileSystem.SmallImageList.Images.IndexOfKey(fileType);
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// After the column chooser, every ESXListViewItem re-fills its subitems for the new mask;
        /// items of other types keep their text.
        /// </summary>
        private void listViewFileSystem_AfterColumnsSet(object sender, CylenoListView.ColumnsSetEventArgs arg)
        {
            foreach (ListViewItem item in listViewFileSystem.Items)
            {
                ESXListViewItem eLvi = item as ESXListViewItem;
                if (eLvi != null)
                    eLvi.Refresh((ViewESXColumns)listViewFileSystem.ColumnsVisible);
            }
        }

        /// <summary>
        /// Sets the header arrows with the current direction, then installs a new comparer for the
        /// clicked column, which sorts the list at once, and flips the direction for the next
        /// click.
        /// </summary>
        private void listViewFileSystem_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            SetHeaderSate(e.Column);
            listViewFileSystem.ListViewItemSorter = new ESXListViewItemComparer(e.Column, _aAsc);
            _aAsc = !_aAsc;
        }

        /// <summary>
        /// Opens the first selected item. A directory is entered: through the root node if one is
        /// waiting, by listing it directly when no node is attached, or through the matching child
        /// tree node. A file is copied to TempDir and launched once the copy ends. The sender and
        /// event arguments are not read, so the Open command and the Enter key call this with
        /// nulls.
        /// </summary>
        private void listViewFileSystem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // With nothing selected the handler does nothing; only the first selected item
                // counts when several are selected.
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    ESXListViewItem lvi = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    if (lvi != null && lvi.FileSystemItem is ESXDirectoryInfo)
                    {
                        ESXDirectoryInfo selDir = (ESXDirectoryInfo)lvi.FileSystemItem;
                        // Without a node there are two cases: the single root item from
                        // SetRootDirectoryNode, or plain browsing of a bare directory.
                        if (_parentDirectoryNode == null)
                        {
                            // Attaches the root node, selects and focuses it in the tree, and
                            // drops the stored root so later double-clicks browse normally.
                            if (_rootNode != null)
                            {
                                ParentDirectoryNode = _rootNode;
                                if (_rootNode.TreeView != null)
                                {
                                    _rootNode.TreeView.SelectedNode = _rootNode;
                                    _rootNode.TreeView.Select();
                                }
                                _rootNode = null;
                            }
                            else
                            {
                                // Bare browsing: list the folder's items at once and make it the
                                // current directory, with no tree involved.
                                Refresh(selDir.GetFileSystemItems());
                                _parentDirectory = selDir;
                            }
                        }
                        else
                        {
                            // Child tree nodes are keyed by the directory's full name; false
                            // limits the search to direct children.
                            TreeNode[] nodes = _parentDirectoryNode.Nodes.Find(selDir.FullName, false);
                            if (nodes != null && nodes.Length > 0 && nodes[0] is ESXDirectoryNode)
                            {
                                // A node in a tree is refreshed, expanded and selected there,
                                // which keeps the tree on the opened folder; a node outside any
                                // tree is only attached and refreshed.
                                if (nodes[0].TreeView != null)
                                {
                                    ((ESXDirectoryNode)nodes[0]).Refresh(_showHiddenFiles);
                                    nodes[0].Expand();
                                    nodes[0].TreeView.SelectedNode = nodes[0];
                                    ParentDirectoryNode = (ESXDirectoryNode)nodes[0];
                                    _parentDirectory = ParentDirectoryNode.Directory;
                                }
                                else
                                {
                                    ParentDirectoryNode = (ESXDirectoryNode)nodes[0];
                                    _parentDirectory = ParentDirectoryNode.Directory;
                                    _parentDirectoryNode.Refresh(_showHiddenFiles);
                                }
                            }
                            // Rebuilds the list at once from the attached node's items. If no
                            // matching child node was found, this relists the current node.
                            Refresh(_parentDirectoryNode.FileSystemItems);
                        }
                    }
                    if (lvi != null && lvi.FileSystemItem is ESXFileInfo)
                    {
                        // One-item copy list for FileCopyManager, wrapping the remote file as
                        // EsxFile.
                        List<IFileSystemInfo> Array = new List<IFileSystemInfo>();
                        Array.Add(new EsxFile((ESXFileInfo)lvi.FileSystemItem));
                        // The local copy must stay a plain name inside the temporary folder.
                        if (lvi.FileSystemItem.Name.IndexOfAny(new char[] { '\\', '/' }) >= 0 || lvi.FileSystemItem.Name == "..")
                        {
                            this.Cursor = Cursors.Default;
                            return;
                        }
                        // An older temporary copy is deleted first; a failure, such as a locked
                        // file, is only logged and the copy below still runs with YesToAll.
                        if (System.IO.File.Exists(TempDir + @"\" + lvi.FileSystemItem.Name))
                        {
                            try
                            {
                                System.IO.File.Delete(TempDir + @"\" + lvi.FileSystemItem.Name);
                            }
                            catch (Exception ex)
                            {
                                CCatcher.Write(ex);
                            }
                        }
                        // A file that already has an entry is skipped, so repeated double-clicks
                        // start neither a second copy nor a second program.
                        if (_openProcList.ContainsKey((ESXFileInfo)lvi.FileSystemItem) == false)
                        {
                            Process proc = new Process();
                            // UseShellExecute starts the program associated with the file's type,
                            // and ErrorDialog shows the system message when no association exists.
                            proc.StartInfo.UseShellExecute = true;
                            proc.StartInfo.FileName = TempDir + @"\" + lvi.FileSystemItem.Name;
                            proc.StartInfo.ErrorDialog = true;
                            // Registered before the copy starts, because OnAfterEndCopyOpen finds
                            // the process by its FileName when the copy ends.
                            _openProcList.Add((ESXFileInfo)lvi.FileSystemItem, proc);
                            FileCopyManager myManager = null;
                            try
                            {
                                myManager = new FileCopyManager(Array.ToArray(), new WinDirectory(TempDir));
                            }
                            catch (Exception exc)
                            {
                                CCatcher.Show(exc);
                                this.Cursor = Cursors.Default;
                                return;
                            }
                            // YesToAll replaces an existing local copy without asking.
                            myManager.DefaultConfirmFileReplace = EConfirmFileReplace.YesToAll;
                            // The copy runs in frmCopyProcess; OnAfterEndCopyOpen is called with
                            // the FileCopyManager when it ends and launches the registered
                            // process.
                            frmCopyProcess.StartCopyOperation(myManager, this.ParentForm, OnAfterEndCopyOpen);
                        }
                    }
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        private void _parentTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CopyButtonsEnabled();
            this.MenuItemsEnabled();
        }

        private void CopyButtonsEnabled()
        {
        }
        #region ToolStrip Events

        private void contextMenuStripMain_Click(object sender, EventArgs e)
        {
            try
            {
                SelectColumnsVisible();
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }
        #endregion
        /// <summary>
        /// A right-click opens the file-items menu at the click point, relative to this control;
        /// that menu's Opening handler cancels it when nothing is selected.
        /// </summary>
        private void listViewFileSystem_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Other buttons are ignored here; a right-click on empty space reaches the
                // control's own ContextMenuStrip, whose Opening handler cancels when items are
                // selected.
                if (e.Button == MouseButtons.Right)
                {
                    contextMenuStripFileItems.Show(this, e.X, e.Y);
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Prepares the background menu of the list. It is cancelled when there is neither a
        /// directory nor any item, and also when items are selected, because the file-items menu
        /// covers that case. Refresh and New Folder need a current directory. Up is disabled at the
        /// root only when this control navigates by itself. Paste follows the clipboard and the
        /// shared buffer.
        /// </summary>
        private void contextMenuStripListView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The empty control shows no menu at all.
                if (_parentDirectory == null && listViewFileSystem.Items.Count == 0)
                {
                    e.Cancel = true;
                    return;
                }
                if (_parentDirectory == null)
                {
                    toolStripMenuItemContextRefresh.Enabled = false;
                    toolStripMenuItemContextNewFolder.Enabled = false;
                }
                else
                {
                    toolStripMenuItemContextRefresh.Enabled = true;
                    toolStripMenuItemContextNewFolder.Enabled = true;
                }
                // Cancelled with a selection, so a right-click on an item shows only the
                // file-items menu.
                if (listViewFileSystem.SelectedItems.Count > 0)
                    e.Cancel = true;
                else
                    if (PerformUpOneLevel)
                    {
                        if ((_parentDirectory == null) || (_parentDirectory.IsRootDirectory))
                            toolStripMenuItemComtextUp.Enabled = false;
                        else
                            toolStripMenuItemComtextUp.Enabled = true;
                    }
                    else
                        toolStripMenuItemComtextUp.Enabled = true;

                #region < CLIPBOARD >
                // The clipboard list is dropped when FileCopyManager.ExistDir reports, for any
                // folder on it, a relation with the current directory, so a folder cannot be
                // pasted into itself through this menu.
                List<IFileSystemInfo> _clipFileArray = GetCliboardData();
                if (_clipFileArray != null)
                {
                    foreach (IFileSystemInfo fsi in _clipFileArray)
                    {
                        if (fsi is EsxDirectory && FileCopyManager.ExistDir(((EsxDirectory)fsi).RefESXDirectoryInfo, _parentDirectory))
                        {
                            _clipFileArray = null;
                            break;
                        }
                    }
                }

                // When a shared buffer exists, its CopyItem alone decides; without one, the
                // checked clipboard list decides.
                bool enablePaste = true;
                if (DDBuffer != null)
                {
                    enablePaste = DDBuffer.CopyItem != null;
                }
                else
                {
                    enablePaste = _clipFileArray != null;
                }

                // A non-null clipboard list enables Paste outright; otherwise the buffer-based
                // result applies. Example: an empty clipboard (null) with DDBuffer.CopyItem set
                // leaves Paste enabled.
                toolStripMenuItemContextPaste.Enabled = (_clipFileArray == null ? enablePaste : true);
                // A listing holding only the "/" root item accepts no paste.
                if (listViewFileSystem.Items.Count == 1 && listViewFileSystem.Items[0].Text == "/")
                    toolStripMenuItemContextPaste.Enabled = false;
                #endregion
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Prepares the menu for selected items. Properties needs exactly one selection. Edit is
        /// offered only when the first selected entry is a file. The item-level Paste appears only
        /// for a single selected folder that can receive the clipboard or buffer contents.
        /// </summary>
        private void contextMenuStripFileItems_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // With no selection the menu does not open.
                if (listViewFileSystem.SelectedItems.Count == 0)
                {
                    e.Cancel = true;
                    return;
                }

                toolStripMenuItemContextPermissions.Enabled = listViewFileSystem.SelectedItems.Count == 1;

                ESXListViewItem lviSel = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                if (lviSel != null)
                {
                    // Removed items are appended at the end of the menu again, so Edit and Paste
                    // move below the other entries after their first removal. The Contains check
                    // keeps each from being added twice.
                    if (lviSel.FileSystemItem is ESXFileInfo)
                    {
                        if (contextMenuStripFileItems.Items.Contains(toolStripMenuItemContextEditFile) == false)
                            contextMenuStripFileItems.Items.Add(toolStripMenuItemContextEditFile);
                    }
                    else
                    {
                        contextMenuStripFileItems.Items.Remove(toolStripMenuItemContextEditFile);
                    }
                }

                // First pass: Paste is shown only for exactly one selected folder; the clipboard
                // block below decides again with the same condition plus the availability of
                // content.
                if ((listViewFileSystem.SelectedItems.Count == 1) && (lviSel.FileSystemItem is ESXDirectoryInfo))
                {
                    if (contextMenuStripFileItems.Items.Contains(toolStripMenuItemContextPaste1) == false)
                        contextMenuStripFileItems.Items.Add(toolStripMenuItemContextPaste1);
                }
                else
                {
                    contextMenuStripFileItems.Items.Remove(toolStripMenuItemContextPaste1);
                }

                #region < CLIPBOARD >
                ESXDirectoryInfo selDir = null;

                if (listViewFileSystem.SelectedItems.Count == 1)
                    selDir = ((ESXListViewItem)listViewFileSystem.SelectedItems[0]).FileSystemItem as ESXDirectoryInfo;
                List<IFileSystemInfo> _clipFileArray = GetCliboardData();

                // Without a single selected folder there is no paste target, so the clipboard is
                // ignored.
                if (selDir == null)
                {
                    _clipFileArray = null;
                }

                // A folder on the clipboard that FileCopyManager.ExistDir relates to the selected
                // folder cancels the clipboard content, so it cannot be pasted into itself.
                if (_clipFileArray != null)
                {
                    foreach (IFileSystemInfo fsi in _clipFileArray)
                    {
                        if (fsi is EsxDirectory && FileCopyManager.ExistDir(((EsxDirectory)fsi).RefESXDirectoryInfo, selDir))
                        {
                            _clipFileArray = null;
                            break;
                        }
                    }
                }
                
                    // The same availability rule as the background menu: the buffer's CopyItem
                    // when a buffer exists, otherwise the checked clipboard list.
                    bool enablePaste = true;
                    if(DDBuffer != null)
                    {
                        enablePaste = DDBuffer.CopyItem != null;
                    }
                    else
                    {
                        enablePaste = _clipFileArray != null;
                    }

                    if ((_clipFileArray != null || enablePaste) && (listViewFileSystem.SelectedItems.Count == 1) && (lviSel.FileSystemItem is ESXDirectoryInfo))
                    {
                        if (contextMenuStripFileItems.Items.Contains(toolStripMenuItemContextPaste1) == false)
                            contextMenuStripFileItems.Items.Add(toolStripMenuItemContextPaste1);
                    }
                    else
                    {
                        contextMenuStripFileItems.Items.Remove(toolStripMenuItemContextPaste1);
                    }

                #endregion

            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Reuses the double-click handler for the first selected item; it reads only the
        /// selection, so null arguments are enough.
        /// </summary>
        private void toolStripMenuItemContextOpenFileL_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    ESXListViewItem lvi = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    if (lvi != null)
                    {
                        listViewFileSystem_MouseDoubleClick(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Starts in-place editing of the first selected item; listViewFileSystem_AfterLabelEdit
        /// performs the rename on the server.
        /// </summary>
        private void toolStripMenuItemContextRename_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    listViewFileSystem.SelectedItems[0].BeginEdit();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Deletes all selected items after confirmation. The names are passed to DeleteSubItems of
        /// the current directory in one call. The list is then reloaded, with a forced rebuild when
        /// a node is attached, and AfterRefresh is raised. A failed delete is shown, and the reload
        /// still runs so the list reflects what was actually deleted.
        /// </summary>
        private void toolStripMenuItemContextDelete_Click(object sender, EventArgs e)
        {
            try
            {
                bool confirm = false;
                // The names are read before asking: under Mono the modal question disables the
                // form, which calls Refresh and reloads the list, dropping the selection.
                List<string> deletList = new List<string>();
                foreach (ListViewItem Item in listViewFileSystem.SelectedItems)
                {
                    deletList.Add(Item.Text);
                }
                // One item is confirmed by its key (Name); several are confirmed by count only.
                if (listViewFileSystem.SelectedItems.Count == 1)
                {
                    confirm = CConfirmer.ConfirmFileDelete(listViewFileSystem.SelectedItems[0].Name);
                }
                else
                {
                    confirm = CConfirmer.ConfirmMultipleDelete(listViewFileSystem.SelectedItems.Count);
                }
                if (confirm == false) return;


                // Without a current directory, such as the lone root item, nothing is deleted even
                // after confirmation.
                if (deletList.Count > 0 && _parentDirectory != null)
                {
                    try
                    {
                        _parentDirectory.DeleteSubItems(deletList.ToArray());
                    }
                    catch (Exception ex)
                    {
                        CCatcher.Show(ex);
                    }
                    // Without a node, the directory reloads itself; with one, RunRefresh forces
                    // the node to rebuild its items before the list is filled from them.
                    if (_parentDirectoryNode == null)
                    {
                        _parentDirectory.Refresh();
                        Refresh(_parentDirectory.GetFileSystemItems());
                    }
                    else
                    {
                        _parentDirectoryNode.RunRefresh = true;
                        _parentDirectoryNode.Refresh(_showHiddenFiles);
                        Refresh(_parentDirectoryNode.FileSystemItems);
                    }
                    if (AfterRefresh != null)
                    {
                        AfterRefresh(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Keyboard commands of the list, checked one after another, so a key combination can match
        /// only its own line: F2 rename, Delete, Enter on a single folder, Backspace for Up,
        /// Ctrl+A, the Apps key or Shift+F10 for the menu, Ctrl+C or Ctrl+Insert to copy, and
        /// Ctrl+V or Shift+Insert to paste. Comparing ModifierKeys with a single key means
        /// Ctrl+Shift+C does not copy.
        /// </summary>
        private void listViewFileSystem_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F2)
                {
                    // Renames the last item that became selected if it is still listed, otherwise
                    // the first item of the list.
                    if (_firstSelectedItem != null && listViewFileSystem.Items.Contains(_firstSelectedItem))
                        _firstSelectedItem.BeginEdit();
                    else if (listViewFileSystem.Items.Count > 0)
                        listViewFileSystem.Items[0].BeginEdit();
                }
                if (e.KeyCode == Keys.Delete)
                {
                    if(listViewFileSystem.SelectedItems.Count > 0)
                        this.toolStripMenuItemContextDelete_Click(null, null);
                }
                // Enter opens only a single selected folder; files are opened by double-click or
                // the Open command.
                if (e.KeyCode == Keys.Enter)
                {
                    if (listViewFileSystem.SelectedItems.Count == 1 && (((ESXListViewItem)listViewFileSystem.SelectedItems[0]).FileSystemItem) is ESXDirectoryInfo)
                        toolStripMenuItemContextOpenFileL_Click(null, null);
                }

                if (e.KeyCode == Keys.Back)
                    toolStripMenuItemComtextUp_Click(null, null);
                if (Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.A)
                {
                    SelectAll();
                }
                // Opens the file-items menu 20 pixels right of and below the item position, since
                // no mouse point is available.
                if (_firstSelectedItem != null && (e.KeyCode == Keys.Apps || (Control.ModifierKeys == Keys.Shift && e.KeyCode == Keys.F10)))
                    contextMenuStripFileItems.Show(this, _firstSelectedItem.Position.X + 20, _firstSelectedItem.Position.Y + 20);

                if ((e.KeyCode == Keys.C && Control.ModifierKeys == Keys.Control) || (e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Control))
                    toolStripMenuItemContextCopy_Click(sender, new EventArgs());
                if ((e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Shift) || (e.KeyCode == Keys.V && Control.ModifierKeys == Keys.Control))
                    toolStripMenuItemContextPaste_Click(sender, new EventArgs());
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Tracks the newest selected item and restarts the status bar timer on every change,
        /// selected or deselected.
        /// </summary>
        private void listViewFileSystem_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                if (e.IsSelected)
                {
                    if (listViewFileSystem.Items.Count > 0)
                    {
                        // SelectedItems is in list order, so its last entry is taken, not the item
                        // that raised the event.
                        if (listViewFileSystem.SelectedItems.Count > 0)
                            _firstSelectedItem = listViewFileSystem.SelectedItems[listViewFileSystem.SelectedItems.Count - 1];
                        else
                            _firstSelectedItem = listViewFileSystem.Items[0];
                    }
                    else
                    {
                        _firstSelectedItem = null;
                    }
                }
                CopyButtonsEnabled();
                MenuItemsEnabled();
                // Stop then Start resets the interval, so a burst of changes ends in one tick 200
                // ms after the last one.
                this.selectionTimer.Stop();
                this.selectionTimer.Start();
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Formats a byte count. Above 1023 it shows whole kilobytes; the integer division drops
        /// the remainder and the format groups the digits in threes with spaces. Example: 1536 →
        /// 1536 / 1024 = 1, followed by " KB". At 1023 or below it shows the raw count: 1023 →
        /// "1023 b".
        /// </summary>
        private string SizeToString(long size)
        {
            string retVal = string.Empty;

            if (size > 1023)
            {
                retVal = (size / 1024).ToString("### ### ### ##0") + " KB";
            }
            else
            {
                retVal = size.ToString() + " b";
            }
            return retVal;
        }

        /// <summary>
        /// Fills the status bar once the selection has settled; it does nothing unless both labels
        /// are assigned. One item shows its size and type, several show their combined file size
        /// and count, and none shows the whole folder.
        /// </summary>
        private void selectionTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                selectionTimer.Stop();
                if (StatusBarSize != null && StatusBarType != null)
                {
                    if (listViewFileSystem.SelectedItems.Count == 1)
                    {
                        ESXListViewItem lvi = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                        // A selected item that is not an ESXListViewItem, such as the new-folder
                        // placeholder, shows "0 b" and "1 objects".
                        if (lvi == null)
                        {
                            StatusBarSize.Text = SizeToString(0);
                            StatusBarType.Text = listViewFileSystem.SelectedItems.Count.ToString() + " objects";
                        }
                        else
                        {
                            // Folders show only their type, with the size cleared.
                            if (!(lvi.FileSystemItem is ESXDirectoryInfo))
                            {
                                StatusBarSize.Text = lvi.FileSystemItem.ToSizeString();
                                StatusBarType.Text = lvi.FileSystemItem.ToTypeString();
                            }
                            else
                            {
                                StatusBarSize.Text = "";
                                StatusBarType.Text = lvi.FileSystemItem.ToTypeString();
                            }
                        }
                    }
                    else
                        if (listViewFileSystem.SelectedItems.Count > 1)
                        {
                            // Only files count toward the total. Example: files of 2048 and 1024
                            // bytes plus one folder give 3072 → "3 KB" and "3 objects".
                            long totSize = 0;
                            foreach (ESXListViewItem lvi in listViewFileSystem.SelectedItems)
                            {
                                if (!(lvi.FileSystemItem is ESXDirectoryInfo))
                                    totSize += lvi.FileSystemItem.Size;
                            }
                            StatusBarSize.Text = SizeToString(totSize);
                            StatusBarType.Text = listViewFileSystem.SelectedItems.Count.ToString() + " objects";
                        }
                        else
                        {
                            // With no selection and a node attached, the node's item count and the
                            // directory's file-size text are shown; without a node, only the item
                            // count.
                            if (this.ParentDirectoryNode != null)
                            {
                                this.StatusBarType.Text = this.ParentDirectoryNode.FileSystemItems.Count.ToString() + " objects";
                                this.StatusBarSize.Text = this.ParentDirectoryNode.Directory.ToStringFilesSize();
                            }
                            else
                            {
                                this.StatusBarType.Text = this.listViewFileSystem.Items.Count.ToString() + " objects";
                                this.StatusBarSize.Text = "";
                            }
                        }

                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Guard that makes the paste handler return at once while a paste is still running; it is
        /// reset in that handler's finally block.
        /// </summary>
        bool isCopying = false;
        /// <summary>
        /// Static list shared by all instances. Copy fills it and puts it on the clipboard, and
        /// GetCliboardData returns a copy of this list when the clipboard holds that format, so the
        /// entries come from memory and not from the clipboard.
        /// </summary>
        private static List<IFileSystemInfo> _clipFileArray = new List<IFileSystemInfo>();
        /// <summary>
        /// Static list of ESX directories that received a completed copy. CompleteFileCopy adds
        /// each directory once, and Refresh removes it while forcing a rebuild of the node showing
        /// it.
        /// </summary>
        static List<ESXDirectoryInfo> _refreshDirList = new List<ESXDirectoryInfo>();
        /// <summary>
        /// F5 and the Refresh command force a rebuild under a wait cursor.
        /// </summary>
        private void toolStripMenuItemContextRefresh_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Refresh(true);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Adds a placeholder item named after the first free name and starts editing it;
        /// listViewFileSystem_AfterLabelEdit creates the folder on the server with the final name.
        /// It does nothing without a current directory.
        /// </summary>
        private void toolStripMenuItemContextNewFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectory != null)
                {
                    string folderName = "New Folder";
                    string postfix = string.Empty;
                    int i = 0;
                    bool exist = true;
                    // Example: with "New Folder" and "New Folder (1)" present, the loop tries "New
                    // Folder", then " (1)", then " (2)", which is free, so the result is "New
                    // Folder (2)". Item keys are compared, not the displayed text.
                    while (exist == true)
                    {
                        exist = listViewFileSystem.Items.ContainsKey(folderName + postfix);
                        i++;
                        if (exist)
                            postfix = " (" + i.ToString() + ")";
                    }
                    // A plain ListViewItem without a file system entry stands in until the folder
                    // exists; the key makes it findable by name.
                    ListViewItem lvi = new ListViewItem(folderName + postfix);
                    lvi.Name = folderName + postfix;
                    listViewFileSystem.Items.Add(lvi);
                    lvi.ImageIndex = _fileSystemImageIndex.Folder;
                    lvi.Selected = true;
                    // A non-empty _addNewFolder makes the next AfterLabelEdit create a folder
                    // instead of renaming an item.
                    _addNewFolder = folderName + postfix;
                    lvi.BeginEdit();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Marks the drop-down entry of the current view as checked, with the Indeterminate state,
        /// and unchecks the others.
        /// </summary>
        private void toolStripMenuItemContextView_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                View view = listViewFileSystem.View;
                foreach (ToolStripMenuItem tsmi in toolStripMenuItemContextView.DropDownItems)
                {
                    // The cast relies on the Tag values set in the constructor for every entry.
                    View tsv = (View)tsmi.Tag;
                    if (tsv == view)
                    {
                        tsmi.Checked = true;
                        tsmi.CheckState = CheckState.Indeterminate;

                    }
                    else
                    {
                        tsmi.Checked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Shared click handler of the View entries; it goes through the View property so
        /// OnChangeView fires on a real change.
        /// </summary>
        private void SelectViewMode(object sender, EventArgs e)
        {
            ToolStripMenuItem tsi = sender as ToolStripMenuItem;
            if ((tsi != null) && (tsi.Tag is View))
            {
                View view = (View)tsi.Tag;
                this.View = view;
            }
        }

        /// <summary>
        /// The Up command; Backspace reaches it too, through listViewFileSystem_KeyUp, without
        /// passing the menu's enabled state.
        /// </summary>
        private void toolStripMenuItemComtextUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (_performUpOneLevel)
                {
                    UpOneLevel();
                }
                else if (AfterUpOneLevel != null)
                {
                    AfterUpOneLevel(listViewFileSystem, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }

        }

        /// <summary>
        /// Opening may disable Up; enabling it again on close keeps the item usable the next time.
        /// </summary>
        private void contextMenuStripListView_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            toolStripMenuItemComtextUp.Enabled = true;
        }

        /// <summary>
        /// Name of the new folder being created while its placeholder item is edited; empty
        /// otherwise.
        /// </summary>
        private string _addNewFolder = string.Empty;

        /// <summary>
        /// Handles the end of an in-place edit in the list, either renaming an entry or creating
        /// the folder for a placeholder. The edit is cancelled at once in both cases, so the list
        /// never keeps the typed text; renamed or new entries appear through their own refresh.
        /// </summary>
        private void listViewFileSystem_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            try
            {
                e.CancelEdit = true;
                // Empty means a rename of an existing entry; a value means the placeholder from
                // New Folder is being named.
                if (String.IsNullOrEmpty(_addNewFolder))
                {
                    ESXListViewItem eLvi = listViewFileSystem.Items[e.Item] as ESXListViewItem;
                    // Null or empty text (an edit ended without a change) or an unchanged name
                    // does nothing.
                    if ((String.IsNullOrEmpty(e.Label)) || (eLvi.FileSystemItem.Name == e.Label)) return;
                    // A name already used by any listed entry is refused with a message, and
                    // editing restarts on the same item.
                    foreach (ESXListViewItem l in listViewFileSystem.Items)
                    {
                        if (e.Label == l.FileSystemItem.Name)
                        {
                            MessageBox.Show("A file system item with the same name already exists ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.CancelEdit = true;
                            eLvi.BeginEdit();
                            return;
                        }
                    }
                    if (eLvi != null && _parentDirectory != null)
                    {
                        try
                        {
                            string OldFullName = eLvi.FileSystemItem.FullName;
                            // The new path is the current directory's full name, "/", and the new
                            // label; the entry then reloads its data and re-fills its subitems.
                            eLvi.FileSystemItem.Rename(((ESXFileSystemInfo)_parentDirectory).FullName + "/" + e.Label);
                            eLvi.FileSystemItem.Refresh();
                            eLvi.Refresh((ViewESXColumns)listViewFileSystem.ColumnsVisible);
                            // For folders, the child tree node found under the old full name gets
                            // the renamed directory, and AfterNodeRename tells the host.
                            if ((_parentDirectoryNode != null) && (eLvi.FileSystemItem is ESXDirectoryInfo))
                            {
                                TreeNode[] nodes = _parentDirectoryNode.Nodes.Find(OldFullName, false);
                                if (nodes.Length > 0)
                                {
                                    ESXDirectoryNode dirNode = nodes[0] as ESXDirectoryNode;
                                    if (dirNode != null)
                                        dirNode.Directory = (ESXDirectoryInfo)eLvi.FileSystemItem;
                                    if (AfterNodeRename != null)
                                        AfterNodeRename(this, new TreeViewEventArgs(dirNode));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CCatcher.Show(ex);
                        }
                    }
                }
                else
                {
                    if (_parentDirectory != null)
                    {
                        // Typed text replaces the default name; a null label (edit ended with no
                        // change) keeps "New Folder" or its numbered variant.
                        if (!String.IsNullOrEmpty(e.Label))
                            _addNewFolder = e.Label;
                        try
                        {
                            // An ESXIOExceptions is shown, and the reload below still runs,
                            // removing the placeholder if the folder was not created.
                            _parentDirectory.CreateSubdirectory(_addNewFolder);
                        }
                        catch (ESXIOExceptions ex)
                        {
                            CCatcher.Show(ex);
                        }
                        // The forced reload replaces the placeholder with the real entries, so the
                        // new folder can be found by its key.
                        this.Refresh(true);
                        if (listViewFileSystem.Items.ContainsKey(_addNewFolder))
                        {
                            try
                            {
                                listViewFileSystem.Items.Find(_addNewFolder, false)[0].Selected = true;
                            }
                            catch (Exception exe)
                            {
                                CCatcher.Write(exe);
                            }
                        }
                    }
                    // Cleared in every case, so the next edit is a rename again.
                    _addNewFolder = string.Empty;
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Copies the first selected file to TempDir like the Open command, but ends in
        /// OnAfterEndCopyEdit, which opens it in the built-in text editor. An existing local copy
        /// is deleted first, and YesToAll replaces it if deletion failed.
        /// </summary>
        private void toolStripMenuItemContextEditFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    ESXListViewItem eLvi = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    if (eLvi != null && eLvi.FileSystemItem is ESXFileInfo)
                    {
                        List<IFileSystemInfo> Array = new List<IFileSystemInfo>();
                        Array.Add(new EsxFile((ESXFileInfo)eLvi.FileSystemItem));
                        if (System.IO.File.Exists(TempDir + @"\" + eLvi.FileSystemItem.Name))
                        {
                            try
                            {
                                System.IO.File.Delete(TempDir + @"\" + eLvi.FileSystemItem.Name);
                            }
                            catch (Exception ex)
                            {
                                CCatcher.Write(ex);
                            }
                        }
                        FileCopyManager myManager = null;
                        try
                        {
                            myManager = new FileCopyManager(Array.ToArray(), new WinDirectory(TempDir));
                        }
                        catch (Exception exc)
                        {
                            CCatcher.Show(exc);
                            this.Cursor = Cursors.Default;
                            return;
                        }
                        myManager.DefaultConfirmFileReplace = EConfirmFileReplace.YesToAll;
                        frmCopyProcess.StartCopyOperation(myManager, this.ParentForm, OnAfterEndCopyEdit);
                    }
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }

        }

        /// <summary>
        /// A right-click on a tree node selects it, which raises the tree's AfterSelect, and shows
        /// the node menu at the click point relative to the tree.
        /// </summary>
        private void _parentTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Any click on a tree node forgets the node recorded by BeforeCollapse.
                _collapsedNode = null;
                if (e.Button == MouseButtons.Right)
                {
                    ESXDirectoryNode selNode = e.Node as ESXDirectoryNode;
                    if (selNode != null && selNode.TreeView != null)
                    {
                        selNode.TreeView.SelectedNode = selNode;
                        contextMenuStripParentNode.Show(selNode.TreeView, e.X, e.Y);
                    }
                }
            }
            catch (Exception eMncMC)
            {
                CCatcher.Show(eMncMC);
            }
        }

        /// <summary>
        /// Shows the rights dialog for the first selected entry, filled with its name, folder flag,
        /// raw rights, owner and group. Changes are applied only when a value differs or recursion
        /// was requested, then the list is refreshed and AfterRefresh is raised. The dialog is
        /// disposed afterwards in every path that reaches the end of the block.
        /// </summary>
        private void toolStripMenuItemContextPermissions_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.listViewFileSystem.SelectedItems.Count > 0)
                {
                    ESXListViewItem item = this.listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    FormRights frm = new FormRights(item.Name, item.FileSystemItem.Type == FileSystemType.Folder,
                        item.FileSystemItem.RightsRaw, item.FileSystemItem.Owner, item.FileSystemItem.Group);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (frm.Permissions != item.FileSystemItem.RightsRaw
                            || frm.FileOwner != item.FileSystemItem.Owner
                            || frm.Group != item.FileSystemItem.Group
                            || frm.ApplyRecursively == true)
                        {
                            try
                            {
                                // Lets the closed dialog repaint before the remote calls block the
                                // interface.
                                System.Windows.Forms.Application.DoEvents();
                                SetRights(item.FileSystemItem, frm.Permissions, frm.FileOwner, frm.Group, frm.ApplyRecursively);
                            }
                            catch (Exception ex)
                            {
                                CCatcher.Show(ex);
                            }
                            // Without a node this only repaints the control and does not reload;
                            // with one, the node is forced to rebuild before the list is filled
                            // from it.
                            if (_parentDirectoryNode == null)
                            {
                                base.Refresh();
                            }
                            else
                            {
                                _parentDirectoryNode.RunRefresh = true;
                                _parentDirectoryNode.Refresh(_showHiddenFiles);
                                Refresh(_parentDirectoryNode.FileSystemItems);
                            }
                            if (AfterRefresh != null)
                            {
                                AfterRefresh(this, EventArgs.Empty);
                            }

                        }
                    }
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }

        }

        /// <summary>
        /// Applies mode, owner and group to one entry and, for a folder with applyRecursively, to
        /// everything below it, depth first. Example: folder /a with file f and subfolder b gets
        /// chmod and chown on /a, then f, then b and b's contents. A failure stops the walk and
        /// propagates to the caller.
        /// </summary>
        private void SetRights(ESXFileSystemInfo fsi, string permissions, string owner, string group, bool applyRecursively)
        {
            // A "0" is put in front of the permission string before ESXManager.Chmod receives it.
            ESXManager.Chmod(fsi.BaseSoapProtocol, "0" + permissions, fsi.FullName);
            ESXManager.Chown(fsi.BaseSoapProtocol, owner, group, fsi.FullName);
            // Files end the recursion here; folders continue only when recursion was requested.
            if (!(fsi is ESXDirectoryInfo)) return;

            if (applyRecursively)
            {
                foreach (ESXFileSystemInfo f in ((ESXDirectoryInfo)fsi).GetFileSystemItems())
                {
                    SetRights(f, permissions, owner, group, applyRecursively);
                }
            }

        }

        /// <summary>
        /// Rights dialog for the current tree node, started from the node menu. After a change, the
        /// node's parent is flagged for rebuild and this listing is reloaded. It requires a current
        /// directory and takes its values from the attached node's directory.
        /// </summary>
        private void toolStripMenuItemContextPermissions2_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectory != null)
                {
                    FormRights frm = new FormRights(_parentDirectoryNode.Name, _parentDirectory.Type == FileSystemType.Folder,
                        ((ESXFileSystemInfo)_parentDirectoryNode.Directory).RightsRaw, ((ESXFileSystemInfo)_parentDirectoryNode.Directory).Owner,
                        ((ESXFileSystemInfo)_parentDirectoryNode.Directory).Group);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (frm.Permissions != ((ESXFileSystemInfo)_parentDirectoryNode.Directory).RightsRaw
                            || frm.FileOwner != ((ESXFileSystemInfo)_parentDirectoryNode.Directory).Owner
                            || frm.Group != ((ESXFileSystemInfo)_parentDirectoryNode.Directory).Group
                            || frm.ApplyRecursively == true)
                        {
                            try
                            {
                                System.Windows.Forms.Application.DoEvents();
                                SetRights(_parentDirectoryNode.Directory, frm.Permissions, frm.FileOwner, frm.Group, frm.ApplyRecursively);
                            }
                            catch (Exception ex)
                            {
                                CCatcher.Show(ex);
                            }
                            // Only a parent that is an ESXDirectoryNode triggers the rebuild and
                            // reload; AfterRefresh is raised either way.
                            ESXDirectoryNode prnt = _parentDirectoryNode.Parent as ESXDirectoryNode;
                            if (prnt != null)
                            {
                                prnt.RunRefresh = true;
                                this.Cursor = Cursors.WaitCursor;
                                this.Refresh(true);
                                this.Cursor = Cursors.Default;
                            }
                            if (AfterRefresh != null)
                            {
                                AfterRefresh(this, EventArgs.Empty);
                            }
                        }
                    }
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Reads the clipboard as a list of IFileSystemInfo, or returns null when it holds nothing
        /// usable. This control's own format yields a copy of the static list; Explorer file drops
        /// become WinFile and WinDirectory entries.
        /// </summary>
        private List<IFileSystemInfo> GetCliboardData()
        {
            List<IFileSystemInfo> _clipFileArray = null;
            IDataObject iData = Clipboard.GetDataObject();
            // Mono gives no data object for an empty clipboard.
            if (iData == null)
                return null;
            // The presence test uses the format named after the list type, which Copy puts on the
            // clipboard.
            if (iData.GetDataPresent(typeof(List<IFileSystemInfo>)))
            {
                // The copy isolates the caller from later Copy commands that clear the static
                // list.
                _clipFileArray = new List<IFileSystemInfo>(FileSystemListView._clipFileArray.ToArray());
            }
            else
            {
                // A FileDrop list; paths that no longer exist are skipped, so the result can be an
                // empty list, which is not null.
                string[] mf = (string[])iData.GetData(DataFormats.FileDrop, true);
                if (mf != null && mf.Length > 0)
                {
                    _clipFileArray = new List<IFileSystemInfo>();
                    for (int i = 0; i < mf.Length; i++)
                    {
                        if (System.IO.File.Exists(mf[i]))
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(mf[i]);
                            _clipFileArray.Add(new WinFile(fi));
                        }
                        else if (System.IO.Directory.Exists(mf[i]))
                        {
                            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(mf[i]);
                            _clipFileArray.Add(new WinDirectory(di));
                        }
                    }
                }
            }
            return _clipFileArray;
        }

        /// <summary>
        /// Puts the selected entries on the clipboard as EsxFile or EsxDirectory wrappers. The same
        /// static list object is stored in DDBuffer.CopyItem, so a later Copy that clears and
        /// refills it also changes what the buffer holds.
        /// </summary>
        private void toolStripMenuItemContextCopy_Click(object sender, EventArgs e)
        {
            try
            {
                #region < COPY DATA TO CLIPBOARD >
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    // Cleared only when something is selected; with an empty selection the
                    // previous clipboard content stays.
                    _clipFileArray.Clear();
                    for (int i = 0; i < listViewFileSystem.SelectedItems.Count; i++)
                    {
                        ESXListViewItem listItem = (ESXListViewItem)listViewFileSystem.SelectedItems[i];
                        if (listItem.FileSystemItem is ESXFileInfo)
                        {
                            _clipFileArray.Add(new EsxFile((ESXFileInfo)listItem.FileSystemItem));
                        }
                        else if (listItem.FileSystemItem is ESXDirectoryInfo)
                        {
                            _clipFileArray.Add(new EsxDirectory((ESXDirectoryInfo)listItem.FileSystemItem));
                        }
                    }
                    DDBuffer.CopyItem = _clipFileArray;
                    // With true, the clipboard content stays available after this application
                    // exits.
                    Clipboard.SetDataObject(_clipFileArray, true);
                }
                #endregion
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }

        }




        /// <summary>
        /// Pastes the clipboard or buffer content into a folder through InitCopyOperation. The
        /// target is the single selected folder item, except when the sender is the tree's Paste
        /// command, otherwise the current directory. Pastes that would put a folder into itself are
        /// refused with a message. isCopying blocks a second paste until this one returns.
        /// </summary>
        private void toolStripMenuItemContextPaste_Click(object sender, EventArgs e)
        {
            try
            {
                // isCopying is reset in the finally block, including on the early returns below.
                if (isCopying) return;
                isCopying = true;

                List<IFileSystemInfo> _clipFileArray = GetCliboardData();
                // If the clipboard holds nothing usable, the item buffered in DDBuffer is used: the
                // list of this control's Copy, the folder of an ESXDirectoryNode (the tree's Copy),
                // a MainTreeNode carrying a local directory path in Tag, or ListViewItem[] entries
                // carrying a System.IO.FileSystemInfo in Tag.
                if (DDBuffer.CopyItem != null && _clipFileArray == null)
                {
                    _clipFileArray = new List<IFileSystemInfo>();
                    IFileSystemInfo fsi = null;
                    if (DDBuffer.CopyItem is List<IFileSystemInfo>)
                        _clipFileArray.AddRange(DDBuffer.CopyItem as List<IFileSystemInfo>);
                    else if (DDBuffer.CopyItem is ESXDirectoryNode)
                        _clipFileArray.Add(new EsxDirectory((DDBuffer.CopyItem as ESXDirectoryNode).Directory));
                    else if (DDBuffer.CopyItem is MainTreeNode)
                    {
                        MainTreeNode mtn = DDBuffer.CopyItem as MainTreeNode;
                        fsi = new WinDirectory(new System.IO.DirectoryInfo(mtn.Tag.ToString()));
                        _clipFileArray.Add(fsi);
                    }
                    // Checked independently of the chain above: each item's Tag holds a local
                    // FileInfo or DirectoryInfo and is wrapped as WinFile or WinDirectory.
                    if (DDBuffer.CopyItem is ListViewItem[])
                    {
                        ListViewItem[] mtls = DDBuffer.CopyItem as ListViewItem[];
                        foreach(ListViewItem lvi in mtls)
                        {
                            FileSystemInfo fsi1 = (lvi.Tag as FileSystemInfo);
                            if(fsi1 is System.IO.DirectoryInfo)
                            {
                                fsi = new WinDirectory(fsi1 as System.IO.DirectoryInfo);
                            }
                            if (fsi1 is System.IO.FileInfo)
                            {
                                fsi = new WinFile(fsi1 as System.IO.FileInfo);
                            }
                            _clipFileArray.Add(fsi);
                        }
                    }
                }
                // Neither clipboard nor buffer had content, so nothing is pasted.
                if (_clipFileArray == null)
                    return;
                EsxDirectory esxDir = null;
                // The tree's Paste command passes its own menu item as sender, so it ignores the
                // list selection and pastes into the current directory.
                if (((sender == toolStripMenuItemContextPasteN) == false) && (listViewFileSystem.SelectedItems.Count > 0))
                {
                    ESXListViewItem selectedDir = (ESXListViewItem)listViewFileSystem.SelectedItems[0];
                    ESXDirectoryInfo di = selectedDir.FileSystemItem as ESXDirectoryInfo;
                    if (di != null)
                        esxDir = new EsxDirectory(di);
                }
                // A selected file, or no selection at all, falls back to the current directory.
                if ((esxDir == null) && (_parentDirectory != null))
                {
                    esxDir = new EsxDirectory(_parentDirectory);
                }
                #region < VALIDATION >
                // Refuses when an entry already in the target lies under a source path without
                // being that path. Example: pasting "/vm/a" into "/vm/a", which contains
                // "/vm/a/x", is refused.
                foreach (IFileSystemInfo finf in esxDir.GetFileSystemInfos())
                {
                    foreach (IFileSystemInfo fsi in _clipFileArray)
                    {
                        if (finf.FullName.IndexOf(fsi.FullName) == 0 && finf.FullName != fsi.FullName)
                        {
                            MessageBox.Show("Cannot copy " + fsi.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
                // An empty target gives the loop above nothing to compare, so here the target
                // itself is refused when it equals a source, lies under one, or has the same name
                // as one.
                if (esxDir.GetFileSystemInfos().Count == 0)
                {
                    foreach (IFileSystemInfo fsi in _clipFileArray)
                    {
                        if (esxDir.FullName == fsi.FullName || esxDir.FullName.IndexOf(fsi.FullName) == 0 || esxDir.Name == fsi.Name)
                        {
                            MessageBox.Show("Cannot copy " + fsi.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
                if (((esxDir == null) || _clipFileArray == null) || (_clipFileArray.Count == 0))
                    return;
                #endregion               
                // Starts the copy; the target decides whether existing files are replaced, as the
                // public overload passes EConfirmFileReplace.No.
                InitCopyOperation(_clipFileArray, esxDir);
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
            finally
            {
                isCopying = false;
            }
        }

        /// <summary>
        /// Public entry for copies started by the host or by drag and drop; existing files are not
        /// replaced without confirmation.
        /// </summary>
        public void InitCopyOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir)
        {
            InitCopyOperation(parCopyLis, parTargetDir, EConfirmFileReplace.No);
        }
        /// <summary>
        /// Every FileCopyManager started here, copies and moves alike; parent_FormClosing walks it
        /// to stop transfers that are still running.
        /// </summary>
        private List<FileCopyManager> _copyList = new List<FileCopyManager>();

        private delegate void InitCopyOperationDelegate(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace);

        /// <summary>
        /// Runs on the UI thread: from another thread it calls itself again through Invoke, which
        /// waits until the copy has been started.
        /// </summary>
        private void InitCopyOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace)
        {
            if (this.InvokeRequired)
            {
                InitCopyOperationDelegate del = new InitCopyOperationDelegate(InitCopyOperation);
                this.Invoke(del, parCopyLis, parTargetDir, parConfirmFileReplace);
            }
            else
            {

                FileCopyManager myManager = new FileCopyManager(parCopyLis.ToArray(), parTargetDir);
                myManager.DefaultConfirmFileReplace = parConfirmFileReplace;
                // Removing before adding keeps a single CopyEnd subscription for this manager.
                myManager.OnAfterEndCopy -= new EventHandler(frmCopyProcess_CopyEnd);
                myManager.OnAfterEndCopy += new EventHandler(frmCopyProcess_CopyEnd);
                // ProcessType is set before each start, so the progress window shows "Copying:".
                frmCopyProcess.ProcessType = "Copying:";
                frmCopyProcess.StartCopyOperation(myManager, this.ParentForm);
                _copyList.Add(myManager);
            }
        }

        /// <summary>
        /// A single flag per control. It stays set while a started move on this control has not
        /// ended; frmCopyProcess_CopyEnd updates it.
        /// </summary>
        private bool _move = false;
        /// <summary>
        /// Managers of running moves. frmCopyProcess_CopyEnd removes a finished one and uses that
        /// removal to tell a move from a copy.
        /// </summary>
        private List<FileCopyManager> _moveList = new List<FileCopyManager>();

        /// <summary>
        /// Marks a move as running before starting it, so Move is true from the first moment.
        /// </summary>
        public void InitMoveOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir)
        {
            _move = true;
            InitMoveOperation(parCopyLis, parTargetDir, EConfirmFileReplace.No);
        }

        /// <summary>
        /// True while at least one move started by this control has not ended.
        /// </summary>
        public bool Move
        {
            get { return _move; }
        }
        private delegate void InitMoveOperationDelegate(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace);

        /// <summary>
        /// Like the private copy starter, but the manager goes into _moveList before it starts, so
        /// even a fast job is recognised as a move in frmCopyProcess_CopyEnd; the progress window
        /// shows "Moving:".
        /// </summary>
        private void InitMoveOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace)
        {
            if (this.InvokeRequired)
            {
                InitMoveOperationDelegate del = new InitMoveOperationDelegate(InitMoveOperation);
                this.Invoke(del, parCopyLis, parTargetDir, parConfirmFileReplace);
            }
            else
            {
                FileCopyManager myManager = new FileCopyManager(parCopyLis.ToArray(), parTargetDir);
                myManager.DefaultConfirmFileReplace = parConfirmFileReplace;
                myManager.OnAfterEndCopy += new EventHandler(frmCopyProcess_CopyEnd);
                _moveList.Add(myManager);
                frmCopyProcess.ProcessType = "Moving:";
                frmCopyProcess.StartCopyOperation(myManager, this.ParentForm);
                _copyList.Add(myManager);
            }

        }

        /// <summary>
        /// Refreshes what a finished copy or move changed, judged by what DDBuffer recorded: the
        /// source side from DragItem or CopyItem, the target side from DropItem or PasteItem, each
        /// used only when it is a MainTreeNode. Source and target folder nodes are rebuilt and
        /// collapsed and expanded so their children are recreated. When a side is unknown, the
        /// current node is rebuilt instead. The buffer is cleared at the end, even after an error,
        /// which is only logged.
        /// </summary>
        public void RefreshAfterFileOperation()
        {
            // Marshals itself onto the UI thread, since job completion can arrive from another
            // thread.
            if (this.InvokeRequired)
            {
                OnRefreshAfterDrop del = new OnRefreshAfterDrop(RefreshAfterFileOperation);
                this.Invoke(del);
            }            
            else
            {
                
                try
                {
                    MainTreeNode ob1 = null;
                    MainTreeNode ob2 = null;
                    // Later assignments win: PasteItem overrides DropItem, and CopyItem overrides
                    // DragItem.
                    if (DDBuffer.DropItem != null)
                    {
                        ob1 = DDBuffer.DropItem as MainTreeNode;
                    }
                    if (DDBuffer.DragItem != null)
                    {
                        ob2 = DDBuffer.DragItem as MainTreeNode;
                    }
                    if (DDBuffer.PasteItem != null)
                    {
                        ob1 = DDBuffer.PasteItem as MainTreeNode;
                    }
                    if (DDBuffer.CopyItem != null)
                    {
                        ob2 = DDBuffer.CopyItem as MainTreeNode;    
                    }
                
                    if (ob2 != null)
                    {
                        // A folder source: its parent node is rebuilt, its children are recreated
                        // by collapsing and expanding, and the listing is reloaded.
                        if (ob2.NodeType == VisualItemType.EsxFolder || ob2.NodeType == VisualItemType.EsxFolderLink)
                        {
                            TreeNode nd = ob2.Parent;
                            (ob2.Parent as ESXDirectoryNode).RunRefresh = true;
                            (ob2.Parent as ESXDirectoryNode).Refresh(ShowHiddenFiles);
                            nd.Collapse();
                            nd.Expand();
                            Refresh(true);
                        }
                    }
                    else if (DDBuffer.DragItem is ListViewItem || DDBuffer.CopyItem is ListViewItem[]) 
                    {
                        // Items from a local list: the selected node of MyCompTreeView is
                        // collapsed and expanded, then selection moves to the first root and back,
                        // which raises AfterSelect for that node again.
                        MyCompTreeView.SelectedNode.Collapse();
                        MyCompTreeView.SelectedNode.Expand();
                        TreeNode t = MyCompTreeView.SelectedNode;
                        MyCompTreeView.SelectedNode = MyCompTreeView.Nodes[0];
                        MyCompTreeView.SelectedNode = t;
                    }
                    else
                    {
                        // Unknown source: the attached node is rebuilt, the listing reloaded and
                        // the node's children recreated.
                        ParentDirectoryNode.RunRefresh = true;
                        ParentDirectoryNode.Refresh(ShowHiddenFiles);
                        Refresh(true);
                        ParentDirectoryNode.Collapse();
                        ParentDirectoryNode.Expand();
                    }
                
                    // A folder target is rebuilt, recreated and selected in MyCompTreeView;
                    // otherwise the attached node is rebuilt again.
                    if (ob1 != null)
                    {
                        if (ob1.NodeType == VisualItemType.EsxFolder || ob1.NodeType == VisualItemType.EsxFolderLink)
                        {
                            (ob1 as ESXDirectoryNode).RunRefresh = true;
                            (ob1 as ESXDirectoryNode).Refresh(ShowHiddenFiles);
                            ob1.Collapse();
                            ob1.Expand();
                            MyCompTreeView.SelectedNode = ob1;
                        }
                    }
                    else
                    {
                        ParentDirectoryNode.RunRefresh = true;
                        ParentDirectoryNode.Refresh(ShowHiddenFiles);
                        Refresh(true);
                        ParentDirectoryNode.Collapse();
                        ParentDirectoryNode.Expand();
                    }
                }
                catch (Exception ex)
                {
                    CCatcher.Write(ex);
                }
                finally
                {
                    // The buffer is emptied whatever happened, so the next operation starts
                    // without stale items.
                    DDBuffer.Clear();
                } 
            }
        }
        private delegate void OnRefreshAfterDrop();
        private delegate void OnDeleteFolder();
        private delegate void OnSetCursor(Cursor cur);
        /// <summary>
        /// Sets the cursor of the hosting form, switching to the form's thread through Invoke when
        /// called from another thread; without a form it does nothing.
        /// </summary>
        private void SetCursor(Cursor cur)
        {
            Form frm = this.FindForm();
            if (frm != null)
            {
                if (frm.InvokeRequired)
                {
                    OnSetCursor osc = new OnSetCursor(SetCursor);
                    frm.Invoke(osc, cur);
                }
                else
                {
                    frm.Cursor = cur;
                }
            }
        }
        /// <summary>
        /// Handles the end of each copy or move job. A completed move deletes its sources through
        /// DeleteItems; a cancelled one keeps them. Every job ends by refreshing the affected
        /// nodes, recomputing Move, restoring the cursor and clearing the buffer.
        /// </summary>
        private void frmCopyProcess_CopyEnd(object sender, EventArgs e)
        {
            try
            {
                bool cancel = false;
                bool isMove = false;
                if (sender is FileCopyManager)
                {
                    cancel = (sender as FileCopyManager).Cancel;
                    // Remove returns true only for managers registered as moves. Example: with two
                    // moves running, the first to end leaves Move true, and the second sets it to
                    // false.
                    isMove = _moveList.Remove(sender as FileCopyManager);
                }
                if (isMove && (cancel == false))
                {
                    this._move = _moveList.Count > 0;
                    DeleteItems();
                }
                // Runs for copies, moves and cancelled jobs alike.
                RefreshAfterFileOperation();
            }
            catch(Exception ex)
            {
                CCatcher.Show(ex);
            }
            finally
            {
                // Recomputed in finally, so a cancelled or failed move also leaves the flag in
                // line with the jobs still running.
                this._move = _moveList.Count > 0;
                this.SetCursor(Cursors.Default);
                DDBuffer.Clear();
            }

        }

        /// <summary>
        /// Deletes the sources of a completed move listed in DDBuffer.ItemsToDelete, which has to
        /// be a List&lt;object&gt;. Remote folder nodes and remote list items are deleted by name
        /// from their parent directory; plain list items carrying a local FileSystemInfo in Tag are
        /// deleted from the local disk.
        /// </summary>
        private void DeleteItems()
        {
            // Marshals to the parent form's thread; this also needs a ParentForm to exist.
            if (this.ParentForm.InvokeRequired)
            {
                OnDeleteFolder d = new OnDeleteFolder(DeleteItems);
                this.ParentForm.Invoke(d);
            }
            else
            {
                foreach (object irem in (List<object>)DDBuffer.ItemsToDelete)
                {
                    // Folder nodes are deleted by their text from the directory of their parent
                    // node.
                    if (irem is MainTreeNode)
                    {
                        MainTreeNode n = irem as MainTreeNode;
                        if ((n.NodeType == VisualItemType.EsxFolder) ||
                            (n.NodeType == VisualItemType.EsxFolderLink))
                        {
                            ESXDirectoryInfo dir = (n.Parent as ESXDirectoryNode).Directory;

                            dir.DeleteSubItems(new string[] { n.Text });
                        }
                    }
                    else if (irem is ESXListViewItem)
                    {
                        // A remote list item is deleted by its text from its parent directory,
                        // found through GetParent for folders and GetDirectory for files.
                        ESXDirectoryInfo dir = (irem as ESXListViewItem).FileSystemItem as ESXDirectoryInfo;
                        ESXFileInfo file = (irem as ESXListViewItem).FileSystemItem as ESXFileInfo;
                        if (dir != null)
                        {
                            ESXDirectoryInfo parent = dir.GetParent();
                            parent.DeleteSubItems(new string[] { (irem as ESXListViewItem).Text });
                        }
                        if (file != null)
                        {
                            ESXDirectoryInfo parent = file.GetDirectory();
                            parent.DeleteSubItems(new string[] { (irem as ESXListViewItem).Text });
                        }
                    }
                    else if (irem is ListViewItem)
                    {
                        try
                        {
                            // Checked after ESXListViewItem, which is also a ListViewItem, so only
                            // plain items reach this branch. Local folders are removed
                            // recursively, and an access-denied error is shown and skipped.
                            FileSystemInfo fsi = (irem as ListViewItem).Tag as FileSystemInfo;
                            if (fsi is System.IO.DirectoryInfo)
                            {
                                DeleteLocalDirectory(fsi as System.IO.DirectoryInfo);
                            }
                            else if (fsi is System.IO.FileInfo)
                            {
                                (fsi as System.IO.FileInfo).Delete();
                            }
                        }
                        catch (System.UnauthorizedAccessException exc)
                        {
                            CCatcher.Show(exc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to every finished file from any FileCopyManager, through the static event. When
        /// the target is the directory shown here, the new entry is added to the list at once, or a
        /// folder triggers a full reload. In every case the target directory is recorded in
        /// _refreshDirList for later refreshes.
        /// </summary>
        private void CompleteFileCopy(object sender, FileCopyManager.CompleteFileCopyEventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler<FileCopyManager.CompleteFileCopyEventArgs> d = new EventHandler<FileCopyManager.CompleteFileCopyEventArgs>(CompleteFileCopy);
                this.Invoke(d, sender, e);
            }
            else
            {
                // Only ESX targets are handled; local targets such as TempDir are ignored.
                if (!(e.TargetDir is EsxDirectory))
                    return;
                // Compares the target with the shown directory using ==; other directories are
                // only recorded below.
                if (((EsxDirectory)e.TargetDir).RefESXDirectoryInfo == _parentDirectory)
                {
                    // Reduces the reloaded entries to the one named NewFileName. Example: a, b and
                    // c with NewFileName "b" leave only b, so exactly one entry remains.
                    List<ESXFileSystemInfo> myList = _parentDirectory.GetFileSystemItems();
                    ESXFileSystemInfo[] myArray = myList.ToArray();
                    foreach (ESXFileSystemInfo fsi in myArray)
                    {
                        if (fsi.Name != e.NewFileName)
                            myList.Remove(fsi);
                    }
                    if (myList.Count == 1)
                    {
                        // A new folder triggers a rebuilding refresh, since its tree node also has
                        // to appear.
                        if (myList[0] is ESXDirectoryInfo)
                        {
                            toolStripMenuItemContextRefresh_Click(null, null);
                        }
                        else
                        {
                            ESXListViewItem newLvi = new ESXListViewItem(myList[0], (ViewESXColumns)this.listViewFileSystem.ColumnsVisible);
                            newLvi.ImageIndex = GetIndex(myList[0]);
                            // An existing item with the same key is removed first, so an
                            // overwritten file is not listed twice.
                            ListViewItem[] lvai = listViewFileSystem.Items.Find(e.NewFileName, false);
                            if (lvai.Length > 0)
                            {
                                listViewFileSystem.Items.RemoveByKey(e.NewFileName);
                            }
                            listViewFileSystem.Items.Add(newLvi);
                        }
                    }
                }
                // Each directory is recorded only once, whatever the number of files copied into
                // it.
                if (_refreshDirList.Contains(((EsxDirectory)e.TargetDir).RefESXDirectoryInfo) == false)
                    _refreshDirList.Add(((EsxDirectory)e.TargetDir).RefESXDirectoryInfo);
            }
        }

        /// <summary>
        /// Starts a drag that allows both Copy and Move. From the list, the whole selection is sent
        /// as List&lt;ESXListViewItem&gt;; from a tree, the node itself is the payload.
        /// </summary>
        private void itemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is ESXListViewItem)
            {
                List<ESXListViewItem> itemList = new List<ESXListViewItem>();
                foreach (ESXListViewItem item in listViewFileSystem.SelectedItems)
                {
                    itemList.Add(item);
                }
                // DoDragDrop blocks until the drop ends or is cancelled.
                DoDragDrop(itemList, DragDropEffects.Copy | DragDropEffects.Move);
            }
            if (e.Item is ESXDirectoryNode)
            {
                DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move);
            }
            if (e.Item is MainTreeNode)
            {
                DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Chooses the drop effect and highlights the target while dragging. It handles four
        /// payloads, each for the list (sender == this) and for the tree: Explorer file drops, list
        /// items, ESX folder nodes and other tree nodes. In KeyState, 1 is the left mouse button
        /// alone and 9 adds Ctrl (8): left alone means Move and Ctrl means Copy. Any result of None
        /// empties DDBuffer at the end.
        /// </summary>
        private void dragOver(object sender, DragEventArgs e)
        {
            IDataObject iData = e.Data;
            string[] mf = (string[])iData.GetData(DataFormats.FileDrop, true);
            // Files from Explorer can only be copied.
            if (mf != null && mf.Length > 0)
            {
                if (sender == this)
                {
                    e.Effect = DragDropEffects.Copy;
                    Point clientPoint = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem lvi = listViewFileSystem.GetItemAt(clientPoint.X, clientPoint.Y) as ESXListViewItem;
                    // Still over the same item: the highlight is already set and nothing else
                    // changes.
                    if (_drLvi == lvi) return;
                    if (_drLvi != null)
                    {
                        _drLvi.BackColor = SystemColors.Window;
                        _drLvi.ForeColor = SystemColors.WindowText;
                    }
                    // Only folder items are highlighted and kept as _drLvi; elsewhere the drop
                    // goes to the current directory.
                    if (lvi != null && lvi.FileSystemItem is ESXDirectoryInfo)
                    {
                        lvi.BackColor = SystemColors.Highlight;
                        lvi.ForeColor = SystemColors.HighlightText;
                        _drLvi = lvi;
                    }
                    else _drLvi = null;
                }
                else
                    if (sender is TreeView)
                    {
                        // In the tree, hovering more than one second over the same node expands
                        // it; moving to another node restarts the timer and moves the highlight.
                        Point clientPoint = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                        TreeNode nd = _parentTreeView.GetNodeAt(clientPoint.X, clientPoint.Y);
                        if (nd == _drTrNode)
                        {
                            TimeSpan mikeels = DateTime.Now - _nodeSelectTime;
                            if (mikeels.TotalSeconds > 1) nd.Expand();
                            return;
                        }
                        _nodeSelectTime = DateTime.Now;
                        if (_drTrNode != null)
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.WindowText;
                        }
                        if (nd != null)
                        {
                            nd.BackColor = SystemColors.Highlight;
                            nd.ForeColor = SystemColors.HighlightText;
                            _drTrNode = nd;
                            _parentTreeView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                            _parentTreeView.Cursor = System.Windows.Forms.Cursors.Default;
                            // Files can be dropped only onto ESX folder nodes.
                            if (nd is ESXDirectoryNode)
                            {
                                e.Effect = DragDropEffects.Copy;
                            }
                            else
                            {
                                e.Effect = DragDropEffects.None;
                            }
                        }
                        else _drTrNode = null;
                    }
            }
            // List items dragged from this or another FileSystemListView.
            if (iData.GetDataPresent(typeof(List<ESXListViewItem>)))
            {
                if (sender == this)
                {
                    Point clientPoint = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem lvi = listViewFileSystem.GetItemAt(clientPoint.X, clientPoint.Y) as ESXListViewItem;

                    List<ESXListViewItem> itemList = iData.GetData(typeof(List<ESXListViewItem>)) as List<ESXListViewItem>;
                    // Over a folder that is not itself being dragged, plain left drag moves and
                    // Ctrl copies; over one of the dragged folders, the drop is refused.
                    if (lvi != null && lvi.FileSystemItem is ESXDirectoryInfo)
                    {
                        lvi.BackColor = SystemColors.Highlight;
                        lvi.ForeColor = SystemColors.HighlightText;
                        if (!itemList.Contains(lvi))
                        {
                            if (e.KeyState == 1)
                            {
                                e.Effect = DragDropEffects.Move;
                            }
                            if (e.KeyState == 9)
                            {
                                e.Effect = DragDropEffects.Copy;
                            }
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else if (lvi != null && !(lvi.FileSystemItem is ESXFileInfo))
                    {
                        // Over an item that is neither a file nor a folder, the same key rule
                        // applies.
                        if (e.KeyState == 1)
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        if (e.KeyState == 9)
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else if (e.KeyState == 9)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        // Over empty space or a file, only a Ctrl copy into the current directory
                        // is allowed; a plain drag gives None.
                        e.Effect = DragDropEffects.None;
                    }
                    // The previous target returns to normal colours, grey for hidden entries.
                    if ((_drLvi != lvi) && (_drLvi != null))
                    {
                        if (_drLvi.FileSystemItem.Hide)
                        {
                            _drLvi.BackColor = SystemColors.Window;
                            _drLvi.ForeColor = SystemColors.GrayText;
                        }
                        else
                        {
                            _drLvi.BackColor = SystemColors.Window;
                            _drLvi.ForeColor = SystemColors.WindowText;
                        }
                    }
                    _drLvi = lvi;
                }
                if (sender is TreeView)
                {
                    Point clientPoint = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                    TreeNode nd = _parentTreeView.GetNodeAt(clientPoint.X, clientPoint.Y);
                    List<ESXListViewItem> itemList = iData.GetData(typeof(List<ESXListViewItem>)) as List<ESXListViewItem>;
                    // Same hover-to-expand rule as for file drops.
                    if (nd == _drTrNode)
                    {
                        TimeSpan mikeels = DateTime.Now - _nodeSelectTime;
                        if (mikeels.TotalSeconds > 1) nd.Expand();
                        return;
                    }
                    _nodeSelectTime = DateTime.Now;
                    if (_drTrNode != null)
                    {
                        ESXDirectoryNode drESXn = _drTrNode as ESXDirectoryNode;
                        if ((drESXn != null) && drESXn.Directory.Hide)
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.GrayText;
                        }
                        else
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.WindowText;
                        }
                    }
                    if (nd != null)
                    {
                        nd.BackColor = SystemColors.Highlight;
                        nd.ForeColor = SystemColors.HighlightText;
                        _drTrNode = nd;
                        _parentTreeView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                        _parentTreeView.Cursor = System.Windows.Forms.Cursors.Default;
                        if (nd is ESXDirectoryNode)
                        {
                            // A folder node is refused when it is the node selected in the tree,
                            // or when FileCopyManager.ExistDir relates any dragged folder to it.
                            bool res = true;
                            TreeNode selNode = (nd.TreeView as TreeView).SelectedNode;
                            if (selNode == nd)
                            {
                                res = false;
                            }
                            foreach (ESXListViewItem itm in itemList)
                            {
                                ESXDirectoryInfo dirI = itm.FileSystemItem as ESXDirectoryInfo;
                                if (dirI != null)
                                {
                                    if (FileCopyManager.ExistDir(dirI, ((ESXDirectoryNode)nd).Directory) == true)
                                    {
                                        res = false;
                                        break;
                                    }
                                }
                            }
                            if (res == true)
                            {
                                if (e.KeyState == 1)
                                {
                                    e.Effect = DragDropEffects.Move;
                                }
                                if (e.KeyState == 9)
                                {
                                    e.Effect = DragDropEffects.Copy;
                                }
                            }
                            else
                            {
                                e.Effect = DragDropEffects.None;
                            }

                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else _drTrNode = null;
                }
            }
            // A folder node dragged from the tree.
            if (iData.GetDataPresent(typeof(ESXDirectoryNode)))
            {
                ESXDirectoryNode dirNode = iData.GetData(typeof(ESXDirectoryNode)) as ESXDirectoryNode;
                if (sender == this)
                {
                    Point clientPoint = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem lvi = listViewFileSystem.GetItemAt(clientPoint.X, clientPoint.Y) as ESXListViewItem;
                    // Onto a listed folder: refused when ExistDir relates the dragged folder to
                    // it; otherwise plain left drag moves and any other key state copies.
                    if (lvi != null && lvi.FileSystemItem is ESXDirectoryInfo)
                    {
                        lvi.BackColor = SystemColors.Highlight;
                        lvi.ForeColor = SystemColors.HighlightText;
                        if ((_drLvi != lvi) && (_drLvi != null))
                        {
                            if (_drLvi.FileSystemItem.Hide)
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.GrayText;
                            }
                            else
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.WindowText;
                            }
                        }
                        _drLvi = lvi;
                        if (FileCopyManager.ExistDir(dirNode.Directory, (ESXDirectoryInfo)lvi.FileSystemItem))
                        {
                            e.Effect = DragDropEffects.None;
                        }
                        else if (e.KeyState == 1)
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else
                    {
                        // Onto empty space or a file: the drop goes to the current directory, with
                        // the same move-or-copy rule.
                        if ((_drLvi != lvi) && (_drLvi != null))
                        {
                            if (_drLvi.FileSystemItem.Hide)
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.GrayText;
                            }
                            else
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.WindowText;
                            }
                        }
                        _drLvi = null;
                        if (e.KeyState == 1)
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                }
                // Onto another tree node.
                if (sender is TreeView)
                {
                    Point clientPoint = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                    TreeNode nd = _parentTreeView.GetNodeAt(clientPoint.X, clientPoint.Y);
                    // Unlike the other payloads, the null check lets a pointer outside any node
                    // fall through and clear the highlight below.
                    if (nd != null)
                        if (nd == _drTrNode)
                        {
                            TimeSpan mikeels = DateTime.Now - _nodeSelectTime;
                            if (mikeels.TotalSeconds > 1) nd.Expand();
                            return;
                        }
                    _nodeSelectTime = DateTime.Now;
                    if (_drTrNode != null)
                    {
                        ESXDirectoryNode drESXn = _drTrNode as ESXDirectoryNode;
                        if ((drESXn != null) && drESXn.Directory.Hide)
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.GrayText;
                        }
                        else
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.WindowText;
                        }
                    }
                    if (nd != null)
                    {
                        nd.BackColor = SystemColors.Highlight;
                        nd.ForeColor = SystemColors.HighlightText;
                        _drTrNode = nd;
                        _parentTreeView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                        _parentTreeView.Cursor = System.Windows.Forms.Cursors.Default;
                        // Only ESX folder nodes can receive, and the checks below can refuse them.
                        if (nd is ESXDirectoryNode)
                        {
                            bool res = true;

                            
                            TreeNode selNode = nd.TreeView.SelectedNode;
                            ESXDirectoryInfo sourceNode = dirNode.Directory;
                            ESXDirectoryNode destNode = dirNode as ESXDirectoryNode;
                            // Refused when ExistDir relates the dragged folder to the target.
                            if (FileCopyManager.ExistDir(sourceNode, ((ESXDirectoryNode)nd).Directory))
                            {
                                res = false;                                
                            }
                            if (nd.Parent == _drTrNode)
                                res = false;
                            // Refused when the target already has a child with the dragged node's
                            // text.
                            foreach (TreeNode node in nd.Nodes)
                            {
                                if (node.Text == destNode.Text)
                                    res = false;
                            }
                            // With Ctrl held, a target that is a sibling of the dragged node, and
                            // not the node itself, is allowed even if the checks above refused it.
                            if ((e.KeyState == 9) && (dirNode.Parent == _drTrNode.Parent) && (dirNode != _drTrNode))
                                res = true;
                            if (res == false)
                            {
                                e.Effect = DragDropEffects.None;
                            }
                            else
                            {
                                // Ctrl copies; a plain drag moves only when the target's and the
                                // dragged folder's hosts are the same, otherwise it copies.
                                if (e.KeyState == 9)
                                {
                                    e.Effect = DragDropEffects.Copy;
                                }
                                else
                                {
                                    EsxDirectory srcDir = new EsxDirectory((nd as ESXDirectoryNode).Directory);
                                    EsxDirectory dstDir = new EsxDirectory(destNode.Directory);
                                    if (srcDir.Host != dstDir.Host)
                                    {
                                        e.Effect = DragDropEffects.Copy;
                                    }
                                    else
                                    {
                                        e.Effect = DragDropEffects.Move;
                                    }
                                }
                            }
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else _drTrNode = null;
                }
            }
            // Other tree nodes dragged onto the list; tree targets are not handled for this
            // payload.
            if (iData.GetDataPresent(typeof(MainTreeNode)))
            {
                MainTreeNode dragNode = iData.GetData(typeof(MainTreeNode)) as MainTreeNode;
                if (sender == this)
                {
                    Point clientPoint = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem lvi = listViewFileSystem.GetItemAt(clientPoint.X, clientPoint.Y) as ESXListViewItem;
                    bool okToDrop = true;
                    // Over a folder item, its tree node is rebuilt once on entry and the drop is
                    // refused if that folder already contains a node with the dragged node's text;
                    // the answer is cached for as long as the pointer stays on the item.
                    if (lvi != null && lvi.FileSystemItem is ESXDirectoryInfo)
                    {
                        if (_drLvi == lvi)
                            lvi.BackColor = SystemColors.Highlight;
                        lvi.ForeColor = SystemColors.HighlightText;
                        if ((_drLvi != lvi) && (_drLvi != null))
                        {
                            if (_drLvi.FileSystemItem.Hide)
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.GrayText;
                            }
                            else
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.WindowText;
                            }
                        }
                        // Same item as the previous move: the cached _drOkToDrop answer is reused
                        // without refreshing the node again.
                        if (lvi == _drLvi)
                        {
                            if (!_drOkToDrop)
                            {
                                e.Effect = DragDropEffects.None;
                                return;
                            }
                            if (e.KeyState == 1)
                            {
                                e.Effect = DragDropEffects.Move;
                                return;
                            }
                            e.Effect = DragDropEffects.Copy;
                            return;
                        }
                        _drLvi = lvi;
                        // Finds the child tree node matching the item's text and rebuilds it, so
                        // the name check runs on current contents.
                        foreach (ESXDirectoryNode childNode in ParentDirectoryNode.Nodes)
                        {
                            if (lvi.Text == childNode.Text)
                            {
                                childNode.RunRefresh = true;
                                childNode.Refresh(ShowHiddenFiles);
                                foreach (TreeNode subNode in childNode.Nodes)
                                {
                                    if (dragNode.Text == subNode.Text)
                                    {
                                        okToDrop = false;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        _drOkToDrop = okToDrop;
                        if (!okToDrop)
                            e.Effect = DragDropEffects.None;
                        else if (e.KeyState == 1)
                            e.Effect = DragDropEffects.Move;
                        else
                            e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        if ((_drLvi != lvi) && (_drLvi != null))
                        {
                            if (_drLvi.FileSystemItem.Hide)
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.GrayText;
                            }
                            else
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.WindowText;
                            }
                        }
                        _drLvi = null;
                        // Over empty space, the current node's children are checked for the same
                        // name.
                        foreach (TreeNode childNode in ParentDirectoryNode.Nodes)
                        {
                            if (dragNode.Text == childNode.Text)
                                okToDrop = false;
                        }
                        _drOkToDrop = okToDrop;
                        if (!okToDrop)
                            e.Effect = DragDropEffects.None;
                        else if (e.KeyState == 1)
                            e.Effect = DragDropEffects.Move;
                        else
                            e.Effect = DragDropEffects.Copy;
                    }
                }
            }
            // A refused hover empties the shared buffer, so items recorded during this drag do not
            // reach a later refresh.
            if (e.Effect == DragDropEffects.None)
            {
                DDBuffer.Clear();
            }
        }

        /// <summary>
        /// Restores the colours of the highlighted item and node, grey for hidden entries, and
        /// forgets both, so a drag that leaves the control leaves no highlight behind.
        /// </summary>
        private void dragLeave(object sender, EventArgs e)
        {
            if (_drLvi != null)
            {
                if (_drLvi.FileSystemItem.Hide)
                {
                    _drLvi.BackColor = SystemColors.Window;
                    _drLvi.ForeColor = SystemColors.GrayText;
                }
                else
                {
                    _drLvi.BackColor = SystemColors.Window;
                    _drLvi.ForeColor = SystemColors.WindowText;
                }
                _drLvi = null;
            }
            if (_drTrNode != null)
            {
                ESXDirectoryNode drESXn = _drTrNode as ESXDirectoryNode;
                if ((drESXn != null) && drESXn.Directory.Hide)
                {
                    _drTrNode.BackColor = SystemColors.Window;
                    _drTrNode.ForeColor = SystemColors.GrayText;
                }
                else
                {
                    _drTrNode.BackColor = SystemColors.Window;
                    _drTrNode.ForeColor = SystemColors.WindowText;
                }
                _drTrNode = null;
            }
        }

        /// <summary>
        /// Carries out a drop for the same four payloads as dragOver, using the target that
        /// dragOver highlighted. It records the dragged and drop items in DDBuffer for the later
        /// refresh and starts a copy or move. Every error is shown through CCatcher.
        /// </summary>
        private void dragDrop(object sender, DragEventArgs e)
        {
            try
            {
                #region DragNDrop
                string[] mf = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                // The dragged node is recorded only if nothing was recorded yet, first as a
                // MainTreeNode and then as an ESXDirectoryNode.
                if (this.DDBuffer.DragItem == null)
                    this.DDBuffer.DragItem = e.Data.GetData(typeof(MainTreeNode));
                if (this.DDBuffer.DragItem == null)
                    this.DDBuffer.DragItem = e.Data.GetData(typeof(ESXDirectoryNode));

                // Explorer files are copied into the highlighted folder item or, with none, into
                // the current directory.
                if (mf != null && mf.Length > 0)
                {
                    if (sender == this)
                    {
                        EsxDirectory dir = null;
                        // For file drops, dragOver keeps only folder items in _drLvi, so the cast
                        // holds.
                        if (_drLvi != null)
                        {
                            _drLvi.BackColor = SystemColors.Window;
                            _drLvi.ForeColor = SystemColors.WindowText;
                            dir = new EsxDirectory((ESXDirectoryInfo)_drLvi.FileSystemItem);
                        }
                        if (dir == null)
                        {
                            dir = new EsxDirectory(_parentDirectory);
                        }
                        List<IFileSystemInfo> fsiList = new List<IFileSystemInfo>();
                        for (int i = 0; i < mf.Length; i++)
                        {
                            if (System.IO.File.Exists(mf[i]))
                            {
                                System.IO.FileInfo fi = new System.IO.FileInfo(mf[i]);
                                fsiList.Add(new WinFile(fi));
                            }
                            else if (System.IO.Directory.Exists(mf[i]))
                            {
                                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(mf[i]);
                                fsiList.Add(new WinDirectory(di));
                            }
                        }
                        if (fsiList.Count > 0)
                        {
                            InitCopyOperation(fsiList, dir);
                        }
                    }
                    // On the tree, files go only into the highlighted ESX node; without one, the
                    // drop is ignored.
                    if (sender is TreeView)
                    {
                        EsxDirectory dir = null;
                        if (_drTrNode != null)
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.WindowText;
                            if (_drTrNode is ESXDirectoryNode)
                                dir = new EsxDirectory(((ESXDirectoryNode)_drTrNode).Directory);
                        }
                        if (dir == null)
                            return;
                        List<IFileSystemInfo> fsiList = new List<IFileSystemInfo>();
                        for (int i = 0; i < mf.Length; i++)
                        {
                            if (System.IO.File.Exists(mf[i]))
                            {
                                System.IO.FileInfo fi = new System.IO.FileInfo(mf[i]);
                                fsiList.Add(new WinFile(fi));
                            }
                            else if (System.IO.Directory.Exists(mf[i]))
                            {
                                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(mf[i]);
                                fsiList.Add(new WinDirectory(di));
                            }
                        }
                        if (fsiList.Count > 0)
                        {
                            InitCopyOperation(fsiList, dir);
                        }
                    }
                }
                // List items dropped: the items are converted to EsxFile and EsxDirectory, a
                // target folder is chosen, and the copy or move starts.
                if (e.Data.GetDataPresent(typeof(List<ESXListViewItem>)))
                {
                    List<IFileSystemInfo> fsiList = new List<IFileSystemInfo>();
                    List<ESXListViewItem> itemList = e.Data.GetData(typeof(List<ESXListViewItem>)) as List<ESXListViewItem>;
                    for (int a = 0; a < itemList.Count; a++)
                    {
                        if (itemList[a].FileSystemItem is ESXFileInfo)
                        {
                            ESXFileInfo fi = (ESXFileInfo)itemList[a].FileSystemItem;
                            fsiList.Add(new EsxFile(fi));
                        }
                        else if (itemList[a].FileSystemItem is ESXDirectoryInfo)
                        {
                            ESXDirectoryInfo di = (ESXDirectoryInfo)itemList[a].FileSystemItem;
                            fsiList.Add(new EsxDirectory(di));
                        }
                    }
                    IDirectoryInfo dir = null;
                    if (sender == this)
                    {
                        // A highlighted folder item is the target, and the attached node is
                        // recorded as both drag and drop side for the later refresh.
                        if (_drLvi != null)
                        {
                            DDBuffer.DragItem = ParentDirectoryNode;
                            DDBuffer.DropItem = ParentDirectoryNode;
                            if (_drLvi.FileSystemItem.Hide)
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.GrayText;
                            }
                            else
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.WindowText;
                            }
                            dir = new EsxDirectory((ESXDirectoryInfo)_drLvi.FileSystemItem);
                            _drLvi = null;
                        }
                        else
                        {
                            // Without a highlighted item, only a copy gets the current directory
                            // as target; a move onto empty space finds no target and does nothing.
                            if(e.Effect == DragDropEffects.Copy)
                                dir = new EsxDirectory(this.ParentDirectory);
                            _drLvi = null;
                        }
                    }
                    else if (sender is TreeView)
                    {
                        if (_drTrNode != null)
                        {
                            Point clientPoint = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                            TreeNode nd = _parentTreeView.GetNodeAt(clientPoint.X, clientPoint.Y);
                            ESXDirectoryNode dirNode = nd as ESXDirectoryNode;
                            
                                // On the tree, the attached node is the drag side and the node
                                // under the pointer is the drop side.
                                DDBuffer.DragItem = ParentDirectoryNode;
                                DDBuffer.DropItem = nd;                            
                            if ((dirNode != null) && dirNode.Directory.Hide)
                            {
                                _drTrNode.BackColor = SystemColors.Window;
                                _drTrNode.ForeColor = SystemColors.GrayText;
                            }
                            else
                            {
                                _drTrNode.BackColor = SystemColors.Window;
                                _drTrNode.ForeColor = SystemColors.WindowText;
                            }
                            if (dirNode != null)
                            {
                                dir = new EsxDirectory(dirNode.Directory);

                                // Refused with a message when an entry already in the target
                                // equals or contains a source path on the same host.
                                List<IFileSystemInfo> myList = dir.GetFileSystemInfos();
                                foreach (IFileSystemInfo fsi in myList)
                                {
                                    foreach (IFileSystemInfo iFsi in fsiList)
                                    {
                                        if (fsi.FullName == iFsi.FullName || (fsi.FullName.Contains(iFsi.FullName) == true))
                                            if(fsi.Host == iFsi.Host)
                                            {
                                                if(e.Effect == DragDropEffects.Copy)
                                                {
                                                    MessageBox.Show("Cannot copy " + iFsi.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                }
                                                if (e.Effect == DragDropEffects.Move)
                                                {
                                                    MessageBox.Show("Cannot move " + iFsi.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                }
                                                return;
                                            }
                                    }
                                }
                                // Also refused when the target path equals or contains a source
                                // path on the same host. Example: dropping "/vm/a" onto
                                // "/vm/a/sub" is refused.
                                foreach (IFileSystemInfo fsi in fsiList)
                                {
                                    if (dir.FullName == fsi.FullName || (dir.FullName.Contains(fsi.FullName) == true))
                                        if (dir.Host == fsi.Host)
                                        {
                                            if (e.Effect == DragDropEffects.Copy)
                                            {
                                                MessageBox.Show("Cannot copy " + fsi.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                            if (e.Effect == DragDropEffects.Move)
                                            {
                                                MessageBox.Show("Cannot move " + fsi.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                            return;
                                        }
                                }
                            }
                            _drTrNode = null;
                        }
                    }
                    if (fsiList.Count > 0 && dir != null)
                    {
                        if (dir is EsxDirectory)
                        {
                            if (e.Effect == DragDropEffects.Copy)
                            {                                
                                ParentDirectoryNode.TreeView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                                InitCopyOperation(fsiList, (IDirectoryInfo)dir);
                            }
                            // A move registers this control's current selection as the items to
                            // delete; when the drag began in this list, that selection is the
                            // dragged set.
                            if (e.Effect == DragDropEffects.Move)
                            {
                                object[] o = new Object[listViewFileSystem.SelectedItems.Count];
                                listViewFileSystem.SelectedItems.CopyTo(o, 0);
                                DDBuffer.AddItemsToDelete(o);
                                InitMoveOperation(fsiList, (IDirectoryInfo)dir);
                            }
                        }
                        else
                        {
                            if (e.Effect == DragDropEffects.Copy)
                            {
                                InitCopyOperation(fsiList, (IDirectoryInfo)dir);
                            }
                            if (e.Effect == DragDropEffects.Move)
                            {
                                object[] o = new Object[listViewFileSystem.SelectedItems.Count];
                                listViewFileSystem.SelectedItems.CopyTo(o, 0);
                                DDBuffer.AddItemsToDelete(o);
                                InitMoveOperation(fsiList, (IDirectoryInfo)dir);
                            }
                        }
                    }
                }
                // A folder node dropped onto the list or the tree.
                if (e.Data.GetDataPresent(typeof(ESXDirectoryNode)))
                {
                    List<IFileSystemInfo> fsiList = new List<IFileSystemInfo>();
                    ESXDirectoryNode dirNode = e.Data.GetData(typeof(ESXDirectoryNode)) as ESXDirectoryNode;
                    fsiList.Add(new EsxDirectory(dirNode.Directory));
                    EsxDirectory dir = null;
                    if (sender == this)
                    {
                        DDBuffer.DragItem = dirNode;
                        // Onto a folder item: a move is refused when the folder already directly
                        // holds the dragged one. An entry's full name without its last character
                        // is compared with the dragged folder's full name on the same server; for
                        // example, an entry "/vm/a/" matches "/vm/a".
                        if (_drLvi != null)
                        {
                            DDBuffer.DropItem = ParentDirectoryNode;
                            if (_drLvi.FileSystemItem.Hide)
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.GrayText;
                            }
                            else
                            {
                                _drLvi.BackColor = SystemColors.Window;
                                _drLvi.ForeColor = SystemColors.WindowText;
                            }
                            EsxDirectory from = new EsxDirectory(_drLvi.FileSystemItem as ESXDirectoryInfo);
                            List<IFileSystemInfo> myList = from.GetFileSystemInfos();
                            foreach (IFileSystemInfo fsi in myList)
                            {
                                if (fsi.FullName.Substring(0, fsi.FullName.Length-1) == dirNode.Directory.FullName && fsi.Host == dirNode.Directory.Server &&
                                    e.Effect == DragDropEffects.Move)
                                {
                                    if (e.Effect == DragDropEffects.Move)
                                    {
                                        MessageBox.Show("Cannot move " + dirNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return;
                                }
                            }
                            // Refused when the target path contains the dragged folder's path,
                            // which covers dropping a folder into itself or one of its subfolders.
                            if (_drLvi.FileSystemItem.FullName.Contains(dirNode.Directory.FullName))
                            {
                                if (e.Effect == DragDropEffects.Copy)
                                {
                                    MessageBox.Show("Cannot copy " + dirNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                if (e.Effect == DragDropEffects.Move)
                                {
                                    MessageBox.Show("Cannot move " + dirNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return;
                            }
                            dir = new EsxDirectory((ESXDirectoryInfo)_drLvi.FileSystemItem);
                            _drLvi = null;
                        }
                        else
                        {
                            // Onto empty space, the same two checks run against the current
                            // directory, which then becomes the drop side and the target.
                            EsxDirectory from = new EsxDirectory(ParentDirectoryNode.Directory);
                            List<IFileSystemInfo> myList = from.GetFileSystemInfos();
                            foreach (IFileSystemInfo fsi in myList)
                            {
                                if (fsi.FullName.Substring(0, fsi.FullName.Length-1) == dirNode.Directory.FullName && fsi.Host == dirNode.Directory.Server &&
                                    e.Effect == DragDropEffects.Move)
                                {
                                    if (e.Effect == DragDropEffects.Move)
                                    {
                                        MessageBox.Show("Cannot move " + dirNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return;
                                }
                            }
                            if (ParentDirectory.FullName.Contains(dirNode.Directory.FullName))
                            {
                                if(e.Effect == DragDropEffects.Copy)
                                {
                                    MessageBox.Show("Cannot copy " + dirNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                if (e.Effect == DragDropEffects.Move)
                                {
                                    MessageBox.Show("Cannot move " + dirNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return;
                            }
                            DDBuffer.DropItem = ParentDirectoryNode;
                            dir = new EsxDirectory(ParentDirectoryNode.Directory);
                        }
                        // Any effect other than Copy starts a move, and the dragged node is
                        // registered so it is deleted once the move completes.
                        if (fsiList.Count > 0 && dir != null)
                        {
                            if (e.Effect == DragDropEffects.Copy)
                            {
                                ParentDirectoryNode.TreeView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                                InitCopyOperation(fsiList, (IDirectoryInfo)dir);
                            }
                            else
                            {
                                DDBuffer.AddItemsToDelete(dirNode);
                                InitMoveOperation(fsiList, (IDirectoryInfo)dir);
                            }
                        }
                    }
                    else if (sender is TreeView)
                    {
                        if (_drTrNode != null)
                        {
                            
                            // Only ESX folder or folder-link nodes are handled, and the
                            // highlighted node has to be a MainTreeNode for this test.
                            if (((_drTrNode as MainTreeNode).NodeType == VisualItemType.EsxFolder) || ((_drTrNode as MainTreeNode).NodeType == VisualItemType.EsxFolderLink))
                            {
                                foreach(ESXDirectoryNode n in _drTrNode.Nodes)
                                {
                                    // A child with the dragged node's full tree path means the
                                    // node already sits directly in the target, so moving it there
                                    // is refused.
                                    if (n.FullPath == dirNode.FullPath && e.Effect == DragDropEffects.Move)
                                    {
                                        if (e.Effect == DragDropEffects.Move)
                                        {
                                            MessageBox.Show("Cannot move " + dirNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        return;
                                    }
                                }
                            DDBuffer.DragItem = dirNode;
                            if (_drTrNode != null)
                            {
                                DDBuffer.DropItem = _drTrNode;
                                ESXDirectoryNode dirDrNode = _drTrNode as ESXDirectoryNode;
                                if ((dirDrNode != null) && dirDrNode.Directory.Hide)
                                {
                                    _drTrNode.BackColor = SystemColors.Window;
                                    _drTrNode.ForeColor = SystemColors.GrayText;
                                }
                                else
                                {
                                    _drTrNode.BackColor = SystemColors.Window;
                                    _drTrNode.ForeColor = SystemColors.WindowText;
                                }
                                if (dirDrNode != null)
                                    dir = new EsxDirectory(dirDrNode.Directory);
                            }
                            // The same copy-or-move start as for a list target; the highlight
                            // reference is dropped afterwards.
                            if (fsiList.Count > 0 && dir != null)
                            {
                                if (e.Effect == DragDropEffects.Copy)
                                {
                                    ParentDirectoryNode.TreeView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                                    InitCopyOperation(fsiList, (IDirectoryInfo)dir);
                                }
                                else
                                {
                                    DDBuffer.AddItemsToDelete(dirNode);
                                    InitMoveOperation(fsiList, (IDirectoryInfo)dir);
                                }
                                _drTrNode = null; 
                            }
                            }

                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }




        /// <summary>
        /// Returns the first direct child whose text equals the name, or the node itself when no
        /// child matches, so the result is never null.
        /// </summary>
        private TreeNode FindNodeByName(TreeNode node, string name)
        {
            foreach (TreeNode n in node.Nodes)
            {
                if (n.Text == name) return n;
            }
            return node;
        }

        /// <summary>
        /// Deletes a local folder depth first: subfolders, then files, then the folder itself. An
        /// error is logged, stops this level, and leaves what was not yet deleted in place. The
        /// catch resets the tree cursor and needs _parentTreeView to be set.
        /// </summary>
        private void DeleteLocalDirectory(System.IO.DirectoryInfo info)
        {
            try
            {
                foreach (System.IO.DirectoryInfo fi in info.GetDirectories())
                {
                    DeleteLocalDirectory(fi);
                }
                foreach (System.IO.FileInfo fi in info.GetFiles())
                {
                    fi.Delete();
                }
                info.Delete();
            }
            catch (Exception ex)
            {
                CCatcher.Write(ex);
                _parentTreeView.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Searches the tree for the ESXDirectoryNode whose directory is the parent of the given
        /// folder, which has to be an ESXDirectoryInfo. It walks nodes in order and descends into a
        /// node's children only while nothing has been found; a later sibling that matches still
        /// replaces a deeper earlier result.
        /// </summary>
        private ESXDirectoryNode GetNodeOnEsx(ESXFileSystemInfo info, TreeNodeCollection nodes)
        {
            ESXDirectoryNode returnNode = null;
            ESXDirectoryInfo curNodeInfo;
            ESXDirectoryInfo sourceParentNode;
            foreach (TreeNode n in nodes)
            {
                if (n is ESXDirectoryNode)
                {
                    curNodeInfo = (n as ESXDirectoryNode).Directory;
                    sourceParentNode = (info as ESXDirectoryInfo).GetParent();
                    if (curNodeInfo.FullName == sourceParentNode.FullName)
                    {
                        returnNode = n as ESXDirectoryNode;
                        break;
                    }
                    else
                        if (returnNode == null)
                        {
                            returnNode = GetNodeOnEsx(info, n.Nodes);
                        }
                }
                else
                    if (returnNode == null)
                    {
                        returnNode = GetNodeOnEsx(info, n.Nodes);
                    }
            }
            return returnNode;
        }

        /// <summary>
        /// Climbs the parents until it reaches a node named "/" and returns that node. The chain
        /// has to reach such a node; otherwise a null Parent ends the climb with an exception.
        /// </summary>
        public ESXDirectoryNode GetRootByNode(ESXDirectoryNode node)
        {
            if (node.Parent.Name == "/")
                return node.Parent as ESXDirectoryNode;
            else
                return GetRootByNode(node.Parent as ESXDirectoryNode);
        }
        /// <summary>
        /// Runs when the copy made by a double-click ends. It finds the registered process by the
        /// copied path, launches the program, and waits for it to exit. If the local file's write
        /// time then differs from the time taken before the launch, it asks whether to upload the
        /// file and copies it back over the original with YesToAll. The entry is removed after the
        /// program ends.
        /// </summary>
        private void OnAfterEndCopyOpen(object sender, EventArgs e)
        {
            FileCopyManager man = sender as FileCopyManager;
            if (man == null)
                return;
            Process proc = null;
            ESXFileInfo finfo = null;
            // The local path is the target folder's full name joined directly with the source
            // name, and the same string is compared with the registered FileName.
            System.IO.FileInfo localFile = new System.IO.FileInfo(man.TargetDirectory.FullName + man.SourceFileSystems[0].Name);
            DateTime oldTime = localFile.LastWriteTime;
            foreach (ESXFileInfo info in _openProcList.Keys)
            {
                if (_openProcList[info].StartInfo.FileName == (man.TargetDirectory.FullName + man.SourceFileSystems[0].Name))
                {
                    proc = _openProcList[info];
                    finfo = info;
                    break;
                }
            }
            if (proc != null)
            {
                try
                {
                    proc.Start();
                    // Waits for the program to exit, blocking the thread this callback runs on;
                    // start or wait errors are only logged and the write-time check still follows.
                    proc.WaitForExit();
                }
                catch (Exception ex)
                {
                    CCatcher.Write(ex);
                }
                localFile.Refresh();
                // Any change of the write time counts as an edit, whatever the content.
                if (localFile.LastWriteTime != oldTime)
                {
                    DialogResult dr = MessageBox.Show("File " + finfo.Name + " has been modified.\n Do you want to save changes to " + finfo.FullName + "?", "Save Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (DialogResult.Yes == dr)
                    {
                        EsxDirectory oldTarget = new EsxDirectory(finfo.GetDirectory());
                        List<IFileSystemInfo> Array = new List<IFileSystemInfo>();
                        Array.Add(new WinFile(localFile));
                        InitCopyOperation(Array, oldTarget, EConfirmFileReplace.YesToAll);
                    }
                }
                _openProcList.Remove(finfo);
            }
        }

        /// <summary>
        /// Runs when the copy made by Edit ends and opens the built-in text editor modally with the
        /// remote full name, the local temporary path and the server.
        /// </summary>
        private void OnAfterEndCopyEdit(object sender, EventArgs e)
        {
            FileCopyManager man = sender as FileCopyManager;
            if (man == null)
                return;
            ESXFileInfo info = (man.SourceFileSystems[0] as EsxFile).RefESXFileInfo;
            frmSimpleTextEditor frm = new frmSimpleTextEditor(info.FullName, TempDir + @"\" + man.SourceFileSystems[0].Name, info.Server);
            frm.ShowDialog();
        }

        /// <summary>
        /// Node menu command that toggles the current node between expanded and collapsed.
        /// </summary>
        private void toolStripMenuItemContextExpandN_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectoryNode != null)
                {
                    if (_parentDirectoryNode.IsExpanded)
                        _parentDirectoryNode.Collapse();
                    else
                        _parentDirectoryNode.Expand();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Prepares the node menu: Expand is disabled for a node without children and its text
        /// follows the node's state, and Paste uses the same clipboard and buffer rules as the
        /// list's background menu. Nothing is adjusted when no node is attached.
        /// </summary>
        private void contextMenuStripParentNode_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_parentDirectoryNode != null)
                {
                    if (_parentDirectoryNode.Nodes.Count == 0)
                        toolStripMenuItemContextExpandN.Enabled = false;
                    else
                        toolStripMenuItemContextExpandN.Enabled = true;
                    if (_parentDirectoryNode.IsExpanded)
                        toolStripMenuItemContextExpandN.Text = "Collapse";
                    else
                        toolStripMenuItemContextExpandN.Text = "Expand";

                #region < PASTE - ENABLE >
                    List<IFileSystemInfo> _clipFileArray = GetCliboardData();
                    if (_clipFileArray != null)
                    {
                        foreach (IFileSystemInfo fsi in _clipFileArray)
                        {
                            if (fsi is EsxDirectory && FileCopyManager.ExistDir(((EsxDirectory)fsi).RefESXDirectoryInfo, _parentDirectory))
                            {
                                _clipFileArray = null;
                                break;
                            }
                        }
                    }

                    bool enablePaste = true;
                    if (DDBuffer != null)
                    {
                        enablePaste = DDBuffer.CopyItem != null;
                    }
                    else
                    {
                        enablePaste = _clipFileArray != null;
                    }

                    toolStripMenuItemContextPasteN.Enabled = (_clipFileArray == null ? enablePaste : true);
                    if (listViewFileSystem.Items.Count == 1 && listViewFileSystem.Items[0].Text == "/")
                        toolStripMenuItemContextPasteN.Enabled = false;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }

        }

        /// <summary>
        /// Deletes the folder of the node selected in the tree after confirmation, through
        /// FileManager on its parent connection. The node is not removed here; its parent is
        /// flagged with RunRefresh and selected instead.
        /// </summary>
        private void toolStripMenuItemContextDeleteN_Click(object sender, EventArgs e)
        {
            try
            {
                ESXDirectoryNode locDirNode = _parentTreeView.SelectedNode as ESXDirectoryNode;
                if (locDirNode == null)
                    return;
                if (!CConfirmer.ConfirmFileDelete(locDirNode.Directory.Name))
                    return;
                FileManager.Delete(locDirNode.Directory.GetParentConnection(), locDirNode.Directory.FullName);
                ESXDirectoryNode parNode = locDirNode.Parent as ESXDirectoryNode;
                if (parNode != null)
                {
                    parNode.RunRefresh = true;
                    if (_parentTreeView != null)
                        _parentTreeView.SelectedNode = parNode;
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Keyboard commands of the tree, active only while an ESX folder node is selected: Delete,
        /// F2, F5, Ctrl+C or Ctrl+Insert to copy, Ctrl+V or Shift+Insert to paste into the current
        /// directory, and Ctrl+A, which selects all list items.
        /// </summary>
        private void _parentTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            ESXDirectoryNode mainNode = _parentTreeView.SelectedNode as ESXDirectoryNode;
            if ((mainNode != null) && (e.KeyCode == Keys.Delete))
                this.toolStripMenuItemContextDeleteN_Click(null, null);
            if ((mainNode != null) && (e.KeyCode == Keys.F2))
                this.toolStripMenuItemContextRenameN_Click(null, null);
            if (mainNode != null && e.KeyCode == Keys.F5)
                toolStripMenuItemContextRefresh_Click(null, null);
            if ((mainNode != null)
                &&
                ((Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.C)
                ||(e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Control)))
                    this.toolStripMenuItemContextCopyN_Click(null, null);
            
            // The tree's Paste item is passed as sender, so the paste ignores the list selection.
            if((mainNode != null)
                &&
                ((Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.V)
                || (e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Shift)))
                    this.toolStripMenuItemContextPaste_Click(this.toolStripMenuItemContextPasteN, null);
            if ((mainNode != null) && (Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.A))
                this.SelectAll();
        }

        /// <summary>
        /// Label editing of the tree is enabled only for this rename;
        /// _parentTreeView_AfterLabelEdit turns it off again.
        /// </summary>
        private void toolStripMenuItemContextRenameN_Click(object sender, EventArgs e)
        {
                ESXDirectoryNode locDirNode = _parentTreeView.SelectedNode as ESXDirectoryNode;
                if (locDirNode != null)
                {
                    if (_parentTreeView != null)
                    {
                        _parentTreeView.LabelEdit = true;
                        locDirNode.BeginEdit();
                    }
                }
        }

        /// <summary>
        /// Ends a tree label edit. With _newEsxFolderNode empty it renames the node's folder on the
        /// server. Otherwise it creates the folder for the placeholder from New Folder, or removes
        /// the placeholder after Escape. The tree never keeps the typed text; the final lines
        /// cancel the edit and reset the new-folder state.
        /// </summary>
        private void _parentTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                if (_newEsxFolderNode != null && _newEsxFolderNode == string.Empty)
                {
                    // A null, empty or blank label leaves the folder as it is.
                    if ((!string.IsNullOrEmpty(e.Label)) && (e.Label.Trim().Length > 0))
                    {
                        ESXDirectoryNode locDirNode = e.Node as ESXDirectoryNode;
                        if (locDirNode != null && locDirNode.Directory.GetParent() != null)
                        {
                            // A name already used by a sibling entry is refused with a message,
                            // and editing restarts. Returning here skips the reset at the end, so
                            // label editing stays on for the renewed edit.
                            foreach (ESXFileSystemInfo item in locDirNode.Directory.GetParent().GetFileSystemItems())
                            {
                                if (item.Name == e.Label)
                                {
                                    MessageBox.Show("A file system item with the same name already exists ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    e.CancelEdit = true;
                                    e.Node.BeginEdit();
                                    return;
                                }
                            }
                            try
                            {
                                // The folder is renamed to its parent's full name, "/", and the
                                // new label, and the node then reloads its directory.
                                locDirNode.Directory.Rename(locDirNode.Directory.GetParent().FullName + "/" + e.Label);
                                locDirNode.RefreshDirectory();

                            }
                            catch (Exception ex)
                            {
                                CCatcher.Show(ex);
                            }
                        }
                    }
                }
                else
                {
                    // The placeholder's edit is ended with cancellation; the node's text stays as
                    // created unless the reload below replaces it.
                    e.Node.EndEdit(true);
                    // Escape was pressed during the edit, recorded by PreviewKeyDown, so the
                    // placeholder is removed and nothing is created.
                    if (_cancNewFolder)
                    {
                        e.Node.Remove();
                    }
                    else
                    {
                        // Typed text replaces the default name; otherwise the placeholder's own
                        // text is used.
                        if ((!string.IsNullOrEmpty(e.Label)) && (e.Label.Trim().Length > 0))
                            _newEsxFolderNode = e.Label;
                        else
                            _newEsxFolderNode = e.Node.Text;
                        ESXDirectoryInfo newDir = null;

                        if (e.Node.Parent != null)
                        {
                            // A sibling with the same text refuses the name and restarts editing,
                            // again skipping the reset at the end.
                            foreach (TreeNode item in e.Node.Parent.Nodes)
                            {
                                if (item.Text == _newEsxFolderNode && item != e.Node)
                                {
                                    MessageBox.Show("A folder with the same name already exists ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    e.CancelEdit = true;
                                    e.Node.BeginEdit();
                                    return;
                                }
                            }
                        }
                        try
                        {
                            newDir = _parentDirectory.CreateSubdirectory(_newEsxFolderNode);
                        }
                        catch (Exception ex)
                        {
                            CCatcher.Show(ex);
                        }
                        // The forced reload rebuilds the node's children, which replaces the
                        // placeholder; the new child is then found by its full-name key and
                        // selected.
                        Refresh(true);
                        if (_parentDirectoryNode != null && newDir != null && _parentDirectoryNode.Nodes.ContainsKey(newDir.FullName))
                        {
                            _parentTreeView.SelectedNode = _parentDirectoryNode.Nodes[newDir.FullName];
                        }
                    }
                }
                // Runs for every edit that does not return early: the edit is cancelled, the
                // new-folder state is reset, and label editing is turned off.
                e.CancelEdit = true;
                _newEsxFolderNode = string.Empty;
                _parentTreeView.LabelEdit = false;
                _cancNewFolder = false;
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Copy command of the tree. It puts the selected node's folder on the clipboard through
        /// the static list and stores the node itself in DDBuffer.CopyItem, which the paste handler
        /// turns back into an EsxDirectory.
        /// </summary>
        private void toolStripMenuItemContextCopyN_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentTreeView != null)
                {
                    // The static list is cleared even when no ESX node is selected, which leaves
                    // the previous clipboard list empty.
                    _clipFileArray.Clear();
                    ESXDirectoryNode locDirNode = _parentTreeView.SelectedNode as ESXDirectoryNode;
                    if (locDirNode != null)
                    {
                        _clipFileArray.Add(new EsxDirectory((ESXDirectoryInfo)locDirNode.Directory));
                        DDBuffer.CopyItem = locDirNode;
                        Clipboard.SetDataObject(_clipFileArray, true);
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }

        }

        /// <summary>
        /// Adds a placeholder child node named after the first free name and starts editing it;
        /// _parentTreeView_AfterLabelEdit creates the folder on the server. Example: with "New
        /// Folder" present among the child keys, the name becomes "New Folder (1)".
        /// </summary>
        private void toolStripMenuItemContextNewFolderN_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectoryNode != null && _parentTreeView != null)
                {
                    string folderName = "New Folder";
                    string postfix = string.Empty;
                    int i = 0;
                    bool exist = true;
                    // Child keys are the parent's full name, "/", and the folder name, so the test
                    // uses the same form.
                    while (exist == true)
                    {
                        exist = _parentDirectoryNode.Nodes.ContainsKey(_parentDirectoryNode.Directory.FullName + "/" + folderName + postfix);
                        i++;
                        if (exist)
                            postfix = " (" + i.ToString() + ")";
                    }
                    // The placeholder is a MainTreeNode of type EsxFolder, which PreviewKeyDown
                    // uses to recognise it on Escape.
                    MainTreeNode nd = new MainTreeNode(folderName + postfix);
                    nd.Name = _parentDirectoryNode.Directory.FullName + "/" + folderName + postfix;
                    nd.NodeType = VisualItemType.EsxFolder;
                    _parentDirectoryNode.Nodes.Add(nd);
                    _parentDirectoryNode.Expand();
                    // A non-empty value switches the next tree label edit to creating a folder.
                    _newEsxFolderNode = folderName + postfix;
                    // The host is told about the new node before the edit starts.
                    if (AfterRefresh != null)
                        AfterRefresh(this, EventArgs.Empty);
                    _parentTreeView.LabelEdit = true;
                    nd.BeginEdit();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }
        private ESXDirectoryNode _collapsedNode = null;

        /// <summary>
        /// Escape pressed while a new placeholder folder is being named sets _cancNewFolder, which
        /// makes _parentTreeView_AfterLabelEdit remove the placeholder instead of creating the
        /// folder.
        /// </summary>
        private void _parentTreeView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            MainTreeNode mtn = _parentTreeView.SelectedNode as MainTreeNode;
            if (mtn != null && mtn.NodeType == VisualItemType.EsxFolder && e.KeyCode == Keys.Escape &&
                _newEsxFolderNode != string.Empty)
            {
                _cancNewFolder = true;
            }
        }

        /// <summary>
        /// Set by PreviewKeyDown on Escape and reset at the end of _parentTreeView_AfterLabelEdit.
        /// </summary>
        private bool _cancNewFolder = false;

        /// <summary>
        /// Records the node about to collapse; a click on any tree node clears it again.
        /// </summary>
        private void _parentTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            _collapsedNode = e.Node as ESXDirectoryNode;
        }

        /// <summary>
        /// Runs on the designer timer, which has no Interval set and so keeps the WinForms default
        /// of 100 ms. In the designer it stops itself; at run time it calls MiniRefresh while a
        /// reload is pending.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.DesignMode)
            { timer.Stop() ; return; }
            if (_refr)
            {
                MiniRefresh();
            }
        }

        /// <summary>
        /// Hooks the hosting form's closing, so running transfers can stop or cancel the close.
        /// </summary>
        private void FileSystemListView_Load(object sender, EventArgs e)
        {
            Form frm = this.FindForm();
            if (frm != null)
                frm.FormClosing += new FormClosingEventHandler(parent_FormClosing);
        }
        /// <summary>
        /// Before the form closes, asks once about transfers that are still running. OK disposes
        /// every undisposed FileCopyManager without asking again; Cancel stops the loop and keeps
        /// the form open. Example: with three managers of which the second is already disposed, the
        /// first prompts and is disposed, the second is skipped and the third is disposed silently.
        /// Errors while disposing are only logged.
        /// </summary>
        private void parent_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool cancelDisconnect = true;
            if (_copyList.Count > 0)
            {
                bool needMsg = true;
                for (int i = 0; i < _copyList.Count; i++)
                {
                    try
                    {
                        if (cancelDisconnect && _copyList[i].IsDisposed == false)
                        {
                            if (needMsg == true)
                            {
                                DialogResult res = MessageBox.Show("There are some background transfers in queue. Do you want to disconnect anyway?\n\nWarning Pressing 'OK' will terminate all transfers immediately.", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                // Answering OK once turns off further prompts for the remaining
                                // managers.
                                if (res == DialogResult.OK)
                                {
                                    needMsg = false;
                                }
                                else
                                {
                                    cancelDisconnect = false;
                                    break;
                                }
                            }
                            _copyList[i].Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        CCatcher.Write(ex);
                    }
                }
            }
            // Choosing Cancel keeps the form open and leaves all transfers running.
            if (cancelDisconnect == false)
                e.Cancel = true;
        }

        

        /// <summary>
        /// Stores the sort arrow state in each header's Tag, which
        /// listViewFileSystem_DrawColumnHeader reads: -1 on the clicked column when _aAsc is true,
        /// 1 when it is false, and 0 on every other column. It is called before the comparer is
        /// created, with the same _aAsc value.
        /// </summary>
        private void SetHeaderSate(int column)
        {
            foreach (ColumnHeader col in listViewFileSystem.Columns)
                if (col.Index == column)
                {
                    // A header without a Tag starts at 0 and is overwritten just below.
                    if (col.Tag == null)
                        col.Tag = 0;
                    if (_aAsc)
                    {
                        col.Tag = -1;
                        listViewFileSystem.Refresh();
                    }
                    else
                    {
                        col.Tag = 1;
                        listViewFileSystem.Refresh();
                    }
                }
                else
                {
                    // Every other header loses its arrow; each assignment repaints the list.
                    col.Tag = 0;
                    listViewFileSystem.Refresh();
                }
        }

        /// <summary>
        /// Sets every header's Tag to 0, so no arrow is drawn, and repaints once.
        /// </summary>
        public void ClealHeaderArrow()
        {
            foreach (ColumnHeader col in listViewFileSystem.Columns)
            {
                col.Tag = 0;
            }
            listViewFileSystem.Refresh();
        }

        /// <summary>
        /// OwnerDraw is on only for the custom headers; subitems are drawn by the system.
        /// </summary>
        private void listViewFileSystem_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Items are also drawn by the system.
        /// </summary>
        private void listViewFileSystem_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Draws each column header with its text aligned like the column. Right and left aligned
        /// headers also draw a triangle in their rightmost 12 pixels from the Tag set by
        /// SetHeaderSate: 1 points up and -1 points down. Convert.ToInt32 turns a null Tag into 0,
        /// which means no arrow.
        /// </summary>
        private void listViewFileSystem_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            using (StringFormat sf = new StringFormat())
                switch (e.Header.TextAlign)
                {
                    // Centered headers draw only their text, 2 pixels lower; the sort state is
                    // ignored.
                    case HorizontalAlignment.Center:
                        sf.Alignment = StringAlignment.Center;
                        sf.FormatFlags = StringFormatFlags.NoWrap;
                        e.DrawBackground();

                        // The list font is cloned for this drawing and disposed right after.
                        using (Font font = (Font)listViewFileSystem.Font.Clone())
                        {
                            Rectangle r = e.Bounds;
                            r.Location = new Point(e.Bounds.Location.X, e.Bounds.Location.Y + 2);
                            e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, r, sf);
                        }
                        break;

                    case HorizontalAlignment.Right:
                        sf.Alignment = StringAlignment.Far;
                        sf.FormatFlags = StringFormatFlags.NoWrap;
                        e.DrawBackground();

                        using (Font font = (Font)listViewFileSystem.Font.Clone())
                        {
                            Rectangle r = e.Bounds; ;
                            // Only the values 0, 1 and -1 draw something; any other Tag leaves
                            // only the background.
                            switch (Convert.ToInt32(e.Header.Tag))
                            {
                                case 0:
                                    r = new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y + 2, e.Bounds.Width, e.Bounds.Height);
                                    e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, r, sf);
                                    break;

                                case 1:
                                    // Widths up to 12 pixels draw nothing. The text needs more
                                    // than 24 pixels, and between 13 and 24 only the arrow is
                                    // drawn. Example: a header 20 pixels wide shows just the
                                    // arrow.
                                    if ((e.Bounds.Width - 12) > 0)
                                    {
                                        if ((e.Bounds.Width - 24) > 0)
                                        {
                                            r = new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y + 2, e.Bounds.Width - 12, e.Bounds.Height);
                                            e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, r, sf);
                                        }
                                        // Triangle with its base near the bottom (height minus 7)
                                        // and its tip at y = 4, spanning 12 to 4 pixels from the
                                        // right edge, so it points up.
                                        Point[] points = new Point[3];
                                        points[0] = new Point(e.Bounds.Location.X + e.Bounds.Width - 12, e.Bounds.Height - 7);
                                        points[1] = new Point(e.Bounds.Location.X + e.Bounds.Width - 4, e.Bounds.Height - 7);
                                        points[2] = new Point(e.Bounds.Location.X + e.Bounds.Width - 8, 4);
                                        e.Graphics.DrawLine(Pens.White, points[0], points[1]);
                                        e.Graphics.DrawLine(Pens.White, points[1], points[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, points[2], points[0]);
                                    }
                                    break;

                                // Mirror of case 1: base at y = 4 and tip near the bottom, so the
                                // triangle points down.
                                case -1:
                                    if ((e.Bounds.Width - 12) > 0)
                                    {
                                        if ((e.Bounds.Width - 24) > 0)
                                        {
                                            r = new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y + 2, e.Bounds.Width - 12, e.Bounds.Height);
                                            e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, r, sf);
                                        }
                                        Point[] points = new Point[3];
                                        points[0] = new Point(e.Bounds.Location.X + e.Bounds.Width - 12, 4);
                                        points[1] = new Point(e.Bounds.Location.X + e.Bounds.Width - 4, 4);
                                        points[2] = new Point(e.Bounds.Location.X + e.Bounds.Width - 8, e.Bounds.Height - 7);
                                        e.Graphics.DrawLine(Pens.White, points[0], points[1]);
                                        e.Graphics.DrawLine(Pens.White, points[1], points[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, points[2], points[0]);
                                    }
                                    break;
                            }
                        }
                        break;

                    // Left aligned headers indent the text by 5 pixels.
                    case HorizontalAlignment.Left:
                        sf.Alignment = StringAlignment.Near;
                        sf.FormatFlags = StringFormatFlags.NoWrap;
                        e.DrawBackground();

                        using (Font font = (Font)listViewFileSystem.Font.Clone())
                        {
                            Rectangle r = e.Bounds;
                            switch (Convert.ToInt32(e.Header.Tag))
                            {
                                case 0:
                                    // Without an arrow the text is drawn only when the header is
                                    // wider than 10 pixels.
                                    if ((r.Width - 10) > 0)
                                    {
                                        r.Location = new Point(e.Bounds.Location.X + 5, e.Bounds.Location.Y + 2);
                                        e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, r, sf);
                                    }
                                    break;

                                case 1:
                                    if ((r.Width - 12) > 0)
                                    {
                                        if ((r.Width - 24) > 0)
                                        {
                                            r.Location = new Point(e.Bounds.Location.X + 5, e.Bounds.Location.Y + 2);
                                            // The text rectangle is narrowed by the arrow's 12
                                            // pixels and then restored, so the arrow points below
                                            // are computed from the full header width.
                                            r.Width -= 12;
                                            e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, r, sf);
                                            r.Location = new Point(e.Bounds.Location.X, e.Bounds.Location.Y);
                                            r.Width += 12;
                                        }
                                        Point[] points = new Point[3];
                                        points[0] = new Point(r.Location.X + r.Width - 12, e.Bounds.Height - 7);
                                        points[1] = new Point(r.Location.X + r.Width - 4, e.Bounds.Height - 7);
                                        points[2] = new Point(r.Location.X + r.Width - 8, 4);
                                        e.Graphics.DrawLine(Pens.White, points[0], points[1]);
                                        e.Graphics.DrawLine(Pens.White, points[1], points[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, points[2], points[0]);
                                    }
                                    break;

                                case -1:
                                    if ((r.Width - 12) > 0)
                                    {
                                        if ((r.Width - 24) > 0)
                                        {
                                            r.Location = new Point(e.Bounds.Location.X + 5, e.Bounds.Location.Y + 2);
                                            r.Width -= 12;
                                            e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, r, sf);
                                            r.Location = new Point(e.Bounds.Location.X, e.Bounds.Location.Y);
                                            r.Width += 12;
                                        }
                                        Point[] points = new Point[3];
                                        points[0] = new Point(r.Location.X + r.Width - 12, 4);
                                        points[1] = new Point(r.Location.X + r.Width - 4, 4);
                                        points[2] = new Point(r.Location.X + r.Width - 8, e.Bounds.Height - 7);
                                        e.Graphics.DrawLine(Pens.White, points[0], points[1]);
                                        e.Graphics.DrawLine(Pens.White, points[1], points[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, points[2], points[0]);
                                    }
                                    break;
                            }
                        }
                        break;
                }
        }
    }
}
