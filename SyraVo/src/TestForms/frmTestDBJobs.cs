using System;
using System.Windows.Forms;
using CommonTools;
using DBManager;

namespace SyraVo.TestForms
{
    /// <summary>
    /// BACKUP or RETRY without a job id: lists the database's jobs and runs the chosen one
    /// through CJobStarter, as the command line would.
    /// </summary>
    public class frmTestDBJobs : Form
    {
        private ListBox lstJobs = new ListBox();
        private CheckBox chkRetry = new CheckBox();
        private Button btnRun = new Button();
        private Label lblStatus = new Label();

        public frmTestDBJobs()
        {
            Text = "Jobs";
            Width = 480;
            Height = 360;
            lstJobs.Dock = DockStyle.Fill;
            chkRetry.Text = "Retry failed VMs only";
            chkRetry.Dock = DockStyle.Bottom;
            btnRun.Text = "Run";
            btnRun.Dock = DockStyle.Bottom;
            btnRun.Click += btnRun_Click;
            lblStatus.Dock = DockStyle.Bottom;
            Controls.AddRange(new Control[] { lstJobs, chkRetry, btnRun, lblStatus });

            foreach (CDBJob job in CDBJobs.GetAll(new CDBManager()))
            {
                if (!job.IsDeleted)
                    lstJobs.Items.Add(new JobItem(job.Id, job.Name));
            }
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            JobItem item = lstJobs.SelectedItem as JobItem;
            if (item == null)
                return;

            lblStatus.Text = "Running " + item.Name;
            Refresh();
            try
            {
                new CJobStarter(new CDBManager(), item.Id, chkRetry.Checked);
                lblStatus.Text = item.Name + ": " + CDBJob.Get(new CDBManager(), item.Id).LatestStatus;
            }
            catch (Exception ex)
            {
                CCatcher.Write(ex);
                lblStatus.Text = item.Name + ": " + ex.Message;
            }
        }

        private class JobItem
        {
            public readonly Guid Id;
            public readonly string Name;

            public JobItem(Guid id, string name)
            {
                Id = id;
                Name = name;
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
