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

        [Fact]
        public void StopRequestEndsRunningFileCopyJobAsTerminated()
        {
            string src = Path.Combine(_dir, "many");
            Directory.CreateDirectory(src);
            for (int i = 0; i < 300; i++)
                File.WriteAllText(Path.Combine(src, string.Format("f{0:D3}.txt", i)), "file " + i);
            string dst = Path.Combine(_dir, "copy");

            CDBManager man = _db.New();
            CDBHost source = Cyleno.Tests.Program.ProgramTests.LinuxHost(man, _ssh);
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
