using System;
using System.Windows.Forms;
using Cyleno.Controls;
using Cyleno.ESX.IO;
using DBManager;

namespace Cyleno.Examples.FileManager
{
    /// <summary>
    /// Example host of the file-manager controls: one ESX host reached over SSH, its folders in a
    /// tree, the selected folder in a FileSystemListView, and a button for frmFolderBrowserDialog.
    /// Usage: FileManager.exe host port user password
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("Usage: FileManager.exe host port user password");
                return;
            }
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args[0], int.Parse(args[1]), args[2], args[3]));
        }
    }

    public class MainForm : Form
    {
        private CDBHost _host;
        private ElviVia.CSshConnection _conn;
        internal TreeView Tree = new TreeView();
        internal FileSystemListView List = new FileSystemListView();
        private Label _selected = new Label();

        public MainForm(string hostName, int port, string user, string password)
        {
            Text = "File Manager - " + hostName;
            ClientSize = new System.Drawing.Size(900, 560);

            // The host as the dialogs take it: a catalogue entry with its SSH login, kept in memory.
            CDBManager man = new CDBManager(new MainDs());
            _host = CDBHost.Create(man, hostName, hostName, CDBHost.EType.ESX);
            CDBSshCreds creds = CDBSshCreds.Create(_host);
            creds.Port = port;
            creds.User = user;
            creds.Password = password;
            creds.StartFtPort = 2500;
            creds.EndFtPort = 5000;
            creds.AdjustFirewall = false;
            creds.Enabled = true;

            // Copies ask here for each host's login; the agents are started with it.
            FileCopyManager.OnGetHostCredential += delegate(object sender, FileCopyManager.GetHostCredentialEventArgs e)
            {
                if (e.HostName != _host.Name)
                    return;
                CDBSshCreds c = _host.SshCreds;
                HostCredential hc = new HostCredential();
                hc.HostName = _host.Name;
                hc.Port = c.Port;
                hc.User = c.User;
                hc.Password = c.Password;
                hc.Elevatetoroot = c.ElevateRoot;
                hc.RootPassword = c.RootPassword;
                hc.AutoSudo = c.AutoSudo;
                hc.StartFtPort = c.StartFtPort;
                hc.EndFtPort = c.EndFtPort;
                hc.IsFtServer = c.IsFtServer;
                hc.AdjustFirewall = c.AdjustFirewall;
                e.SetHostCredential(hc);
            };

            Button browse = new Button();
            browse.Text = "Browse For Folder...";
            browse.AutoSize = true;
            browse.Click += new EventHandler(browse_Click);
            _selected.AutoSize = true;
            FlowLayoutPanel top = new FlowLayoutPanel();
            top.Dock = DockStyle.Top;
            top.Height = 34;
            top.Controls.Add(browse);
            top.Controls.Add(_selected);

            ImageList images = new ImageList();
            images.Images.Add(System.Drawing.SystemIcons.Application);
            images.Images.Add(System.Drawing.SystemIcons.Application);
            images.Images.Add(System.Drawing.SystemIcons.Application);
            images.Images.Add(System.Drawing.SystemIcons.Application);
            Tree.ImageList = images;
            Tree.Dock = DockStyle.Left;
            Tree.Width = 260;
            Tree.HideSelection = false;
            Tree.LabelEdit = true;
            List.Dock = DockStyle.Fill;
            Controls.Add(List);
            Controls.Add(new Splitter());
            Controls.Add(Tree);
            Controls.Add(top);

            _conn = new ElviVia.CSshConnection(hostName, port, user, password, false, null, false);
            ElviVia.PerlSoapProtocol soap = new ElviVia.LibFactory(_conn).StartSoapProtocol();
            soap.WaitReady();
            ESXDirectoryNode root = new ESXDirectoryNode(Cyleno.ESX.IO.FileManager.GetDirectoryRoot(_conn, soap));
            Tree.Nodes.Add(root);

            List.DDBuffer = new PublicBuffer();
            List.MyCompTreeView = Tree;
            Tree.BeforeExpand += delegate(object sender, TreeViewCancelEventArgs e)
            {
                ESXDirectoryNode node = e.Node as ESXDirectoryNode;
                if (node != null)
                    node.Refresh(List.ShowHiddenFiles);
            };
            Tree.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                List.ParentDirectoryNode = e.Node as ESXDirectoryNode;
            };
            root.Expand();
            Tree.SelectedNode = root;
        }

        private void browse_Click(object sender, EventArgs e)
        {
            using (frmFolderBrowserDialog dialog = new frmFolderBrowserDialog(false))
            {
                dialog.ConnectToServer(_host, null, null);
                if (dialog.ShowDialog(this) == DialogResult.OK && dialog._selectedDir != null)
                    _selected.Text = "Selected: " + dialog._selectedDir.FullName;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            _conn.Dispose();
        }
    }
}
