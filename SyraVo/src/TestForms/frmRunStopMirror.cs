using System;
using System.Windows.Forms;
using DBManager;

namespace SyraVo.TestForms
{
    /// <summary>
    /// START or STOP without ids: lists the restore points of replica jobs and starts or stops
    /// the chosen one through RestoreFactory, showing its status here.
    /// </summary>
    public class frmRunStopMirror : Form, IOperationStatusView
    {
        private ListBox lstPoints = new ListBox();
        private Button btnStart = new Button();
        private Button btnStop = new Button();
        private Label lblStatus = new Label();
        private RestoreFactory _factory;

        public frmRunStopMirror()
        {
            Text = "Replica";
            Width = 520;
            Height = 360;
            lstPoints.Dock = DockStyle.Fill;
            btnStart.Text = "Start";
            btnStart.Dock = DockStyle.Bottom;
            btnStart.Click += delegate { Run(true); };
            btnStop.Text = "Stop";
            btnStop.Dock = DockStyle.Bottom;
            btnStop.Click += delegate { Run(false); };
            lblStatus.Dock = DockStyle.Bottom;
            Controls.AddRange(new Control[] { lstPoints, btnStart, btnStop, lblStatus });

            CDBManager man = new CDBManager();
            _factory = new RestoreFactory(man);
            foreach (MainDs.BackupsRow row in man.MainDS.Backups)
            {
                CDBBackup backup = new CDBBackup(man, row);
                if (!CDBJob.IsReplica(backup.JobType))
                    continue;
                foreach (CDBObjectInBackup oib in backup.GetObjectsInBackup())
                    lstPoints.Items.Add(new PointItem(backup.Id, oib.ObjectId,
                        string.Format("{0} {1} {2} ({3})", backup.JobName, oib.VmName, oib.CreationTime, oib.State)));
            }
        }

        private void Run(bool start)
        {
            PointItem item = lstPoints.SelectedItem as PointItem;
            if (item == null)
                return;

            // The factory runs it on its own thread and ends with "Completed" or the error in
            // the status.
            if (start)
                _factory.RunMirrorVM(item.BackupId, item.ObjectId, this);
            else
                _factory.StopMirrorVM(item.BackupId, item.ObjectId, this);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _factory.Dispose();
            base.OnFormClosed(e);
        }

        public void SetCaption(string caption)
        {
            BeginInvoke((MethodInvoker)delegate { Text = caption; });
        }

        public void SetStatus(string status)
        {
            BeginInvoke((MethodInvoker)delegate { lblStatus.Text = status; });
        }

        public void EnableCloseButton(bool enable)
        {
            BeginInvoke((MethodInvoker)delegate { ControlBox = enable; });
        }

        private class PointItem
        {
            public readonly Guid BackupId;
            public readonly Guid ObjectId;
            private readonly string _text;

            public PointItem(Guid backupId, Guid objectId, string text)
            {
                BackupId = backupId;
                ObjectId = objectId;
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}
