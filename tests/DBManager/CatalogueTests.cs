using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DBManager;
using Xunit;

namespace Cyleno.Tests.Catalogue
{
    [Collection("catalogue")]
    public class CatalogueTests
    {
        readonly CatalogueFixture _db;

        public CatalogueTests(CatalogueFixture db)
        {
            _db = db;
            _db.NewDatabase();
        }

        static CDBJob NewJob(CDBManager man, string name, CDBHost target)
        {
            CDBJob job = CDBJob.Create(man, name, CDBJob.EType.Backup, target);
            job.SetOptions(new BackupJobOptions());
            job.SetScheduleOptions(new ScheduleOptions());
            job.Save();
            return job;
        }

        [Fact]
        public void NewDatabaseIsCreatedWithSeedRowsAndVersionMarker()
        {
            CDBManager man = new CDBManager();

            Assert.True(File.Exists(CatalogueFixture.DbFile));
            Assert.Equal(new[] { "Backup", "Backups", "Jobs", "Replicas", "Servers", "Sessions" },
                man.MainDS.Folders.Select("", "name").Select(r => ((MainDs.FoldersRow)r).name));
            CDBHost local = CDBHost.GetLocal(man);
            Assert.Equal("My Computer", local.Name);
            Assert.Equal(CDBHost.EType.Local, local.Type);
            // the scheduling service runs jobs only on a database carrying this marker
            Assert.Equal(CDBUpdateVersion30.Results.Complete, CDBUpdateVersion30.Get(new CDBManager()));
        }

        [Fact]
        public void HostCredentialsAndJobAreFoundAgainByAnotherManager()
        {
            CDBManager man = new CDBManager();
            CDBHost esx = CDBHost.Create(man, "esx1.test", "ha-host", CDBHost.EType.ESX);
            CDBSshCreds ssh = CDBSshCreds.Create(esx);
            ssh.User = "root";
            ssh.SavePassword = true;
            ssh.Password = "ssh-secret";
            ssh.RootPassword = "root-secret";
            ssh.Enabled = true;
            CDBSoapCreds soap = CDBSoapCreds.Create(esx);
            soap.User = "vi-admin";
            soap.SavePassword = true;
            soap.Password = "soap-secret";
            soap.Enabled = true;
            esx.Save();

            CDBJob job = CDBJob.Create(man, "nightly", CDBJob.EType.Backup, CDBHost.GetLocal(man));
            job.TargetDir = "/backups";
            BackupJobOptions options = new BackupJobOptions();
            options.RetainCycles = 7;
            options.MaxAmountOfDiffBackups = 6;
            job.SetOptions(options);
            ScheduleOptions schedule = new ScheduleOptions();
            schedule.StartDateTime = new DateTime(2026, 1, 2, 3, 4, 0);
            job.SetScheduleOptions(schedule);
            CDBObject vm = CDBObject.Create(man, esx.Id, "vm1", "vm-101", CDBObject.EType.VM, "VirtualMachine");
            CDBObjectInJob.Create(man, job, vm, "esx1.test/vm1");
            job.Save();

            // the passwords are stored only in protected form
            string stored = File.ReadAllText(CatalogueFixture.DbFile);
            Assert.DoesNotContain("ssh-secret", stored);
            Assert.DoesNotContain("soap-secret", stored);

            CDBManager other = new CDBManager();
            CDBHost host = CDBHost.Get(other, "esx1.test");
            Assert.Equal(CDBHost.EType.ESX, host.Type);
            CDBSshCreds ssh2 = CDBSshCreds.Get(host);
            Assert.Equal("root", ssh2.User);
            Assert.Equal("ssh-secret", ssh2.Password);
            Assert.Equal("root-secret", ssh2.RootPassword);
            Assert.True(ssh2.AdjustFirewall);
            Assert.Equal(22, ssh2.Port);
            CDBSoapCreds soap2 = CDBSoapCreds.Get(host);
            Assert.Equal("vi-admin", soap2.User);
            Assert.Equal("soap-secret", soap2.Password);

            CDBJob job2 = CDBJob.Get(other, "nightly");
            Assert.Equal("/backups", job2.TargetDir);
            Assert.Equal(CDBHost.LocalId, job2.GetTargetHost().Id);
            Assert.Equal(7, job2.GetOptions().RetainCycles);
            Assert.Equal(6, job2.GetOptions().MaxAmountOfDiffBackups);
            Assert.Equal(schedule.StartDateTime, job2.GetScheduleOptions().StartDateTime);
            CDBObjectInJob member = CDBObjectsInJobs.GetAll(other, job2).Cast<CDBObjectInJob>().Single();
            Assert.Equal("vm-101", member.FindObject().ObjectId);
            Assert.Equal("esx1.test", member.FindObject().Host.Name);
            Assert.Contains(job2.Id, CDBJobs.GetAll(other).Cast<CDBJob>().Select(j => j.Id));

            // a removed member stays removed when all links are read before the save
            CDBObjectsInJobs.Remove(other, job2, member.FindObject());
            CDBObjectsInJobs.GetAll(other);
            job2.Save();
            Assert.Empty(CDBObjectsInJobs.GetAll(new CDBManager(), job2).Cast<CDBObjectInJob>());

            // a repeat with no step (count 0) gives the latest run as the next run instead of counting forever
            schedule.RepeatSpecified = true;
            schedule.RepeatNumber = 0;
            job2.SetScheduleOptions(schedule);
            System.Threading.Tasks.Task<string> next = System.Threading.Tasks.Task.Run(() => job2.GetNextRun());
            Assert.True(next.Wait(10000));
            Assert.Equal(schedule.LatestRun.ToShortDateString() + " " + schedule.LatestRun.ToLongTimeString(), next.Result);
        }

