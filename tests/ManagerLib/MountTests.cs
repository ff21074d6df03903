using System;
using System.IO;
using DBManager;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// Mounting a backup point's disks (CMountSession: the agent's mount, then vdk.exe, here the
    /// stand-in stubs/vdk, whose drive X: is the folder &lt;temp&gt;/vdk/X).
    /// </summary>
    [Collection("engine")]
    public class MountTests : IDisposable
    {
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "mount-" + Guid.NewGuid().ToString("N"));

        class Sink : IMountSink
        {
            public string Error;
            public void OnMountSessionFailed(object sender, string errDescr) { Error = errDescr; }
            public void Dispose() { }
        }

        [Fact]
        public void MountsOlderBackupPointReadsFileAndDismounts()
        {
            Directory.CreateDirectory(_dir);
            BackupPoint point = BackupPoint.Make(_db.New(), _dir);
            Sink sink = new Sink();
            string drive;

            using (CMountSession session = new CMountSession(new CDBManager(), point.BackupId, point.ObjectId, sink))
            {
                Assert.Equal(new[] { "E:\\" }, session.MountPoints);
                drive = Path.Combine(Path.GetTempPath(), "vdk", "E");
                // the older point: its disk as the rollback keeps it
                Assert.Equal("first point", File.ReadAllText(Path.Combine(drive, "readme.txt")));
            }
            Assert.False(Directory.Exists(drive));
            Assert.Null(sink.Error);

            // a point of another object is refused before anything is mounted
            Assert.Throws<CommonTools.CommonException>(() => new CMountSession(new CDBManager(), point.BackupId, Guid.NewGuid(), sink));
        }

        public void Dispose()
        {
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
