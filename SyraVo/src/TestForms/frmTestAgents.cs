using System;
using System.Windows.Forms;
using AgentProvider;
using CommonTools;
using DBManager;

namespace SyraVo.TestForms
{
    /// <summary>
    /// FRMTESTAGENTS: starts an agent pair between the chosen host and this machine through
    /// ClientFactoryEx and copies a file either way through BackupClient.
    /// </summary>
    public class frmTestAgents : Form
    {
        private ComboBox cmbHost = new ComboBox();
        private TextBox txtLocal = new TextBox();
        private TextBox txtRemote = new TextBox();
        private Button btnPut = new Button();
        private Button btnGet = new Button();
        private Label lblStatus = new Label();
        private CDBManager _man = new CDBManager();

        public frmTestAgents()
        {
            Text = "Agents";
            Width = 480;
            Height = 220;
            cmbHost.DropDownStyle = ComboBoxStyle.DropDownList;
            txtLocal.Text = "local file";
            txtRemote.Text = "remote file";
            btnPut.Text = "Put";
            btnPut.Click += delegate { Copy(true); };
            btnGet.Text = "Get";
            btnGet.Click += delegate { Copy(false); };
            foreach (Control c in new Control[] { lblStatus, btnGet, btnPut, txtRemote, txtLocal, cmbHost })
            {
                c.Dock = DockStyle.Top;
                Controls.Add(c);
            }

            foreach (CDBHost host in CDBHosts.GetAll(_man))
                cmbHost.Items.Add(host.Name);
        }

        private void Copy(bool put)
        {
            if (cmbHost.SelectedItem == null)
                return;

            CDBHost host = CDBHost.Get(_man, (string)cmbHost.SelectedItem);
            try
            {
                using (BackupClient client = ClientFactoryEx.StartClientServer(host, CDBHost.GetLocal(_man), false, "CylenoAgent"))
                {
                    client.OnCopyProgress += delegate(object sender, CopyEventArgs e) { lblStatus.Text = e.Progress + "%"; lblStatus.Refresh(); };
                    if (put)
                        client.Put(txtLocal.Text, txtRemote.Text);
                    else
                        client.Get(txtRemote.Text, txtLocal.Text);
                }
                lblStatus.Text = "Done";
            }
            catch (Exception ex)
            {
                CCatcher.Write(ex);
                lblStatus.Text = ex.Message;
            }
        }
    }
}