        [Fact]
        public void SessionProgressesAndCompletesWithItsStatus()
        {
            CDBManager man = new CDBManager();
            CDBJob job = NewJob(man, "copy", CDBHost.GetLocal(man));
            CDBSession sess = CDBSession.Create(man, job);
            sess.IncrementTotalSize(1000);
            CDBSessionInfo ok = CDBSessionInfo.Create(sess, "vm1", null);
            CDBSessionInfo bad = CDBSessionInfo.Create(sess, "vm2", null);
            sess.IncrementProcessedSize(400);

            CDBManager watcher = new CDBManager();
            CDBSession running = CDBSession.Get(watcher, sess.Id);
            Assert.Equal(CDBSession.EStatus.Working, running.Status);
            Assert.Equal(40, running.Progress);
            Assert.Contains(sess.Id, CDBSessions.GetRunning(watcher).Cast<CDBSession>().Select(s => s.Id));

            ok.Complete(CDBSessionInfo.EStatus.Success);
            bad.Complete(CDBSessionInfo.EStatus.Failed, "disk not found");
            sess.IncrementProcessedSize(600);
            sess.Complete();

            CDBManager after = new CDBManager();
            CDBSession done = CDBSession.Get(after, sess.Id);
            Assert.Equal(CDBSession.EStatus.Failed, done.Status);
            Assert.Equal(1000, done.ProcessedSize);
            Assert.NotEqual(CDBManager.EmptyDateTime, done.EndTime);
            Assert.Equal(2, done.GetTaskSessions().Length);
            Assert.Equal(CDBSession.EStatus.Failed, CDBJob.Get(after, job.Id).LatestStatus);
            Assert.Empty(CDBSessions.GetRunning(after).Cast<CDBSession>());
        }

        [Fact]
        public void StopRequestOfOneManagerIsSeenByAnotherThroughLoadControl()
        {
            CDBManager runner = new CDBManager();
            CDBJob job = NewJob(runner, "stoppable", CDBHost.GetLocal(runner));
            job.Control = CDBJob.EControl.Start;
            job.Save();

            CDBManager console = new CDBManager();
            CDBJob.Get(console, job.Id).Control = CDBJob.EControl.Stop;
            console.Save();

            Assert.False(job.IsStopControl());
            job.LoadControl();
            Assert.True(job.IsStopControl());
        }

        [Fact]
        public void LicensedHostsAreReloadedFromStorageForAccounting()
        {
            CDBManager validator = new CDBManager();
            CDBManager other = new CDBManager();
            CDBLicensedHost.Create(other, "uuid-1", "esx1.test", 2, CDBLicensedHost.EEdition.Licensed);
            CDBLicensedHost.Create(other, "uuid-2", "esxi.test", 1, CDBLicensedHost.EEdition.Free);

            Assert.Null(CDBLicensedHost.FindByUUID(validator, "uuid-1"));
            CDBLicensedHost.Load(validator);
            Assert.Equal(CDBLicensedHost.EEdition.Licensed, CDBLicensedHost.FindByUUID(validator, "uuid-1").Edition);
            Assert.Equal(2, CDBLicensedHost.CalcCPU(validator, CDBLicensedHost.EEdition.Licensed));
            Assert.Equal(1, CDBLicensedHost.CalcCPU(validator, CDBLicensedHost.EEdition.Free));
        }

