using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using DBManager;
using IxreRex;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// VM jobs behind the job's licence check: the tests run the work the CBackupJob constructor
    /// does after its CLicenseValidator has validated the licence engine (CBackupJob.Backup).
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

        /// <summary>
        /// The stand-in VI host as an ESX host: SOAP to it, its service console through the
        /// loopback SSH host.
        /// </summary>
        CDBHost EsxHost(CDBManager man)
        {
            CDBHost host = CDBHost.Create(man, _vi.Host, "ha-host", CDBHost.EType.ESX);
            CDBSoapCreds soap = CDBSoapCreds.Create(host);
            soap.Port = _vi.Port;
            soap.User = _vi.User;
            soap.SavePassword = true;
            soap.Password = _vi.Password;
            soap.Enabled = true;
            CDBSshCreds ssh = CDBSshCreds.Create(host);
            ssh.Port = _ssh.Port;
            ssh.User = _ssh.User;
            ssh.SavePassword = true;
            ssh.Password = _ssh.Password;
            ssh.Enabled = true;
            host.Protocol = CDBHost.EProtocol.Ssh;
            host.Save();
            return host;
        }

        CDBJob VmJob(CDBManager man, CDBJob.EType type)
        {
            CDBHost esx = EsxHost(man);
            CDBJob job = EngineDatabase.NewJob(man, "vm job", type, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));
            BackupJobOptions options = job.GetOptions();
            options.RetainCycles = 3;
            job.SetOptions(options);
            job.SetVssOptions(new CVssOptions());
            // an object id shaped like a GUID stands for every VM of the host
            CDBObject obj = CDBObject.Create(man, esx.Id, esx.Name, esx.Id.ToString(), CDBObject.EType.Host, "HostSystem");
            CDBObjectInJob.Create(man, job, obj, esx.Name).SetVssOptions(new CVssOptions());
            man.MainDS.UpdateData();
            return job;
        }

        /// <summary>
        /// Runs CBackupJob.Backup as its constructor does once the licence engine has been checked;
        /// the validator's per-host checks still consult the engine.
        /// </summary>
        static void RunBehindLicenceCheck(CDBManager man, Guid jobId, bool retry)
        {
            CDBJob job = CDBJob.Get(man, jobId);
            CDBSession session = CDBSession.Create(man, job, retry);
            CBackupJob backup = (CBackupJob)FormatterServices.GetUninitializedObject(typeof(CBackupJob));
            CLicenseValidator validator = (CLicenseValidator)FormatterServices.GetUninitializedObject(typeof(CLicenseValidator));
            Set(validator, "_man", man);
            Set(validator, "_lic", new veComLic.CLicClass());
            Set(backup, "_job", job);
            Set(backup, "_jobTasks", CJobTask.CreateTasksFromJob(job));
            Set(backup, "_jobSess", session);
            Set(backup, "_source", job.IsNetwork() ? (CSourceBase)new CSourceNet() : new CSourceVcb());
            Set(backup, "_method", job.IsBackup() ? (CMethodBase)new CMethodNetBackup() : new CMethodNetReplica());
            Set(backup, "_license", validator);
            try
            {
                typeof(CBackupJob).GetMethod("Backup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(backup, null);
            }
            finally
            {
                session.Complete();
            }
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void VmBackupBehindJobCheckStillStopsAtHostLicence()
        {
            CDBManager man = _db.New();
            CDBJob job = VmJob(man, CDBJob.EType.Backup);

            RunBehindLicenceCheck(man, job.Id, false);

            CDBSession session = CDBSessions.FindLastJobSession(man, job.Id);
            Assert.Equal(CDBSession.EStatus.Failed, session.Status);
            foreach (CDBSessionInfo task in session.GetTaskSessions())
            {
                Assert.Equal(CDBSessionInfo.EStatus.Failed, task.Status);
                Assert.Contains("license", task.Reason);
            }
            Assert.Equal(1, session.GetTaskSessions().Length);
            Assert.Contains("LogUserEvent", _vi.Log);
            Assert.False(Directory.Exists(Path.Combine(_dir, "backups")));
        }

        /// <summary>
        /// The per-VM work after CBackupJob.BackupVM's host licence check, as BackupVM does it:
        /// commanders, method init, DB records, StartObjectBackup, then CBackupJob.BackupFiles.
        /// Returns the VM's new entry.
        /// </summary>
        CDBObjectInBackup BackupVmBehindHostCheck(CDBManager man, CDBJob job, CDBBackup backup, CDBBackup previous, MainDs.ObjectsInBackupsRow lastOib)
        {
            CDBHost host = CDBHost.Get(man, CDBObjectsInJobs.GetAll(man, job).Find(o => true).FindObject().Host.Id);
            CDBSession session = CDBSession.Create(man, job, false);
            CVm vm;
            using (CSoapConnection conn = SSoapConnection.Create(host))
            {
                vm = CHierarchyHelper.SearchByType<CVm>(conn.GetHierarchy().RawDatacenterTree(), CEntity.EType.VirtualMachine)[0];
                vm.UpdateInfo(conn);
            }
            CDBSessionInfo taskSess = CDBSessionInfo.Create(session, vm.Name, backup);
            CSourceNet source = new CSourceNet();
            source.Init(job, host, vm, new CVssOptions(), taskSess);
            CMethodNetBackup method = new CMethodNetBackup();
            using (IFileCommander fcSource = FileCommanderFactory.GetCommander(source.VmHost, true))
            using (IFileCommander fcTarget = FileCommanderFactory.GetCommander(job.GetTargetHost(), true))
            {
                method.Init(job, host, vm, fcSource, fcTarget);
                string file = method.GetBackupFile();
                fcTarget.CreateDir(fcTarget.GetDir(file));
                MainDs.BObjectsRow bObj = man.GetBObject(1, host.Id, vm.Name, vm.Ref, vm.Type.ToString());
                CDBObjectInBackup oib = CDBObjectInBackup.Create(man, bObj.id, backup, file, null, CMethodNetBackup.GetInsideDirectoryName(vm, host), DateTime.Now);
                CDBObjectInBackup rollback = null;
                if (lastOib != null)
                {
                    lastOib.filename = method.ConstuctRollbackForDate(lastOib.BackupsRow.creation_time);
                    lastOib.next_id = oib.Id;
                    rollback = new CDBObjectInBackup(man, lastOib);
                }
                method.StartObjectBackup(source.VmHost, session, backup, previous, oib, rollback, taskSess);

                CBackupJob backupJob = (CBackupJob)FormatterServices.GetUninitializedObject(typeof(CBackupJob));
                Set(backupJob, "_job", job);
                Set(backupJob, "_jobSess", session);
                Set(backupJob, "_source", source);
                Set(backupJob, "_method", method);
                typeof(CBackupJob).GetMethod("BackupFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(backupJob, new object[] { taskSess, vm, oib });
                Assert.False(oib.IsCorrupted);
                man.MainDS.UpdateData();
                return oib;
            }
        }

        static ManagerLib.BackupSummary ReadSummary(CDBManager man, string archive, string insideDir)
        {
            using (AgentProvider.BackupClient client = ClientFactoryEx.StartClient(CDBHost.GetLocal(man), "CylenoAgent"))
            {
                return ManagerLib.BackupSummary.LoadFromText(client.Tar2Text(archive, insideDir, "summary.xml"));
            }
        }

        [Fact]
        public void NetworkBackupMakesArchiveWithSummaryAndRemovesSnapshotThenRollback()
        {
            CDBManager man = _db.New();
            CDBJob job = VmJob(man, CDBJob.EType.Backup);

            CDBBackup first = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            CDBObjectInBackup oib = BackupVmBehindHostCheck(man, job, first, null, null);

            string archive = oib.FileName;
            Assert.True(File.Exists(archive));
            ManagerLib.BackupSummary summary = ReadSummary(man, archive, oib.Row.inside_dir);
            Assert.Equal("vm1", summary.Object[0].object_name);
            Assert.False(summary.Object[0].corrupted);
            Assert.Contains(summary.Object[0].GetFilesRows(), f => f.filename == "vm1-flat.vmdk" && f.exist);
            Assert.True(summary.IsFull());
            Assert.Contains("CreateSnapshot", _vi.Log);
            Assert.Contains("RemoveSnapshot", _vi.Log);

            // a second run turns the first entry into a rollback file next to the archive
            CDBBackup second = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            first.TransformToRollback(second);
            CDBObjectInBackup again = BackupVmBehindHostCheck(man, job, second, first, oib.Row);

            Assert.Equal(archive, again.FileName);
            Assert.EndsWith(".vrb", oib.Row.filename);
            Assert.True(File.Exists(oib.Row.filename));
            Assert.Equal("vm1", ReadSummary(man, oib.Row.filename, oib.Row.inside_dir).Object[0].object_name);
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
