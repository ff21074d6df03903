using System;
using System.IO;
using DBManager;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// VM jobs behind the job's licence check (see EngineBackups).
    /// </summary>
    [Collection("engine")]
    public class VmBackupTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly ViHost _vi = new ViHost();
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "engine-vm-" + Guid.NewGuid().ToString("N"));

        public VmBackupTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        [Fact]
        public void VmBackupBehindJobCheckStillStopsAtHostLicence()
        {
            CDBManager man = _db.New();
            CDBHost esx = EngineBackups.EsxHost(man, _vi, _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Backup, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));

            EngineBackups.RunBehindLicenceCheck(man, job.Id, false);

            CDBSession session = CDBSessions.FindLastJobSession(man, job.Id);
            Assert.Equal(CDBSession.EStatus.Failed, session.Status);
            Assert.Equal(1, session.GetTaskSessions().Length);
            foreach (CDBSessionInfo task in session.GetTaskSessions())
            {
                Assert.Equal(CDBSessionInfo.EStatus.Failed, task.Status);
                Assert.Contains("license", task.Reason);
            }
            Assert.Contains("LogUserEvent", _vi.Log);
            Assert.False(Directory.Exists(Path.Combine(_dir, "backups")));
        }

        [Fact]
        public void NetworkBackupMakesArchiveWithSummaryAndRemovesSnapshotThenRollback()
        {
            CDBManager man = _db.New();
            CDBHost esx = EngineBackups.EsxHost(man, _vi, _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Backup, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));

            CDBBackup first = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            CDBObjectInBackup oib = EngineBackups.BackupVm(man, job, first, null, null);

            string archive = oib.FileName;
            Assert.True(File.Exists(archive));
            ManagerLib.BackupSummary summary = EngineBackups.ReadSummary(man, archive, oib.InsideDir);
            Assert.Equal("vm1", summary.Object[0].object_name);
            Assert.False(summary.Object[0].corrupted);
            Assert.Contains(summary.Object[0].GetFilesRows(), f => f.filename == "vm1-flat.vmdk" && f.exist);
            Assert.True(summary.IsFull());
            Assert.Contains("CreateSnapshot", _vi.Log);
            Assert.Contains("RemoveSnapshot", _vi.Log);

            // a second run turns the first entry into a rollback file next to the archive
            CDBBackup second = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            first.TransformToRollback(second);
            MainDs.ObjectsInBackupsRow firstRow = man.MainDS.ObjectsInBackups.FindByid(oib.Id);
            CDBObjectInBackup again = EngineBackups.BackupVm(man, job, second, first, firstRow);

            Assert.Equal(archive, again.FileName);
            Assert.EndsWith(".vrb", firstRow.filename);
            Assert.True(File.Exists(firstRow.filename));
            Assert.Equal("vm1", EngineBackups.ReadSummary(man, firstRow.filename, firstRow.inside_dir).Object[0].object_name);
        }

        [Fact]
        public void ReplicaJobMakesAndRegistersReplicaOnTarget()
        {
            CDBManager man = _db.New();
            CDBHost esx = EngineBackups.EsxHost(man, _vi, _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Replica, esx, "");

            CDBBackup backup = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            CDBObjectInBackup oib = EngineBackups.BackupVm(man, job, backup, null, null);

            string replicaDir = Path.Combine(_vi.DatastoreDir, "CylenoBackup", "vm1(16)");
            Assert.Equal(replicaDir + "/replica.vbk", oib.FileName);
            Assert.True(File.Exists(Path.Combine(replicaDir, "vm1.vmx")));
            Assert.Equal(1024 * 1024, new FileInfo(Path.Combine(replicaDir, "vm1-flat.vmdk")).Length);
            Assert.Contains("RegisterVM", _vi.Log);
            Assert.Equal("vm1", EngineBackups.ReadSummary(man, oib.FileName, "").Object[0].object_name);
        }

        public void Dispose()
        {
            _vi.Dispose();
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