        [Fact]
        public void BackupChainIsStoredAndWalked()
        {
            CDBManager man = new CDBManager();
            CDBHost esx = CDBHost.Create(man, "esx2.test", "ha-host", CDBHost.EType.ESX);
            esx.Save();
            CDBJob job = NewJob(man, "chain", CDBHost.GetLocal(man));

            // three runs the way the backup job records them: the newest backup holds the full
            // file, the older entries become rollbacks pointing forward
            CDBObject vm = null;
            string[] rollbacks = { "vm3-run1.vrb", "vm3-run2.vrb" };
            for (int run = 0; run < 3; run++)
            {
                CDBBackup last = job.LastBackupForAll();
                CDBBackup backup = CDBBackup.Create(man, CDBHost.LocalId, job.Id);
                backup.Row.creation_time = DateTime.Now.AddMinutes(run);
                if (last != null)
                    last.TransformToRollback(backup);
                man.Save();
                vm = CDBObject.FindOrCreate(man, esx.Id, "vm3", "vm-303", CDBObject.EType.VM, "VirtualMachine");
                MainDs.ObjectsInBackupsRow lastOib = man.LastOibForVM(job.Id, esx.Id, "vm-303");
                CDBObjectInBackup oib = CDBObjectInBackup.Create(man, vm.Id, backup, "vm3.vbk", null, "vm3", DateTime.Now);
                if (lastOib != null)
                {
                    lastOib.filename = rollbacks[run - 1];
                    lastOib.next_id = oib.Id;
                }
                man.Save();
                // the run completed
                oib.IsCorrupted = false;
                man.Save();
            }

            CDBManager other = new CDBManager();
            MainDs.ObjectsInBackupsRow head = other.LastOibForVM(job.Id, esx.Id, "vm-303");
            Assert.Equal("vm3.vbk", head.filename);
            Assert.True(head.BackupsRow.id == head.BackupsRow.linked_rollback);
            MainDs.ObjectsInBackupsRow[] chain = head.GetAllList();
            Assert.Equal(new[] { "vm3-run1.vrb", "vm3-run2.vrb", "vm3.vbk" }, chain.Select(o => o.filename));
            // restoring the oldest point applies both rollbacks, the newest none
            Assert.Equal(rollbacks, other.GetRollbackList(chain[0], vm.Id));
            Assert.Empty(other.GetRollbackList(head, vm.Id));
            Assert.Equal(head.id, other.LastOibForVM(chain[0].BackupsRow, esx.Id, "vm-303").id);
            Assert.Equal(2, CDBBackup.Get(other, head.backup_id).Row.FindRollbacks().Count);
        }

        [Fact]
        public void SessionReportIsRenderedAndMailed()
        {
            CDBManager man = new CDBManager();
            CDBJob job = NewJob(man, "reported", CDBHost.GetLocal(man));
            CDBSession sess = CDBSession.Create(man, job);
            CDBSessionInfo.Create(sess, "vm-report-1", null).Complete(CDBSessionInfo.EStatus.Success);
            sess.SetResult(CDBSession.EResultType.Info, "all copied");
            sess.Complete();

            using (LoopbackSmtp smtp = new LoopbackSmtp())
            {
                CDBMailOptions stored = CDBMailOptions.Get(man);
                CMailOptions options = stored.MailOptions;
                options.Enabled = true;
                options.OnSuccess = true;
                options.From = "backup@localhost";
                options.To = "admin@localhost; ops@localhost";
                options.Server = "127.0.0.1";
                options.Port = smtp.Port;
                options.Timeout = 10000;
                stored.MailOptions = options;
                man.Save();

                string html = (string)ReportRun.InProgram(sess.Id);

                Assert.Contains("<html", html);
                Assert.Contains("reported", html);
                Assert.Contains("vm-report-1", html);
                Assert.Equal(new[] { "<admin@localhost>", "<ops@localhost>" }, smtp.Recipients);
                Assert.Contains("Subject: [Success] reported", smtp.Data);
                Assert.Contains("vm-report-1", smtp.Data);
            }
        }

