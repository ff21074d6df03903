using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using CommonTools;
using Cyleno.ESX.IO;

namespace Cyleno.Controls
{
    public partial class FileSystemListView : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private CylenoListView listViewFileSystem;
        private ColumnHeader colName;
        private ColumnHeader colType;
        private ColumnHeader colSize;
        private ColumnHeader colDateModified;
        private ColumnHeader colRights;
        private ColumnHeader colOwner;
        private ColumnHeader colGroup;
        private ColumnHeader colLink;
        private ContextMenuStrip contextMenuStripListView;
        private ToolStripMenuItem toolStripMenuItemContextChooseDetails;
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
        private ImageList imageListLarge;
        private ImageList imageListSmall;
        private ToolStripMenuItem toolStripMenuItemComtextUp;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItemContextCopy;
        private ToolStripMenuItem toolStripMenuItemContextPaste;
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
        private System.Windows.Forms.Timer timer;
        private ToolStripMenuItem toolStripMenuItemContextPermissions;
        private ToolStripMenuItem toolStripMenuItemContextPermissions2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this.listViewFileSystem = new Cyleno.Controls.CylenoListView();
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
            this.toolStripMenuItemContextPaste});
            this.contextMenuStripListView.Name = "contextMenuStripListView";
            this.contextMenuStripListView.Size = new System.Drawing.Size(207, 154);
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
            // toolStripMenuItemContextPaste
            // 
            this.toolStripMenuItemContextPaste.Image = global::Cyleno.Controls.Properties.Resources.pastehs;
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
            this.contextMenuStripFileItems.Size = new System.Drawing.Size(151, 170);
            this.contextMenuStripFileItems.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripFileItems_Opening);
            // 
            // toolStripMenuItemContextOpenFile
            // 
            this.toolStripMenuItemContextOpenFile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.toolStripMenuItemContextOpenFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextOpenFile.Image")));
            this.toolStripMenuItemContextOpenFile.Name = "toolStripMenuItemContextOpenFile";
            this.toolStripMenuItemContextOpenFile.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextOpenFile.Text = "Open";
            this.toolStripMenuItemContextOpenFile.Click += new System.EventHandler(this.toolStripMenuItemContextOpenFileL_Click);
            // 
            // toolStripMenuItemContextEditFile
            // 
            this.toolStripMenuItemContextEditFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextEditFile.Image")));
            this.toolStripMenuItemContextEditFile.Name = "toolStripMenuItemContextEditFile";
            this.toolStripMenuItemContextEditFile.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextEditFile.Text = "Edit";
            this.toolStripMenuItemContextEditFile.Click += new System.EventHandler(this.toolStripMenuItemContextEditFile_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(147, 6);
            // 
            // toolStripMenuItemContextCopy
            // 
            this.toolStripMenuItemContextCopy.Image = global::Cyleno.Controls.Properties.Resources.copyhs;
            this.toolStripMenuItemContextCopy.Name = "toolStripMenuItemContextCopy";
            this.toolStripMenuItemContextCopy.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.toolStripMenuItemContextCopy.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextCopy.Text = "Copy";
            this.toolStripMenuItemContextCopy.Click += new System.EventHandler(this.toolStripMenuItemContextCopy_Click);
            // 
            // toolStripMenuItemContextPaste1
            // 
            this.toolStripMenuItemContextPaste1.Image = global::Cyleno.Controls.Properties.Resources.pastehs;
            this.toolStripMenuItemContextPaste1.Name = "toolStripMenuItemContextPaste1";
            this.toolStripMenuItemContextPaste1.ShortcutKeyDisplayString = "Ctrl+V";
            this.toolStripMenuItemContextPaste1.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextPaste1.Text = "Paste";
            this.toolStripMenuItemContextPaste1.Click += new System.EventHandler(this.toolStripMenuItemContextPaste_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(147, 6);
            // 
            // toolStripMenuItemContextDelete
            // 
            this.toolStripMenuItemContextDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextDelete.Image")));
            this.toolStripMenuItemContextDelete.Name = "toolStripMenuItemContextDelete";
            this.toolStripMenuItemContextDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.toolStripMenuItemContextDelete.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextDelete.Text = "Delete";
            this.toolStripMenuItemContextDelete.Click += new System.EventHandler(this.toolStripMenuItemContextDelete_Click);
            // 
            // toolStripMenuItemContextRename
            // 
            this.toolStripMenuItemContextRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRename.Image")));
            this.toolStripMenuItemContextRename.Name = "toolStripMenuItemContextRename";
            this.toolStripMenuItemContextRename.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.toolStripMenuItemContextRename.Size = new System.Drawing.Size(150, 22);
            this.toolStripMenuItemContextRename.Text = "Rename";
            this.toolStripMenuItemContextRename.Click += new System.EventHandler(this.toolStripMenuItemContextRename_Click);
            // 
            // toolStripMenuItemContextPermissions
            // 
            this.toolStripMenuItemContextPermissions.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextPermissions.Image")));
            this.toolStripMenuItemContextPermissions.Name = "toolStripMenuItemContextPermissions";
            this.toolStripMenuItemContextPermissions.Size = new System.Drawing.Size(150, 22);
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
            this.listViewFileSystem.AfterColumnsSet += new Cyleno.Controls.CylenoListView.AfterColumnsSetDelegate(this.listViewFileSystem_AfterColumnsSet);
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
            this.toolStripMenuItemContextExpandN.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextExpandN.Text = "Expand";
            this.toolStripMenuItemContextExpandN.Click += new System.EventHandler(this.toolStripMenuItemContextExpandN_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(149, 6);
            // 
            // toolStripMenuItemContextRefreshN
            // 
            this.toolStripMenuItemContextRefreshN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRefreshN.Image")));
            this.toolStripMenuItemContextRefreshN.Name = "toolStripMenuItemContextRefreshN";
            this.toolStripMenuItemContextRefreshN.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.toolStripMenuItemContextRefreshN.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextRefreshN.Text = "Refresh";
            this.toolStripMenuItemContextRefreshN.Click += new System.EventHandler(this.toolStripMenuItemContextRefresh_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(149, 6);
            // 
            // toolStripMenuItemContextNewFolderN
            // 
            this.toolStripMenuItemContextNewFolderN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextNewFolderN.Image")));
            this.toolStripMenuItemContextNewFolderN.Name = "toolStripMenuItemContextNewFolderN";
            this.toolStripMenuItemContextNewFolderN.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextNewFolderN.Text = "New Folder";
            this.toolStripMenuItemContextNewFolderN.Click += new System.EventHandler(this.toolStripMenuItemContextNewFolderN_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(149, 6);
            // 
            // toolStripMenuItemContextCopyN
            // 
            this.toolStripMenuItemContextCopyN.Image = global::Cyleno.Controls.Properties.Resources.copyhs;
            this.toolStripMenuItemContextCopyN.Name = "toolStripMenuItemContextCopyN";
            this.toolStripMenuItemContextCopyN.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
            this.toolStripMenuItemContextCopyN.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextCopyN.Text = "Copy";
            this.toolStripMenuItemContextCopyN.Click += new System.EventHandler(this.toolStripMenuItemContextCopyN_Click);
            // 
            // toolStripMenuItemContextPasteN
            // 
            this.toolStripMenuItemContextPasteN.Image = global::Cyleno.Controls.Properties.Resources.pastehs;
            this.toolStripMenuItemContextPasteN.Name = "toolStripMenuItemContextPasteN";
            this.toolStripMenuItemContextPasteN.ShortcutKeys = System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control;
            this.toolStripMenuItemContextPasteN.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextPasteN.Text = "Paste";
            this.toolStripMenuItemContextPasteN.Click += new System.EventHandler(this.toolStripMenuItemContextPaste_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(149, 6);
            // 
            // toolStripMenuItemContextDeleteN
            // 
            this.toolStripMenuItemContextDeleteN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextDeleteN.Image")));
            this.toolStripMenuItemContextDeleteN.Name = "toolStripMenuItemContextDeleteN";
            this.toolStripMenuItemContextDeleteN.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.toolStripMenuItemContextDeleteN.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextDeleteN.Text = "Delete";
            this.toolStripMenuItemContextDeleteN.Click += new System.EventHandler(this.toolStripMenuItemContextDeleteN_Click);
            // 
            // toolStripMenuItemContextRenameN
            // 
            this.toolStripMenuItemContextRenameN.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRenameN.Image")));
            this.toolStripMenuItemContextRenameN.Name = "toolStripMenuItemContextRenameN";
            this.toolStripMenuItemContextRenameN.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.toolStripMenuItemContextRenameN.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemContextRenameN.Text = "Rename";
            this.toolStripMenuItemContextRenameN.Click += new System.EventHandler(this.toolStripMenuItemContextRenameN_Click);
            // 
            // toolStripMenuItemContextPermissions2
            // 
            this.toolStripMenuItemContextPermissions2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextPermissions2.Image")));
            this.toolStripMenuItemContextPermissions2.Name = "toolStripMenuItemContextPermissions2";
            this.toolStripMenuItemContextPermissions2.Size = new System.Drawing.Size(152, 22);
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
    }
}
