using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DBManager;
using SyraVo.TestForms;
using Cyleno.Tests.Engine;
using Xunit;

namespace Cyleno.Tests.Program
{
    /// <summary>
    /// SyraVo.exe's test forms, opened in this process on the X display of the test run (xvfb-run)
    /// and driven through their own controls as a user would.
    /// </summary>
    [Collection("engine")]
    public class FormTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "syravo-forms-" + Guid.NewGuid().ToString("N"));

        public FormTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        /// <summary>
        /// Runs the form made by <paramref name="create"/> on its own UI thread, calls
        /// <paramref name="drive"/> once it is shown, then closes it.
        /// </summary>
        static void WithForm<T>(Func<T> create, Action<T> drive) where T : Form
        {
            T form = null;
            Exception error = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                try
                {
                    form = create();
                    form.Shown += delegate { shown.Set(); };
                    Application.Run(form);
                }
                catch (Exception e)
                {
                    error = e;
                    shown.Set();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(60000), "the form did not open");
            try
            {
                Assert.Null(error);
                drive(form);
            }
            finally
            {
                if (error == null)
                    form.Invoke((MethodInvoker)delegate { form.Close(); });
                ui.Join(60000);
            }
        }

        static Control[] All(Form form)
        {
            return form.Controls.Cast<Control>().ToArray();
        }

        static Button ButtonOf(Form form, string text)
        {
            return All(form).OfType<Button>().Single(b => b.Text == text);
        }

        static string Status(Form form)
        {
            Label status = All(form).OfType<Label>().Single();
            return (string)form.Invoke((Func<string>)(() => status.Text));
        }

        /// <summary>
        /// The status once the work running on another thread has ended: no longer empty nor a
        /// "...ing" message.
        /// </summary>
        static string WaitForStatus(Form form)
        {
            string current = Status(form);
            for (int i = 0; i < 600 && (current == "" || current.EndsWith("...")); i++)
            {
                Thread.Sleep(500);
                current = Status(form);
            }
            return current;
        }

        [Fact]
        public void JobsFormRunsTheChosenJob()
        {
            string src = Path.Combine(_dir, "src");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "a.txt"), "to copy");
            string dst = Path.Combine(_dir, "copy");
            CDBManager man = _db.New();
            EngineDatabase.NewJob(man, "other job", CDBJob.EType.FileCopy, CDBHost.GetLocal(man), dst);
            CDBJob job = EngineDatabase.NewJob(man, "copy job", CDBJob.EType.FileCopy, CDBHost.GetLocal(man), dst);
            CDBObjectInJob.Create(man, job, CDBObject.Create(man, CDBHost.LocalId, "src", src, CDBObject.EType.Directory, ""), src);
            man.MainDS.UpdateData();

            WithForm(() => new frmTestDBJobs(), form =>
            {
                form.Invoke((MethodInvoker)delegate
                {
                    ListBox jobs = All(form).OfType<ListBox>().Single();
                    jobs.SelectedIndex = jobs.FindStringExact("copy job");
                    ButtonOf(form, "Run").PerformClick();
                });
                Assert.Equal("copy job: " + CDBSession.EStatus.Success, Status(form));
            });

            Assert.Equal("to copy", File.ReadAllText(Path.Combine(dst, "src", "a.txt")));
        }

        [Fact]
        public void MirrorFormStartsAndStopsReplicaPoint()
        {
            using (ViHost vi = new ViHost())
            {
                CDBManager man = _db.New();
                CDBHost esx = EngineBackups.EsxHost(man, vi, _ssh);
                CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Replica, esx, "");
                CDBBackup first = CDBBackup.Create(man, esx.Id, job.Id, false);
                CDBObjectInBackup point = EngineBackups.BackupVm(man, job, first, null, null);
                CDBBackup second = CDBBackup.Create(man, esx.Id, job.Id, false);
                first.TransformToRollback(second);
                EngineBackups.BackupVm(man, job, second, first, man.MainDS.ObjectsInBackups.FindByid(point.Id));
                foreach (CDBSession session in job.GetAllSesions())
                    session.Complete();
                man.MainDS.UpdateData();

                WithForm(() => new frmRunStopMirror(), form =>
                {
                    // the older point is listed first
                    form.Invoke((MethodInvoker)delegate
                    {
                        All(form).OfType<ListBox>().Single().SelectedIndex = 0;
                        ButtonOf(form, "Start").PerformClick();
                    });
                    Assert.Equal("Completed", WaitForStatus(form));
                    Assert.Equal((int)CDBObjectInBackup.EState.Failover, new CDBManager().MainDS.ObjectsInBackups.FindByid(point.Id).state);

                    form.Invoke((MethodInvoker)delegate
                    {
                        All(form).OfType<Label>().Single().Text = "";
                        ButtonOf(form, "Stop").PerformClick();
                    });
                    Assert.Equal("Completed", WaitForStatus(form));
                    Assert.Equal((int)CDBObjectInBackup.EState.Nothing, new CDBManager().MainDS.ObjectsInBackups.FindByid(point.Id).state);
                });
            }
        }

        [Fact]
        public void AgentsFormPutsAndGetsFileThroughAgentsOnChosenHost()
        {
            // the agent on the SSH host runs as its user, who writes the remote file here
            Directory.CreateDirectory(_dir);
            Process.Start("chmod", "777 " + _dir).WaitForExit();
            string local = Path.Combine(_dir, "local.txt");
            string remote = Path.Combine(_dir, "remote.txt");
            string back = Path.Combine(_dir, "back.txt");
            File.WriteAllText(local, "through the agents");
            CDBManager man = _db.New();
            ProgramTests.LinuxHost(man, _ssh);

            WithForm(() => new frmTestAgents(), form =>
            {
                TextBox[] boxes = All(form).OfType<TextBox>().ToArray();
                form.Invoke((MethodInvoker)delegate
                {
                    All(form).OfType<ComboBox>().Single().SelectedItem = _ssh.Host;
                    boxes.Single(b => b.Text == "local file").Text = local;
                    boxes.Single(b => b.Text == "remote file").Text = remote;
                    ButtonOf(form, "Put").PerformClick();
                });
                Assert.Equal("Done", Status(form));
                Assert.Equal("through the agents", File.ReadAllText(remote));

                form.Invoke((MethodInvoker)delegate
                {
                    boxes.Single(b => b.Text == local).Text = back;
                    ButtonOf(form, "Get").PerformClick();
                });
                Assert.Equal("Done", Status(form));
            });

            Assert.Equal("through the agents", File.ReadAllText(back));
        }

        public void Dispose()
        {
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
