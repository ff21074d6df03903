using System;
using System.IO;
using System.Threading;
using CommonTools;
using DBManager;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    [Collection("engine")]
    public class FileCopyJobTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "engine-copy-" + Guid.NewGuid().ToString("N"));

        public FileCopyJobTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        CDBHost SshLinuxHost(CDBManager man)
        {
            CDBHost host = CDBHost.Create(man, _ssh.Host, "", CDBHost.EType.Linux);
            CDBSshCreds creds = CDBSshCreds.Create(host);
            creds.Port = _ssh.Port;
            creds.User = _ssh.User;
            creds.SavePassword = true;
            creds.Password = _ssh.Password;
            creds.Enabled = true;
            host.Save();
            return host;
        }

        [Fact]
        public void FileCopyJobCopiesFolderFromSshHostAndRecordsSuccess()
        {
            string src = Path.Combine(_dir, "data");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "first file");
            File.WriteAllBytes(Path.Combine(src, "sub", "b.bin"), new byte[70000]);
            string dst = Path.Combine(_dir, "copy");

            CDBManager man = _db.New();
            CDBHost source = SshLinuxHost(man);
            CDBJob job = EngineDatabase.NewJob(man, "copy job", CDBJob.EType.FileCopy, CDBHost.GetLocal(man), dst);
            CDBObject obj = CDBObject.Create(man, source.Id, "data", src, CDBObject.EType.Directory, "");
            CDBObjectInJob.Create(man, job, obj, src);
            man.MainDS.UpdateData();

            new CJobStarter(new CDBManager(), job.Id, false);

            Assert.Equal("first file", File.ReadAllText(Path.Combine(dst, "data", "a.txt")));
            Assert.Equal(70000, new FileInfo(Path.Combine(dst, "data", "sub", "b.bin")).Length);
            CDBManager after = new CDBManager();
            CDBSession session = CDBSessions.FindLastJobSession(after, job.Id);
            Assert.Equal(CDBSession.EStatus.Success, session.Status);
            Assert.Equal(1, session.GetTaskSessions().CountByStatus(CDBSessionInfo.EStatus.Success));
        }

        [Fact]
        public void StopRequestEndsRunningFileCopyJobAsTerminated()
        {
            string src = Path.Combine(_dir, "many");
            Directory.CreateDirectory(src);
            for (int i = 0; i < 300; i++)
                File.WriteAllText(Path.Combine(src, string.Format("f{0:D3}.txt", i)), "file " + i);
            string dst = Path.Combine(_dir, "copy");

            CDBManager man = _db.New();
            CDBHost source = SshLinuxHost(man);
            CDBJob job = EngineDatabase.NewJob(man, "stopped job", CDBJob.EType.FileCopy, CDBHost.GetLocal(man), dst);
            CDBObject obj = CDBObject.Create(man, source.Id, "many", src, CDBObject.EType.Directory, "");
            CDBObjectInJob.Create(man, job, obj, src);
            man.MainDS.UpdateData();

            Thread run = new Thread(() => new CJobStarter(new CDBManager(), job.Id, false));
            run.Start();
            string first = Path.Combine(dst, "many", "f000.txt");
            for (int i = 0; i < 600 && !File.Exists(first); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(first), "the job did not start copying");
            CDBManager control = new CDBManager();
            CDBJob running = CDBJob.Get(control, job.Id);
            running.Control = CDBJob.EControl.Stop;
            running.Save();
            Assert.True(run.Join(120000));

            Assert.True(Directory.GetFiles(Path.Combine(dst, "many")).Length < 300);
            CDBSession session = CDBSessions.FindLastJobSession(new CDBManager(), job.Id);
            Assert.Equal(CDBSession.EStatus.Failed, session.Status);
            Assert.Contains(new TerminatedByUserException().Message, session.Description);
        }

        public void Dispose()
        {
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
