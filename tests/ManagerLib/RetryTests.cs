using System;
using System.Collections.Generic;
using System.IO;
using DBManager;
using IxreRex;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    [Collection("engine")]
    public class RetryTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly ViHost _vi = new ViHost(dir => { ViHost.CreateVm(dir, "vm1"); ViHost.CreateVm(dir, "vm2"); });
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "engine-retry-" + Guid.NewGuid().ToString("N"));

        public RetryTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        [Fact]
        public void RetryRerunsOnlyTheVmsThatFailedInTheLastBackup()
        {
            CDBManager man = _db.New();
            CDBHost esx = EngineBackups.EsxHost(man, _vi, _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Backup, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));
            List<CVm> vms;
            using (CSoapConnection conn = SSoapConnection.Create(esx))
            {
                vms = CHierarchyHelper.SearchByType<CVm>(conn.GetHierarchy().RawDatacenterTree(), CEntity.EType.VirtualMachine);
            }
            // the last backup holds vm1 intact and vm2 corrupted
            CDBBackup last = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            foreach (CVm vm in vms)
            {
                MainDs.BObjectsRow obj = man.GetBObject(1, esx.Id, vm.Name, vm.Ref, vm.Type.ToString());
                CDBObjectInBackup oib = CDBObjectInBackup.Create(man, obj.id, last, Path.Combine(_dir, "backups", "vm job.vbk"), null, CMethodNetBackup.GetInsideDirectoryName(vm, esx), DateTime.Now);
                oib.IsCorrupted = vm.Name == "vm2";
            }
            man.MainDS.UpdateData();

            EngineBackups.RunBehindLicenceCheck(man, job.Id, true);

            CDBSession retry = CDBSessions.FindLastJobSession(man, job.Id);
            Assert.True(retry.IsRetryMode);
            List<string> processed = new List<string>();
            foreach (CDBSessionInfo task in retry.GetTaskSessions())
                processed.Add(task.ObjectName);
            Assert.Equal(new[] { "vm2" }, processed);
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
