using System;
using System.IO;
using System.Threading;
using CommonTools;
using DBManager;
using IxreRex;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// RESTORE of a whole VM (RestoreFullVM, as Program runs it) from a backup of the stand-in VI
    /// host's vm1 kept on this machine, back onto the VI host's datastore over SSH.
    /// </summary>
    [Collection("engine")]
    public class RestoreTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly ViHost _vi = OpenDatastore();
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "engine-restore-" + Guid.NewGuid().ToString("N"));

        public RestoreTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        /// <summary>
        /// The VI host with vm1, its datastore folder open to the SSH test account, which logs on
        /// to the service console as itself (as root would on ESX).
        /// </summary>
        internal static ViHost OpenDatastore()
        {
            return new ViHost(dir =>
            {
                ViHost.CreateVm(dir, "vm1");
                System.Diagnostics.Process.Start("chmod", "a+rwx \"" + dir + "\"").WaitForExit();
            });
        }

        /// <summary>
        /// The engine's ESX host without su to root, which the open datastore folder makes
        /// unneeded.
        /// </summary>
        internal static CDBHost EsxHost(CDBManager man, ViHost vi, SshHost ssh)
        {
            CDBHost esx = EngineBackups.EsxHost(man, vi, ssh);
            esx.SshCreds.ElevateRoot = false;
            return esx;
        }

        /// <summary>
        /// Two backup runs of vm1, its nvram changed in between; returns the first point's entry.
        /// </summary>
        CDBObjectInBackup TwoPoints(CDBManager man, out CDBHost esx, out CDBJob job)
        {
            esx = EsxHost(man, _vi, _ssh);
            job = EngineBackups.VmJob(man, esx, CDBJob.EType.Backup, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));
            CDBBackup first = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            CDBObjectInBackup oib = EngineBackups.BackupVm(man, job, first, null, null);
            File.WriteAllText(Path.Combine(_vi.DatastoreDir, "vm1", "vm1.nvram"), "nvram of the second point");
            CDBBackup second = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            first.TransformToRollback(second);
            EngineBackups.BackupVm(man, job, second, first, man.MainDS.ObjectsInBackups.FindByid(oib.Id));
            CDBSessions.FindLastJobSession(man, job.Id).Complete(); // the job's run is over
            man.MainDS.UpdateData();
            return oib;
        }

        internal static void Restore(CDBObjectInBackup point, CDBHost host, string name, bool powerOn)
        {
            // the command line gives the datastore and the pool by name
            using (RestoreFactory.RestoreItem item = new RestoreFactory.RestoreItem(0, RestoreFactory.RestoreAction.Restore,
                point.ObjectId, point.Backup.Id, NullOperationProgressView.Instance, NullOperationStatusView.Instance,
                name, host.Id, "ds1", "Resources", powerOn))
            {
                RestoreVMFilesOnly r = new RestoreFullVM();
                r.Do(new CDBManager(), item);
            }
        }

        [Fact]
        public void RestoreIsRefusedWhileJobOfTheBackupRuns()
        {
            CDBManager man = _db.New();
            CDBHost esx;
            CDBJob job;
            CDBObjectInBackup point = TwoPoints(man, out esx, out job);
            CDBSession.Create(man, job, false);
            man.MainDS.UpdateData();

            CommonException e = Assert.Throws<CommonException>(() => Restore(point, esx, "vm1-restored", false));

            Assert.Equal("Cannot restore VM - it is being backuped now in vm job job", e.Message);
            Assert.False(Directory.Exists(Path.Combine(_vi.DatastoreDir, "vm1-restored")));
            Assert.Equal((int)CDBObjectInBackup.EState.Nothing, new CDBManager().MainDS.ObjectsInBackups.FindByid(point.Id).state);
        }

        [Fact]
        public void QueuedRestoreTakesDatastoreAndPoolReferencesAndReportsCompletion()
        {
            CDBHost esx;
            CDBJob job;
            CDBObjectInBackup point = TwoPoints(_db.New(), out esx, out job);
            string error = null;

            using (RestoreFactory factory = new RestoreFactory(new CDBManager()))
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                RestoreFactory.RestoreItem item = factory.RestoreVm(point.Backup.Id, point.ObjectId, "vm1-queued", esx.Id,
                    _vi.DatastoreUuid, "ha-root-pool", false, NullOperationProgressView.Instance, null, null);
                item.OnCompleteEvent += (sender, e) => { error = e.Item.ErrorMessage; done.Set(); };
                Assert.True(done.WaitOne(120000));
            }

            Assert.Equal("", error);
            Assert.Equal("nvram", File.ReadAllText(Path.Combine(_vi.DatastoreDir, "vm1-queued", "vm1.nvram")));
            using (CSoapConnection conn = new CSoapConnection(_vi.Host, _vi.Port, _vi.User, _vi.Password, false, null, 0))
            {
                CVm vm = CHierarchyHelper.FindVmByVmxScPath(conn.GetHierarchy().HostsAndVms(), "/vmfs/volumes/" + _vi.DatastoreUuid + "/vm1-queued/vm1.vmx");
                Assert.Equal(VimApi.VirtualMachinePowerState.poweredOff, vm.PowerState);
            }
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
