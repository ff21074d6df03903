/*
 * Shows the entries of one remote directory in a CylenoListView and carries out browsing,
 * renaming, deleting, new folders, rights changes, clipboard copy and paste, and drag-and-drop
 * against a companion tree view. Listings come from ESXDirectoryNode.FileSystemItems or
 * ESXDirectoryInfo.GetFileSystemItems and all pass through Refresh(List), which drops hidden
 * entries, filters file names and picks icons through GetIndex. Copy and move requests become
 * FileCopyManager jobs started through frmCopyProcess. When a job ends, frmCopyProcess_CopyEnd
 * deletes move sources queued in the PublicBuffer and RefreshAfterFileOperation reloads the tree
 * and the list. The clipboard list and the list of directories that still need reloading are
 * static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Cyleno.ESX.IO;
using CommonTools;
using System.Drawing;
using Cyleno.Common;
using Cyleno.MyComputer.Utils;
using System.ComponentModel.Design;
using Cyleno.ESX.XmlFramework;
using System.Runtime.CompilerServices;
using Cyleno.ESX;

namespace Cyleno.Controls
{
    /// <summary>
    /// User control that lists one remote directory in a CylenoListView. It works in one of two
    /// modes: bound to an ESXDirectoryNode of a companion tree (ParentDirectoryNode), or holding a
    /// bare ESXDirectoryInfo with no tree node (_parentDirectory only). Many handlers branch on
    /// which mode is active.
    /// </summary>
    public class FileSelectView : System.Windows.Forms.UserControl
    {
        #region -- Fields & Const & Ctor --

        private IContainer components;
        private CylenoListView listViewFileSystem;
        private ContextMenuStrip contextMenuStripListView;
        private ContextMenuStrip contextMenuStripFileItems;
        private ToolStripMenuItem toolStripMenuItemContextOpenFile;
        private ToolStripMenuItem toolStripMenuItemContextEditFile;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem toolStripMenuItemContextDelete;
        private ToolStripMenuItem toolStripMenuItemContextRename;
        private ToolStripMenuItem toolStripMenuItemContextRefresh;
        private ToolStripMenuItem toolStripMenuItemContextView;
        private ToolStripMenuItem toolStripMenuItem_ViewLargeIcons;
        private ToolStripMenuItem toolStripMenuItem_ViewSmallIcon;
        private ToolStripMenuItem tileToolStripMenuItem_ViewTile;
        private ToolStripMenuItem toolStripMenuItem_ViewList;
        private ToolStripMenuItem toolStripMenuItem_ViewDetails;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripMenuItem toolStripMenuItemContextNewFolder;
        private ColumnHeader colName;
        private ColumnHeader colType;
        private ColumnHeader colSize;
        private ColumnHeader colDateModified;
        private ColumnHeader colRights;
        private ColumnHeader colOwner;
        private ColumnHeader colGroup;
        private ColumnHeader colLink;
        private ToolStripMenuItem toolStripMenuItemContextChooseDetails;
        private ImageList imageListLarge;
        private ImageList imageListSmall;
        private ToolStripMenuItem toolStripMenuItemComtextUp;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItemContextCopy;
        private ToolStripMenuItem toolStripMenuItemContextPaste;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItemContextPaste1;
        private ToolStripSeparator toolStripSeparator3;
        private ContextMenuStrip contextMenuStripParentNode;
        private ToolStripMenuItem toolStripMenuItemContextExpandN;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem toolStripMenuItemContextDeleteN;
        private ToolStripMenuItem toolStripMenuItemContextRenameN;
        private ToolStripMenuItem toolStripMenuItemContextCopyN;
        private ToolStripMenuItem toolStripMenuItemContextPasteN;
        private ToolStripMenuItem toolStripMenuItemContextNewFolderN;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem toolStripMenuItemContextRefreshN;
        private ToolStripSeparator toolStripSeparator8;
        /// <summary>
        /// Remote files mapped to the local process that opens their downloaded copy.
        /// OnAfterEndCopyOpen finds an entry by the process's StartInfo.FileName, runs it, and
        /// removes the entry once the process exits.
        /// </summary>
        private Dictionary<ESXFileInfo, System.Diagnostics.Process> _openProcList = new Dictionary<ESXFileInfo, System.Diagnostics.Process>();
        /// <summary>
        /// Debounce timer for the status bar. Each selection change restarts it, and its tick, 200
        /// ms after the last change, writes size and type text once and stops itself.
        /// </summary>
        private Timer selectionTimer = new Timer();
        /// <summary>
        /// Designer timer that is enabled at load and keeps its default interval. Each tick runs
        /// MiniRefresh while a deferred reload is pending (_refr).
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Used as a regular-expression pattern, not a list of extensions. Refresh(List) compiles
        /// it once for each file entry and hides files whose names do not match; folders are never
        /// filtered.
        /// </summary>
        private string filter = ""; //Files Extensions for ListView
        private bool multiselect = false;
        private bool fileSelection = true;
        /// <summary>
        /// Supplies the default image indices for folders, linked folders, files and linked files.
        /// GetIndex uses them, and so does the placeholder item that New Folder adds.
        /// </summary>
        private FileSystemImageIndex _fileSystemImageIndex = new FileSystemImageIndex();
        /// <summary>
        /// Time of the last deferred reload. MiniRefresh compares it with _refrMillSek, and the
        /// ParentDirectoryNode setter resets it so the first reload waits a full interval.
        /// </summary>
        private DateTime _lastRefr = DateTime.Now;
        /// <summary>
        /// Minimum gap in milliseconds between two deferred reloads. With the designer timer
        /// ticking about every 100 ms, a node assigned at time t is first listed at the first tick
        /// after t+200 ms.
        /// </summary>
        private int _refrMillSek = 200;
        /// <summary>
        /// Direction passed to the next ESXListViewItemComparer, flipped after every use. The
        /// constructor installs column 0 with true and leaves false, so the first header click
        /// sorts with false and sets the header tag to 1, and a second click on any column uses
        /// true and tag -1.
        /// </summary>
        private bool _aAsc = true;
        /// <summary>
        /// Non-empty only while the placeholder item added by New Folder is in label edit.
        /// listViewFileSystem_AfterLabelEdit reads it to choose between creating a folder and
        /// renaming an existing item, and clears it afterwards.
        /// </summary>
        private string _addNewFolder = string.Empty;
        /// <summary>
        /// Every FileCopyManager started by InitCopyOperation or InitMoveOperation is appended
        /// here.
        /// </summary>
        private List<FileCopyManager> _copyList = new List<FileCopyManager>();
        /// <summary>
        /// Chooses what the Up action does: when true, UpOneLevel navigates inside this control;
        /// when false, only AfterUpOneLevel is raised so the host can navigate.
        /// </summary>
        private bool _performUpOneLevel = false;
        /// <summary>
        /// Buffer shared with other controls that records the copy source, the paste, drag and drop
        /// items, and the items a finished move must delete. Copy, paste, drag-over, drop and
        /// copy-end handlers dereference it, so it has to be assigned before any of them runs.
        /// </summary>
        private PublicBuffer _DDBuffer = null;
        private bool _clearTempDir = false;
        /// <summary>
        /// When false, entries whose Hide flag is set are left out of the list; the property setter
        /// reloads the list when the value changes.
        /// </summary>
        private bool _showHiddenFiles = false;
        private ToolStripMenuItem toolStripMenuItemContextPermissions;
        private ToolStripMenuItem toolStripMenuItemContextPermissions2;

        /// <summary>
        /// Time at which the drag cursor reached the tree node it is over now. If the cursor stays
        /// on the same node for more than one second, dragOver expands that node.
        /// </summary>
        private DateTime _nodeSelectTime = DateTime.Now;
        /// <summary>
        /// Cached drop verdict for a MainTreeNode dragged over one list folder. It is computed once
        /// when the cursor enters the item, which needs a server refresh, and reused on the
        /// following DragOver events for the same item.
        /// </summary>
        private bool _drOkToDrop = true;
     
        /// <summary>
        /// Sets up the selection debounce, the initial sort comparer, the View tags on the view
        /// menu items and the subscription to the static copy-completion event. The order matters
        /// only for the tags, which must be set before the View drop-down first opens.
        /// </summary>
        public FileSelectView()
        {
            InitializeComponent();
            selectionTimer.Interval = 200;
            selectionTimer.Tick += new EventHandler(selectionTimer_Tick);
            // Installs the initial comparer on column 0 and flips the direction, so the next
            // header click sorts the other way.
            listViewFileSystem.ListViewItemSorter = new ESXListViewItemComparer(0, _aAsc);
            _aAsc = !_aAsc;
            // Each View menu item carries its View value in Tag. SelectViewMode reads it, and
            // toolStripMenuItemContextView_DropDownOpening unboxes every drop-down tag as View.
            toolStripMenuItem_ViewLargeIcons.Tag = System.Windows.Forms.View.LargeIcon;
            // The designer left an empty string in this item's Tag. It is replaced here, because
            // the drop-down handler would fail to unbox a string as View.
            toolStripMenuItem_ViewList.Tag = System.Windows.Forms.View.List;
            toolStripMenuItem_ViewSmallIcon.Tag = System.Windows.Forms.View.SmallIcon;
            toolStripMenuItem_ViewDetails.Tag = System.Windows.Forms.View.Details;
            tileToolStripMenuItem_ViewTile.Tag = System.Windows.Forms.View.Tile;
            // FileCopyManager.OnCompleteFileCopy is static, so every instance of this control
            // receives the completion of every copy. Dispose removes the handler, so a disposed
            // control is no longer called.
            FileCopyManager.OnCompleteFileCopy += new EventHandler<FileCopyManager.CompleteFileCopyEventArgs>(CompleteFileCopy);
        }

        #endregion

        #region -- Component Designer generated code --

        /// <summary>
        /// Removes the static copy-completion handler before releasing designer components. A newly
        /// created delegate removes the earlier one because delegates compare by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                FileCopyManager.OnCompleteFileCopy -= new EventHandler<FileCopyManager.CompleteFileCopyEventArgs>(CompleteFileCopy);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout with three context menus. contextMenuStripListView is the
        /// control's own menu for the empty list area, contextMenuStripFileItems is shown by a
        /// right click on items, and contextMenuStripParentNode is shown for tree nodes. Both image
        /// lists are keyed with folder, open folder, link and file entries, which GetIndex extends
        /// with per-extension icons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSystemListView));
            this.contextMenuStripListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemComtextUp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ViewLargeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ViewSmallIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.tileToolStripMenuItem_ViewTile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ViewList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ViewDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextChooseDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripFileItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemContextOpenFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextEditFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextPaste1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextPermissions = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.listViewFileSystem = new CylenoListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colDateModified = new System.Windows.Forms.ColumnHeader();
            this.colRights = new System.Windows.Forms.ColumnHeader();
            this.colOwner = new System.Windows.Forms.ColumnHeader();
            this.colGroup = new System.Windows.Forms.ColumnHeader();
            this.colLink = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripParentNode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemContextExpandN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextRefreshN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextNewFolderN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextCopyN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextPasteN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemContextDeleteN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextRenameN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemContextPermissions2 = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripListView.SuspendLayout();
            this.contextMenuStripFileItems.SuspendLayout();
            this.contextMenuStripParentNode.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStripListView
            // 
            this.contextMenuStripListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemComtextUp,
            this.toolStripSeparator1,
            this.toolStripMenuItemContextView,
            this.toolStripMenuItemContextRefresh,
            this.toolStripMenuItemContextChooseDetails,
            this.toolStripSeparator,
            this.toolStripMenuItemContextNewFolder,
            this.toolStripSeparator3,
            this.toolStripSeparator2,
            this.toolStripMenuItemContextPaste});
            this.contextMenuStripListView.Name = "contextMenuStripListView";
            this.contextMenuStripListView.Size = new System.Drawing.Size(207, 160);
            this.contextMenuStripListView.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStripListView_Closed);
            this.contextMenuStripListView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripListView_Opening);
            // 
            // toolStripMenuItemComtextUp
            // 
            this.toolStripMenuItemComtextUp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemComtextUp.Image")));
            this.toolStripMenuItemComtextUp.Name = "toolStripMenuItemComtextUp";
            this.toolStripMenuItemComtextUp.ShortcutKeyDisplayString = "Backspace";
            this.toolStripMenuItemComtextUp.Size = new System.Drawing.Size(206, 22);
            this.toolStripMenuItemComtextUp.Text = "Up One Level";
            this.toolStripMenuItemComtextUp.Click += new System.EventHandler(this.toolStripMenuItemComtextUp_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(203, 6);
            // 
            // toolStripMenuItemContextView
            // 
            this.toolStripMenuItemContextView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_ViewLargeIcons,
            this.toolStripMenuItem_ViewSmallIcon,
            this.tileToolStripMenuItem_ViewTile,
            this.toolStripMenuItem_ViewList,
            this.toolStripMenuItem_ViewDetails});
            this.toolStripMenuItemContextView.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextView.Image")));
            this.toolStripMenuItemContextView.Name = "toolStripMenuItemContextView";
            this.toolStripMenuItemContextView.Size = new System.Drawing.Size(206, 22);
            this.toolStripMenuItemContextView.Text = "View";
            this.toolStripMenuItemContextView.DropDownOpening += new System.EventHandler(this.toolStripMenuItemContextView_DropDownOpening);
            // 
            // toolStripMenuItem_ViewLargeIcons
            // 
            this.toolStripMenuItem_ViewLargeIcons.Name = "toolStripMenuItem_ViewLargeIcons";
            this.toolStripMenuItem_ViewLargeIcons.Size = new System.Drawing.Size(141, 22);
            this.toolStripMenuItem_ViewLargeIcons.Text = "Large Icons";
            this.toolStripMenuItem_ViewLargeIcons.Click += new System.EventHandler(this.SelectViewMode);
            // 
            // toolStripMenuItem_ViewSmallIcon
            // 
            this.toolStripMenuItem_ViewSmallIcon.Name = "toolStripMenuItem_ViewSmallIcon";
            this.toolStripMenuItem_ViewSmallIcon.Size = new System.Drawing.Size(141, 22);
            this.toolStripMenuItem_ViewSmallIcon.Text = "Small Icons";
            this.toolStripMenuItem_ViewSmallIcon.Click += new System.EventHandler(this.SelectViewMode);
            // 
            // tileToolStripMenuItem_ViewTile
            // 
            this.tileToolStripMenuItem_ViewTile.Name = "tileToolStripMenuItem_ViewTile";
            this.tileToolStripMenuItem_ViewTile.Size = new System.Drawing.Size(141, 22);
            this.tileToolStripMenuItem_ViewTile.Text = "Tile";
            this.tileToolStripMenuItem_ViewTile.Visible = false;
            this.tileToolStripMenuItem_ViewTile.Click += new System.EventHandler(this.SelectViewMode);
            // 
            // toolStripMenuItem_ViewList
            // 
            this.toolStripMenuItem_ViewList.Name = "toolStripMenuItem_ViewList";
            this.toolStripMenuItem_ViewList.Size = new System.Drawing.Size(141, 22);
            this.toolStripMenuItem_ViewList.Tag = "";
            this.toolStripMenuItem_ViewList.Text = "List";
            this.toolStripMenuItem_ViewList.Click += new System.EventHandler(this.SelectViewMode);
            // 
            // toolStripMenuItem_ViewDetails
            // 
            this.toolStripMenuItem_ViewDetails.Name = "toolStripMenuItem_ViewDetails";
            this.toolStripMenuItem_ViewDetails.Size = new System.Drawing.Size(141, 22);
            this.toolStripMenuItem_ViewDetails.Text = "Details";
            this.toolStripMenuItem_ViewDetails.Click += new System.EventHandler(this.SelectViewMode);
            // 
            // toolStripMenuItemContextRefresh
            // 
            this.toolStripMenuItemContextRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRefresh.Image")));
            this.toolStripMenuItemContextRefresh.Name = "toolStripMenuItemContextRefresh";
            this.toolStripMenuItemContextRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.toolStripMenuItemContextRefresh.Size = new System.Drawing.Size(206, 22);
            this.toolStripMenuItemContextRefresh.Text = "Refresh";
            this.toolStripMenuItemContextRefresh.Click += new System.EventHandler(this.toolStripMenuItemContextRefresh_Click);
            // 
            // toolStripMenuItemContextChooseDetails
            // 
            this.toolStripMenuItemContextChooseDetails.Name = "toolStripMenuItemContextChooseDetails";
            this.toolStripMenuItemContextChooseDetails.Size = new System.Drawing.Size(206, 22);
            this.toolStripMenuItemContextChooseDetails.Text = "Choose Details...";
            this.toolStripMenuItemContextChooseDetails.Click += new System.EventHandler(this.contextMenuStripMain_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(203, 6);
            // 
            // toolStripMenuItemContextNewFolder
            // 
            this.toolStripMenuItemContextNewFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextNewFolder.Image")));
            this.toolStripMenuItemContextNewFolder.Name = "toolStripMenuItemContextNewFolder";
            this.toolStripMenuItemContextNewFolder.Size = new System.Drawing.Size(206, 22);
            this.toolStripMenuItemContextNewFolder.Text = "New Folder";
            this.toolStripMenuItemContextNewFolder.Click += new System.EventHandler(this.toolStripMenuItemContextNewFolder_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(203, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(203, 6);
            // 
            // toolStripMenuItemContextPaste
            // 
            this.toolStripMenuItemContextPaste.Image = Properties.Resources.pastehs;
            this.toolStripMenuItemContextPaste.Name = "toolStripMenuItemContextPaste";
            this.toolStripMenuItemContextPaste.ShortcutKeyDisplayString = "Ctrl+V";
            this.toolStripMenuItemContextPaste.Size = new System.Drawing.Size(206, 22);
            this.toolStripMenuItemContextPaste.Text = "Paste";
            this.toolStripMenuItemContextPaste.Click += new System.EventHandler(this.toolStripMenuItemContextPaste_Click);
            // 
            // contextMenuStripFileItems
            // 
            this.contextMenuStripFileItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemContextOpenFile,
            this.toolStripMenuItemContextEditFile,
            this.toolStripSeparator15,
            this.toolStripMenuItemContextCopy,
            this.toolStripMenuItemContextPaste1,
            this.toolStripSeparator7,
            this.toolStripMenuItemContextDelete,
            this.toolStripMenuItemContextRename,
            this.toolStripMenuItemContextPermissions});
            this.contextMenuStripFileItems.Name = "contextMenuStripListView";
            this.contextMenuStripFileItems.Size = new System.Drawing.Size(153, 192);
            this.contextMenuStripFileItems.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripFileItems_Opening);
            // 
            // toolStripMenuItemContextOpenFile
            // 
            this.toolStripMenuItemContextOpenFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.toolStripMenuItemContextOpenFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextOpenFile.Image")));
            this.toolStripMenuItemContextOpenFile.Name = "toolStripMenuItemContextOpenFile";
            this.toolStripMenuItemContextOpenFile.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextOpenFile.Text = "Open";
            this.toolStripMenuItemContextOpenFile.Click += new System.EventHandler(this.toolStripMenuItemContextOpenFileL_Click);
            // 
            // toolStripMenuItemContextEditFile
            // 
            this.toolStripMenuItemContextEditFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextEditFile.Image")));
            this.toolStripMenuItemContextEditFile.Name = "toolStripMenuItemContextEditFile";
            this.toolStripMenuItemContextEditFile.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextEditFile.Text = "Edit";
            this.toolStripMenuItemContextEditFile.Click += new System.EventHandler(this.toolStripMenuItemContextEditFile_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(149, 6);
            // 
            // toolStripMenuItemContextCopy
            // 
            this.toolStripMenuItemContextCopy.Image = Properties.Resources.copyhs;
            this.toolStripMenuItemContextCopy.Name = "toolStripMenuItemContextCopy";
            this.toolStripMenuItemContextCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.toolStripMenuItemContextCopy.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextCopy.Text = "Copy";
            this.toolStripMenuItemContextCopy.Click += new System.EventHandler(this.toolStripMenuItemContextCopy_Click);
            // 
            // toolStripMenuItemContextPaste1
            // 
            this.toolStripMenuItemContextPaste1.Image = Properties.Resources.pastehs;
            this.toolStripMenuItemContextPaste1.Name = "toolStripMenuItemContextPaste1";
            this.toolStripMenuItemContextPaste1.ShortcutKeyDisplayString = "Ctrl+V";
            this.toolStripMenuItemContextPaste1.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextPaste1.Text = "Paste";
            this.toolStripMenuItemContextPaste1.Click += new System.EventHandler(this.toolStripMenuItemContextPaste_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(149, 6);
            // 
            // toolStripMenuItemContextDelete
            // 
            this.toolStripMenuItemContextDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextDelete.Image")));
            this.toolStripMenuItemContextDelete.Name = "toolStripMenuItemContextDelete";
            this.toolStripMenuItemContextDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.toolStripMenuItemContextDelete.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextDelete.Text = "Delete";
            this.toolStripMenuItemContextDelete.Click += new System.EventHandler(this.toolStripMenuItemContextDelete_Click);
            // 
            // toolStripMenuItemContextRename
            // 
            this.toolStripMenuItemContextRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRename.Image")));
            this.toolStripMenuItemContextRename.Name = "toolStripMenuItemContextRename";
            this.toolStripMenuItemContextRename.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.toolStripMenuItemContextRename.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextRename.Text = "Rename";
            this.toolStripMenuItemContextRename.Click += new System.EventHandler(this.toolStripMenuItemContextRename_Click);
            // 
            // toolStripMenuItemContextPermissions
            // 
            this.toolStripMenuItemContextPermissions.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextPermissions.Image")));
            this.toolStripMenuItemContextPermissions.Name = "toolStripMenuItemContextPermissions";
            this.toolStripMenuItemContextPermissions.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextPermissions.Text = "Properties";
            this.toolStripMenuItemContextPermissions.Click += new System.EventHandler(this.toolStripMenuItemContextPermissions_Click);
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "Folder.png");
            this.imageListLarge.Images.SetKeyName(1, "folderopen.png");
            this.imageListLarge.Images.SetKeyName(2, "linkfolder.png");
            this.imageListLarge.Images.SetKeyName(3, "linkfolderopen.png");
            this.imageListLarge.Images.SetKeyName(4, "File");
            this.imageListLarge.Images.SetKeyName(5, "LinkFile");
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "folder.png");
            this.imageListSmall.Images.SetKeyName(1, "folderopen.png");
            this.imageListSmall.Images.SetKeyName(2, "linkfolder.png");
            this.imageListSmall.Images.SetKeyName(3, "linkfolderopen.png");
            this.imageListSmall.Images.SetKeyName(4, "File");
            this.imageListSmall.Images.SetKeyName(5, "LinkFile");
            // 
            // listViewFileSystem
            // 
            this.listViewFileSystem.AllowColumnReorder = true;
            this.listViewFileSystem.AutoSave = true;
            this.listViewFileSystem.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewFileSystem.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colType,
            this.colSize,
            this.colDateModified,
            this.colRights,
            this.colOwner,
            this.colGroup,
            this.colLink});
            this.listViewFileSystem.ColumnsVisible = 127;
            this.listViewFileSystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewFileSystem.LabelEdit = true;
            this.listViewFileSystem.LargeImageList = this.imageListLarge;
            this.listViewFileSystem.Location = new System.Drawing.Point(0, 0);
            this.listViewFileSystem.Name = "listViewFileSystem";
            this.listViewFileSystem.OwnerDraw = true;
            this.listViewFileSystem.ShowItemToolTips = true;
            this.listViewFileSystem.Size = new System.Drawing.Size(597, 392);
            this.listViewFileSystem.SmallImageList = this.imageListSmall;
            this.listViewFileSystem.TabIndex = 0;
            this.listViewFileSystem.TileSize = new System.Drawing.Size(200, 60);
            this.listViewFileSystem.UseCompatibleStateImageBehavior = false;
            this.listViewFileSystem.View = System.Windows.Forms.View.Details;
            this.listViewFileSystem.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewFileSystem_MouseDoubleClick);
            this.listViewFileSystem.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewFileSystem_MouseClick);
            this.listViewFileSystem.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewFileSystem_DrawItem);
            this.listViewFileSystem.AfterColumnsSet += new CylenoListView.AfterColumnsSetDelegate(this.listViewFileSystem_AfterColumnsSet);
            this.listViewFileSystem.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listViewFileSystem_DrawSubItem);
            this.listViewFileSystem.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewFileSystem_ColumnClick);
            this.listViewFileSystem.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewFileSystem_ItemSelectionChanged);
            this.listViewFileSystem.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewFileSystem_AfterLabelEdit);
            this.listViewFileSystem.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listViewFileSystem_DrawColumnHeader);
            this.listViewFileSystem.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewFileSystem_KeyUp);
            this.listViewFileSystem.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.itemDrag);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 153;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 119;
            // 
            // colSize
            // 
            this.colSize.Text = "Size";
            this.colSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colSize.Width = 87;
            // 
            // colDateModified
            // 
            this.colDateModified.Text = "Date Modified";
            this.colDateModified.Width = 113;
            // 
            // colRights
            // 
            this.colRights.Text = "Rights";
            this.colRights.Width = 96;
            // 
            // colOwner
            // 
            this.colOwner.Text = "Owner";
            this.colOwner.Width = 79;
            // 
            // colGroup
            // 
            this.colGroup.Text = "Group";
            this.colGroup.Width = 89;
            // 
            // colLink
            // 
            this.colLink.Text = "Link target";
            this.colLink.Width = 135;
            // 
            // contextMenuStripParentNode
            // 
            this.contextMenuStripParentNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemContextExpandN,
            this.toolStripSeparator4,
            this.toolStripMenuItemContextRefreshN,
            this.toolStripSeparator8,
            this.toolStripMenuItemContextNewFolderN,
            this.toolStripSeparator5,
            this.toolStripMenuItemContextCopyN,
            this.toolStripMenuItemContextPasteN,
            this.toolStripSeparator6,
            this.toolStripMenuItemContextDeleteN,
            this.toolStripMenuItemContextRenameN,
            this.toolStripMenuItemContextPermissions2});
            this.contextMenuStripParentNode.Name = "contextMenuStripListView";
            this.contextMenuStripParentNode.Size = new System.Drawing.Size(151, 204);
            this.contextMenuStripParentNode.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripParentNode_Opening);
            // 
            // toolStripMenuItemContextExpandN
            // 
            this.toolStripMenuItemContextExpandN.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.toolStripMenuItemContextExpandN.Name = "toolStripMenuItemContextExpandN";
            this.toolStripMenuItemContextExpandN.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextExpandN.Text = "Expand";
            this.toolStripMenuItemContextExpandN.Click += new System.EventHandler(this.toolStripMenuItemContextExpandN_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(147, 6);
            // 
            // toolStripMenuItemContextRefreshN
            // 
            this.toolStripMenuItemContextRefreshN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRefreshN.Image")));
            this.toolStripMenuItemContextRefreshN.Name = "toolStripMenuItemContextRefreshN";
            this.toolStripMenuItemContextRefreshN.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.toolStripMenuItemContextRefreshN.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextRefreshN.Text = "Refresh";
            this.toolStripMenuItemContextRefreshN.Click += new System.EventHandler(this.toolStripMenuItemContextRefresh_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(147, 6);
            // 
            // toolStripMenuItemContextNewFolderN
            // 
            this.toolStripMenuItemContextNewFolderN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextNewFolderN.Image")));
            this.toolStripMenuItemContextNewFolderN.Name = "toolStripMenuItemContextNewFolderN";
            this.toolStripMenuItemContextNewFolderN.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextNewFolderN.Text = "New Folder";
            this.toolStripMenuItemContextNewFolderN.Click += new System.EventHandler(this.toolStripMenuItemContextNewFolderN_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(147, 6);
            // 
            // toolStripMenuItemContextCopyN
            // 
            this.toolStripMenuItemContextCopyN.Image = Properties.Resources.copyhs;
            this.toolStripMenuItemContextCopyN.Name = "toolStripMenuItemContextCopyN";
            this.toolStripMenuItemContextCopyN.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.toolStripMenuItemContextCopyN.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextCopyN.Text = "Copy";
            this.toolStripMenuItemContextCopyN.Click += new System.EventHandler(this.toolStripMenuItemContextCopyN_Click);
            // 
            // toolStripMenuItemContextPasteN
            // 
            this.toolStripMenuItemContextPasteN.Image = Properties.Resources.pastehs;
            this.toolStripMenuItemContextPasteN.Name = "toolStripMenuItemContextPasteN";
            this.toolStripMenuItemContextPasteN.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.toolStripMenuItemContextPasteN.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextPasteN.Text = "Paste";
            this.toolStripMenuItemContextPasteN.Click += new System.EventHandler(this.toolStripMenuItemContextPaste_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(147, 6);
            // 
            // toolStripMenuItemContextDeleteN
            // 
            this.toolStripMenuItemContextDeleteN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextDeleteN.Image")));
            this.toolStripMenuItemContextDeleteN.Name = "toolStripMenuItemContextDeleteN";
            this.toolStripMenuItemContextDeleteN.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.toolStripMenuItemContextDeleteN.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextDeleteN.Text = "Delete";
            this.toolStripMenuItemContextDeleteN.Click += new System.EventHandler(this.toolStripMenuItemContextDeleteN_Click);
            // 
            // toolStripMenuItemContextRenameN
            // 
            this.toolStripMenuItemContextRenameN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRenameN.Image")));
            this.toolStripMenuItemContextRenameN.Name = "toolStripMenuItemContextRenameN";
            this.toolStripMenuItemContextRenameN.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.toolStripMenuItemContextRenameN.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextRenameN.Text = "Rename";
            this.toolStripMenuItemContextRenameN.Click += new System.EventHandler(this.toolStripMenuItemContextRenameN_Click);
            // 
            // toolStripMenuItemContextPermissions2
            // 
            this.toolStripMenuItemContextPermissions2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextPermissions2.Image")));
            this.toolStripMenuItemContextPermissions2.Name = "toolStripMenuItemContextPermissions2";
            this.toolStripMenuItemContextPermissions2.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextPermissions2.Text = "Properties";
            this.toolStripMenuItemContextPermissions2.Click += new System.EventHandler(this.toolStripMenuItemContextPermissions2_Click);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // FileSystemListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStripListView;
            this.Controls.Add(this.listViewFileSystem);
            this.Name = "FileSystemListView";
            this.Size = new System.Drawing.Size(597, 392);
            this.Load += new System.EventHandler(this.FileSystemListView_Load);
            this.contextMenuStripListView.ResumeLayout(false);
            this.contextMenuStripFileItems.ResumeLayout(false);
            this.contextMenuStripParentNode.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region -- Properies --


        /// <summary>
        /// Pattern read by Refresh(List) at the next reload; changing it does not reload the list.
        /// An invalid pattern makes the Regex constructor throw ArgumentException during that
        /// reload, and the caller's handler reports it.
        /// </summary>
        [DefaultValue("")]
        [Category("Options")]
        public string Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        [Category("Options")]
        [DefaultValue(false)]
        public new bool Multiselect
        {
            get { return multiselect; }
            set { multiselect = value; }
        }

        [DefaultValue(true)]
        [Category("Options")]
        public bool FileSelection
        {
            get { return fileSelection; }
            set { fileSelection = value; }
        }

        
        /// <summary>
        /// Proxy for the inner list view's mode. OnChangeView is raised only on a real change, with
        /// the inner list view as sender, so setting the current mode again is silent.
        /// </summary>
        [DefaultValue(null)]
        [Category("Behavior")]
        public new View View
        {
            get
            {
                return listViewFileSystem.View;
            }
            set
            {
                if (value != listViewFileSystem.View)
                {
                    listViewFileSystem.View = value;
                    if (OnChangeView != null)
                        OnChangeView(listViewFileSystem, new ViewEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Read by toolStripMenuItemComtextUp_Click and contextMenuStripListView_Opening; see
        /// _performUpOneLevel for the two behaviours.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool PerformUpOneLevel
        {
            get { return _performUpOneLevel; }
            set { _performUpOneLevel = value; }
        }

        /// <summary>
        /// The getter reports null while the built-in imageListSmall is in use, so only an
        /// externally supplied list appears as a value. Setting null restores the built-in list.
        /// </summary>
        [DefaultValue(null)]
        [Category("Behavior")]
        public ImageList SmallImageList
        {
            get
            {
                if (listViewFileSystem.SmallImageList != null && listViewFileSystem.SmallImageList.Equals(imageListSmall))
                {
                    return null;
                }
                else
                {
                    return listViewFileSystem.SmallImageList;
                }
            }
            set
            {
                // Whichever list ends up assigned, the "File" and "LinkFile" keys are ensured
                // outside design mode, because GetIndex and the image index defaults rely on them.
                if (value != null)
                {
                    listViewFileSystem.SmallImageList = value;
                }
                else
                {
                    listViewFileSystem.SmallImageList = imageListSmall;
                }
                if (!DesignMode)
                {
                    if (!listViewFileSystem.SmallImageList.Images.ContainsKey("File"))
                    {
                        // Generic file icons come from the shell by asking IconReader for the name
                        // "test"; the third argument chooses the link overlay variant used for
                        // "LinkFile".
                        Icon icon = IconReader.GetFileIcon("test", IconReader.IconSize.Small, false);
                        listViewFileSystem.SmallImageList.Images.Add("File", icon);
                    }
                    if (!listViewFileSystem.SmallImageList.Images.ContainsKey("LinkFile"))
                    {
                        Icon icon = IconReader.GetFileIcon("test", IconReader.IconSize.Small, true);
                        listViewFileSystem.SmallImageList.Images.Add("LinkFile", icon);
                    }

                }
            }
        }

        public PublicBuffer DDBuffer
        {
            get { return _DDBuffer; }
            set { _DDBuffer = value; }
        }

        /// <summary>
        /// Mirrors SmallImageList for the large icons: null means the built-in imageListLarge, and
        /// the File and LinkFile keys are added outside design mode.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(null)]
        public ImageList LargeImageList
        {
            get
            {
                if (listViewFileSystem.LargeImageList != null && listViewFileSystem.LargeImageList.Equals(imageListLarge))
                {
                    return null;
                }
                else
                {
                    return listViewFileSystem.LargeImageList;
                }
            }
            set
            {
                if (value != null)
                {
                    listViewFileSystem.LargeImageList = value;
                }
                else
                {
                    listViewFileSystem.LargeImageList = imageListLarge;
                }
                if (!DesignMode)
                {
                    if (!listViewFileSystem.LargeImageList.Images.ContainsKey("File"))
                    {
                        Icon icon = IconReader.GetFileIcon("test", IconReader.IconSize.Large, false);
                        listViewFileSystem.LargeImageList.Images.Add("File", icon);
                    }
                    if (!listViewFileSystem.LargeImageList.Images.ContainsKey("LinkFile"))
                    {
                        Icon icon = IconReader.GetFileIcon("test", IconReader.IconSize.Large, true);
                        listViewFileSystem.LargeImageList.Images.Add("LinkFile", icon);
                    }
                }
            }
        }


        /// <summary>
        /// Removes a bag tmp directory
        /// </summary>
        [DefaultValue(false)]
        [Category("FileSystemListView")]
        public bool ClearTempDir
        {
            // Setting true deletes the "tmp" folder and everything in it, which includes copies
            // downloaded by Edit. Reading TempDir creates the folder first when it is missing, so
            // the recursive Delete always has a folder to remove.
            get { return _clearTempDir; }
            set
            {
                if (value)
                {
                    DirectoryInfo dir = TempDir;
                    dir.Delete(true);
                }
                _clearTempDir = value;
            }
        }

        

        /// <summary>
        /// Passes through to the inner list view.
        /// </summary>
        [Category("FileSystemListView")]
        [DefaultValue(false)]
        public new bool FullRowSelect
        {
            get { return listViewFileSystem.FullRowSelect; }
            set { listViewFileSystem.FullRowSelect = value; }
        }

        /// <summary>
        /// Content serialization lets the designer persist changes made to the items of these
        /// exposed menus.
        /// </summary>
        [Category("FileSystemListView")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuStrip ContextMenuListView
        {
            get { return contextMenuStripListView; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("FileSystemListView")]
        public ContextMenuStrip ContextMenuFileItems
        {
            get { return contextMenuStripFileItems; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("FileSystemListView")]
        public ContextMenuStrip ContextMenuParentNode
        {
            get { return contextMenuStripParentNode; }
        }


        private void MenuItemsEnabled()
        {
        }



        /// <summary>
        /// Exposed so a host can change which image indices GetIndex uses for folders, links and
        /// files.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("FileSystemListView")]
        public FileSystemImageIndex FileSystemImageIndex
        {
            get { return _fileSystemImageIndex; }
        }


        /// <summary>
        /// A change reloads the list through Refresh(true). In node mode that first sets
        /// RunRefresh, so the node rereads the server with the new hidden-file setting.
        /// </summary>
        [DefaultValue(false)]
        [Category("FileSystemListView")]
        public bool ShowHiddenFiles
        {
            get { return _showHiddenFiles; }
            set
            {
                if (_showHiddenFiles != value)
                {
                    _showHiddenFiles = value;
                    Refresh(true);
                }
            }
        }

        [Browsable(false)]
        public CylenoListView CylenoListView
        {
            get { return listViewFileSystem; }
        }

        /// <summary>
        /// The directory currently listed, in either mode. It is null after SetRootDirectoryNode,
        /// while only the root item is shown.
        /// </summary>
        [Browsable(false)]
        public ESXDirectoryInfo ParentDirectory
        {
            get { return _parentDirectory; }
        }

        /// <summary>
        /// Column mask of the inner list view. New and refreshed items are built with this value
        /// cast to ViewESXColumns, so changing it changes which sub-items later items carry.
        /// </summary>
        [Browsable(false)]
        public int ColumnsView
        {
            get { return listViewFileSystem.ColumnsVisible; }
            set { listViewFileSystem.ColumnsVisible = value; }
        }

        [Browsable(false)]
        public ContextMenuStrip ContextMenuControl
        {
            get { return contextMenuStripListView; }
        }


        [Browsable(false)]
        public ContextMenuStrip ContextMenuSelectedFiles
        {
            get { return contextMenuStripFileItems; }
        }

        /// <summary>
        /// Besides storing the tree, the setter makes it the tree whose events are watched
        /// (_parentTreeView) and attaches the drag handlers to it. Assigning ParentDirectoryNode
        /// later replaces _parentTreeView with the node's own tree.
        /// </summary>
        [Category("FileSystemListView")]
        public TreeView MyCompTreeView
        {
            get { return _myCompTreeView; }
            set
            {
                _myCompTreeView = value;
                _parentTreeView = _myCompTreeView;
                if (_myCompTreeView != null)
                {
                    _myCompTreeView.DragOver += new DragEventHandler(dragOver);
                    _myCompTreeView.DragLeave += new EventHandler(dragLeave);
                    _myCompTreeView.DragDrop += new DragEventHandler(dragDrop);
                    _myCompTreeView.ItemDrag += new ItemDragEventHandler(itemDrag);
                }
            }
        }
        
        /// <summary>
        /// Switches the control to node mode. Assigning a different node copies its Directory into
        /// _parentDirectory, moves the tree event handlers to the node's TreeView, and schedules a
        /// deferred reload instead of reloading now. Assigning null clears the list and both mode
        /// fields and detaches the handlers.
        /// </summary>
        [Browsable(false)]												   
        public ESXDirectoryNode ParentDirectoryNode
        {
            get { return _parentDirectoryNode; }
            set
            {
                // Null leaves neither mode active: the list is emptied and the handlers are
                // detached, so later tree events no longer reach this control.
                if (value == null)
                {
                    listViewFileSystem.Items.Clear();
                    _parentDirectory = null;
                    _parentDirectoryNode = null;
                    if (_parentTreeView != null)
                    {
                        _parentTreeView.NodeMouseClick -= _parentTreeView_NodeMouseClick;
                        _parentTreeView.AfterSelect -= _parentTreeView_AfterSelect;
                        _parentTreeView.KeyUp -= _parentTreeView_KeyUp;
                        _parentTreeView.AfterLabelEdit -= _parentTreeView_AfterLabelEdit;
                        _parentTreeView.PreviewKeyDown -= _parentTreeView_PreviewKeyDown;
                        _parentTreeView.BeforeCollapse -= _parentTreeView_BeforeCollapse;
                    }
                    MenuItemsEnabled();
                    return;
                }

                // Re-assigning the node already shown does nothing beyond MenuItemsEnabled; it
                // neither reloads nor re-subscribes.
                if (_parentDirectoryNode != value)
                {
                    _parentDirectoryNode = value;
                    if (_parentDirectoryNode != null)
                    {
                        _parentDirectory = _parentDirectoryNode.Directory;
                    }
                    if (_parentDirectoryNode != null)
                    {
                        if (_parentTreeView != null)
                        {
                            // Handlers are removed from the previous tree before they are added to
                            // the new one. When both trees are the same, this keeps each handler
                            // attached exactly once.
                            _parentTreeView.NodeMouseClick -= _parentTreeView_NodeMouseClick;
                            _parentTreeView.AfterSelect -= _parentTreeView_AfterSelect;
                            _parentTreeView.KeyUp -= _parentTreeView_KeyUp;
                            _parentTreeView.AfterLabelEdit -= _parentTreeView_AfterLabelEdit;
                            _parentTreeView.PreviewKeyDown -= _parentTreeView_PreviewKeyDown;
                            _parentTreeView.BeforeCollapse -= _parentTreeView_BeforeCollapse;
                        }
                        _parentTreeView = _parentDirectoryNode.TreeView;
                        if (_parentDirectoryNode.TreeView != null)
                        {
                            _parentTreeView.NodeMouseClick += _parentTreeView_NodeMouseClick;
                            _parentTreeView.AfterSelect += _parentTreeView_AfterSelect;
                            _parentTreeView.KeyUp += _parentTreeView_KeyUp;
                            _parentTreeView.AfterLabelEdit += _parentTreeView_AfterLabelEdit;
                            _parentTreeView.PreviewKeyDown += _parentTreeView_PreviewKeyDown;
                            _parentTreeView.BeforeCollapse += _parentTreeView_BeforeCollapse;
                            // The tree must accept drops for the dragOver and dragDrop handlers,
                            // attached through MyCompTreeView, to take part.
                            _parentTreeView.AllowDrop = true;
                        }
                    }
                    // The reload is deferred: timer_Tick sees _refr and MiniRefresh reloads once
                    // _refrMillSek has passed since _lastRefr, which is reset here. Several node
                    // assignments in quick succession therefore cause a single reload.
                    _refr = true;
                    _lastRefr = DateTime.Now;
                }

                MenuItemsEnabled();

            }
        }
        /// <summary>
        /// Setting true attaches the shared drag handlers to this control, and setting false
        /// detaches them. The same handlers serve the tree, and each one tells the two apart by
        /// comparing sender with this.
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
                    this.DragOver += new DragEventHandler(dragOver);
                    this.DragLeave += new EventHandler(dragLeave);
                    this.DragDrop += new DragEventHandler(dragDrop);
                }
                else
                {
                    this.DragOver -= new DragEventHandler(dragOver);
                    this.DragLeave -= new EventHandler(dragLeave);
                    this.DragDrop -= new DragEventHandler(dragDrop);
                }
            }
        }

        /// <summary>
        /// selectionTimer_Tick writes status text only when both StatusBarType and StatusBarSize
        /// are assigned.
        /// </summary>
        [DefaultValue(null)]
        [Category("FileSystemListView")]
        public ToolStripStatusLabel StatusBarType
        {
            get { return statusBarType; }
            set { statusBarType = value; }
        }

        [DefaultValue(null)]
        [Category("FileSystemListView")]
        public ToolStripStatusLabel StatusBarSize
        {
            get { return statusBarSize; }
            set { statusBarSize = value; }
        }

        #endregion

        #region -- Events --


        /// <summary>
        /// Raised after UpOneLevel has moved up, or by the Up menu in place of navigation when
        /// PerformUpOneLevel is false. The sender is the inner list view on the node and menu
        /// paths, and this control on the directory-only path.
        /// </summary>
        [Category("FileSystemListView")]
        public event EventHandler AfterUpOneLevel;

        /// <summary>
        /// Raised after reloads and file operations. Refresh() in node mode raises it only when the
        /// node was flagged for a rebuild or its directory was queued by CompleteFileCopy.
        /// </summary>
        [Category("FileSystemListView")]
        public event EventHandler AfterRefresh;

        public delegate void ChangeViewDelegate(object sender, ViewEventArgs e);
        [Category("FileSystemListView")]
        public event ChangeViewDelegate OnChangeView;

        /// <summary>
        /// Raised when a folder renamed in the list has a matching child node under the current
        /// tree node. The event carries that node after its Directory has been replaced.
        /// </summary>
        [Category("FileSystemListView")]
        public event EventHandler<TreeViewEventArgs> AfterNodeRename;

        #endregion

        #region -- Methods --

        /// <summary>
        /// Directory whose contents are listed. In node mode it mirrors
        /// _parentDirectoryNode.Directory; in directory-only mode it is the only record of where
        /// the list is.
        /// </summary>
        private ESXDirectoryInfo _parentDirectory;

        private TreeView _myCompTreeView;

        private ESXDirectoryNode _parentDirectoryNode;

        /// <summary>
        /// Tree whose NodeMouseClick, AfterSelect, KeyUp, AfterLabelEdit, PreviewKeyDown and
        /// BeforeCollapse events are handled here, and whose coordinates drag handling uses.
        /// </summary>
        private TreeView _parentTreeView;
        private ToolStripStatusLabel statusBarType;
        private ToolStripStatusLabel statusBarSize;

        /// <summary>
        /// Set when a new node is assigned and cleared at the start of Refresh(); timer_Tick checks
        /// it to run deferred reloads.
        /// </summary>
        private bool _refr;
        /// <summary>
        /// Root node remembered by SetRootDirectoryNode. Double-clicking the single root item binds
        /// this node and then forgets it.
        /// </summary>
        private ESXDirectoryNode _rootNode;
        /// <summary>
        /// The last entry of SelectedItems when a selection was made. F2 edits it and the
        /// context-menu key opens the item menu at its position.
        /// </summary>
        private System.Windows.Forms.ListViewItem _firstSelectedItem;

        /// <summary>
        /// Selects every item, but only when the list holds fewer than 1000; larger lists are left
        /// unchanged without notice. Focus is moved to the list first so the selection shows as
        /// active, and painting is suspended while indices are added.
        /// </summary>
        public void SelectAll()
        {
            if (listViewFileSystem.Items.Count < 1000)
            {
                this.Cursor = Cursors.WaitCursor;
                if (_parentTreeView != null)
                {
                    _parentTreeView.Cursor = this.Cursor;
                }
                listViewFileSystem.Select();
                listViewFileSystem.BeginUpdate();
                listViewFileSystem.SuspendLayout();
                foreach (ListViewItem i in listViewFileSystem.Items)
                {
                    listViewFileSystem.SelectedIndices.Add(i.Index);
                }
                listViewFileSystem.ResumeLayout();
                listViewFileSystem.EndUpdate();
                this.Cursor = Cursors.Default;
                if (_parentTreeView != null)
                {
                    _parentTreeView.Cursor = this.Cursor;
                }
            }
        }

        /// <summary>
        /// Toggles the selection of each item under the same limit of fewer than 1000 items and the
        /// same painting suspension as SelectAll.
        /// </summary>
        public void InvertSelection()
        {
            if (listViewFileSystem.Items.Count < 1000)
            {
                this.Cursor = Cursors.WaitCursor;
                if (_parentTreeView != null)
                {
                    _parentTreeView.Cursor = this.Cursor;
                }
                listViewFileSystem.Select();
                listViewFileSystem.BeginUpdate();
                listViewFileSystem.SuspendLayout();
                foreach (ListViewItem i in listViewFileSystem.Items)
                {
                    i.Selected = !i.Selected;
                }
                listViewFileSystem.ResumeLayout();
                listViewFileSystem.EndUpdate();
                this.Cursor = Cursors.Default;
                if (_parentTreeView != null)
                {
                    _parentTreeView.Cursor = this.Cursor;
                }
            }
        }

        /// <summary>
        /// Throttled reload used by the timer: with _refrMillSek at 200, a pending reload runs only
        /// once more than 200 ms have passed since the last one, and the timestamp is updated
        /// before reloading.
        /// </summary>
        private void MiniRefresh()
        {
            if ((DateTime.Now - _lastRefr).TotalMilliseconds > _refrMillSek)
            {
                _lastRefr = DateTime.Now;
                Refresh();
            }
        }

        /// <summary>
        /// Rebuilds the list from the given entries. It skips hidden entries unless ShowHiddenFiles
        /// is set, skips files whose names do not match Filter, and gives each new ESXListViewItem
        /// the current column mask and an icon index from GetIndex. The installed comparer sorts
        /// the items as they are added.
        /// </summary>
        public void Refresh(List<ESXFileSystemInfo> parListItems)
        {
            this.SuspendLayout();
            listViewFileSystem.SuspendLayout();
            listViewFileSystem.Items.Clear();
            List<ListViewItem> ar = new List<ListViewItem>();
            foreach (ESXFileSystemInfo fs in parListItems)
            {
                // Hidden entries stay out unless ShowHiddenFiles is set; this check applies to
                // folders as well as files.
                if (_showHiddenFiles || !fs.Hide)
                {
                    if (fs.Type == FileSystemType.File)
                    {
                        // A new Regex is built for each file entry, so a listing of n files
                        // compiles the pattern n times.
                        Regex r = new Regex(filter);
                        if (!r.IsMatch(fs.Name))
                        {
                            continue;
                        }
                    }
                    ESXListViewItem lvi = new ESXListViewItem(fs, (ViewESXColumns)listViewFileSystem.ColumnsVisible);
                    lvi.ImageIndex = GetIndex(fs);
                    ar.Add(lvi);
                }
            }
            // All items are added in one AddRange call; an empty result leaves the list cleared.
            if (ar.Count > 0)
            {
                listViewFileSystem.Items.AddRange(ar.ToArray());
            }
            listViewFileSystem.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Reloads the current directory from the server in whichever mode is active, with the wait
        /// cursor on the owning form. A NullReferenceException is reported as a lost connection and
        /// any other exception through CCatcher, so callers never see an exception from here.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                // Cleared first so a timer tick during the reload does not start another one.
                _refr = false;
                Form myParent = this.FindForm();

                if (_parentDirectoryNode != null)
                {
                    if (myParent != null)
                        myParent.Cursor = Cursors.WaitCursor;
                    bool invokeRefres = false;

                    // In node mode AfterRefresh is raised only for a rebuild requested through
                    // RunRefresh, for example by Refresh(true), so plain deferred reloads stay
                    // silent.
                    if (AfterRefresh != null && _parentDirectoryNode.RunRefresh)
                    {
                        invokeRefres = true;
                    }

                    // CompleteFileCopy queues target directories in the static _refreshDirList.
                    // Finding the current directory there forces a node rebuild and the event, and
                    // removes the entry so it is handled once across all instances.
                    if (_refreshDirList.Contains(_parentDirectoryNode.Directory))
                    {
                        invokeRefres = true;
                        _parentDirectoryNode.RunRefresh = true;
                        _refreshDirList.Remove(_parentDirectoryNode.Directory);
                    }

                    // The node must reread the server before its FileSystemItems is read; the list
                    // is then filled from that fresh collection.
                    _parentDirectoryNode.Refresh(_showHiddenFiles);
                    Refresh(_parentDirectoryNode.FileSystemItems);
                    if (invokeRefres && AfterRefresh != null)
                    {
                        AfterRefresh.Invoke(this, EventArgs.Empty);
                    }
                    if (myParent != null)
                        myParent.Cursor = Cursors.Default;
                }
                else if (_parentDirectory != null)
                {
                    if (myParent != null)
                        myParent.Cursor = Cursors.WaitCursor;
                    // In directory-only mode the directory is re-read and listed on every call,
                    // and AfterRefresh is always raised.
                    _parentDirectory.Refresh();
                    Refresh(_parentDirectory.GetFileSystemItems());
                    if (AfterRefresh != null)
                    {
                        AfterRefresh.Invoke(this, EventArgs.Empty);
                    }
                    if (myParent != null)
                        myParent.Cursor = Cursors.Default;
                }

                // Repaints the control itself after the items were replaced.
                base.Refresh();
            }
            catch (NullReferenceException)
            {
                MessageBox.Show("Please reconnect to server", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Sets the node's RunRefresh to parRebuild before reloading. In directory-only mode the
        /// flag has no target and the call behaves like Refresh().
        /// </summary>
        public void Refresh(bool parRebuild)
        {
            if (_parentDirectoryNode != null)
            {
                _parentDirectoryNode.RunRefresh = parRebuild;
            }
            Refresh();
        }

        /// <summary>
        /// Opens the CylenoListView column chooser; when it applies a new set,
        /// listViewFileSystem_AfterColumnsSet rebuilds every item's sub-items.
        /// </summary>
        public void SelectColumnsVisible()
        {
            this.SuspendLayout();
            listViewFileSystem.SuspendLayout();
            listViewFileSystem.SelectColumnsVisible("Select the details you want to display for the files in this folder.");
            listViewFileSystem.ResumeLayout();
            this.ResumeLayout();
        }
        /// <summary>
        /// Moves one level up. It does nothing at the root or with no directory. In node mode it
        /// binds the parent node, which reloads later through the timer, and selects that node in
        /// its tree. In directory-only mode it lists the parent directory at once.
        /// </summary>
        public void UpOneLevel()
        {
            if (_parentDirectory == null || _parentDirectory.IsRootDirectory)
            {
                return;
            }
            if (ParentDirectoryNode != null)
            {
                // Only an ESXDirectoryNode parent is followed; for any other parent node type the
                // call does nothing.
                if (ParentDirectoryNode.Parent is ESXDirectoryNode)
                {
                    ParentDirectoryNode = (ESXDirectoryNode)ParentDirectoryNode.Parent;
                    if (AfterUpOneLevel != null)
                    {
                        AfterUpOneLevel(listViewFileSystem, EventArgs.Empty);
                    }
                    if (_parentDirectoryNode.TreeView != null)
                    {
                        _parentDirectoryNode.TreeView.SelectedNode = _parentDirectoryNode;
                    }
                }
            }
            else
            {
                if (!_parentDirectory.IsRootDirectory)
                {
                    // Without a tree the parent comes from the directory object itself, and
                    // Refresh() lists it immediately.
                    ESXDirectoryInfo parent = _parentDirectory.GetParent();
                    _parentDirectory = parent;
                    Refresh();
                    if (AfterUpOneLevel != null)
                    {
                        AfterUpOneLevel(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a single item for the root directory of the given node and leaves both modes
        /// unset. Double-clicking that item binds the node through _rootNode. A node whose
        /// directory is not the root is ignored.
        /// </summary>
        public void SetRootDirectoryNode(ESXDirectoryNode parRootNode)
        {
            if (!parRootNode.Directory.IsRootDirectory)
                return;
            _rootNode = parRootNode;
            listViewFileSystem.Items.Clear();
            var lvi = new ESXListViewItem(_rootNode.Directory, (ViewESXColumns)listViewFileSystem.ColumnsVisible);
            lvi.ImageIndex = GetIndex(_rootNode.Directory);
            _parentDirectory = null;
            // Setting the node to null clears the list and detaches the tree handlers, so the root
            // item must be added only after this line.
            ParentDirectoryNode = null;
            listViewFileSystem.Items.Add(lvi);
        }

        #endregion

        #region -- Private  & Protected Methods & Props --
        /// <summary>
        /// Folder named "tmp" beside the per-user configuration file; it is created when missing
        /// and opens the configuration on every read. Edit downloads files here and ClearTempDir
        /// deletes it.
        /// </summary>
        private DirectoryInfo TempDir
        {
            get
            {
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);

                FileInfo fi = new FileInfo(config.FilePath);
                if (!Directory.Exists(fi.Directory.FullName + "\\tmp"))
                {
                    return Directory.CreateDirectory(fi.Directory.FullName + "\\tmp");
                }
                return new DirectoryInfo(fi.Directory.FullName + "\\tmp");
            }
        }

        /// <summary>
        /// Chooses the image index for an entry. Folders get Folder or LinkFolder. Files start from
        /// File or LinkFile and, when both image lists are set, use a key derived from the file
        /// type: the plain key, or "Link" plus the key for symlinks. Icons for a new key are
        /// fetched once and added to both lists, and the index is looked up in the small list.
        /// </summary>
        private int GetIndex(ESXFileSystemInfo parFsi)
        {
            int ret = _fileSystemImageIndex.File;
            if (parFsi.Type == FileSystemType.Folder)
            {
                ret = _fileSystemImageIndex.Folder;
                if (parFsi.SymLink)
                {
                    ret = _fileSystemImageIndex.LinkFolder;
                }
                return ret;
            }
            else
            {
                if (parFsi.Type == FileSystemType.File && parFsi.SymLink)
                {
                    ret = _fileSystemImageIndex.LinkFile;
                }

                if (listViewFileSystem.SmallImageList != null &&
                    listViewFileSystem.LargeImageList != null)
                {
                    // The type key comes from FileInfoRetriever.GetType on the name; a blank key
                    // is replaced with "test" so all files without a type share one icon entry.
                    string ext = FileInfoRetriever.GetType(parFsi.Name);
                    #region -- change icon --
                    if (ext.Trim().Length == 0)
                    {
                        ext = "test";
                    }
                    Icon e;
                    // Link and plain icons are stored under different keys, so the same type can
                    // show with and without the link overlay.
                    if (parFsi.SymLink)
                    {
                        if (!listViewFileSystem.SmallImageList.Images.ContainsKey("Link" + ext))
                        {
                            // Small and large icons for a key are added together so both lists
                            // keep the same key at the same position; the item's single ImageIndex
                            // is valid for either view only while that holds.
                            e = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Small, true);
                            if (e != null)
                            {
                                listViewFileSystem.SmallImageList.Images.Add("Link" + ext, e);
                            }
                            e = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Large, true);
                            if (e != null)
                            {
                                listViewFileSystem.LargeImageList.Images.Add("Link" + ext, e);
                            }
                        }
                        // IndexOfKey returns -1 when no icon could be added for the key, and the
                        // item is then drawn without an image.
                        ret = listViewFileSystem.SmallImageList.Images.IndexOfKey("Link" + ext);
                    }
                    else
                    {
                        if (!listViewFileSystem.SmallImageList.Images.ContainsKey(ext))
                        {
                            e = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Small, false);
                            if (e != null)
                            {
                                listViewFileSystem.SmallImageList.Images.Add(ext, e);
                            }
                            e = IconReader.GetFileIcon(parFsi.Name, IconReader.IconSize.Large, false);
                            if (e != null)
                            {
                                listViewFileSystem.LargeImageList.Images.Add(ext, e);
                            }
                        }
                        ret = listViewFileSystem.SmallImageList.Images.IndexOfKey(ext);
                    }

                    #endregion

                }
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds the sub-items of every ESXListViewItem for the newly chosen columns; other item
        /// types are left as they are.
        /// </summary>
        void listViewFileSystem_AfterColumnsSet(object sender, CylenoListView.ColumnsSetEventArgs arg)
        {
            foreach (ListViewItem item in listViewFileSystem.Items)
            {
                ESXListViewItem esx_item = item as ESXListViewItem;
                if (esx_item != null)
                {
                    esx_item.Refresh((ViewESXColumns)listViewFileSystem.ColumnsVisible);
                }
            }
        }

        /// <summary>
        /// Marks the clicked header for the arrow drawing, then installs a comparer for that
        /// column, which re-sorts the list, and flips the direction for the next click.
        /// </summary>
        private void listViewFileSystem_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            SetHeaderSate(e.Column);
            listViewFileSystem.ListViewItemSorter = new ESXListViewItemComparer(e.Column, _aAsc);
            _aAsc = !_aAsc;
        }


        /// <summary>
        /// Opens the first selected item. A folder is navigated into, following the active mode. A
        /// file closes the owning form with DialogResult.OK so the host can read the selection. The
        /// Open menu and Enter call it with null arguments, so it must not use sender or e.
        /// </summary>
        private void listViewFileSystem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    ESXListViewItem current = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    if (current != null && current.FileSystemItem is ESXDirectoryInfo)
                    {
                        var directory = (ESXDirectoryInfo)current.FileSystemItem;
                        // Directory-only mode: when a root node was remembered, the clicked item
                        // is that root, so the node is bound and selected in its tree. Otherwise
                        // the subfolder is listed directly and becomes _parentDirectory.
                        if (_parentDirectoryNode == null)
                        {//no node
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
                                Refresh(directory.GetFileSystemItems());
                                _parentDirectory = directory;
                            }
                        }
                        else
                        {//with node

                            // Node mode: child nodes are keyed by full path, so Find looks up the
                            // node for the clicked folder. If none exists, only the current node's
                            // entries are relisted and the view stays where it is.
                            var foundedNodes = _parentDirectoryNode.Nodes.Find(directory.FullName, false);
                            if (foundedNodes != null && foundedNodes.Length > 0 && foundedNodes[0] is ESXDirectoryNode)
                            {
                                // A node that is in a tree is refreshed, expanded and selected
                                // there before it is bound. A detached node is bound first and
                                // refreshed afterwards; either way the list is then filled from
                                // the bound node's entries.
                                if (foundedNodes[0].TreeView != null)
                                {
                                    ((ESXDirectoryNode)foundedNodes[0]).Refresh(_showHiddenFiles);
                                    foundedNodes[0].Expand();
                                    (foundedNodes[0].TreeView).SelectedNode = foundedNodes[0];
                                    ParentDirectoryNode = (ESXDirectoryNode)foundedNodes[0];
                                    _parentDirectory = ParentDirectoryNode.Directory;
                                }
                                else
                                {
                                    ParentDirectoryNode = (ESXDirectoryNode)foundedNodes[0];
                                    _parentDirectory = ParentDirectoryNode.Directory;
                                    _parentDirectoryNode.Refresh(_showHiddenFiles);
                                }
                            }
                            Refresh(_parentDirectoryNode.FileSystemItems);
                        }
                    }
                    // Double-clicking a file ends the hosting dialog with OK. Without an owning
                    // form nothing happens.
                    if (current != null && current.FileSystemItem is ESXFileInfo)
                    {
                        Form parent = this.FindForm();

                        if (parent != null)
                        {
                            parent.DialogResult = DialogResult.OK;
                            parent.Close();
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





        /// <summary>
        /// Handles the end of a label edit in the list. The edit is always cancelled, so the typed
        /// text never stays on the item; the item is changed only by what the server returns. The
        /// branch depends on _addNewFolder: empty means renaming an existing entry, non-empty means
        /// creating the folder that New Folder started.
        /// </summary>
        private void listViewFileSystem_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            try
            {
                e.CancelEdit = true;

                if (string.IsNullOrEmpty(_addNewFolder))
                {
                    var editedLvi = listViewFileSystem.Items[e.Item] as ESXListViewItem;
                    // An empty label, or one equal to the current name, needs no server call.
                    if (string.IsNullOrEmpty(e.Label))
                        return;
                    if (editedLvi.FileSystemItem.Name == e.Label)
                    {
                        return;
                    }
                    if (editedLvi != null && _parentDirectory != null)
                    {
                        try
                        {
                            string oldFileName = editedLvi.FileSystemItem.FullName;
                            // The new path is the current directory's full path, "/" and the typed
                            // label, so the entry is renamed within the directory it is in. The
                            // item is then re-read and redrawn with the current columns.
                            editedLvi.FileSystemItem.Rename(_parentDirectory.FullName + "/" + e.Label);
                            editedLvi.FileSystemItem.Refresh();
                            editedLvi.Refresh((ViewESXColumns)listViewFileSystem.ColumnsVisible);

                            // Renaming a folder also updates the matching child node. It is found
                            // by the old full path, since node keys are full paths, and its
                            // Directory is replaced so the tree follows the new name.
                            if (_parentDirectoryNode != null && editedLvi.FileSystemItem is ESXDirectoryInfo)
                            {
                                var currNodeList = _parentDirectoryNode.Nodes.Find(oldFileName, false);
                                if (currNodeList.Length > 0)
                                {
                                    var currNode = currNodeList[0] as ESXDirectoryNode;
                                    if (currNode != null)
                                    {
                                        currNode.Directory = (ESXDirectoryInfo)editedLvi.FileSystemItem;
                                    }
                                    if (AfterNodeRename != null)
                                    {
                                        AfterNodeRename(this, new TreeViewEventArgs(currNode));
                                    }
                                }
                            }
                        }
                        catch (ESXFileOrDirectoryMoveExceptions ex)
                        {
                            CCatcher.Show(ex);
                        }
                        catch (ESXFileOrDirectoryNotFoundExceptions ex)
                        {
                            CCatcher.Show(ex);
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
                        // An empty label keeps the placeholder name as the new folder's name.
                        if (!string.IsNullOrEmpty(e.Label))
                        {
                            _addNewFolder = e.Label;

                        }
                        try
                        {
                            // A creation failure is reported but the list is still reloaded, which
                            // removes the placeholder item in either case.
                            _parentDirectory.CreateSubdirectory(_addNewFolder);
                        }
                        catch (ESXIOExceptions ex)
                        {
                            CCatcher.Show(ex);
                        }
                        // Refresh(true) rebuilds the list from the server, which replaces the
                        // placeholder item with the real entry when creation succeeded.
                        Refresh(true);

                        // Selects the new entry by key when the reloaded list holds one under the
                        // chosen name; lookup failures are ignored.
                        if (listViewFileSystem.Items.ContainsKey(_addNewFolder))
                        {
                            try
                            {
                                listViewFileSystem.Items.Find(_addNewFolder, false)[0].Selected = true;
                            }
                            catch { }
                        }
                    }
                    // Clearing the marker returns later label edits to rename handling.
                    _addNewFolder = string.Empty;
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }




        private void _parentTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            MenuItemsEnabled();
        }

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

        /// <summary>
        /// A right click over items opens the item menu at the cursor. The control's own menu
        /// handler cancels whenever items are selected, leaving this menu for them.
        /// </summary>
        private void listViewFileSystem_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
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
        /// Prepares the menu for the empty list area. With no directory listed it cancels on an
        /// empty list and disables Refresh and New Folder. It cancels whenever items are selected.
        /// It enables Up unless PerformUpOneLevel is set and the directory is the root or absent,
        /// and enables Paste when a paste source exists.
        /// </summary>
        private void contextMenuStripListView_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (ParentDirectory == null)
                {
                    if (listViewFileSystem.Items.Count == 0)
                    {
                        e.Cancel = true;
                        return;
                    }
                    toolStripMenuItemContextRefresh.Enabled = false;
                    toolStripMenuItemContextNewFolder.Enabled = false;
                }
                else
                {
                    toolStripMenuItemContextRefresh.Enabled = true;
                    toolStripMenuItemContextNewFolder.Enabled = true;
                }
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    e.Cancel = true;
                }
                else
                {
                    if (_performUpOneLevel)
                    {
                        if (ParentDirectory == null || ParentDirectory.IsRootDirectory)
                        {
                            toolStripMenuItemComtextUp.Enabled = false;
                        }
                        else
                        {
                            toolStripMenuItemComtextUp.Enabled = true;
                        }
                    }
                    else
                    {
                        toolStripMenuItemComtextUp.Enabled = true;
                    }
                }

                // Clipboard entries are discarded as a paste source as soon as one remote folder
                // among them gets a true result from FileCopyManager.ExistDir against the current
                // directory.
                List<IFileSystemInfo> sourceTree = GetCliboardData();
                if (sourceTree != null)
                {
                    foreach (IFileSystemInfo fsi in sourceTree)
                    {
                        if (fsi is EsxDirectory)
                        {
                            if (FileCopyManager.ExistDir(((EsxDirectory)fsi).RefESXDirectoryInfo, _parentDirectory))
                            {
                                sourceTree = null;
                                break;
                            }
                        }
                    }
                }

                #region -- Add PasteToolStrip --
                {
                    bool checkItemTreeEnabled = false;
                    // When a shared buffer is assigned, its CopyItem decides Paste; otherwise the
                    // checked clipboard list does. Paste is enabled when either is available.
                    if (DDBuffer != null)
                    {
                        checkItemTreeEnabled = DDBuffer.CopyItem != null;
                    }
                    else
                    {
                        checkItemTreeEnabled = sourceTree != null;
                    }

                    toolStripMenuItemContextPaste.Enabled = sourceTree != null || checkItemTreeEnabled;

                    // A list holding only the "/" item is the root placeholder from
                    // SetRootDirectoryNode, and pasting there is disabled.
                    if (listViewFileSystem.Items.Count == 1)
                    {
                        if (listViewFileSystem.Items[0].Text == "/")
                        {
                            toolStripMenuItemContextPaste.Enabled = false;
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
        /// Shapes the item menu for the current selection. It cancels with no selection. Properties
        /// works only for one item. Edit is present only when the first selected item is a file.
        /// The folder Paste entry appears only for a single selected folder with something to
        /// paste. Entries are added and removed rather than hidden, so a re-added entry moves to
        /// the end of the menu.
        /// </summary>
        private void contextMenuStripFileItems_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count == 0)
                {
                    e.Cancel = true;
                    return;
                }
                toolStripMenuItemContextPermissions.Enabled = listViewFileSystem.SelectedItems.Count == 1;

                ESXListViewItem lvi = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                if (lvi != null)
                {
                    if (lvi.FileSystemItem is ESXFileInfo)
                    {
                        if (!contextMenuStripFileItems.Items.Contains(toolStripMenuItemContextEditFile))
                        {
                            contextMenuStripFileItems.Items.Add(toolStripMenuItemContextEditFile);
                        }
                    }
                    else
                    {
                        contextMenuStripFileItems.Items.Remove(toolStripMenuItemContextEditFile);
                    }
                }


                if (listViewFileSystem.SelectedItems.Count == 1)
                {

                    if (lvi.FileSystemItem is ESXDirectoryInfo)
                    {
                        if (!contextMenuStripFileItems.Items.Contains(toolStripMenuItemContextPaste1))
                        {
                            contextMenuStripFileItems.Items.Add(toolStripMenuItemContextPaste1);
                        }
                    }
                    else
                    {
                        contextMenuStripFileItems.Items.Remove(toolStripMenuItemContextPaste1);
                    }
                }
                else
                {
                    contextMenuStripFileItems.Items.Remove(toolStripMenuItemContextPaste1);
                }

                #region -- Add ToolStripPaste --

                {
                    ESXDirectoryInfo userSelectFsi = null;
                    if (listViewFileSystem.SelectedItems.Count == 1)
                    {
                        ESXListViewItem selected = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                        userSelectFsi = selected.FileSystemItem as ESXDirectoryInfo;
                    }

                    List<IFileSystemInfo> sourceTree = GetCliboardData();

                    // Pasting from this menu targets the one selected folder, so without exactly
                    // one selected folder there is no paste source.
                    if (userSelectFsi == null)
                    {
                        sourceTree = null;
                    }

                    if (sourceTree != null)
                    {
                        foreach (IFileSystemInfo fsi in sourceTree)
                        {
                            if (fsi is EsxDirectory)
                            {
                                if (FileCopyManager.ExistDir(((EsxDirectory)fsi).RefESXDirectoryInfo, userSelectFsi))
                                {
                                    sourceTree = null;
                                    break;
                                }
                            }
                        }

                    }

                    // As in the list-area menu, the shared buffer's CopyItem decides when a buffer
                    // is assigned, otherwise the clipboard list after the ExistDir check.
                    bool isCheckCopyItem = true;

                    if (DDBuffer != null)
                    {
                        isCheckCopyItem = DDBuffer.CopyItem != null;
                    }
                    else
                    {
                        isCheckCopyItem = sourceTree != null;
                    }

                    if (sourceTree != null || (isCheckCopyItem))
                    {
                        if (listViewFileSystem.SelectedItems.Count == 1)
                        {

                            if (lvi.FileSystemItem is ESXDirectoryInfo)
                            {
                                if (contextMenuStripFileItems.Items.Contains(toolStripMenuItemContextPaste1))
                                {
                                }
                                else
                                {
                                    contextMenuStripFileItems.Items.Add(toolStripMenuItemContextPaste1);
                                }
                            }
                        }
                    }
                    else
                    {
                        contextMenuStripFileItems.Items.Remove(toolStripMenuItemContextPaste1);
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
        /// Open runs the same code as a double click on the first selected item.
        /// </summary>
        private void toolStripMenuItemContextOpenFileL_Click(object sender, EventArgs e)
        {

            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    ESXListViewItem current = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    if (current != null)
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
        /// Starts label editing on the first selected item; listViewFileSystem_AfterLabelEdit
        /// performs the rename.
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

        private void toolStripMenuItemContextDelete_Click(object sender, EventArgs e)
        {

            try
            {
                // Items are deleted by their shown names relative to the current directory. The
                // names are read before asking: under Mono the modal question disables the form,
                // which calls Refresh and reloads the list, dropping the selection.
                List<string> files = new List<string>();
                foreach (ListViewItem item in listViewFileSystem.SelectedItems)
                {
                    files.Add(item.Text);
                }
                if (listViewFileSystem.SelectedItems.Count == 1)
                {
                    if (!CConfirmer.ConfirmFileDelete(listViewFileSystem.SelectedItems[0].Name))
                    {
                        return;
                    }
                }
                else
                {
                    if (!CConfirmer.ConfirmMultipleDelete(listViewFileSystem.SelectedItems.Count))
                    {
                        return;
                    }
                }

                // Deletion errors are reported and the list is still reloaded from the server, so
                // it always shows the server's state after the attempt; AfterRefresh is then
                // raised.
                if (files.Count > 0 && _parentDirectory != null)
                {
                    try
                    {
                        _parentDirectory.DeleteSubItems(files.ToArray());
                    }
                    catch (ESXFileOrDirectoryDeleteExceptions ex)
                    {
                        CCatcher.Show(ex);
                    }
                    catch (Exception ex)
                    {
                        CCatcher.Show(ex);
                    }
                    // The reload follows the active mode: the directory is re-read directly, or
                    // the node is flagged for a rebuild and then refreshed.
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
                        AfterRefresh.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }

        }

        /// <summary>
        /// Keyboard commands for the list: F2 renames, Delete deletes, Enter opens a single
        /// selected folder, Backspace goes up, Ctrl+A selects all, the menu key or Shift+F10 opens
        /// the item menu, Ctrl+C or Ctrl+Insert copies, and Ctrl+V or Shift+Insert pastes. Modifier
        /// checks use equality, so each shortcut needs exactly that one modifier.
        /// </summary>
        private void listViewFileSystem_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Renames the last selected item when it is still in the list, otherwise the first
                // item.
                if (e.KeyCode == Keys.F2)
                {
                    if (_firstSelectedItem != null && listViewFileSystem.Items.Contains(_firstSelectedItem))
                    {
                        _firstSelectedItem.BeginEdit();
                    }
                    else if (listViewFileSystem.Items.Count > 0)
                    {
                        listViewFileSystem.Items[0].BeginEdit();
                    }
                }

                if (e.KeyCode == Keys.Delete && listViewFileSystem.SelectedItems.Count > 0)
                {
                    toolStripMenuItemContextDelete_Click(null, null);
                }

                // Enter opens only a single selected folder; Enter on a file does not close the
                // dialog.
                if (e.KeyCode == Keys.Return && listViewFileSystem.SelectedItems.Count == 1 && (listViewFileSystem.SelectedItems[0] as ESXListViewItem).FileSystemItem is ESXDirectoryInfo)
                {
                    toolStripMenuItemContextOpenFileL_Click(null, null);
                }

                if (e.KeyCode == Keys.Back)
                {
                    toolStripMenuItemComtextUp_Click(null, null);
                }

                if (Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.A)
                {
                    SelectAll();
                }

                // The item menu opens 20 pixels right of and below the remembered item's position,
                // in this control's coordinates.
                if (e.KeyCode == Keys.Apps || (Control.ModifierKeys == Keys.Shift && e.KeyCode == Keys.F10))
                {
                    contextMenuStripFileItems.Show(this, _firstSelectedItem.Position.X + 20, _firstSelectedItem.Position.Y + 20);
                }
                if ((e.KeyCode == Keys.C && Control.ModifierKeys == Keys.Control) ||
                    (e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Control))
                {
                    toolStripMenuItemContextCopy_Click(sender, new EventArgs());
                }

                if ((e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Shift) ||
                    (e.KeyCode == Keys.V && Control.ModifierKeys == Keys.Control))
                {
                    toolStripMenuItemContextPaste_Click(sender, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }



        /// <summary>
        /// Records the last entry of SelectedItems when an item becomes selected and restarts the
        /// status timer. Selecting 50 items with Shift raises 50 events but yields a single status
        /// update 200 ms after the last one.
        /// </summary>
        private void listViewFileSystem_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                if (e.IsSelected)
                {
                    if (listViewFileSystem.Items.Count > 0)
                    {
                        if (listViewFileSystem.SelectedItems.Count > 0)
                        {
                            _firstSelectedItem = listViewFileSystem.SelectedItems[listViewFileSystem.SelectedItems.Count - 1];
                        }
                        else
                        {
                            _firstSelectedItem = listViewFileSystem.Items[0];
                        }
                    }
                    else
                    {
                        _firstSelectedItem = null;
                    }

                }
                MenuItemsEnabled();

                selectionTimer.Stop();
                selectionTimer.Start();
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Byte count as text: up to 1023 it is the number plus " b"; above that it is the integer
        /// division by 1024 formatted with the digit-group pattern plus " KB". For example 1023
        /// gives "1023 b", and 1536 gives 1 KB because the remainder is dropped.
        /// </summary>
        private string SizeToString(long size)
        {
            string ret = string.Empty;
            if (size > 1023)
            {
                ret = (size / 1024).ToString("### ### ### ##0") + " KB";
            }
            else
            {
                ret = size.ToString() + " b";
            }
            return ret;

        }


        /// <summary>
        /// One-shot status update. One item shows its size and type string (a folder shows only its
        /// type). Several items show the summed size of non-folders and the object count. No
        /// selection shows the node's entry count and ToStringFilesSize, or, without a node, the
        /// list's item count.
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
                        ESXListViewItem selectedESX = listViewFileSystem.SelectedItems[0] as ESXListViewItem;

                        if (selectedESX == null)
                        {
                            StatusBarSize.Text = SizeToString(0);
                            StatusBarType.Text = listViewFileSystem.SelectedItems.Count +
                                                   " objects";
                        }
                        else if (!(selectedESX.FileSystemItem is ESXDirectoryInfo))
                        {
                            StatusBarSize.Text = selectedESX.FileSystemItem.ToSizeString();
                            StatusBarType.Text = selectedESX.FileSystemItem.ToTypeString();

                        }
                        else
                        {
                            StatusBarSize.Text = "";
                            StatusBarType.Text = selectedESX.FileSystemItem.ToTypeString();
                        }
                    }
                    else if (listViewFileSystem.SelectedItems.Count > 1)
                    {
                        // Folders count toward the number of objects but add nothing to the size.
                        // For example a 2048-byte file plus a folder shows 2 KB and "2 objects".
                        long allSize = 0;
                        foreach (ESXListViewItem esxItem in listViewFileSystem.SelectedItems)
                        {
                            if (!(esxItem.FileSystemItem is ESXDirectoryInfo))
                            {
                                allSize += esxItem.FileSystemItem.Size;
                            }
                        }
                        StatusBarSize.Text = SizeToString(allSize);
                        StatusBarType.Text = listViewFileSystem.SelectedItems.Count +
                                               " objects";

                    }
                    else if (listViewFileSystem.SelectedItems.Count == 0)
                    {
                        if (ParentDirectoryNode != null)
                        {
                            StatusBarType.Text = ParentDirectoryNode.FileSystemItems.Count +
                                                   " objects";
                            StatusBarSize.Text = ParentDirectoryNode.Directory.ToStringFilesSize();
                        }
                        else
                        {
                            StatusBarType.Text = listViewFileSystem.Items.Count +
                                                    " objects";
                            StatusBarSize.Text = "";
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
        /// Forces a server rebuild with the wait cursor on this control. The tree menu's Refresh
        /// and F5 in the tree use it as well.
        /// </summary>
        private void toolStripMenuItemContextRefresh_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Refresh(true);
            this.Cursor = Cursors.Default;
        }




        /// <summary>
        /// Adds a placeholder item with a free name and starts editing it; the folder is created on
        /// the server only when listViewFileSystem_AfterLabelEdit sees the final label. If "New
        /// Folder" and "New Folder (1)" are taken, the loop tries " (1)", then " (2)", and stops at
        /// "New Folder (2)".
        /// </summary>
        private void toolStripMenuItemContextNewFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectory != null)
                {
                    string folderName = "New Folder";
                    string str = string.Empty;
                    int i = 0;
                    bool findItem = true;
                    while (findItem)
                    {
                        findItem = listViewFileSystem.Items.ContainsKey(folderName + str);
                        i++;
                        if (findItem)
                            str = " (" + i + ")";
                    }
                    // The item's Name is set as its key because the free-name loop checks keys
                    // with ContainsKey.
                    var item = new ListViewItem(folderName + str);
                    item.Name = folderName + str;
                    listViewFileSystem.Items.Add(item);
                    item.ImageIndex = _fileSystemImageIndex.Folder;
                    item.Selected = true;
                    // Storing the name switches the coming label edit to folder creation.
                    _addNewFolder = folderName + str;
                    item.BeginEdit();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Checks the drop-down entry whose View tag equals the current mode, shown with the
        /// indeterminate mark, and unchecks the others.
        /// </summary>
        private void toolStripMenuItemContextView_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                View curr = listViewFileSystem.View;
                View item;
                foreach (ToolStripMenuItem i in toolStripMenuItemContextView.DropDownItems)
                {
                    item = (View)i.Tag;
                    if (item == curr)
                    {
                        i.Checked = true;
                        i.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        i.Checked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Goes through the View property so OnChangeView is raised when the mode changes.
        /// </summary>
        private void SelectViewMode(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null && item.Tag is View)
            {
                View v = (View)item.Tag;
                this.View = v;
            }
        }

        /// <summary>
        /// Either navigates itself or leaves navigation to the host through AfterUpOneLevel,
        /// depending on PerformUpOneLevel.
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
        /// The list-area menu may have disabled Up while opening; it is re-enabled when the menu
        /// closes.
        /// </summary>
        private void contextMenuStripListView_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            toolStripMenuItemComtextUp.Enabled = true;
        }

        /// <summary>
        /// Downloads the first selected file into TempDir and opens it in the text editor once the
        /// copy finishes. A stale local copy is deleted first, with failures ignored. Replacement
        /// is preset to YesToAll so the download never asks. OnAfterEndCopyEdit runs after the copy
        /// and shows the editor.
        /// </summary>
        private void toolStripMenuItemContextEditFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    ESXListViewItem current = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    if (current != null && current.FileSystemItem is ESXFileInfo)
                    {
                        List<IFileSystemInfo> copyfiles = new List<IFileSystemInfo>();
                        copyfiles.Add(new EsxFile(current.FileSystemItem as ESXFileInfo));
                        // The local path is TempDir's path, a backslash and the remote file name,
                        // the same path OnAfterEndCopyEdit passes to the editor.
                        if (File.Exists(TempDir + @"\" + current.FileSystemItem.Name))
                        {
                            try
                            {
                                File.Delete(TempDir + @"\" + current.FileSystemItem.Name);
                            }
                            catch
                            {
                            }
                        }
                        FileCopyManager copy = null;
                        try
                        {
                            copy = new FileCopyManager(copyfiles.ToArray(), new WinDirectory(TempDir));
                        }
                        catch (Exception ex)
                        {
                            CCatcher.Show(ex);
                            this.Cursor = Cursors.Default;
                            return;
                        }
                        copy.DefaultConfirmFileReplace = EConfirmFileReplace.YesToAll;

                        frmCopyProcess.StartCopyOperation(copy, this.ParentForm, OnAfterEndCopyEdit);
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
        /// A right click on a tree node selects it before showing the node menu, because the node
        /// menu handlers act on the tree's SelectedNode. Any click clears _collapsedNode.
        /// </summary>
        private void _parentTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                _collapsedNode = null;
                if (e.Button == MouseButtons.Right)
                {
                    ESXDirectoryNode node = e.Node as ESXDirectoryNode;
                    if (node != null)
                    {
                        if (node.TreeView != null)
                        {
                            node.TreeView.SelectedNode = node;
                            contextMenuStripParentNode.Show(node.TreeView, e.X, e.Y);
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
        /// Shows the rights dialog for the first selected item and applies the result only when
        /// permissions, owner or group changed, or recursion was requested. Afterwards the node is
        /// rebuilt and listed, while directory-only mode just repaints; AfterRefresh is raised in
        /// both.
        /// </summary>
        private void toolStripMenuItemContextPermissions_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    ESXListViewItem current = listViewFileSystem.SelectedItems[0] as ESXListViewItem;
                    FormRights fr = new FormRights(current.Name, current.FileSystemItem.Type == FileSystemType.Folder, current.FileSystemItem.RightsRaw, current.FileSystemItem.Owner, current.FileSystemItem.Group);
                    if (fr.ShowDialog() == DialogResult.OK)
                    {
                        if (fr.Permissions != current.FileSystemItem.RightsRaw
                           || fr.FileOwner != current.FileSystemItem.Owner
                           || fr.Group != current.FileSystemItem.Group
                           || fr.ApplyRecursively)
                        {
                            try
                            {
                                // Pending window messages are processed before the remote calls,
                                // so the closed dialog's area is repainted before the calls, which
                                // may take long.
                                System.Windows.Forms.Application.DoEvents();
                                SetRights(current.FileSystemItem,
                                                                         fr.Permissions,
                                                                         fr.FileOwner,
                                                                         fr.Group, fr.ApplyRecursively);

                            }
                            catch (Exception ex)
                            {
                                CCatcher.Show(ex);
                            }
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
                                AfterRefresh.Invoke(this, EventArgs.Empty);
                            }
                        }
                    }
                    fr.Dispose();

                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Applies mode and ownership to one entry and, for a folder with recursion, to every entry
        /// below it, depth first with the folder before its contents. Each entry costs a Chmod and
        /// a Chown call. The dialog's digits are sent with a leading "0", so "755" becomes "0755".
        /// The first failing call stops the walk and propagates to the caller.
        /// </summary>
        private void SetRights(ESXFileSystemInfo fsi, string permissions, string owner, string group, bool applyRecursively)
        {
            ESXManager.Chmod(fsi.BaseSoapProtocol, "0" + permissions, fsi.FullName);
            ESXManager.Chown(fsi.BaseSoapProtocol, owner, group, fsi.FullName);
            if (fsi is ESXDirectoryInfo)
            {
                if (applyRecursively)
                {
                    foreach (ESXFileSystemInfo esxInfo in ((ESXDirectoryInfo)fsi).GetFileSystemItems())
                    {
                        SetRights(esxInfo, permissions, owner, group, applyRecursively);

                    }
                }
            }
        }

        /// <summary>
        /// Rights dialog for the current tree node's folder, reached from the node menu. It reads
        /// the node's Directory and name, so it relies on node mode. After a change it rebuilds the
        /// list only when the node has an ESXDirectoryNode parent, which it also flags for a
        /// rebuild.
        /// </summary>
        private void toolStripMenuItemContextPermissions2_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectory != null)
                {
                    FormRights fr = new FormRights(_parentDirectoryNode.Name, _parentDirectory.Type == FileSystemType.Folder, _parentDirectoryNode.Directory.RightsRaw, _parentDirectoryNode.Directory.Owner, _parentDirectoryNode.Directory.Group);
                    if (fr.ShowDialog() == DialogResult.OK)
                    {
                        if (fr.Permissions != _parentDirectoryNode.Directory.RightsRaw
                           || fr.FileOwner != _parentDirectoryNode.Directory.Owner
                           || fr.Group != _parentDirectoryNode.Directory.Group
                           || fr.ApplyRecursively)
                        {
                            try
                            {

                                System.Windows.Forms.Application.DoEvents();
                                SetRights(_parentDirectoryNode.Directory,
                                                                         fr.Permissions,
                                                                         fr.FileOwner,
                                                                         fr.Group, fr.ApplyRecursively);

                            }
                            catch (Exception ex)
                            {
                                CCatcher.Show(ex);
                            }
                            ESXDirectoryNode parent = _parentDirectoryNode.Parent as ESXDirectoryNode;
                            if (parent != null)
                            {
                                parent.RunRefresh = true;
                                this.Cursor = Cursors.WaitCursor;
                                Refresh(true);
                                this.Cursor = Cursors.Default;
                            }
                            if (AfterRefresh != null)
                            {
                                AfterRefresh.Invoke(this, EventArgs.Empty);
                            }
                        }
                    }
                    fr.Dispose();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Entries last copied by any instance. The clipboard holds the same list, and
        /// GetCliboardData returns these objects instead of what it reads back from the clipboard.
        /// </summary>
        private static List<IFileSystemInfo> _clipFileArray = new List<IFileSystemInfo>();
        /// <summary>
        /// Remote directories that received copied entries, filled by CompleteFileCopy in any
        /// instance and consumed by Refresh() on the instance whose node shows that directory.
        /// </summary>
        private static List<ESXDirectoryInfo> _refreshDirList = new List<ESXDirectoryInfo>();

        /// <summary>
        /// Returns the paste source found on the clipboard: a fresh list holding the shared copied
        /// entries when the clipboard holds this program's list type, or local files and folders
        /// wrapped as WinFile and WinDirectory for a shell file drop. Paths that are neither an
        /// existing file nor an existing folder are skipped, so the result can be an empty list.
        /// Null means no usable data.
        /// </summary>
        private List<IFileSystemInfo> GetCliboardData()
        {
            List<IFileSystemInfo> ret = null;
            IDataObject dataz = Clipboard.GetDataObject();
            // Mono gives no data object for an empty clipboard.
            if (dataz == null)
                return null;
            if (dataz.GetDataPresent(typeof(List<IFileSystemInfo>)))
            {
                ret = new List<IFileSystemInfo>(_clipFileArray.ToArray());
            }
            else
            {
                // Shell file drops carry full local paths; each is checked on disk to decide
                // between a file and a folder wrapper.
                string[] formats = (string[])dataz.GetData(DataFormats.FileDrop, true);
                if (formats != null && formats.Length > 0)
                {
                    ret = new List<IFileSystemInfo>();
                    for (int i = 0; i < formats.Length; i++)
                    {
                        if (File.Exists(formats[i]))
                        {
                            var fi = new FileInfo(formats[i]);
                            ret.Add(new WinFile(fi));
                        }
                        else if (Directory.Exists(formats[i]))
                        {
                            var di = new DirectoryInfo(formats[i]);
                            ret.Add(new WinDirectory(di));
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Replaces the shared copied entries with the selection, wrapping files as EsxFile and
        /// folders as EsxDirectory. The same list goes into the shared buffer as CopyItem and onto
        /// the clipboard, so later paste code can find it by either route.
        /// </summary>
        private void toolStripMenuItemContextCopy_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewFileSystem.SelectedItems.Count > 0)
                {
                    _clipFileArray.Clear();
                    for (int i = 0; i < listViewFileSystem.SelectedItems.Count; i++)
                    {
                        ESXListViewItem current = listViewFileSystem.SelectedItems[i] as ESXListViewItem;
                        if (current.FileSystemItem is ESXFileInfo)
                        {
                            _clipFileArray.Add(new EsxFile(current.FileSystemItem as ESXFileInfo));
                        }
                        else if (current.FileSystemItem is ESXDirectoryInfo)
                        {
                            _clipFileArray.Add(new EsxDirectory(current.FileSystemItem as ESXDirectoryInfo));
                        }
                    }
                    DDBuffer.CopyItem = _clipFileArray;
                    Clipboard.SetDataObject(_clipFileArray, true);
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Re-entrancy guard for paste: message boxes and the copy dialog pump messages, during
        /// which another Ctrl+V could arrive. The finally block always resets it.
        /// </summary>
        bool isCopying = false;
        /// <summary>
        /// Pastes into a remote folder. The target is the single selected folder, unless the tree's
        /// Paste is the sender, and otherwise the current directory. Two path checks stop pasting a
        /// folder into itself or below itself, and the copy then starts with no automatic
        /// replacement.
        /// </summary>
        private void toolStripMenuItemContextPaste_Click(object sender, EventArgs e)
        {
            try
            {
                if (isCopying)
                {
                    return;
                }

                isCopying = true;

                List<IFileSystemInfo> copyData = GetCliboardData();
                // The buffer is consulted only when the clipboard gives nothing: the list of this
                // control's Copy, the folder of an ESXDirectoryNode (the tree's Copy), a
                // MainTreeNode's Tag read as a local folder path, and ListViewItem tags as local
                // FileSystemInfo objects.
                if (DDBuffer.CopyItem != null && copyData == null)
                {
                    copyData = new List<IFileSystemInfo>();
                    IFileSystemInfo fsi = null;
                    if (DDBuffer.CopyItem is List<IFileSystemInfo>)
                        copyData.AddRange(DDBuffer.CopyItem as List<IFileSystemInfo>);
                    else if (DDBuffer.CopyItem is ESXDirectoryNode)
                        copyData.Add(new EsxDirectory((DDBuffer.CopyItem as ESXDirectoryNode).Directory));
                    else if (DDBuffer.CopyItem is MainTreeNode)
                    {
                        MainTreeNode currNode = DDBuffer.CopyItem as MainTreeNode;
                        fsi = new WinDirectory(new DirectoryInfo(currNode.Tag.ToString()));
                        copyData.Add(fsi);
                    }
                    if (DDBuffer.CopyItem is System.Windows.Forms.ListViewItem[])
                    {
                        System.Windows.Forms.ListViewItem[] items = DDBuffer.CopyItem as System.Windows.Forms.ListViewItem[];
                        FileSystemInfo fss;
                        foreach (System.Windows.Forms.ListViewItem itm in items)
                        {
                            fss = itm.Tag as FileSystemInfo;
                            if (fss is DirectoryInfo)
                            {
                                fsi = new WinDirectory(fss as DirectoryInfo);
                            }
                            if (fss is FileInfo)
                            {
                                fsi = new WinFile(fss as FileInfo);
                            }
                            copyData.Add(fsi);
                        }
                    }
                }
                if (copyData == null)
                    return;
                EsxDirectory target = null;
                // The tree's Paste entry is identified by sender so a list selection does not
                // redirect a paste meant for the current tree node's folder.
                if (sender != toolStripMenuItemContextPasteN && listViewFileSystem.SelectedItems.Count > 0)
                {
                    ESXListViewItem currLVI = (ESXListViewItem)listViewFileSystem.SelectedItems[0];
                    ESXDirectoryInfo currDirectory = currLVI.FileSystemItem as ESXDirectoryInfo;
                    if (currDirectory != null)
                        target = new EsxDirectory(currDirectory);
                }
                if (target == null && _parentDirectory != null)
                    target = new EsxDirectory(_parentDirectory);



                foreach (IFileSystemInfo targetFSI in target.GetFileSystemInfos())
                {
                    foreach (IFileSystemInfo copyFSI in copyData)
                    {
                        // Aborts when any entry already in the target lies under a source folder.
                        // Source "/a/b" and target entry "/a/b/c" give "/a/b/c".IndexOf("/a/b/")
                        // == 0 and the paste is refused, while an entry exactly equal to "/a/b" is
                        // not counted.
                        if (targetFSI.FullName.IndexOf(copyFSI.FullName.TrimEnd('/') + "/") == 0 && targetFSI.FullName != copyFSI.FullName)
                        {
                            MessageBox.Show("Cannot copy " + copyFSI.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                // An empty target has no entries for the first check, so the target itself is
                // compared instead: equal to a source path, starting with a source path, or having
                // the same name as a source. Target "/a/b/x" with source "/a/b" is refused.
                if (target.GetFileSystemInfos().Count == 0)
                {
                    foreach (IFileSystemInfo copyFSI in copyData)
                    {
                        if (target.FullName == copyFSI.FullName || target.FullName.IndexOf(copyFSI.FullName) == 0 || target.Name == copyFSI.Name)
                        {
                            MessageBox.Show("Cannot copy " + copyFSI.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                // Nothing to copy, or no target, ends the paste without a message.
                if (target == null || copyData == null || copyData.Count == 0)
                    return;

                InitCopyOperation(copyData, target);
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
        /// Public copy entry point; existing files at the target are not replaced automatically.
        /// </summary>
        public void InitCopyOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir)
        {
            InitCopyOperation(parCopyLis, parTargetDir, EConfirmFileReplace.No);
        }

        private delegate void InitCopyOperationDelegate(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace);
        /// <summary>
        /// Starts a copy job on the UI thread. A call from another thread is forwarded through
        /// Invoke, which waits until the job has been started. The job's end handler is attached
        /// once, and the progress dialog is titled "Copying:" before it starts.
        /// </summary>
        private void InitCopyOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace)
        {
            if (this.InvokeRequired)
            {
                InitCopyOperationDelegate d = new InitCopyOperationDelegate(InitCopyOperation);
                this.Invoke(d, new object[] { parCopyLis, parTargetDir, parConfirmFileReplace });
            }
            else
            {
                var copyManager = new FileCopyManager(parCopyLis.ToArray(), parTargetDir);
                copyManager.DefaultConfirmFileReplace = parConfirmFileReplace;
                copyManager.OnAfterEndCopy -= new EventHandler(frmCopyProcess_CopyEnd);
                copyManager.OnAfterEndCopy += new EventHandler(frmCopyProcess_CopyEnd);
                // ProcessType is set on frmCopyProcess itself, not on one job, so it has to be set
                // right before each start.
                frmCopyProcess.ProcessType = "Copying:";
                frmCopyProcess.StartCopyOperation(copyManager, this.ParentForm);
                _copyList.Add(copyManager);
            }
        }

        /// <summary>
        /// True while moves are pending; frmCopyProcess_CopyEnd recomputes it from _moveList after
        /// each finished move.
        /// </summary>
        private bool _move = false;
        /// <summary>
        /// Jobs started as moves. A finished job found here has its sources deleted afterwards;
        /// plain copies are never listed.
        /// </summary>
        private List<FileCopyManager> _moveList = new List<FileCopyManager>();
        public void InitMoveOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir)
        {
            // The move flag is set before the copy starts. frmCopyProcess_CopyEnd deletes the
            // sources afterwards only for a manager listed in _moveList.
            _move = true;
            InitMoveOperation(parCopyLis, parTargetDir, EConfirmFileReplace.No);
            
        }

        public bool Move
        {
            get { return _move; }
        }

        private delegate void InitMoveOperationDelegate(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace);
        /// <summary>
        /// Move variant of InitCopyOperation. The job is listed in _moveList before it starts, so
        /// its end handler can recognise it as a move even when it ends at once. The items to
        /// delete must already be in the shared buffer.
        /// </summary>
        private void InitMoveOperation(List<IFileSystemInfo> parCopyLis, IDirectoryInfo parTargetDir, EConfirmFileReplace parConfirmFileReplace)
        {
            if (this.InvokeRequired)
            {
                InitMoveOperationDelegate d = new InitMoveOperationDelegate(InitMoveOperation);
                this.Invoke(d, new object[] { parCopyLis, parTargetDir, parConfirmFileReplace });
            }
            else
            {
                var copyManager = new FileCopyManager(parCopyLis.ToArray(), parTargetDir);
                copyManager.DefaultConfirmFileReplace = parConfirmFileReplace;
                copyManager.OnAfterEndCopy += new EventHandler(frmCopyProcess_CopyEnd);
                _moveList.Add(copyManager);
                frmCopyProcess.ProcessType = "Moving:";
                frmCopyProcess.StartCopyOperation(copyManager, this.ParentForm);
                _copyList.Add(copyManager);
            }
        }

        /// <summary>
        /// Runs when a copy or move job ends. A move that was not cancelled deletes the queued
        /// source items. Every ending reloads the views through RefreshAfterFileOperation, restores
        /// the default cursor and clears the shared buffer.
        /// </summary>
        private void frmCopyProcess_CopyEnd(object sender, EventArgs e)
        {
            try
            {
                bool simpleCancel = false;
                bool isMove = false;
                // Removing the job from _moveList both detects a move and consumes the entry, so a
                // job deletes its sources at most once.
                if (sender is FileCopyManager)
                {
                    simpleCancel = ((FileCopyManager)sender).Cancel;
                    isMove = _moveList.Remove((FileCopyManager)sender);
                }
                if (isMove && !simpleCancel)
                {
                    _move = _moveList.Count > 0;
                    DeleteItems();

                }
                // DeleteItems reads ItemsToDelete from the buffer, so it must run before this
                // reload, which clears the buffer.
                RefreshAfterFileOperation();
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
            finally
            {
                SetCursor(Cursors.Default);
                DDBuffer.Clear();
            }
        }

        private delegate void OnSetCursor(Cursor cur);
        /// <summary>
        /// Sets the cursor on the owning form, forwarding to the form's thread when called from
        /// another one; without a form it does nothing.
        /// </summary>
        private void SetCursor(Cursor cur)
        {
            Form myParent = this.FindForm();

            if (myParent != null)
            {
                if (myParent.InvokeRequired)
                {
                    OnSetCursor setCur = new OnSetCursor(SetCursor);
                    myParent.Invoke(setCur, new object[] { cur });
                }
                else
                {
                    myParent.Cursor = cur;
                }
            }
        }

        private delegate void OnDeleteFolder();
        /// <summary>
        /// Deletes the sources of a finished move on the form's thread. Tree folder nodes are
        /// removed by name from their parent node's directory. Remote list items are removed by
        /// text from their parent or containing directory. Local list items tagged with a
        /// FileSystemInfo are removed from disk, and access-denied errors are shown one by one
        /// without stopping the loop.
        /// </summary>
        private void DeleteItems()
        {
            if (this.ParentForm.InvokeRequired)
            {
                OnDeleteFolder del = new OnDeleteFolder(DeleteItems);
                this.ParentForm.Invoke(del);
                return;
            }
            // ItemsToDelete is read as a List<object>; each element is tested against the node and
            // item types listed above, and other types are skipped.
            foreach (var item in (List<object>)DDBuffer.ItemsToDelete)
            {
                if (item is MainTreeNode)
                {
                    var node = item as MainTreeNode;
                    if (node.NodeType == VisualItemType.EsxFolder || node.NodeType == VisualItemType.EsxFolderLink)
                    {
                        var dir = (node.Parent as ESXDirectoryNode).Directory;
                        dir.DeleteSubItems(new string[] { node.Text });

                    }
                }
                else if (item is ESXListViewItem)
                {

                    ESXDirectoryInfo itemFolder = (item as ESXListViewItem).FileSystemItem as ESXDirectoryInfo;
                    ESXFileInfo itemFile = (item as ESXListViewItem).FileSystemItem as ESXFileInfo;
                    if (itemFolder != null)
                    {
                        var dirPar = itemFolder.GetParent();
                        dirPar.DeleteSubItems(new string[] { (item as ESXListViewItem).Text });
                    }
                    if (itemFile != null)
                    {
                        var dirPar = itemFile.GetDirectory();
                        dirPar.DeleteSubItems(new string[] { (item as ESXListViewItem).Text });
                    }
                }
                else if (item is System.Windows.Forms.ListViewItem)
                {
                    try
                    {
                        var itemSys = (item as System.Windows.Forms.ListViewItem).Tag as System.IO.FileSystemInfo;
                        if (itemSys is System.IO.DirectoryInfo)
                        {
                            DeleteLocalDirectory(itemSys as DirectoryInfo);
                        }
                        else if (itemSys is System.IO.FileInfo)
                        {
                            (itemSys as System.IO.FileInfo).Delete();
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        MessageBox.Show("Access denied", "Error", MessageBoxButtons.OK);
                    }
                }
            }
        }

        /// <summary>
        /// Receives every finished file copy from any FileCopyManager, forwarded to this control's
        /// thread. A copy into the directory shown here adds or replaces just that one list item,
        /// or reloads everything for a new folder. The target directory is then queued so the
        /// instance whose node shows it rebuilds on its next refresh.
        /// </summary>
        private void CompleteFileCopy(object sender, FileCopyManager.CompleteFileCopyEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<FileCopyManager.CompleteFileCopyEventArgs>(CompleteFileCopy), new object[] { sender, e });
            }
            else
            {
                if (e.TargetDir is EsxDirectory)
                {
                    // Only copies whose target is the directory object shown here, compared with
                    // ==, update this list directly.
                    if (((EsxDirectory)e.TargetDir).RefESXDirectoryInfo == _parentDirectory)
                    {

                        // The fresh listing is narrowed to entries named like the copied file, so
                        // a single match identifies the new entry.
                        List<ESXFileSystemInfo> fslist = _parentDirectory.GetFileSystemItems();
                        ESXFileSystemInfo[] fsar = fslist.ToArray();
                        foreach (ESXFileSystemInfo fs in fsar)
                        {
                            if (fs.Name != e.NewFileName)
                            {
                                fslist.Remove(fs);
                            }
                        }
                        if (fslist.Count == 1)
                        {
                            if (fslist[0] is ESXDirectoryInfo)
                            {
                                toolStripMenuItemContextRefresh_Click(null, null);
                            }
                            else
                            {
                                ESXListViewItem lvi = new ESXListViewItem(fslist[0], (ViewESXColumns)listViewFileSystem.ColumnsVisible);
                                lvi.ImageIndex = GetIndex(fslist[0]);

                                // An existing item with the same key is removed before the new one
                                // is added, so overwriting a file leaves one item.
                                var matchs = listViewFileSystem.Items.Find(e.NewFileName, false);
                                if (matchs.Length > 0)
                                {
                                    listViewFileSystem.Items.RemoveByKey(e.NewFileName);
                                }
                                listViewFileSystem.Items.Add(lvi);
                            }
                        }
                    }
                    // Queued once per directory; Refresh() removes the entry when it handles it.
                    if (!_refreshDirList.Contains(((EsxDirectory)e.TargetDir).RefESXDirectoryInfo))
                    {
                        _refreshDirList.Add(((EsxDirectory)e.TargetDir).RefESXDirectoryInfo);
                    }
                }
            }
        }

        /// <summary>
        /// List item currently highlighted as a drop target; drag handlers restore its colours when
        /// the cursor moves on, leaves or drops.
        /// </summary>
        private ESXListViewItem _drLvi;
        /// <summary>
        /// Starts a drag from the list or the tree. List items are dragged as a
        /// List&lt;ESXListViewItem&gt; of the whole selection; a tree node is dragged as the node
        /// itself. Move and Copy are both allowed, and the drop target chooses between them.
        /// </summary>
        private void itemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is ESXListViewItem)
            {
                List<ESXListViewItem> items = new List<ESXListViewItem>();

                foreach (ESXListViewItem lvi in listViewFileSystem.SelectedItems)
                {
                    items.Add(lvi);
                }
                this.DoDragDrop(items, DragDropEffects.Move | DragDropEffects.Copy);
            }
            if (e.Item is ESXDirectoryNode)
            {
                this.DoDragDrop(e.Item, DragDropEffects.Move | DragDropEffects.Copy);
            }
            if (e.Item is MainTreeNode)
            {
                this.DoDragDrop(e.Item, DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Decides the drop effect and highlighting while dragging over this control or the tree.
        /// It handles four payloads: local paths from the shell, remote list items, an
        /// ESXDirectoryNode and a MainTreeNode. KeyState 1 is the left button alone and gives Move,
        /// and 9 is the left button with Ctrl and gives Copy. Hovering one tree node for more than
        /// a second expands it. Any payload left with effect None clears the shared buffer.
        /// </summary>
        private void dragOver(object sender, DragEventArgs e)
        {
            IDataObject data = e.Data;
            // Local paths from the shell can only be copied to the server; over the list the
            // effect is always Copy, and a folder under the cursor becomes the highlighted target.
            string[] element = (string[])data.GetData(DataFormats.FileDrop, true);
            if (element != null && element.Length > 0)
            {
                if (sender == this)
                {
                    e.Effect = DragDropEffects.Copy;
                    Point listViewLocation = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem o = listViewFileSystem.GetItemAt(listViewLocation.X, listViewLocation.Y) as ESXListViewItem;

                    // Nothing changes while the cursor stays on the same item, which avoids
                    // repainting on every DragOver event.
                    if (_drLvi == o)
                        return;

                    if (_drLvi != null)
                    {
                        _drLvi.BackColor = SystemColors.Window;
                        _drLvi.ForeColor = SystemColors.WindowText;
                    }
                    if (o != null && o.FileSystemItem is ESXDirectoryInfo)
                    {
                        o.BackColor = SystemColors.Highlight;
                        o.ForeColor = SystemColors.HighlightText;
                        _drLvi = o;
                    }
                    else
                        _drLvi = null;
                }
                else if (sender is TreeView)
                {
                    // Drag coordinates are in screen space and are converted to the tree's client
                    // space to find the node under the cursor.
                    Point treeViewLocation = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                    TreeNode node = _parentTreeView.GetNodeAt(treeViewLocation.X, treeViewLocation.Y);

                    if (node == _drTrNode)
                    {
                        TimeSpan time = DateTime.Now - _nodeSelectTime;
                        // Staying on the same node: after more than one second since it was first
                        // reached, it is expanded so deeper folders become reachable.
                        if (time.TotalSeconds > 1 && node != null)
                        {
                            node.Expand();
                        }
                        return;
                    }
                    _nodeSelectTime = DateTime.Now;

                    if (_drTrNode != null)
                    {
                        _drTrNode.BackColor = SystemColors.Window;
                        _drTrNode.ForeColor = SystemColors.WindowText;
                    }
                    if (node != null)
                    {
                        node.BackColor = SystemColors.Highlight;
                        node.ForeColor = SystemColors.HighlightText;
                        _drTrNode = node;
                        _parentTreeView.Cursor = Cursors.WaitCursor;
                        _parentTreeView.Cursor = Cursors.Default;

                        // Over the tree, local paths can be dropped only on remote folder nodes.
                        if (node is ESXDirectoryNode)
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else
                        _drTrNode = null;
                }
            }
            // Remote list items dragged over the list: a folder under the cursor accepts Copy
            // unless it is one of the dragged items. Over empty space the effect follows the keys,
            // Move with the button alone and Copy with Ctrl.
            if (data.GetDataPresent(typeof(List<ESXListViewItem>)))
            {
                if (sender == this)
                {
                    Point listViewLocation = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem o = listViewFileSystem.GetItemAt(listViewLocation.X, listViewLocation.Y) as ESXListViewItem;
                    List<ESXListViewItem> itemList = data.GetData(typeof(List<ESXListViewItem>)) as List<ESXListViewItem>;

                    if (o != null && o.FileSystemItem is ESXDirectoryInfo)
                    {
                        o.BackColor = SystemColors.Highlight;
                        o.ForeColor = SystemColors.HighlightText;
                        if (!itemList.Contains(o))
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else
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
                    // The previous target's colours are restored, with grey text for hidden
                    // entries so they keep their usual look.
                    if (_drLvi != o && _drLvi != null)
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
                    _drLvi = o;
                }
                // Remote list items dragged over the tree: only folder nodes qualify. The node
                // whose folder is listed (the selected node) is refused, and so is a node for
                // which FileCopyManager.ExistDir reports true with any dragged folder.
                if (sender is TreeView)
                {
                    Point treeViewLocation = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                    TreeNode node = _parentTreeView.GetNodeAt(treeViewLocation.X, treeViewLocation.Y);
                    List<ESXListViewItem> itemList = data.GetData(typeof(List<ESXListViewItem>)) as List<ESXListViewItem>;

                    if (node == _drTrNode)
                    {
                        TimeSpan time = DateTime.Now - _nodeSelectTime;
                        if (time.TotalSeconds > 1)
                        {
                            node.Expand();
                        }
                        return;
                    }
                    _nodeSelectTime = DateTime.Now;
                    if (_drTrNode != null)
                    {
                        ESXDirectoryNode prevNode = _drTrNode as ESXDirectoryNode;
                        if (prevNode != null && prevNode.Directory.Hide)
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
                    if (node != null)
                    {
                        node.BackColor = SystemColors.Highlight;
                        node.ForeColor = SystemColors.HighlightText;
                        _drTrNode = node;
                        _parentTreeView.Cursor = Cursors.WaitCursor;
                        _parentTreeView.Cursor = Cursors.Default;

                        if (node is ESXDirectoryNode)
                        {
                            bool cpall = true;
                            TreeNode selected = node.TreeView.SelectedNode;
                            if (selected == node)
                                cpall = false;
                            else
                            {
                                foreach (ESXListViewItem lvi in itemList)
                                {
                                    ESXDirectoryInfo di = lvi.FileSystemItem as ESXDirectoryInfo;
                                    if (di != null)
                                    {
                                        if (FileCopyManager.ExistDir(di, ((ESXDirectoryNode)node).Directory))
                                        {
                                            cpall = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (cpall)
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
                    else
                        _drTrNode = null;

                }
            }
            // A dragged tree node over the list: a folder item is refused when ExistDir reports
            // true for the node's directory and that folder. Otherwise, and over empty space, the
            // button alone gives Move and any other key state gives Copy.
            if (data.GetDataPresent(typeof(ESXDirectoryNode)))
            {
                ESXDirectoryNode dirNode = data.GetData(typeof(ESXDirectoryNode)) as ESXDirectoryNode;
                if (sender == this)
                {

                    Point listViewLocation = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem o = listViewFileSystem.GetItemAt(listViewLocation.X, listViewLocation.Y) as ESXListViewItem;

                    if (o != null && o.FileSystemItem is ESXDirectoryInfo)
                    {
                        o.BackColor = SystemColors.Highlight;
                        o.ForeColor = SystemColors.HighlightText;
                        if (_drLvi != o && _drLvi != null)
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
                        _drLvi = o;

                        if (FileCopyManager.ExistDir(dirNode.Directory, (ESXDirectoryInfo)o.FileSystemItem))
                        {
                            e.Effect = DragDropEffects.None;
                        }
                        else
                        {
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
                    else
                    {
                        if (_drLvi != o && _drLvi != null)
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
                // A dragged tree node over another tree node: the drop is refused when ExistDir
                // matches or when a child with the dragged node's text already exists. A Ctrl-drag
                // onto a sibling of the dragged node is allowed anyway. An allowed drag without
                // Ctrl moves on the same host and copies across hosts.
                if (sender is TreeView)
                {
                    Point treeViewLocation = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                    TreeNode node = _parentTreeView.GetNodeAt(treeViewLocation.X, treeViewLocation.Y);
                    if (node != null)
                    {
                        if (node == _drTrNode)
                        {
                            TimeSpan time = DateTime.Now - _nodeSelectTime;
                            if (time.TotalSeconds > 1)
                            {
                                node.Expand();
                            }
                            return;
                        }
                    }
                    _nodeSelectTime = DateTime.Now;

                    if (_drTrNode != null)
                    {
                        ESXDirectoryNode prevNode = _drTrNode as ESXDirectoryNode;
                        if (prevNode != null && prevNode.Directory.Hide)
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
                    if (node != null)
                    {
                        node.BackColor = SystemColors.Highlight;
                        node.ForeColor = SystemColors.HighlightText;
                        _drTrNode = node;
                        _parentTreeView.Cursor = Cursors.WaitCursor;
                        _parentTreeView.Cursor = Cursors.Default;

                        if (node is ESXDirectoryNode)
                        {
                            bool cp = true;
                            TreeNode selectedNode = node.TreeView.SelectedNode;
                            ESXDirectoryInfo sourceDi = dirNode.Directory;
                            ESXDirectoryNode sourceDiNode = dirNode;
                            if (FileCopyManager.ExistDir(sourceDi, ((ESXDirectoryNode)node).Directory))
                            {
                                cp = false;
                            }

                            if (node.Parent == _drTrNode)
                            {
                                cp = false;
                            }

                            foreach (TreeNode tn in node.Nodes)
                            {
                                if (tn.Text == sourceDiNode.Text)
                                {
                                    cp = false;
                                }
                            }

                            // KeyState 9 (Ctrl held) onto a node with the same parent as the
                            // dragged one is accepted even after the checks above refused it.
                            if (e.KeyState == 9 &&
                                dirNode.Parent == _drTrNode.Parent
                                && dirNode != _drTrNode)
                            {
                                cp = true;
                            }
                            if (cp)
                            {
                                if (e.KeyState == 9)
                                {
                                    e.Effect = DragDropEffects.Copy;
                                }
                                else
                                {
                                    EsxDirectory from = new EsxDirectory(((ESXDirectoryNode)node).Directory);
                                    EsxDirectory to = new EsxDirectory(sourceDiNode.Directory);

                                    // Folders on different hosts cannot be moved by one server
                                    // operation, so a drag without Ctrl between hosts is turned
                                    // into a copy.
                                    if (from.Host != to.Host)
                                    {
                                        e.Effect = DragDropEffects.Copy;
                                    }
                                    else
                                    {
                                        e.Effect = DragDropEffects.Move;
                                    }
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
                    else
                        _drTrNode = null;

                }
            }
            // A MainTreeNode dragged over the list: dropping onto a folder item is refused when
            // that folder's tree node, refreshed from the server, already has a child with the
            // dragged node's text. Over empty space the current node's children are checked the
            // same way. The button alone gives Move and other key states give Copy.
            if (data.GetDataPresent(typeof(MainTreeNode)))
            {
                MainTreeNode mainTreeNode = data.GetData(typeof(MainTreeNode)) as MainTreeNode;
                if (sender == this)
                {

                    Point listViewLocation = listViewFileSystem.PointToClient(new Point(e.X, e.Y));
                    ESXListViewItem o = listViewFileSystem.GetItemAt(listViewLocation.X, listViewLocation.Y) as ESXListViewItem;
                    bool isDrop = true;
                    if (o != null && o.FileSystemItem is ESXDirectoryInfo)
                    {
                        if (_drLvi == o)
                        {
                            o.BackColor = SystemColors.Highlight;
                        }
                        o.ForeColor = SystemColors.HighlightText;
                        if (_drLvi != o && _drLvi != null)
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

                        // On later DragOver events for the same item the cached verdict is used,
                        // so the server refresh runs only when the cursor enters a new folder.
                        if (_drLvi == o)
                        {
                            if (!_drOkToDrop)
                            {
                                e.Effect = DragDropEffects.None;
                                return;
                            }
                            if (e.KeyState == 1)
                            {
                                e.Effect = DragDropEffects.Move;
                            }
                            else
                            {
                                e.Effect = DragDropEffects.Copy;
                            }
                            return;
                        }

                        _drLvi = o;
                        // The folder item's tree node is found by matching its text among the
                        // current node's children, and is refreshed so the name check sees the
                        // server's current contents.
                        foreach (ESXDirectoryNode nd in this.ParentDirectoryNode.Nodes)
                        {
                            if (o.Text == nd.Text)
                            {
                                nd.RunRefresh = true;
                                nd.Refresh(this.ShowHiddenFiles);
                                foreach (TreeNode childNode in nd.Nodes)
                                {
                                    if (mainTreeNode.Text == childNode.Text)
                                    {
                                        isDrop = false;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        _drOkToDrop = isDrop;
                        if (!isDrop)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }
                        if (e.KeyState == 1)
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
                        if (_drLvi != o && _drLvi != null)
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
                        {
                            foreach (TreeNode childNode in this.ParentDirectoryNode.Nodes)
                            {
                                if (mainTreeNode.Text == childNode.Text)
                                {
                                    isDrop = false;
                                    break;
                                }
                            }
                            _drOkToDrop = isDrop;
                            if (!isDrop)
                            {
                                e.Effect = DragDropEffects.None;
                                return;
                            }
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
                }
            }
            // A refused drop leaves nothing to keep, so the shared buffer is cleared.
            if (e.Effect == DragDropEffects.None)
                DDBuffer.Clear();
        }

        /// <summary>
        /// The drag left this control or the tree: both highlighted targets get their normal
        /// colours back, grey text for hidden entries, and are forgotten.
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
                ESXDirectoryNode node = _drTrNode as ESXDirectoryNode;
                if (node != null && node.Directory.Hide)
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
        /// Performs a drop on the list or the tree. Local shell paths are copied to the highlighted
        /// folder, the current directory or a highlighted tree folder. Remote list items and tree
        /// nodes are copied or moved to the target that dragOver highlighted, after same-folder
        /// checks. Moves queue their sources in the shared buffer for deletion when the job ends.
        /// </summary>
        private void dragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string[] element = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                // The drag source is recorded once per drop: a MainTreeNode first, otherwise an
                // ESXDirectoryNode, leaving any value already in the buffer in place.
                if (DDBuffer.DragItem == null)
                {
                    DDBuffer.DragItem = e.Data.GetData(typeof(MainTreeNode));
                }
                if (DDBuffer.DragItem == null)
                {
                    DDBuffer.DragItem = e.Data.GetData(typeof(ESXDirectoryNode));
                }

                if (element != null && element.Length > 0)
                {
                    if (sender == this)
                    {
                        EsxDirectory listTarget = null;
                        if (_drLvi != null)
                        {
                            _drLvi.BackColor = SystemColors.Window;
                            _drLvi.ForeColor = SystemColors.WindowText;
                            listTarget = new EsxDirectory((ESXDirectoryInfo)_drLvi.FileSystemItem);
                        }
                        // Dropping local paths on empty list space copies them into the directory
                        // being listed.
                        if (listTarget == null)
                        {
                            listTarget = new EsxDirectory(_parentDirectory);
                        }
                        List<IFileSystemInfo> localItems = new List<IFileSystemInfo>();
                        foreach (string path in element)
                        {
                            if (File.Exists(path))
                            {
                                localItems.Add(new WinFile(new FileInfo(path)));
                            }
                            else if (Directory.Exists(path))
                            {
                                localItems.Add(new WinDirectory(new DirectoryInfo(path)));
                            }
                        }
                        if (localItems.Count > 0)
                        {
                            InitCopyOperation(localItems, listTarget);
                        }
                    }
                    if (sender is TreeView)
                    {
                        EsxDirectory treeTarget = null;
                        if (_drTrNode != null)
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.WindowText;
                            if (_drTrNode is ESXDirectoryNode)
                            {
                                treeTarget = new EsxDirectory(((ESXDirectoryNode)_drTrNode).Directory);
                            }
                        }
                        // On the tree, local paths are accepted only by a highlighted ESX folder
                        // node; otherwise the drop does nothing.
                        if (treeTarget == null)
                        {
                            return;
                        }
                        List<IFileSystemInfo> localTreeItems = new List<IFileSystemInfo>();
                        foreach (string path in element)
                        {
                            if (File.Exists(path))
                            {
                                localTreeItems.Add(new WinFile(new FileInfo(path)));
                            }
                            else if (Directory.Exists(path))
                            {
                                localTreeItems.Add(new WinDirectory(new DirectoryInfo(path)));
                            }
                        }
                        if (localTreeItems.Count > 0)
                        {
                            InitCopyOperation(localTreeItems, treeTarget);
                        }
                    }
                }

                // Remote list items are rewrapped as EsxFile or EsxDirectory for FileCopyManager.
                // The buffer records this control's node as drag and drop item, so the later
                // reload refreshes it.
                if (e.Data.GetDataPresent(typeof(List<ESXListViewItem>)))
                {
                    List<IFileSystemInfo> dragItems = new List<IFileSystemInfo>();
                    List<ESXListViewItem> itemList = e.Data.GetData(typeof(List<ESXListViewItem>)) as List<ESXListViewItem>;
                    foreach (ESXListViewItem lvi in itemList)
                    {
                        if (lvi.FileSystemItem is ESXFileInfo)
                        {
                            dragItems.Add(new EsxFile((ESXFileInfo)lvi.FileSystemItem));
                        }
                        else if (lvi.FileSystemItem is ESXDirectoryInfo)
                        {
                            dragItems.Add(new EsxDirectory((ESXDirectoryInfo)lvi.FileSystemItem));
                        }
                    }

                    IDirectoryInfo target = null;
                    if (sender == this)
                    {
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
                            target = new EsxDirectory((ESXDirectoryInfo)_drLvi.FileSystemItem);
                            _drLvi = null;
                        }
                        else
                        {
                            // Dropping list items on empty list space targets the directory they
                            // came from, so only Copy gets a target; a move there is dropped
                            // silently.
                            if (e.Effect == DragDropEffects.Copy)
                            {
                                target = new EsxDirectory(ParentDirectory);
                            }
                            _drLvi = null;
                        }
                    }
                    else if (sender is TreeView && _drTrNode != null)
                    {
                        Point treeViewLocation = _parentTreeView.PointToClient(new Point(e.X, e.Y));
                        TreeNode node = _parentTreeView.GetNodeAt(treeViewLocation.X, treeViewLocation.Y);
                        ESXDirectoryNode dropNode = node as ESXDirectoryNode;
                        DDBuffer.DragItem = ParentDirectoryNode;
                        DDBuffer.DropItem = node;
                        if (dropNode != null && dropNode.Directory.Hide)
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.GrayText;
                        }
                        else
                        {
                            _drTrNode.BackColor = SystemColors.Window;
                            _drTrNode.ForeColor = SystemColors.WindowText;
                        }
                        if (dropNode != null)
                        {
                            target = new EsxDirectory(dropNode.Directory);
                            // Before dropping on a tree folder, the drop is refused on the same
                            // host when an entry of the target equals or contains a dragged path,
                            // or when the target path itself does. The message names the operation
                            // shown by the current effect.
                            foreach (IFileSystemInfo targetFSI in target.GetFileSystemInfos())
                            {
                                foreach (IFileSystemInfo dragFSI in dragItems)
                                {
                                    if ((targetFSI.FullName == dragFSI.FullName || targetFSI.FullName.Contains(dragFSI.FullName))
                                        && targetFSI.Host == dragFSI.Host)
                                    {
                                        if (e.Effect == DragDropEffects.Copy)
                                        {
                                            MessageBox.Show("Cannot copy " + dragFSI.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        if (e.Effect == DragDropEffects.Move)
                                        {
                                            MessageBox.Show("Cannot move " + dragFSI.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                        return;
                                    }
                                }
                            }
                            foreach (IFileSystemInfo dragFSI in dragItems)
                            {
                                if ((target.FullName == dragFSI.FullName || target.FullName.Contains(dragFSI.FullName))
                                    && target.Host == dragFSI.Host)
                                {
                                    if (e.Effect == DragDropEffects.Copy)
                                    {
                                        MessageBox.Show("Cannot copy " + dragFSI.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    if (e.Effect == DragDropEffects.Move)
                                    {
                                        MessageBox.Show("Cannot move " + dragFSI.Name + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    return;
                                }
                            }
                        }
                        _drTrNode = null;
                    }

                    if (dragItems.Count > 0 && target != null)
                    {
                        if (target is EsxDirectory)
                        {
                            if (e.Effect == DragDropEffects.Copy)
                            {
                                ParentDirectoryNode.TreeView.Cursor = Cursors.WaitCursor;
                                InitCopyOperation(dragItems, target);
                            }
                            // For a move, the selected list items are queued for deletion in the
                            // buffer before the job starts, so frmCopyProcess_CopyEnd can delete
                            // them when the job finishes.
                            if (e.Effect == DragDropEffects.Move)
                            {
                                object[] selectedItems = new object[listViewFileSystem.SelectedItems.Count];
                                listViewFileSystem.SelectedItems.CopyTo(selectedItems, 0);
                                DDBuffer.AddItemsToDelete(selectedItems);
                                InitMoveOperation(dragItems, target);
                            }
                        }
                        else
                        {
                            if (e.Effect == DragDropEffects.Copy)
                            {
                                InitCopyOperation(dragItems, target);
                            }
                            if (e.Effect == DragDropEffects.Move)
                            {
                                object[] selectedItems = new object[listViewFileSystem.SelectedItems.Count];
                                listViewFileSystem.SelectedItems.CopyTo(selectedItems, 0);
                                DDBuffer.AddItemsToDelete(selectedItems);
                                InitMoveOperation(dragItems, target);
                            }
                        }
                    }
                }

                // A dragged tree folder: it is dropped onto a highlighted list folder, the current
                // directory, or a highlighted tree folder. The folder is queued for deletion when
                // the operation is a move.
                if (e.Data.GetDataPresent(typeof(ESXDirectoryNode)))
                {
                    List<IFileSystemInfo> dragDirs = new List<IFileSystemInfo>();
                    ESXDirectoryNode sourceNode = e.Data.GetData(typeof(ESXDirectoryNode)) as ESXDirectoryNode;
                    dragDirs.Add(new EsxDirectory(sourceNode.Directory));
                    EsxDirectory targetDir = null;
                    if (sender == this)
                    {
                        DDBuffer.DragItem = sourceNode;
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
                            EsxDirectory dropDir = new EsxDirectory(_drLvi.FileSystemItem as ESXDirectoryInfo);
                            foreach (IFileSystemInfo fsi in dropDir.GetFileSystemInfos())
                            {
                                // Refuses a move into the folder that already holds the source:
                                // directory entries are listed with one trailing character, so an
                                // entry "/x/b/" on the source's host equals source "/x/b" once
                                // that character is removed.
                                if (fsi.FullName.Substring(0, fsi.FullName.Length - 1) == sourceNode.Directory.FullName
                                    && fsi.Host == sourceNode.Directory.Server
                                    && e.Effect == DragDropEffects.Move)
                                {
                                    MessageBox.Show("Cannot move " + sourceNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            // Refuses dropping a folder into itself or its own subtree with an
                            // ordinal prefix test on slash-terminated paths. Source "/a/b" and
                            // target "/a/b/c" give "/a/b/c/".StartsWith("/a/b/") and are refused,
                            // while target "/a/bc" gives "/a/bc/" and is allowed.
                            if ((_drLvi.FileSystemItem.FullName.TrimEnd('/') + "/").StartsWith(sourceNode.Directory.FullName.TrimEnd('/') + "/", StringComparison.Ordinal))
                            {
                                if (e.Effect == DragDropEffects.Copy)
                                {
                                    MessageBox.Show("Cannot copy " + sourceNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                if (e.Effect == DragDropEffects.Move)
                                {
                                    MessageBox.Show("Cannot move " + sourceNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return;
                            }
                            targetDir = new EsxDirectory((ESXDirectoryInfo)_drLvi.FileSystemItem);
                            _drLvi = null;
                        }
                        else
                        {
                            EsxDirectory parentDir = new EsxDirectory(ParentDirectoryNode.Directory);
                            foreach (IFileSystemInfo fsi in parentDir.GetFileSystemInfos())
                            {
                                if (fsi.FullName.Substring(0, fsi.FullName.Length - 1) == sourceNode.Directory.FullName
                                    && fsi.Host == sourceNode.Directory.Server
                                    && e.Effect == DragDropEffects.Move)
                                {
                                    MessageBox.Show("Cannot move " + sourceNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            // Dropping on empty list space is refused when the listed directory's
                            // path contains the source folder's path.
                            if (ParentDirectory.FullName.Contains(sourceNode.Directory.FullName))
                            {
                                if (e.Effect == DragDropEffects.Copy)
                                {
                                    MessageBox.Show("Cannot copy " + sourceNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                if (e.Effect == DragDropEffects.Move)
                                {
                                    MessageBox.Show("Cannot move " + sourceNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                return;
                            }
                            DDBuffer.DropItem = ParentDirectoryNode;
                            targetDir = new EsxDirectory(ParentDirectoryNode.Directory);
                        }
                        if (dragDirs.Count > 0 && targetDir != null)
                        {
                            if (e.Effect == DragDropEffects.Copy)
                            {
                                ParentDirectoryNode.TreeView.Cursor = Cursors.WaitCursor;
                                InitCopyOperation(dragDirs, targetDir);
                            }
                            else
                            {
                                DDBuffer.AddItemsToDelete(sourceNode);
                                InitMoveOperation(dragDirs, targetDir);
                            }
                        }
                    }
                    else if (sender is TreeView)
                    {
                        // Dropping a tree folder on a tree node requires an ESX folder or
                        // folder-link node. A move is refused when the node already has a child
                        // with the same full path.
                        MainTreeNode dropTreeNode = _drTrNode as MainTreeNode;
                        if (dropTreeNode.NodeType == VisualItemType.EsxFolder || dropTreeNode.NodeType == VisualItemType.EsxFolderLink)
                        {
                            foreach (ESXDirectoryNode childNode in _drTrNode.Nodes)
                            {
                                if (childNode.FullPath == sourceNode.FullPath && e.Effect == DragDropEffects.Move)
                                {
                                    MessageBox.Show("Cannot move " + sourceNode.Text + ": The destination folder is the same as the source folder", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            DDBuffer.DragItem = sourceNode;
                            if (_drTrNode != null)
                            {
                                DDBuffer.DropItem = _drTrNode;
                                ESXDirectoryNode dropDirNode = _drTrNode as ESXDirectoryNode;
                                if (dropDirNode != null && dropDirNode.Directory.Hide)
                                {
                                    _drTrNode.BackColor = SystemColors.Window;
                                    _drTrNode.ForeColor = SystemColors.GrayText;
                                }
                                else
                                {
                                    _drTrNode.BackColor = SystemColors.Window;
                                    _drTrNode.ForeColor = SystemColors.WindowText;
                                }
                                if (dropDirNode != null)
                                {
                                    targetDir = new EsxDirectory(dropDirNode.Directory);
                                }
                            }
                            if (dragDirs.Count > 0 && targetDir != null)
                            {
                                if (e.Effect == DragDropEffects.Copy)
                                {
                                    ParentDirectoryNode.TreeView.Cursor = Cursors.WaitCursor;
                                    InitCopyOperation(dragDirs, targetDir);
                                }
                                else
                                {
                                    DDBuffer.AddItemsToDelete(sourceNode);
                                    InitMoveOperation(dragDirs, targetDir);
                                }
                                _drTrNode = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        private delegate void OnRefreshAfterDrop();
        /// <summary>
        /// Reloads the tree and list after a copy, move or drop, on the UI thread. Nodes are chosen
        /// from the shared buffer: PasteItem overrides DropItem as the target, and CopyItem
        /// overrides DragItem as the source. Errors are swallowed and the buffer is always cleared
        /// at the end.
        /// </summary>
        public void RefreshAfterFileOperation()
        {
            if (this.InvokeRequired)
            {
                OnRefreshAfterDrop del = new OnRefreshAfterDrop(RefreshAfterFileOperation);
                this.Invoke(del);
                return;
            }
            try
            {
                MainTreeNode dropedNode = null;
                MainTreeNode draggedNode = null;
                if (DDBuffer.DropItem != null)
                {
                    dropedNode = DDBuffer.DropItem as MainTreeNode;
                }
                if (DDBuffer.DragItem != null)
                {
                    draggedNode = DDBuffer.DragItem as MainTreeNode;
                }
                if (DDBuffer.PasteItem != null)
                {
                    dropedNode = DDBuffer.PasteItem as MainTreeNode;
                }
                if (DDBuffer.CopyItem != null)
                {
                    draggedNode = DDBuffer.CopyItem as MainTreeNode;
                }

                if (draggedNode != null)
                {
                    if (draggedNode.NodeType == VisualItemType.EsxFolder ||
                        draggedNode.NodeType == VisualItemType.EsxFolderLink)
                    {
                        // A dragged or copied ESX folder node changed its parent's contents, so
                        // the parent is flagged, refreshed and collapsed and expanded to rebuild
                        // its children, and then the list is rebuilt.
                        TreeNode temp = draggedNode.Parent;

                        (draggedNode.Parent as ESXDirectoryNode).RunRefresh = true;
                        (draggedNode.Parent as ESXDirectoryNode).Refresh(this.ShowHiddenFiles);
                        temp.Collapse();
                        temp.Expand();
                        this.Refresh(true);
                    }
                }
                else if (DDBuffer.DragItem is System.Windows.Forms.ListViewItem || DDBuffer.CopyItem is System.Windows.Forms.ListViewItem[])
                {
                    // Local list items came from the local tree. Its selected node is collapsed
                    // and expanded, then selection hops to the first root node and back so
                    // AfterSelect handlers run again and reload the local view.
                    MyCompTreeView.SelectedNode.Collapse();
                    MyCompTreeView.SelectedNode.Expand();
                    TreeNode temp = MyCompTreeView.SelectedNode;
                    MyCompTreeView.SelectedNode = MyCompTreeView.Nodes[0];
                    MyCompTreeView.SelectedNode = temp;
                }
                else
                {
                    // Without a recognised source, the current node is rebuilt and the list
                    // reloaded.
                    this.ParentDirectoryNode.RunRefresh = true;
                    this.ParentDirectoryNode.Refresh(this.ShowHiddenFiles);
                    this.Refresh(true);
                    this.ParentDirectoryNode.Collapse();
                    this.ParentDirectoryNode.Expand();
                }
                // A drop or paste target that is an ESX folder node is refreshed, redrawn and
                // selected in the local tree. Without a target node the current node is rebuilt
                // instead.
                if (dropedNode != null)
                {
                    if (dropedNode.NodeType == VisualItemType.EsxFolder ||
                        dropedNode.NodeType == VisualItemType.EsxFolderLink)
                    {
                        (dropedNode as ESXDirectoryNode).RunRefresh = true;
                        (dropedNode as ESXDirectoryNode).Refresh(this.ShowHiddenFiles);
                        dropedNode.Collapse();
                        dropedNode.Expand();

                        this.MyCompTreeView.SelectedNode = dropedNode;
                    }
                }
                else
                {
                    this.ParentDirectoryNode.RunRefresh = true;
                    this.ParentDirectoryNode.Refresh(this.ShowHiddenFiles);
                    this.Refresh(true);
                    this.ParentDirectoryNode.Collapse();
                    this.ParentDirectoryNode.Expand();
                }
            }
            catch
            {

            }
            finally
            {
                DDBuffer.Clear();
            }
        }

        /// <summary>
        /// Returns the direct child with the given text, or the node itself when none matches; only
        /// one level is searched.
        /// </summary>
        private TreeNode FindNodeByName(TreeNode node, string name)
        {

            foreach (TreeNode tn in node.Nodes)
            {
                if (tn.Text == name)
                {
                    return tn;
                }
            }
            return node;
        }

        /// <summary>
        /// Deletes a local folder depth first, files after subfolders and the folder last. The
        /// first failure stops the work at that level and resets the tree cursor without
        /// rethrowing. A parent whose child failed then fails its own Delete on the non-empty
        /// folder and stops the same way.
        /// </summary>
        private void DeleteLocalDirectory(DirectoryInfo info)
        {
            try
            {
                foreach (DirectoryInfo di in info.GetDirectories())
                {
                    DeleteLocalDirectory(di);

                }
                foreach (FileInfo fi in info.GetFiles())
                {
                    fi.Delete();

                }
                info.Delete();
            }
            catch (Exception)
            {
                _parentTreeView.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Climbs parent nodes until one named "/" is found and returns it. Every ancestor on the
        /// way must be an ESXDirectoryNode with a parent, up to that root node.
        /// </summary>
        public ESXDirectoryNode GetRootByNode(ESXDirectoryNode node)
        {
            if (node.Parent.Name == "/")
            {
                return node.Parent as ESXDirectoryNode;
            }
            else
            {
                return GetRootByNode(node.Parent as ESXDirectoryNode);
            }
        }

        /// <summary>
        /// Depth-first search of the given nodes for the ESXDirectoryNode whose directory has the
        /// same full path as the parent of info, which must be an ESXDirectoryInfo. Null means no
        /// node matched.
        /// </summary>
        private ESXDirectoryNode GetNodeOnEsx(ESXFileSystemInfo info, TreeNodeCollection nodes)
        {
            ESXDirectoryNode ret = null;
            foreach (TreeNode tn in nodes)
            {
                if (tn is ESXDirectoryNode)
                {
                    ESXDirectoryInfo di = (tn as ESXDirectoryNode).Directory;
                    ESXDirectoryInfo pi = (info as ESXDirectoryInfo).GetParent();
                    if (di.FullName == pi.FullName)
                    {
                        ret = tn as ESXDirectoryNode;
                        break;
                    }
                    else
                    {
                        if (ret == null)
                        {
                            ret = GetNodeOnEsx(info, tn.Nodes);
                        }
                    }
                }
                else
                {
                    if (ret == null)
                    {
                        ret = GetNodeOnEsx(info, tn.Nodes);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs after a file was downloaded for opening. The process whose file name equals the
        /// target directory's FullName followed directly by the file name is started and awaited,
        /// blocking this thread. A changed write time on the local copy then offers to upload it
        /// back over the remote file.
        /// </summary>
        private void OnAfterEndCopyOpen(object sender, EventArgs e)
        {
            FileCopyManager mng = sender as FileCopyManager;
            if (mng == null)
                return;
            System.Diagnostics.Process data = null;
            ESXFileInfo dataKey = null;
            FileInfo temp = new FileInfo(mng.TargetDirectory.FullName + mng.SourceFileSystems[0].Name);
            DateTime time = temp.LastWriteTime;
            foreach (ESXFileInfo fi in _openProcList.Keys)
            {
                // Keys are matched by the process's StartInfo.FileName, built the same way as the
                // local path above.
                if (_openProcList[fi].StartInfo.FileName == mng.TargetDirectory.FullName + mng.SourceFileSystems[0].Name)
                {
                    data = _openProcList[fi];
                    dataKey = fi;
                    break;
                }
            }
            if (data != null)
            {
                try
                {
                    data.Start();
                    data.WaitForExit();
                }
                catch
                {

                }
                temp.Refresh();
                // The write time read before starting the process is the baseline; any difference
                // after exit counts as a modification.
                if (temp.LastWriteTime != time)
                {
                    DialogResult res = MessageBox.Show("File " + dataKey.Name + " has been modified.\n Do you want to save changes to " + dataKey.FullName + "?", "Save Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (DialogResult.Yes == res)
                    {
                        EsxDirectory dir = new EsxDirectory(dataKey.GetDirectory());
                        List<IFileSystemInfo> copyfiles = new List<IFileSystemInfo>();
                        copyfiles.Add(new WinFile(temp));
                        // The upload overwrites the remote file without asking, because YesToAll
                        // is preset.
                        InitCopyOperation(copyfiles, dir, EConfirmFileReplace.YesToAll);
                    }
                }

                // The entry is removed whether or not the user saved, so the same file can be
                // opened again.
                _openProcList.Remove(dataKey);
            }
        }

        /// <summary>
        /// Runs when the Edit download ends and shows the text editor modally. The editor gets the
        /// remote full path, the local copy at TempDir plus the name, and the file's server.
        /// </summary>
        private void OnAfterEndCopyEdit(object sender, EventArgs e)
        {
            FileCopyManager mng = sender as FileCopyManager;
            if (mng == null)
                return;
            ESXFileInfo fi = ((EsxFile)mng.SourceFileSystems[0]).RefESXFileInfo;
            frmSimpleTextEditor form = new frmSimpleTextEditor(fi.FullName, TempDir + @"\" + mng.SourceFileSystems[0].Name, fi.Server);
            form.ShowDialog();
        }
        /// <summary>
        /// The first node-menu entry toggles the current node between collapsed and expanded; its
        /// text is set to match when the menu opens.
        /// </summary>
        private void toolStripMenuItemContextExpandN_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectoryNode != null)
                {
                    if (_parentDirectoryNode.IsExpanded)
                    {
                        _parentDirectoryNode.Collapse();
                    }
                    else
                    {
                        _parentDirectoryNode.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Prepares the node menu for the current node. Expand is enabled only when the node has
        /// children, and its text reads Collapse for an expanded node. Paste is enabled by the same
        /// rules as in the list-area menu.
        /// </summary>
        private void contextMenuStripParentNode_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (_parentDirectoryNode != null)
                {
                    if (_parentDirectoryNode.Nodes.Count == 0)
                    {
                        toolStripMenuItemContextExpandN.Enabled = false;
                    }
                    else
                    {
                        toolStripMenuItemContextExpandN.Enabled = true;
                    }

                    if (_parentDirectoryNode.IsExpanded)
                    {
                        toolStripMenuItemContextExpandN.Text = "Collapse";
                    }
                    else
                    {
                        toolStripMenuItemContextExpandN.Text = "Expand";
                    }

                    List<IFileSystemInfo> sourceTree = GetCliboardData();
                    if (sourceTree != null)
                    {
                        foreach (IFileSystemInfo fsi in sourceTree)
                        {
                            if (fsi is EsxDirectory)
                            {
                                if (FileCopyManager.ExistDir(((EsxDirectory)fsi).RefESXDirectoryInfo, _parentDirectory))
                                {
                                    sourceTree = null;
                                    break;
                                }
                            }
                        }

                    }

                    #region -- Add PasteToolStrip --
                    {
                        // The initial value is always overwritten below: the buffer's CopyItem
                        // decides when a buffer is assigned, otherwise the clipboard list.
                        bool checkItemTreeEnabled = true;
                        if (DDBuffer != null)
                        {
                            checkItemTreeEnabled = DDBuffer.CopyItem != null;
                        }
                        else
                        {
                            checkItemTreeEnabled = sourceTree != null;
                        }

                        toolStripMenuItemContextPasteN.Enabled = sourceTree != null || checkItemTreeEnabled;

                        if (listViewFileSystem.Items.Count == 1)
                        {
                            if (listViewFileSystem.Items[0].Text == "/")
                            {
                                toolStripMenuItemContextPasteN.Enabled = false;
                            }
                        }
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Deletes the folder of the tree's selected node on the server after confirmation. Its
        /// parent is then flagged for a rebuild and selected, so whatever reacts to the selection
        /// shows the parent without the deleted folder.
        /// </summary>
        private void toolStripMenuItemContextDeleteN_Click(object sender, EventArgs e)
        {
            try
            {
                ESXDirectoryNode currNode = _parentTreeView.SelectedNode as ESXDirectoryNode;
                if (currNode == null)
                    return;
                if (!CConfirmer.ConfirmFileDelete(currNode.Directory.Name))
                {
                    return;
                }
                FileManager.Delete(currNode.Directory.GetParentConnection(), currNode.Directory.FullName);
                ESXDirectoryNode parent = currNode.Parent as ESXDirectoryNode;
                if (parent != null)
                {
                    parent.RunRefresh = true;
                    if (_parentTreeView != null)
                    {
                        _parentTreeView.SelectedNode = parent;
                    }
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Tree shortcuts for a selected ESX folder node: Delete, F2, F5, Ctrl+C or Ctrl+Insert,
        /// Ctrl+V or Shift+Insert, and Ctrl+A. Paste passes the node menu's Paste entry as sender,
        /// so the target is the node's folder rather than a list selection.
        /// </summary>
        private void _parentTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            ESXDirectoryNode node = _parentTreeView.SelectedNode as ESXDirectoryNode;
            if (node != null && e.KeyCode == Keys.Delete)
            {
                toolStripMenuItemContextDeleteN_Click(null, null);
            }
            if (node != null && e.KeyCode == Keys.F2)
            {
                toolStripMenuItemContextRenameN_Click(null, null);
            }
            if (node != null && e.KeyCode == Keys.F5)
            {
                toolStripMenuItemContextRefresh_Click(null, null);
            }
            if (node != null && ((Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.C) || (e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Control)))
            {
                toolStripMenuItemContextCopyN_Click(null, null);
            }

            if (node != null && ((Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.V) || (e.KeyCode == Keys.Insert && Control.ModifierKeys == Keys.Shift)))
            {
                toolStripMenuItemContextPaste_Click(toolStripMenuItemContextPasteN, null);
            }

            if (node != null && (Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.A))
            {
                SelectAll();
            }
        }

        /// <summary>
        /// Label editing is switched on only for this edit; _parentTreeView_AfterLabelEdit switches
        /// it off again, so nodes cannot be renamed by clicking.
        /// </summary>
        private void toolStripMenuItemContextRenameN_Click(object sender, EventArgs e)
        {
            ESXDirectoryNode currNode = _parentTreeView.SelectedNode as ESXDirectoryNode;
            if (currNode != null && _parentTreeView != null)
            {
                _parentTreeView.LabelEdit = true;
                currNode.BeginEdit();
            }
        }
        /// <summary>
        /// Empty while tree label edits mean renaming a node; holds the placeholder name while a
        /// node added by New Folder waits for its final name.
        /// </summary>
        string _newEsxFolderNode = string.Empty;

        /// <summary>
        /// Finishes a tree label edit. In rename mode a non-blank label renames the node's folder
        /// after a check for a sibling with that name. In new-folder mode the placeholder is either
        /// removed after Escape or turned into a server folder, followed by a rebuild and selection
        /// of the new node. The edit is always cancelled and the edit state reset at the end.
        /// </summary>
        private void _parentTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                if (_newEsxFolderNode != null && _newEsxFolderNode == string.Empty)
                {
                    if (!string.IsNullOrEmpty(e.Label) && e.Label.Trim().Length > 0)
                    {
                        ESXDirectoryNode n = e.Node as ESXDirectoryNode;
                        if (n != null && n.Directory.GetParent() != null)
                        {

                            // A sibling with the same text stops the rename, and editing restarts
                            // on the same node. The early return leaves the edit state as it is,
                            // so the next edit is handled the same way.
                            foreach (TreeNode tn in n.Parent.Nodes)
                            {
                                if (tn.Text == e.Label && tn != n)
                                {
                                    MessageBox.Show("A folder with the same name already exists ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    e.CancelEdit = true;
                                    e.Node.BeginEdit();
                                    return;
                                }
                            }

                            try
                            {
                                // The new path is the parent folder's path, "/" and the label, so
                                // the folder keeps its place in the tree.
                                n.Directory.Rename(n.Directory.GetParent().FullName + "/" + e.Label);
                                n.RefreshDirectory();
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
                    e.Node.EndEdit(true);
                    // Escape, seen by _parentTreeView_PreviewKeyDown, discards the placeholder
                    // node without creating anything.
                    if (_cancNewFolder)
                    {
                        e.Node.Remove();
                    }
                    else
                    {
                        // A blank label keeps the placeholder text as the folder name.
                        if (!string.IsNullOrEmpty(e.Label) && e.Label.Trim().Length > 0)
                        {
                            _newEsxFolderNode = e.Label;
                        }
                        else
                        {
                            _newEsxFolderNode = e.Node.Text;
                        }
                        ESXDirectoryInfo newItem = null;

                        if (e.Node.Parent != null)
                        {
                            foreach (TreeNode tn in e.Node.Parent.Nodes)
                            {
                                if (tn.Text == _newEsxFolderNode)
                                {
                                    if (tn != e.Node)
                                    {
                                        MessageBox.Show("A folder with the same name already exists ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        e.CancelEdit = true;
                                        e.Node.BeginEdit();
                                        return;
                                    }
                                }
                            }
                        }
                        
                            try
                            {
                                // The folder is created in _parentDirectory, the directory listed
                                // here, which is the node the placeholder was added under.
                                newItem = _parentDirectory.CreateSubdirectory(_newEsxFolderNode);

                            }
                            catch (Exception ex)
                            {
                                CCatcher.Show(ex);
                            }
                            // The rebuild replaces the placeholder with nodes from the server; the
                            // new folder's node is then found by its full-path key and selected.
                            Refresh(true);
                            if (_parentDirectoryNode != null)
                            {
                                if (newItem != null)
                                {
                                    if (_parentDirectoryNode.Nodes.ContainsKey(newItem.FullName))
                                    {
                                        _parentTreeView.SelectedNode = _parentDirectoryNode.Nodes[newItem.FullName];
                                    }
                                }
                            }
                        
                    }
                }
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
        /// Copies the tree's selected folder: it becomes the only shared copied entry and goes onto
        /// the clipboard. The node itself is stored as the buffer's CopyItem, which lets
        /// RefreshAfterFileOperation refresh its parent after a paste.
        /// </summary>
        private void toolStripMenuItemContextCopyN_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentTreeView != null)
                {
                    _clipFileArray.Clear();
                    ESXDirectoryNode selected = _parentTreeView.SelectedNode as ESXDirectoryNode;
                    if (selected != null)
                    {
                        _clipFileArray.Add(new EsxDirectory(selected.Directory));
                        DDBuffer.CopyItem = selected;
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
        /// Adds a placeholder MainTreeNode under the current node with a free name and starts
        /// editing its label. The folder is created only in _parentTreeView_AfterLabelEdit. Names
        /// are checked against full-path keys, so under "/data" an existing "/data/New Folder"
        /// leads to "New Folder (1)".
        /// </summary>
        private void toolStripMenuItemContextNewFolderN_Click(object sender, EventArgs e)
        {
            try
            {
                if (_parentDirectoryNode != null && _parentTreeView != null)
                {
                    string folderName = "New Folder";
                    string str = string.Empty;
                    int i = 0;
                    bool findItem = true;
                    while (findItem)
                    {
                        findItem = _parentDirectoryNode.Nodes.ContainsKey(_parentDirectoryNode.Directory.FullName + "/" + folderName + str);
                        i++;
                        if (findItem)
                            str = " (" + i + ")";
                    }

                    MainTreeNode newNode = new MainTreeNode(folderName + str);
                    // The key uses the same full-path form as real folder nodes, so later
                    // ContainsKey checks and selection lookups treat the placeholder like them.
                    newNode.Name = _parentDirectoryNode.Directory.FullName + "/" + folderName + str;
                    newNode.NodeType = VisualItemType.EsxFolder;

                    _parentDirectoryNode.Nodes.Add(newNode);
                    _parentDirectoryNode.Expand();
                    // A non-empty value switches the coming label edit to folder creation.
                    _newEsxFolderNode = folderName + str;
                    if (AfterRefresh != null)
                    {
                        AfterRefresh.Invoke(this, EventArgs.Empty);
                    }

                    _parentTreeView.LabelEdit = true;

                    newNode.BeginEdit();
                }
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
        }

        /// <summary>
        /// Set by Escape during a new-folder edit; the next AfterLabelEdit removes the placeholder
        /// and resets the flag.
        /// </summary>
        private bool _cancNewFolder = false;
        /// <summary>
        /// Marks a new-folder edit as cancelled when Escape arrives while an ESX folder node is
        /// selected and a placeholder name is pending.
        /// </summary>
        private void _parentTreeView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            MainTreeNode node = _parentTreeView.SelectedNode as MainTreeNode;
            if (node != null)
            {
                if (node.NodeType == VisualItemType.EsxFolder)
                {
                    if (e.KeyCode == Keys.Escape)
                    {
                        if (_newEsxFolderNode != string.Empty)
                        {
                            _cancNewFolder = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tree node currently highlighted as a drop target, restored by the drag handlers when the
        /// cursor moves on, leaves or drops.
        /// </summary>
        private TreeNode _drTrNode;
        /// <summary>
        /// Node about to collapse, recorded by BeforeCollapse and cleared by any node click.
        /// </summary>
        private ESXDirectoryNode _collapsedNode = null;
        private void _parentTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            _collapsedNode = e.Node as ESXDirectoryNode;
        }

        /// <summary>
        /// Runs pending deferred reloads at the timer's pace. In design mode it stops the timer for
        /// good, so the designer never contacts a server.
        /// </summary>
        private
            void timer_Tick(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                timer.Stop();
                return;
            }
            if (_refr)
            {
                MiniRefresh();
            }
        }

        /// <summary>
        /// Subscribes to the owning form's FormClosing once the control is loaded.
        /// </summary>
        private void FileSystemListView_Load(object sender, EventArgs e)
        {
            Form myParent = this.FindForm();
            if (myParent != null)
            {
                myParent.FormClosing += parent_FormClosing;
            }
        }

        void parent_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// Stores the sort marker in each header's Tag for DrawColumnHeader: -1 on the clicked
        /// column when _aAsc is true, 1 when it is false, and 0 on every other column. It runs
        /// before the click handler flips _aAsc, so the marker matches the comparer installed next.
        /// </summary>
        private void SetHeaderSate(int column)
        {
            foreach (ColumnHeader ch in listViewFileSystem.Columns)
            {
                if (ch.Index == column)
                {
                    if (ch.Tag == null)
                        ch.Tag = 0;
                    if (_aAsc)
                    {
                        ch.Tag = -1;
                        listViewFileSystem.Refresh();
                    }
                    else
                    {
                        ch.Tag = 1;
                        listViewFileSystem.Refresh();
                    }
                }
                else
                {
                    ch.Tag = 0;
                    listViewFileSystem.Refresh();
                }
            }
        }

        /// <summary>
        /// Sets every header's marker to 0 and repaints once, removing all sort arrows.
        /// </summary>
        public void ClealHeaderArrow()
        {
            foreach (ColumnHeader ch in listViewFileSystem.Columns)
            {
                ch.Tag = 0;
            }
            listViewFileSystem.Refresh();
        }

        /// <summary>
        /// Owner drawing is on only for custom headers; sub-items and items are drawn by the
        /// system.
        /// </summary>
        private void listViewFileSystem_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void listViewFileSystem_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Draws column headers with the list's font. Centre-aligned headers get text only. Right-
        /// and left-aligned headers read the sort marker from Tag and reserve 12 pixels at the
        /// right for a triangle made of two white lines and one dark grey line. A Tag that was
        /// never set converts to 0 and draws as unsorted.
        /// </summary>
        private void listViewFileSystem_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {

            using (StringFormat sf = new StringFormat())
            {
                switch (e.Header.TextAlign)
                {
                    case HorizontalAlignment.Center:
                        sf.Alignment = StringAlignment.Center;
                        sf.FormatFlags = StringFormatFlags.NoWrap;
                        e.DrawBackground();
                        using (Font hdrFont = (Font)listViewFileSystem.Font.Clone())
                        {
                            Rectangle rt2 = e.Bounds;
                            rt2.Location = new Point(e.Bounds.Location.X, e.Bounds.Location.Y + 2);
                            e.Graphics.DrawString(e.Header.Text,
                                hdrFont,
                                Brushes.Black,
                                rt2,
                                sf);
                        }
                        break;
                    case HorizontalAlignment.Right:

                        sf.Alignment = StringAlignment.Far;
                        sf.FormatFlags = StringFormatFlags.NoWrap;
                        e.DrawBackground();
                        using (Font hdrFont = (Font)listViewFileSystem.Font.Clone())
                        {
                            Rectangle rt2 = e.Bounds;
                            switch (Convert.ToInt32(e.Header.Tag))
                            {
                                // SortOrder.None equals 0, so this case is the unsorted header,
                                // drawn across its full width.
                                case (int)SortOrder.None:
                                    e.Graphics.DrawString(e.Header.Text,
                                        hdrFont,
                                        Brushes.Black,
                                        new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y + 2, e.Bounds.Width, e.Bounds.Height),
                                        sf);
                                    break;
                                case 1:
                                    // A triangle needs more than 12 pixels of width, and text more
                                    // than 24. A 20-pixel column shows only the arrow, and a
                                    // 10-pixel column shows nothing.
                                    if ((e.Bounds.Width - 12) > 0)
                                    {
                                        if ((e.Bounds.Width - 24) > 0)
                                        {
                                            e.Graphics.DrawString(e.Header.Text,
                                             hdrFont,
                                             Brushes.Black,
                                             new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y + 2, e.Bounds.Width - 12, e.Bounds.Height),
                                             sf);
                                        }
                                        // Marker 1 draws a triangle with its base near the bottom
                                        // and its tip 4 pixels from the top, an upward arrow in
                                        // the rightmost 12 pixels.
                                        Point[] arrowPts = new Point[]{new Point(e.Bounds.Location.X+e.Bounds.Width-12,e.Bounds.Height-7),
                                        new Point(e.Bounds.Location.X+e.Bounds.Width-4,e.Bounds.Height-7),
                                        new Point(e.Bounds.Location.X+e.Bounds.Width-8,4)};
                                        e.Graphics.DrawLine(Pens.White, arrowPts[0], arrowPts[1]);
                                        e.Graphics.DrawLine(Pens.White, arrowPts[1], arrowPts[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, arrowPts[2], arrowPts[0]);
                                    }
                                    break;
                                case -1:
                                    if ((e.Bounds.Width - 12) > 0)
                                    {
                                        if ((e.Bounds.Width - 24) > 0)
                                        {
                                            e.Graphics.DrawString(e.Header.Text,
                                             hdrFont,
                                             Brushes.Black,
                                             new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y + 2, e.Bounds.Width - 12, e.Bounds.Height),
                                             sf);
                                        }
                                        // Marker -1 draws the base 4 pixels from the top and the
                                        // tip near the bottom, a downward arrow.
                                        Point[] arrowPts = new Point[]{new Point(e.Bounds.Location.X+e.Bounds.Width-12,4),
                                        new Point(e.Bounds.Location.X+e.Bounds.Width-4,4),
                                        new Point(e.Bounds.Location.X+e.Bounds.Width-8,e.Bounds.Height-7)};
                                        e.Graphics.DrawLine(Pens.White, arrowPts[0], arrowPts[1]);
                                        e.Graphics.DrawLine(Pens.White, arrowPts[1], arrowPts[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, arrowPts[2], arrowPts[0]);
                                    }
                                    break;
                            }
                        }
                        break;
                    case HorizontalAlignment.Left:
                        sf.Alignment = StringAlignment.Near;
                        sf.FormatFlags = StringFormatFlags.NoWrap;
                        e.DrawBackground();
                        using (Font hdrFont = (Font)listViewFileSystem.Font.Clone())
                        {
                            Rectangle rt2 = e.Bounds;
                            switch (Convert.ToInt32(e.Header.Tag))
                            {
                                case 0:
                                    // Left-aligned text starts 5 pixels in and is drawn only when
                                    // the header is wider than 10 pixels.
                                    if ((rt2.Width - 10) > 0)
                                    {

                                        rt2.Location = new Point(e.Bounds.Location.X + 5, e.Bounds.Location.Y + 2);
                                        e.Graphics.DrawString(e.Header.Text,
                                            hdrFont,
                                            Brushes.Black,
                                            rt2,
                                            sf);
                                    }
                                    break;
                                case 1:
                                    if ((rt2.Width - 12) > 0)
                                    {
                                        if ((rt2.Width - 24) > 0)
                                        {
                                            rt2.Location = new Point(e.Bounds.Location.X + 5, e.Bounds.Location.Y + 2);
                                            // The text rectangle is narrowed by 12 pixels for
                                            // drawing and then restored to the full bounds, so the
                                            // arrow points are computed from the header's right
                                            // edge.
                                            rt2.Width -= 12;
                                            e.Graphics.DrawString(e.Header.Text, hdrFont, Brushes.Black, rt2, sf);
                                            rt2.Location = new Point(e.Bounds.Location.X, e.Bounds.Location.Y);
                                            rt2.Width += 12;
                                        }
                                        Point[] arrowPts = new Point[]{
                                                                  new Point(rt2.Location.X+rt2.Width-12,e.Bounds.Height-7),
                                                                  new Point(rt2.Location.X+rt2.Width-4,e.Bounds.Height-7),
                                                                  new Point(rt2.Location.X+rt2.Width-8,4)};

                                        e.Graphics.DrawLine(Pens.White, arrowPts[0], arrowPts[1]);
                                        e.Graphics.DrawLine(Pens.White, arrowPts[1], arrowPts[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, arrowPts[2], arrowPts[0]);
                                    }
                                    break; ;
                                case -1:
                                    if ((rt2.Width - 12) > 0)
                                    {
                                        if ((rt2.Width - 24) > 0)
                                        {
                                            rt2.Location = new Point(e.Bounds.Location.X + 5, e.Bounds.Location.Y + 2);
                                            rt2.Width -= 12;
                                            e.Graphics.DrawString(e.Header.Text, hdrFont, Brushes.Black, rt2, sf);
                                            rt2.Location = new Point(e.Bounds.Location.X, e.Bounds.Location.Y);
                                            rt2.Width += 12;
                                        }
                                        Point[] arrowPts = new Point[]{
                                                                  new Point(rt2.Location.X+rt2.Width-12,4),
                                                                  new Point(rt2.Location.X+rt2.Width-4,4),
                                                                  new Point(rt2.Location.X+rt2.Width-8,e.Bounds.Height-7)};

                                        e.Graphics.DrawLine(Pens.White, arrowPts[0], arrowPts[1]);
                                        e.Graphics.DrawLine(Pens.White, arrowPts[1], arrowPts[2]);
                                        e.Graphics.DrawLine(Pens.DarkGray, arrowPts[2], arrowPts[0]);
                                    }
                                    break; ;
                            }
                        }
                        break;
                }

            }
        }

        #endregion
    }
}
