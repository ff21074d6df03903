using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using DBManager;
using IxreRex;
using SyraVo;
using Cyleno.Tests.Engine;
using Xunit;

namespace Cyleno.Tests.Program
{
    /// <summary>
    /// Each command of SyraVo.exe from the program's start: build/Debug/SyraVo.exe run under mono
    /// (MONO_IOMAP=all; its WinForms start-up needs the X display of the test run, xvfb-run) on a
    /// catalogue made here, the stand-in VI host and the loopback SSH host. Its logs go under a
    /// temporary XDG_DATA_HOME (LocalApplicationData under Mono).
    /// </summary>
    [Collection("engine")]
    public class ProgramTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "syravo-" + Guid.NewGuid().ToString("N"));
        ViHost _vi;

        public ProgramTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        static string Exe([CallerFilePath] string source = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "build", "Debug", "SyraVo.exe"));
        }

        void Run(params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Exe() + "\" " + String.Join(" ", args));
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(_dir, "data");
            using (Process p = Process.Start(psi))
            {
                bool done = p.WaitForExit(180000);
                if (!done)
                    p.Kill();
                Assert.True(done, "SyraVo.exe did not end");
            }
        }

        string Log(string name)
        {
            string file = Path.Combine(_dir, "data", "Cyleno", "Backup", name);
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        ViHost Vi()
        {
            return _vi ?? (_vi = new ViHost());
        }

        /// <summary>
        /// The loopback SSH host as a Linux host reached with its user's stored credentials.
        /// </summary>
        internal static CDBHost LinuxHost(CDBManager man, SshHost ssh)
        {
            CDBHost host = CDBHost.Create(man, ssh.Host, "", CDBHost.EType.Linux);
            CDBSshCreds creds = CDBSshCreds.Create(host);
            creds.Port = ssh.Port;
            creds.User = ssh.User;
            creds.SavePassword = true;
            creds.Password = ssh.Password;
            creds.Enabled = true;
            host.Save();
            return host;
        }

        /// <summary>
        /// From the SSH host, or from an ESXi datastore (the object is the NFC commander's link).
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BackupOfFileCopyJobCopiesFilesAndRecordsSuccess(bool esxi)
        {
            CDBManager man = _db.New();
            string src = Path.Combine(esxi ? (_vi = new ViHost(d => { }, "2.5.0", true, false)).DatastoreDir : _dir, "src");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "a.txt"), "to copy");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllBytes(Path.Combine(src, "sub", "b.bin"), new byte[70000]);
            CDBHost host = esxi ? EngineBackups.SoapHost(man, _vi, CDBHost.EType.ESXi) : LinuxHost(man, _ssh);
            string id = src;
            if (esxi)
                using (CSoapConnection conn = new CSoapConnection(_vi.Host, _vi.Port, _vi.User, _vi.Password, false, null, 0))
                    id = CSoapPath.CreateOnDatastore("ha-host", CSoapDatastore.Create(conn, _vi.DatastoreUuid, "ha-datacenter"), "[ds1] src").Link;
            string dst = Path.Combine(_dir, "copy");
            CDBJob job = EngineDatabase.NewJob(man, "copy job", CDBJob.EType.FileCopy, CDBHost.GetLocal(man), dst);
            CDBObjectInJob.Create(man, job, CDBObject.Create(man, host.Id, "src", id, CDBObject.EType.Directory, ""), id);
            man.MainDS.UpdateData();

            Run("BACKUP", job.Id.ToString());

            Assert.Equal("to copy", File.ReadAllText(Path.Combine(dst, "src", "a.txt")));
            Assert.Equal(70000, new FileInfo(Path.Combine(dst, "src", "sub", "b.bin")).Length);
            CDBSession session = CDBSessions.FindLastJobSession(new CDBManager(), job.Id);
            Assert.Equal(CDBSession.EStatus.Success, session.Status);
            Assert.Equal(1, session.GetTaskSessions().CountByStatus(CDBSessionInfo.EStatus.Success));
            Assert.Contains("Job has been stopped", Log("Job_copy_job.log"));
        }

        [Theory]
        [InlineData("BACKUP", false)]
        [InlineData("RETRY", true)]
        public void VmJobStopsAtLicenceWithItsMessageAndFailedSession(string command, bool retry)
        {
            CDBManager man = _db.New();
            CDBHost esx = EngineBackups.EsxHost(man, Vi(), _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Backup, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));

            Run(command, job.Id.ToString());

            CDBSession session = CDBSessions.FindLastJobSession(new CDBManager(), job.Id);
            Assert.Equal(CDBSession.EStatus.Failed, session.Status);
            Assert.Equal(retry, session.IsRetryMode);
            string message = String.Format(new ResourceManager("ManagerLib.Properties.Resources", typeof(CJobStarter).Assembly).GetString("LicenseEmpty"), Environment.NewLine).Trim();
            Assert.Contains(message, session.Description);
            Assert.Contains(message.Split('\n')[0].Trim(), Log("Job_vm_job.log"));
            Assert.False(Directory.Exists(Path.Combine(_dir, "backups")));
        }

        /// <summary>
        /// A restore point of the VI host's vm1 made by the job's backup (or replica) run, its
        /// session ended.
        /// </summary>
        static CDBObjectInBackup Point(CDBManager man, CDBJob job)
        {
            CDBObjectInBackup point = EngineBackups.BackupVm(man, job, CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false), null, null);
            CDBSessions.FindLastJobSession(man, job.Id).Complete();
            man.MainDS.UpdateData();
            return point;
        }

        /// <summary>
        /// On an ESXi host (no service console), the backup and the restore move the files through NFC.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RestoreRestoresAndRegistersVm(bool esxi)
        {
            CDBManager man = _db.New();
            CDBHost esx = esxi ? EngineBackups.SoapHost(man, _vi = new ViHost(d => ViHost.CreateVm(d, "vm1"), "2.5.0", true, false), CDBHost.EType.ESXi)
                : EngineBackups.EsxHost(man, Vi(), _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Backup, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));
            CDBObjectInBackup point = Point(man, job);

            Run("RESTORE", point.Backup.Id.ToString(), point.ObjectId.ToString(), "vm1-restored", esx.Id.ToString(), "ds1", "Resources", "true");

            string dir = Path.Combine(_vi.DatastoreDir, "vm1-restored");
            Assert.Equal("nvram", File.ReadAllText(Path.Combine(dir, "vm1.nvram")));
            Assert.Equal(1024 * 1024, new FileInfo(Path.Combine(dir, "vm1-flat.vmdk")).Length);
            Assert.Contains("vm1.vmdk", File.ReadAllText(Path.Combine(dir, "vm1.vmx")));
            Assert.Equal((int)CDBObjectInBackup.EState.Nothing, new CDBManager().MainDS.ObjectsInBackups.FindByid(point.Id).state);
            using (CSoapConnection conn = new CSoapConnection(_vi.Host, _vi.Port, _vi.User, _vi.Password, false, null, 0))
            {
                CVm vm = CHierarchyHelper.FindVmByVmxScPath(conn.GetHierarchy().HostsAndVms(), "/vmfs/volumes/" + _vi.DatastoreUuid + "/vm1-restored/vm1.vmx");
                Assert.Equal("vm1-restored", vm.Name);
                Assert.Equal(VimApi.VirtualMachinePowerState.poweredOn, vm.PowerState);
            }
        }

        [Fact]
        public void StartAtOlderPointWhileNewestRunsAndStopFailReplicaOverAndBack()
        {
            CDBManager man = _db.New();
            CDBHost esx = EngineBackups.EsxHost(man, Vi(), _ssh);
            CDBJob job = EngineBackups.VmJob(man, esx, CDBJob.EType.Replica, esx, "");
            // two replica runs, vm1's disk and nvram changed in between
            CDBObjectInBackup point = Point(man, job);
            File.WriteAllBytes(Path.Combine(_vi.DatastoreDir, "vm1", "vm1-flat.vmdk"), new byte[] { 2, 2, 2 });
            File.WriteAllText(Path.Combine(_vi.DatastoreDir, "vm1", "vm1.nvram"), "nvram of the newest point");
            CDBBackup second = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);
            point.Backup.TransformToRollback(second);
            CDBObjectInBackup newest = EngineBackups.BackupVm(man, job, second, point.Backup, man.MainDS.ObjectsInBackups.FindByid(point.Id));
            CDBSessions.FindLastJobSession(man, job.Id).Complete();
            man.MainDS.UpdateData();
            string replica = Path.Combine(_vi.DatastoreDir, "CylenoBackup", "vm1(16)");
            string replicaVmx = "/vmfs/volumes/" + _vi.DatastoreUuid + "/CylenoBackup/vm1(16)/vm1.vmx";

            Run("START", newest.Backup.Id.ToString(), newest.ObjectId.ToString());
            Run("START", point.Backup.Id.ToString(), point.ObjectId.ToString());

            Assert.Equal((int)CDBObjectInBackup.EState.Failover, new CDBManager().MainDS.ObjectsInBackups.FindByid(point.Id).state);
            Assert.Equal((int)CDBObjectInBackup.EState.Nothing, new CDBManager().MainDS.ObjectsInBackups.FindByid(newest.Id).state);
            Assert.Equal(1024 * 1024, new FileInfo(Path.Combine(replica, "vm1-flat.vmdk")).Length);
            Assert.Equal("nvram", File.ReadAllText(Path.Combine(replica, "vm1.nvram")));
            Assert.Equal(VimApi.VirtualMachinePowerState.poweredOn, ReplicaPowerState(replicaVmx));

            Run("STOP", point.Backup.Id.ToString(), point.ObjectId.ToString());

            Assert.Equal((int)CDBObjectInBackup.EState.Nothing, new CDBManager().MainDS.ObjectsInBackups.FindByid(point.Id).state);
            Assert.Equal(new byte[] { 2, 2, 2 }, File.ReadAllBytes(Path.Combine(replica, "vm1-flat.vmdk")));
            Assert.Equal("nvram of the newest point", File.ReadAllText(Path.Combine(replica, "vm1.nvram")));
            Assert.False(File.Exists(Path.Combine(replica, "running.rbk")));
            Assert.Equal(VimApi.VirtualMachinePowerState.poweredOff, ReplicaPowerState(replicaVmx));
        }

        VimApi.VirtualMachinePowerState ReplicaPowerState(string vmx)
        {
            using (CSoapConnection conn = new CSoapConnection(_vi.Host, _vi.Port, _vi.User, _vi.Password, false, null, 0))
            {
                return CHierarchyHelper.FindVmByVmxScPath(conn.GetHierarchy().HostsAndVms(), vmx).PowerState;
            }
        }

        [Fact]
        public void MalformedArgumentIsLogged()
        {
            Run("RESTORE", Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), "vm1", "not-a-host-id", "ds1", "Resources");

            Assert.Contains("Wrong format of target host: ", Log("CylenoShell.log"));
        }

        public void Dispose()
        {
            if (_vi != null)
                _vi.Dispose();
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
