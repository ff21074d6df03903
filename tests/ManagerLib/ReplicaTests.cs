using System;
using System.IO;
using DBManager;
using IxreRex;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// START and STOP (CReplicaStart, CReplicaStop, as Program runs them) on a replica of the stand-in
    /// VI host's vm1 kept on the same host's datastore, made by two replica runs.
    /// </summary>
    [Collection("engine")]
    public class ReplicaTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly ViHost _vi = RestoreTests.OpenDatastore();
        readonly EngineDatabase _db = new EngineDatabase();
        CDBObjectInBackup _older, _newest;

        public ReplicaTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        /// <summary>
        /// Two replica runs of vm1, its disk and nvram changed in between.
        /// </summary>
        void TwoPoints()
        {
            CDBManager man = _db.New();
            CDBHost esx = RestoreTests.EsxHost(man, _vi, _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Replica, esx, "");
            CDBBackup first = CDBBackup.Create(man, esx.Id, job.Id, false);
            _older = EngineBackups.BackupVm(man, job, first, null, null);
            File.WriteAllBytes(Source("vm1-flat.vmdk"), new byte[] { 2, 2, 2 });
            File.WriteAllText(Source("vm1.nvram"), "nvram of the newest point");
            CDBBackup second = CDBBackup.Create(man, esx.Id, job.Id, false);
            first.TransformToRollback(second);
            _newest = EngineBackups.BackupVm(man, job, second, first, man.MainDS.ObjectsInBackups.FindByid(_older.Id));
            CDBSessions.FindLastJobSession(man, job.Id).Complete(); // the job's run is over
            man.MainDS.UpdateData();
        }

        string Source(string name)
        {
            return Path.Combine(_vi.DatastoreDir, "vm1", name);
        }

        string Replica(string name)
        {
            return Path.Combine(Path.GetDirectoryName(_newest.FileName), name);
        }

        CVm ReplicaVm()
        {
            using (CSoapConnection conn = new CSoapConnection(_vi.Host, _vi.Port, _vi.User, _vi.Password, false, null, 0))
            {
                return CHierarchyHelper.FindVmByVmxScPath(conn.GetHierarchy().HostsAndVms(), Replica("vm1.vmx"));
            }
        }

        static int State(CDBObjectInBackup point)
        {
            return new CDBManager().MainDS.ObjectsInBackups.FindByid(point.Id).state;
        }

        static void Start(CDBObjectInBackup point)
        {
            new CReplicaStart(new CDBManager()).Run(point.Backup.Id, point.ObjectId, NullOperationStatusView.Instance);
        }

        static void Stop(CDBObjectInBackup point)
        {
            new CReplicaStop(new CDBManager()).Run(point.Backup.Id, point.ObjectId, NullOperationStatusView.Instance);
        }

        [Fact]
        public void StartAtNewestPointCanBeStoppedAndStopNeedsStartedPoint()
        {
            TwoPoints();

            Start(_newest);
            Assert.Equal(VimApi.VirtualMachinePowerState.poweredOn, ReplicaVm().PowerState);
            Stop(_newest);

            Assert.Equal(VimApi.VirtualMachinePowerState.poweredOff, ReplicaVm().PowerState);
            Assert.Equal(new byte[] { 2, 2, 2 }, File.ReadAllBytes(Replica("vm1-flat.vmdk")));
            Assert.Equal((int)CDBObjectInBackup.EState.Nothing, State(_newest));
            CommonTools.CommonException e = Assert.Throws<CommonTools.CommonException>(() => Stop(_newest));
            Assert.Equal(string.Format("Selected state ({0}) is not running", _newest.Id), e.Message);
        }

        [Fact]
        public void FullVmRestoreOfReplicaPointTakesFilesFromArchiveRoot()
        {
            TwoPoints();

            RestoreTests.Restore(_older, _older.Backup.Host, "vm1-restored", false);

            Assert.Equal("nvram", File.ReadAllText(Path.Combine(_vi.DatastoreDir, "vm1-restored", "vm1.nvram")));
            Assert.Equal(1024 * 1024, new FileInfo(Path.Combine(_vi.DatastoreDir, "vm1-restored", "vm1-flat.vmdk")).Length);
        }

        public void Dispose()
        {
            _vi.Dispose();
            _db.Dispose();
        }
    }
}
