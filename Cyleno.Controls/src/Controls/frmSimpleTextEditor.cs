namespace Cyleno.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using AgentProvider;
    using CommonTools;
    using Cyleno.ESX.IO;

    /// <summary>
    /// Plain text editor for a host file that was downloaded to a local temporary copy. Save
    /// writes the copy and sends it back to the remote path through the agents, with the
    /// credentials FileCopyManager.OnGetHostCredential gives for the server.
    /// </summary>
    public class frmSimpleTextEditor : Form
    {
        private string _remotePath;
        private string _localPath;
        private string _serverName;
        private TextBox _text = new TextBox();
        private bool _changed;

        public frmSimpleTextEditor(string remotePath, string localPath, string serverName)
        {
            _remotePath = remotePath;
            _localPath = localPath;
            _serverName = serverName;
            Text = serverName + ": " + remotePath;
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(new ToolStripMenuItem("&Save", null, new EventHandler(save_Click), Keys.Control | Keys.S));
            file.DropDownItems.Add(new ToolStripMenuItem("&Close", null, delegate { Close(); }));
            menu.Items.Add(file);

            _text.Multiline = true;
            _text.AcceptsTab = true;
            _text.AcceptsReturn = true;
            _text.WordWrap = false;
            _text.ScrollBars = ScrollBars.Both;
            _text.Font = new Font("Courier New", 10);
            _text.Dock = DockStyle.Fill;
            _text.Text = System.IO.File.ReadAllText(localPath).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            _text.TextChanged += delegate { _changed = true; };
            Controls.Add(_text);
            Controls.Add(menu);
            MainMenuStrip = menu;
            FormClosing += new FormClosingEventHandler(frmSimpleTextEditor_FormClosing);
        }

        private void save_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Save();
            }
            catch (Exception ex)
            {
                CCatcher.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Host files keep Unix line ends.
        /// </summary>
        private void Save()
        {
            System.IO.File.WriteAllText(_localPath, _text.Text.Replace("\r\n", "\n"));
            HostCredential credential = FileCopyManager.GetHostCredential(this, _serverName);
            using (BackupClient client = new ConnectionPair(credential, null).GetCopyClient())
            {
                if (client.SidesChanged)
                    client.Get(_localPath, _remotePath);
                else
                    client.Put(_localPath, _remotePath);
            }
            _changed = false;
        }

        private void frmSimpleTextEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_changed)
                return;
            DialogResult dr = MessageBox.Show("Do you want to save changes to " + _remotePath + "?", "Save Changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            if (dr == DialogResult.Cancel)
                e.Cancel = true;
            else if (dr == DialogResult.Yes)
                save_Click(this, EventArgs.Empty);
        }
    }
}
