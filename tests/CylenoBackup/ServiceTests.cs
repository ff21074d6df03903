using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using DBManager;
using Cyleno.Tests.Engine;
using Xunit;

namespace Cyleno.Tests.CylenoBackup
{
    /// <summary>
    /// The service as installed: build/Debug/CylenoBackup.exe run by the stand-in control manager
    /// (ServiceHost.exe), launching SyraVo.exe from the same folder, on the catalogue in its XML
    /// file. The log goes under a temporary XDG_DATA_HOME.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "service-" + Guid.NewGuid().ToString("N"));

        static string BuildDir([CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "build", "Debug"));
        }

        static CDBJob Job(CDBManager man, string name, CDBJob.EType type, string targetDir, DateTime start)
        {
            CDBJob job = EngineDatabase.NewJob(man, name, type, CDBHost.GetLocal(man), targetDir);
            ScheduleOptions so = new ScheduleOptions();
            so.StartDateTime = start;
            so.LatestRun = DateTime.Now.AddDays(-1);
            so.RetryTimes = 2;
            so.RetryTimeout = 0;
            job.SetScheduleOptions(so);
            return job;
        }

        [Fact]
        public void ServiceRunsDueJobs_RetriesTheFailedOne_AndStopsOnTheSignal()
        {
            string src = Path.Combine(_dir, "data");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "a.txt"), "to copy");
            string dst = Path.Combine(_dir, "copy");

            CDBManager man = _db.New();
            DateTime due = DateTime.Now.AddMinutes(-1);
            CDBJob copy = Job(man, "copy", CDBJob.EType.FileCopy, dst, due);
            CDBObjectInJob.Create(man, copy, CDBObject.Create(man, CDBHost.LocalId, "data", src, CDBObject.EType.Directory, ""), src);
            // The VM job stops at the licence check (the licence engine's stand-in refuses). It is
            // due from the scheduler's second pass, 23 s after the first: the job runs write the
            // catalogue file from separate processes and must not overlap.
            CDBJob vm = Job(man, "vm", CDBJob.EType.Backup, _dir, DateTime.Now.AddSeconds(20));
            CDBHost esx = CDBHost.Create(man, "esx.invalid", "", CDBHost.EType.ESX);
            CDBObjectInJob.Create(man, vm, CDBObject.Create(man, esx.Id, "vm1", "16", CDBObject.EType.VM, "VirtualMachine"), "vm1");
            CDBJob later = Job(man, "later", CDBJob.EType.FileCopy, dst, DateTime.Now.AddHours(1));
            CDBJob manual = Job(man, "manual", CDBJob.EType.FileCopy, dst, due);
            BackupJobOptions options = manual.GetOptions();
            options.RunManually = true;
            manual.SetOptions(options);
            CDBJob deleted = Job(man, "deleted", CDBJob.EType.FileCopy, dst, due);
            deleted.Row.is_deleted = true;
            // The service polls every 200 ms for a run to start, and a run that the licence
            // refuses may end sooner (it is then not retried). A failure report goes to a mail
            // server that turns it down after a second, which the run waits for.
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            new Thread(() => RefuseMail(smtp)) { IsBackground = true }.Start();
            CDBMailOptions stored = CDBMailOptions.Get(man);
            CMailOptions mail = stored.MailOptions;
            mail.Enabled = true;
            mail.OnFailure = true;
            mail.From = "backup@localhost";
            mail.To = "admin@localhost";
            mail.Server = "localhost";
            mail.Port = ((IPEndPoint)smtp.LocalEndpoint).Port;
            stored.MailOptions = mail;
            man.Save();

            string log = Path.Combine(_dir, "xdg", "Cyleno", "Backup", "ValdeVio.log");
            string stop = Path.Combine(_dir, "stop");
            ProcessStartInfo psi = new ProcessStartInfo("mono",
                String.Format("ServiceHost.exe CylenoBackup.exe \"{0}\"", stop));
            psi.WorkingDirectory = BuildDir();
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(_dir, "xdg");
            using (Process host = Process.Start(psi))
            {
                // Each of the two job workers logs this once when it is done.
                DateTime deadline = DateTime.Now.AddMinutes(5);
                while (CountLines(log, "asynchronous job finished") < 2 && DateTime.Now < deadline)
                {
                    Thread.Sleep(500);
                }
                File.WriteAllText(stop, "");
                bool stopped = host.WaitForExit(60000);
                if (!stopped)
                    host.Kill();
                Assert.True(stopped, "the service did not stop");
                Assert.Contains("service ValdeVio stopped", host.StandardOutput.ReadToEnd());
            }
            smtp.Stop();
            Assert.Equal(1, CountLines(log, "Work completing"));

            CDBManager after = new CDBManager();
            Assert.Equal("to copy", File.ReadAllText(Path.Combine(dst, "data", "a.txt")));
            List<CDBSession> copySessions = CDBJob.Get(after, copy.Id).GetAllSesions();
            Assert.Single(copySessions);
            Assert.Equal(CDBSession.EStatus.Success, copySessions[0].Status);

            // The run and its two retries, all failed.
            List<CDBSession> vmSessions = CDBJob.Get(after, vm.Id).GetAllSesions();
            Assert.Equal(3, vmSessions.Count);
            Assert.All(vmSessions, s => Assert.Equal(CDBSession.EStatus.Failed, s.Status));
            Assert.Equal(2, vmSessions.FindAll(s => s.IsRetryMode).Count);

            Assert.Empty(CDBJob.Get(after, later.Id).GetAllSesions());
            Assert.Empty(CDBJob.Get(after, manual.Id).GetAllSesions());
            Assert.Empty(CDBJob.Get(after, deleted.Id).GetAllSesions());
        }

        static void RefuseMail(TcpListener smtp)
        {
            byte[] refusal = Encoding.ASCII.GetBytes("554 not now\r\n");
            try
            {
                while (true)
                    using (TcpClient client = smtp.AcceptTcpClient())
                    {
                        Thread.Sleep(1000);
                        client.GetStream().Write(refusal, 0, refusal.Length);
                    }
            }
            catch (Exception)
            {
                // the listener is stopped
            }
        }

        static int CountLines(string file, string text)
        {
            if (!File.Exists(file))
                return 0;
            int count = 0;
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (StreamReader r = new StreamReader(fs))
            {
                for (string line = r.ReadLine(); line != null; line = r.ReadLine())
                    if (line.Contains(text))
                        count++;
            }
            return count;
        }

        public void Dispose()
        {
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
