/*
 * Shows a modal tree of directories on a remote host and returns the folder the user picks.
 * ConnectToServer opens an SSH connection and a Perl SOAP protocol, loads the root node and walks
 * down to a preselected path; any connection error is stored and later reported by Load, which
 * then closes the form. The tree handlers share the flags _skipRefr, _pressEscape, _cancEdit and
 * _addNewFolder to run folder creation through inline label editing, and also handle rename,
 * delete and on-demand refresh. On closing, the connection is disposed and _selectedDir is filled
 * only for an OK result with a selected node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Cyleno.Common;
using Cyleno.ESX.IO;

namespace Cyleno.Controls
{
	internal partial class frmFolderBrowserDialog : Form
	{
		private ElviVia.CSshConnection _conn;
		private ESXDirectoryInfo _rootDir;
		private ElviVia.PerlSoapProtocol _perlSoap;
		/// <summary>
		/// Message of the last connection failure; when non-empty, Load shows it and closes the
		/// form.
		/// </summary>
		private string _erroConnect = String.Empty;
		private string _host = String.Empty;
		/// <summary>
		/// Read by the caller after the dialog closes; null unless the dialog closed with OK and a
		/// node was selected.
		/// </summary>
		internal ESXDirectoryInfo _selectedDir;
		private bool _showHiddenFolders;
		/// <summary>
		/// One-shot flag set before expanding the parent of a new placeholder so that expansion
		/// skips the remote refresh; cleared by whichever of BeforeExpand or AfterSelect sees it
		/// first.
		/// </summary>
		private bool _skipRefr;
		/// <summary>
		/// Set by PreviewKeyDown on Escape; tells AfterLabelEdit to drop a placeholder instead of
		/// creating the folder.
		/// </summary>
		private bool _pressEscape;
		/// <summary>
		/// One-shot flag that makes the next BeforeLabelEdit cancel its edit.
		/// </summary>
		private bool _cancEdit;
		/// <summary>
		/// Non-empty while a new-folder placeholder is being edited and holds the name to create;
		/// AfterLabelEdit uses it to tell creation from rename.
		/// </summary>
		private string _addNewFolder = String.Empty;

		#region constructor...
		public frmFolderBrowserDialog(bool parShowHiddenFolders)
		{
			InitializeComponent();
			_showHiddenFolders = parShowHiddenFolders;
		}
		#endregion
		#region methods...
		/// <summary>
		/// Errors are surfaced only through _erroConnect in Load, so this has to run before the
		/// form is shown.
		/// </summary>
		public void ConnectToServer(DBManager.CDBHost host,string parRootFolder, string parSelectedPath)
		{			
			this.Cursor = Cursors.WaitCursor;
			this.Text = "Browse For Folder ( host - " + host.Name  + ")";			
			treeViewFolders.Nodes.Clear();
			try {				
				_conn = new ElviVia.CSshConnection(host.Name, host.SshCreds.Port, host.SshCreds.User, host.SshCreds.Password, host.SshCreds.ElevateRoot, host.SshCreds.RootPassword, host.SshCreds.AutoSudo);
				ElviVia.LibFactory factory = new ElviVia.LibFactory(_conn);
				_perlSoap = factory.StartSoapProtocol();
				// FileManager calls below use _perlSoap, so the protocol must be ready first.
				_perlSoap.WaitReady();
				// An empty root folder means the top of the remote file system.
				if (String.IsNullOrEmpty(parRootFolder))
					_rootDir = FileManager.GetDirectoryRoot(_conn, _perlSoap);
				else
					_rootDir = (ESXDirectoryInfo)FileManager.GetFileSystemItem(_conn, _perlSoap,parRootFolder);
				ESXDirectoryNode node = new ESXDirectoryNode(_rootDir);
				treeViewFolders.Nodes.Add(node);				 
				node.Expand();
				treeViewFolders.SelectedNode = node;
				node.Refresh(_showHiddenFolders);
				// Builds the chain from the selected directory up to, but not including, the root,
				// inserting at the front so it runs top-down: with root "/vmfs" and path
				// "/vmfs/a/b" the list becomes ["/vmfs/a", "/vmfs/a/b"]. If GetParent returns
				// null, finfo stays null and no descent happens.
				if (!String.IsNullOrEmpty(parSelectedPath)) {
					List<ESXDirectoryInfo> lsDir = new List<ESXDirectoryInfo>();
					ESXDirectoryInfo finfo = (ESXDirectoryInfo)FileManager.GetFileSystemItem(_conn, _perlSoap,parSelectedPath);
					while (!finfo.IsRootDirectory && finfo.FullName!=_rootDir.FullName) {
						lsDir.Insert(0, finfo);
						finfo = finfo.GetParent();
						if (finfo == null)
							break;
					}
					if (finfo != null) {
						for (int i = 0; i < lsDir.Count; i++ ) {
							// Searches only the direct children of the current selection, matching
							// node names against FullName, and descends one level per entry; at
							// the first missing level it stops, leaving the deepest match
							// selected.
							TreeNode[] nodes = treeViewFolders.SelectedNode.Nodes.Find(lsDir[i].FullName,false);
							if (nodes.Length == 0)
								break;
							ESXDirectoryNode dir=(nodes[0] as ESXDirectoryNode);
							if (dir!=null)
								dir.Refresh(_showHiddenFolders);
							treeViewFolders.SelectedNode = nodes[0];
						}
					}
				}
			}
			catch (ElviVia.SSHHostException x) {
				this.Cursor = Cursors.Default;
				_erroConnect = x.Message;
			}
			catch (ElviVia.SSHC.SSHException x) {
				this.Cursor = Cursors.Default;
				_erroConnect = x.Message;
			}
			catch (System.Net.Sockets.SocketException x) {
				this.Cursor = Cursors.Default;
				_erroConnect = x.Message;
			}
			catch (Cyleno.ESX.IO.ESXIOExceptions x) {
				this.Cursor = Cursors.Default;
				_erroConnect = x.Message;
			}
			// Runs whether or not the connection succeeded.
			treeViewFolders.Sort();
			treeViewFolders.Select();
			this.Cursor = Cursors.Default;
		}
		#endregion
		#region events...
		private void frmFolderBrowserDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_conn != null)
				_conn.Dispose();
			_erroConnect = String.Empty;
			// Only an OK result yields a directory; Cancel or closing the window leaves
			// _selectedDir null.
			if (this.DialogResult == DialogResult.OK) {
				if (this.treeViewFolders.SelectedNode != null) {
					_selectedDir = ((ESXDirectoryNode)this.treeViewFolders.SelectedNode).Directory;
					return;
				}
				_selectedDir = null;
				return;
			}
			_selectedDir = null;
		}
		private void frmFolderBrowserDialog_Load(object sender, EventArgs e)
		{
			if (!String.IsNullOrEmpty(_erroConnect))
			{
				MessageBox.Show(_erroConnect,this.Text,MessageBoxButtons.OK,MessageBoxIcon.Stop);
				this.Close();
			}
		}
		/// <summary>
		/// Children are reloaded from the host only when the node's RunRefresh flag asks for it, so
		/// re-expanding a loaded node stays local.
		/// </summary>
		private void treeViewFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (_skipRefr)
			{
				_skipRefr = false;
				return;
			}
			this.Cursor = Cursors.WaitCursor;
			ESXDirectoryNode node = e.Node as ESXDirectoryNode;
			if (node != null && node.RunRefresh)
			{
				try
				{
					node.Refresh(_showHiddenFolders);
				}
				catch (ElviVia.PerlSoapException psoap)
				{
					MessageBox.Show(psoap.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			this.Cursor = Cursors.Default;

		}
		/// <summary>
		/// Resets the wait cursor set in BeforeSelect and consumes _skipRefr if no expansion did.
		/// </summary>
		private void treeViewFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (_skipRefr)
			{
				_skipRefr = false;
				this.Cursor = Cursors.Default;
				return;
			}
			this.Cursor = Cursors.Default;
			
		}
		private void treeViewFolders_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
		}
		/// <summary>
		/// Adds a plain TreeNode placeholder in edit mode; the real directory is created in
		/// AfterLabelEdit once the label is confirmed.
		/// </summary>
		private void btnNewFolder_Click(object sender, EventArgs e)
		{
			ESXDirectoryNode nodeCurrent = this.treeViewFolders.SelectedNode as ESXDirectoryNode;
			if (nodeCurrent != null)
			{
				string path = nodeCurrent.Directory.FullName + "/";
				string newFolderText = "New Folder";
				string addIndex = String.Empty;
				int index = 0;
				bool findNode = true;
				// Appends " (n)" until the key is free: with "New Folder" and "New Folder (1)"
				// present, the checks go plain, " (1)", " (2)", and the result is "New Folder
				// (2)".
				while (findNode)
				{
					findNode = nodeCurrent.Nodes.ContainsKey(path + newFolderText + addIndex);
					index++;
					if (findNode)
						addIndex = " (" + index.ToString() + ")";
				}
				TreeNode newNode = new TreeNode(newFolderText + addIndex);
				newNode.Name = path + newFolderText + addIndex;
				nodeCurrent.Nodes.Add(newNode);
				// Must be set before Expand so the BeforeExpand it triggers skips the refresh.
				_skipRefr = true;
				nodeCurrent.Expand();
				_addNewFolder = newFolderText + addIndex;
				_pressEscape = false;
				newNode.BeginEdit();
			}
		}
		/// <summary>
		/// A non-empty _addNewFolder means this edit names a new placeholder; otherwise it renames
		/// an existing directory. e.Label is null when the text was left unchanged or the edit was
		/// cancelled.
		/// </summary>
		private void treeViewFolders_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			e.Node.EndEdit(true);
			ESXDirectoryNode nodeItem = e.Node as ESXDirectoryNode;
			ESXDirectoryNode nodeParent = (ESXDirectoryNode)e.Node.Parent;
			// The root node has no parent and is never renamed or created here.
			if (nodeParent == null)
				return;
			ESXDirectoryInfo dirParent = nodeParent.Directory;
			if (String.IsNullOrEmpty(_addNewFolder))
			{
				if (nodeItem == null)
					return;
				if (String.IsNullOrEmpty(e.Label) || nodeItem.Directory.Name == e.Label)
					return;
				try
				{
					// Rename takes the full new path built from the parent; afterwards the
					// directory info is reloaded and the node marked so its children are fetched
					// again on next expansion.
					nodeItem.Directory.Rename(dirParent.FullName + "/" + e.Label);
					nodeItem.RunRefresh = true;
					ESXDirectoryInfo dir = nodeItem.Directory;
					dir.Refresh();
					nodeItem.Directory = dir;
				}
				catch (ESXFileOrDirectoryMoveExceptions ex)
				{
					MessageBox.Show(ex.Message, "Error - " + ex.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				catch (ESXFileOrDirectoryNotFoundExceptions ex)
				{
					MessageBox.Show(ex.Message, "Error - " + ex.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			else
			{
				// An unchanged label keeps the default "New Folder…" name, so accepting without
				// typing still creates the folder.
				if (!String.IsNullOrEmpty(e.Label))
					_addNewFolder = e.Label;
				else
				{
					// Escape discards the placeholder without creating anything.
					if (_pressEscape)
					{
						e.Node.EndEdit(true);
						e.Node.Remove();
						_addNewFolder = String.Empty;
						_pressEscape = false;
						return;
					}
				}
				ESXDirectoryNode nodeNew = null;
				try
				{
					ESXDirectoryInfo dirInfo = dirParent.CreateSubdirectory(_addNewFolder);
					nodeNew = new ESXDirectoryNode(dirInfo);
				}
				catch (ESXIOExceptions ex)
				{
					MessageBox.Show(ex.Message, "Error - " + ex.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					_addNewFolder = String.Empty;
				}				
				// The placeholder is removed in every case; on success an ESXDirectoryNode for the
				// created directory takes its place.
				_addNewFolder = String.Empty;
				e.Node.Remove();
				if (nodeNew != null)
				{
					_cancEdit = true;
					nodeParent.Nodes.Add(nodeNew);
					nodeNew.Collapse();
					treeViewFolders.SelectedNode = nodeNew;
				}
			}
		}
		/// <summary>
		/// Records Escape here because AfterLabelEdit cannot tell a cancelled edit from an
		/// unchanged one.
		/// </summary>
		private void treeViewFolders_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (this.treeViewFolders.SelectedNode != null)
				if (e.KeyData == Keys.Escape)
					_pressEscape = true;
		}
		private void treeViewFolders_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (_cancEdit)
			{
				e.CancelEdit = true;
				_cancEdit = false;
			}
		}
		/// <summary>
		/// Selects the clicked node first so the menu items act on it.
		/// </summary>
		private void treeViewFolders_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				if (e.Node != null)
				{
					treeViewFolders.SelectedNode = e.Node;
					contextMenuStripFileItems.Show(treeViewFolders, e.X, e.Y);
				}
		}
		private void contextMenuStripFileItems_Opening(object sender, CancelEventArgs e)
		{
			if (treeViewFolders.SelectedNode == null)
			{
				contexMenuExpand.Enabled = toolStripMenuItemContextDelete.Enabled = toolStripMenuItemContextRename.Enabled = false;
				return;
			}
			contexMenuExpand.Enabled = true;
			if (treeViewFolders.SelectedNode.IsExpanded)			
				contexMenuExpand.Text = "Collapse";			
			else			
				contexMenuExpand.Text = "Expand";			
			// The root node has no parent directory, so it cannot be deleted or renamed.
			if (treeViewFolders.SelectedNode.Parent == null)
			{
				toolStripMenuItemContextDelete.Enabled = toolStripMenuItemContextRename.Enabled = false;
				return;
			}
			toolStripMenuItemContextDelete.Enabled = toolStripMenuItemContextRename.Enabled = true;
		}
		private void contexMenuExpand_Click(object sender, EventArgs e)
		{
			if (treeViewFolders.SelectedNode != null)			
				if (treeViewFolders.SelectedNode.IsExpanded)
					treeViewFolders.SelectedNode.Collapse();
				else
					treeViewFolders.SelectedNode.Expand();
		}
		/// <summary>
		/// Forces RunRefresh so Refresh reloads the children from the host.
		/// </summary>
		private void contextMenuRefresh_Click(object sender, EventArgs e)
		{
			if (treeViewFolders.SelectedNode != null)
			{
				ESXDirectoryNode nodeItem = treeViewFolders.SelectedNode as ESXDirectoryNode;
				if (nodeItem != null)
				{
					nodeItem.RunRefresh = true;
					nodeItem.Refresh(_showHiddenFolders);
				}
			}
		}
		private void toolStripMenuItemContextRename_Click(object sender, EventArgs e)
		{
			if (treeViewFolders.SelectedNode != null)
				treeViewFolders.SelectedNode.BeginEdit();
		}
		private void toolStripMenuItemContextDelete_Click(object sender, EventArgs e)
		{
			ESXDirectoryNode nodeItem = treeViewFolders.SelectedNode as ESXDirectoryNode;
			if (nodeItem == null)
				return;

			// Deletion goes through the parent directory by child name; the parent is reselected
			// and reloaded even when the delete fails.
			if (!CConfirmer.ConfirmFolderDelete(nodeItem.Directory.Name))
				return;
			ESXDirectoryInfo dirParent = ((ESXDirectoryNode)nodeItem.Parent).Directory;
			try
			{
				dirParent.DeleteSubItems(new string[] { nodeItem.Directory.Name });
			}
			catch (ESXFileOrDirectoryDeleteExceptions ex)
			{
				MessageBox.Show(ex.Message, "Error - " + ex.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			((ESXDirectoryNode)nodeItem.Parent).RunRefresh = true;
			treeViewFolders.SelectedNode = nodeItem.Parent;
			((ESXDirectoryNode)nodeItem.Parent).Refresh(_showHiddenFolders);
		}
		#endregion
	}
}