        /// <summary>
        /// A loopback SMTP listener for one message: answers the dialogue and keeps what it got
        /// </summary>
        sealed class LoopbackSmtp : IDisposable
        {
            readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            readonly Thread _thread;
            public readonly List<string> Recipients = new List<string>();
            public string Data = "";

            public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

            public LoopbackSmtp()
            {
                _listener.Start();
                _thread = new Thread(Serve) { IsBackground = true };
                _thread.Start();
            }

            void Serve()
            {
                try
                {
                    Talk();
                }
                catch (Exception e)
                {
                    Data = e.ToString();
                }
            }

            void Talk()
            {
                using (TcpClient client = _listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                    writer.WriteLine("220 localhost ready");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        if (verb == "RCPT")
                            Recipients.Add(line.Substring(line.IndexOf(':') + 1).Trim());
                        if (verb == "DATA")
                        {
                            writer.WriteLine("354 go ahead");
                            StringBuilder data = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".")
                                data.Append(line).Append("\r\n");
                            Data = DecodeBody(data.ToString());
                            writer.WriteLine("250 queued");
                        }
                        else if (verb == "QUIT")
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                            writer.WriteLine("250 ok");
                    }
                }
            }

            // The headers stay as sent; a base64 or quoted-printable body is decoded
            static string DecodeBody(string message)
            {
                int split = message.IndexOf("\r\n\r\n");
                string headers = message.Substring(0, split);
                string body = message.Substring(split + 4);
                if (headers.IndexOf("base64", StringComparison.OrdinalIgnoreCase) >= 0)
                    body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", "")));
                else if (headers.IndexOf("quoted-printable", StringComparison.OrdinalIgnoreCase) >= 0)
                    body = System.Text.RegularExpressions.Regex.Replace(body.Replace("=\r\n", ""), "=([0-9A-F]{2})",
                        m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
                return headers + "\r\n\r\n" + body;
            }

            public void Dispose()
            {
                _listener.Stop();
                _thread.Join(5000);
            }
        }
    }

    /// <summary>
    /// The report stylesheet is looked up next to the program's entry assembly. A test host has
    /// none there, so the report is made in an application domain started from a small program
    /// written next to DBManager.dll (where the build puts sessionreport.xslt), as the job
    /// starter does after a run: render the session report and mail it with the stored options.
    /// </summary>
    public static class ReportRun
    {
        public static object InProgram(Guid sessionId)
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(CReportGenerator).Assembly.CodeBase).LocalPath);
            string exe = Path.Combine(dir, "ReportRun.exe");
            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ReportRun"), AssemblyBuilderAccess.Save, dir);
            TypeBuilder tb = ab.DefineDynamicModule("ReportRun", "ReportRun.exe").DefineType("ReportRun", TypeAttributes.Public);
            MethodBuilder main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            ILGenerator il = main.GetILGenerator();
            il.Emit(OpCodes.Call, typeof(ReportRun).GetMethod("Main"));
            il.Emit(OpCodes.Ret);
            tb.CreateType();
            ab.SetEntryPoint(main);
            ab.Save("ReportRun.exe");

            AppDomain program = AppDomain.CreateDomain("ReportRun", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                program.SetData("session", sessionId);
                program.ExecuteAssembly(exe);
                Assert.Null(program.GetData("error"));
                return program.GetData("html");
            }
            finally
            {
                AppDomain.Unload(program);
                File.Delete(exe);
            }
        }

        public static void Main()
        {
            try
            {
                CDBManager man = new CDBManager();
                CDBSession sess = CDBSession.Get(man, (Guid)AppDomain.CurrentDomain.GetData("session"));
                AppDomain.CurrentDomain.SetData("html", CReportGenerator.GenerateSessionReport(sess));
                SyraVo.CReportMailer mailer = new SyraVo.CReportMailer(CDBMailOptions.Get(man).MailOptions);
                if (mailer.IsNeedSendSessionReport(sess))
                    mailer.SendSessionReport(sess);
            }
            catch (Exception e)
            {
                AppDomain.CurrentDomain.SetData("error", e.ToString());
            }
        }
    }
}
