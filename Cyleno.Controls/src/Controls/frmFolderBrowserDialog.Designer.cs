namespace Cyleno.Controls
{
	partial class frmFolderBrowserDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFolderBrowserDialog));
			this.treeViewFolders = new System.Windows.Forms.TreeView();
			this.imagesSmall = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStripFileItems = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contexMenuExpand = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.contextMenuRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemContextDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemContextRename = new System.Windows.Forms.ToolStripMenuItem();
			this.btnNewFolder = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.labDescription = new System.Windows.Forms.Label();
			this.contextMenuStripFileItems.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeViewFolders
			// 
			this.treeViewFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeViewFolders.ImageIndex = 1;
			this.treeViewFolders.ImageList = this.imagesSmall;
			this.treeViewFolders.LabelEdit = true;
			this.treeViewFolders.Location = new System.Drawing.Point(12, 51);
			this.treeViewFolders.Name = "treeViewFolders";
			this.treeViewFolders.SelectedImageIndex = 0;
			this.treeViewFolders.Size = new System.Drawing.Size(334, 315);
			this.treeViewFolders.TabIndex = 0;
			this.treeViewFolders.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewFolders_AfterLabelEdit);
			this.treeViewFolders.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewFolders_BeforeExpand);
			this.treeViewFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFolders_AfterSelect);
			this.treeViewFolders.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.treeViewFolders_PreviewKeyDown);
			this.treeViewFolders.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewFolders_NodeMouseClick);
			this.treeViewFolders.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewFolders_BeforeLabelEdit);
			this.treeViewFolders.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewFolders_BeforeSelect);
			// 
			// imagesSmall
			// 
			this.imagesSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesSmall.ImageStream")));
			this.imagesSmall.TransparentColor = System.Drawing.Color.Transparent;
			this.imagesSmall.Images.SetKeyName(0, "folderclosed.png");
			this.imagesSmall.Images.SetKeyName(1, "folderopened.png");
			this.imagesSmall.Images.SetKeyName(2, "folderclosedlink.png");
			this.imagesSmall.Images.SetKeyName(3, "folderopenedlink.png");
			// 
			// contextMenuStripFileItems
			// 
			this.contextMenuStripFileItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.contexMenuExpand,
			this.toolStripSeparator15,
			this.contextMenuRefresh,
			this.toolStripSeparator1,
			this.toolStripMenuItemContextDelete,
			this.toolStripMenuItemContextRename});
			this.contextMenuStripFileItems.Name = "contextMenuStripListView";
			this.contextMenuStripFileItems.Size = new System.Drawing.Size(127, 104);
			this.contextMenuStripFileItems.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripFileItems_Opening);
			// 
			// contexMenuExpand
			// 
			this.contexMenuExpand.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.contexMenuExpand.Name = "contexMenuExpand";
			this.contexMenuExpand.Size = new System.Drawing.Size(126, 22);
			this.contexMenuExpand.Text = "Expand";
			this.contexMenuExpand.Click += new System.EventHandler(this.contexMenuExpand_Click);
			// 
			// toolStripSeparator15
			// 
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(123, 6);
			// 
			// contextMenuRefresh
			// 
			this.contextMenuRefresh.Image = ((System.Drawing.Image)(resources.GetObject("contextMenuRefresh.Image")));
			this.contextMenuRefresh.Name = "contextMenuRefresh";
			this.contextMenuRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.contextMenuRefresh.ShowShortcutKeys = false;
			this.contextMenuRefresh.Size = new System.Drawing.Size(126, 22);
			this.contextMenuRefresh.Text = "Refresh";
			this.contextMenuRefresh.Click += new System.EventHandler(this.contextMenuRefresh_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(123, 6);
			// 
			// toolStripMenuItemContextDelete
			// 
			this.toolStripMenuItemContextDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextDelete.Image")));
			this.toolStripMenuItemContextDelete.Name = "toolStripMenuItemContextDelete";
			this.toolStripMenuItemContextDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.toolStripMenuItemContextDelete.ShowShortcutKeys = false;
			this.toolStripMenuItemContextDelete.Size = new System.Drawing.Size(126, 22);
			this.toolStripMenuItemContextDelete.Text = "Delete";
			this.toolStripMenuItemContextDelete.Click += new System.EventHandler(this.toolStripMenuItemContextDelete_Click);
			// 
			// toolStripMenuItemContextRename
			// 
			this.toolStripMenuItemContextRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemContextRename.Image")));
			this.toolStripMenuItemContextRename.Name = "toolStripMenuItemContextRename";
			this.toolStripMenuItemContextRename.ShortcutKeys = System.Windows.Forms.Keys.F2;
			this.toolStripMenuItemContextRename.ShowShortcutKeys = false;
			this.toolStripMenuItemContextRename.Size = new System.Drawing.Size(126, 22);
			this.toolStripMenuItemContextRename.Text = "Rename";
			this.toolStripMenuItemContextRename.Click += new System.EventHandler(this.toolStripMenuItemContextRename_Click);
			// 
			// btnNewFolder
			// 
			this.btnNewFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnNewFolder.Location = new System.Drawing.Point(12, 383);
			this.btnNewFolder.Name = "btnNewFolder";
			this.btnNewFolder.Size = new System.Drawing.Size(105, 23);
			this.btnNewFolder.TabIndex = 1;
			this.btnNewFolder.Text = "&Make New Folder";
			this.btnNewFolder.UseVisualStyleBackColor = true;
			this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(190, 383);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(271, 383);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// labDescription
			// 
			this.labDescription.AutoSize = true;
			this.labDescription.Location = new System.Drawing.Point(12, 9);
			this.labDescription.Name = "labDescription";
			this.labDescription.Size = new System.Drawing.Size(74, 13);
			this.labDescription.TabIndex = 4;
			this.labDescription.Text = "labDescription";
			// 
			// frmFolderBrowserDialog
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(358, 418);
			this.Controls.Add(this.labDescription);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnNewFolder);
			this.Controls.Add(this.treeViewFolders);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFolderBrowserDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Browse For Folder";
			this.Load += new System.EventHandler(this.frmFolderBrowserDialog_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFolderBrowserDialog_FormClosing);
			this.contextMenuStripFileItems.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.TreeView treeViewFolders;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnNewFolder;
		internal System.Windows.Forms.Label labDescription;
		private System.Windows.Forms.ImageList imagesSmall;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripFileItems;
		private System.Windows.Forms.ToolStripMenuItem contexMenuExpand;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemContextDelete;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemContextRename;
		private System.Windows.Forms.ToolStripMenuItem contextMenuRefresh;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	}
}
