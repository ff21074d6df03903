using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CommonTools;
using DBManager;
using IxreRex;
using Microsoft.Win32;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// A VCB backup job behind the job's licence checks (see EngineBackups): vcbMounter (the
    /// stand-in in build/Debug/vcb, found through the VcbFrameworkDir option) exports the VM on
    /// this machine, the VCB host, and the agent's hook policy puts its disk into the archive.
    /// </summary>
    [Collection("engine")]
    public class VcbBackupTests : IDisposable
    {
        readonly ViHost _vi = new ViHost();
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "engine-vcb-" + Guid.NewGuid().ToString("N"));
        readonly string _productKey = (string)typeof(COptions).GetField("REG_PRODUCT_KEY", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        readonly string _temp = Environment.GetEnvironmentVariable("TEMP");
        readonly string _cwd = Environment.CurrentDirectory;
        readonly bool _keyExisted;

        public VcbBackupTests()
        {
            // The VCB folder vcbMounter exports into is made under %TEMP%, as "%TEMP%\<name>".
            // LocalSystemNav.IsDirExists takes the name after the last '/' and the parent Mono's
            // MONO_IOMAP finds, so %TEMP% ends in "/." for the two to meet; it also trims the
            // separators off the path, as on Windows, leaving "/tmp/..." relative to the root.
            Directory.CreateDirectory(Path.Combine(_dir, "temp"));
            Environment.SetEnvironmentVariable("TEMP", Path.Combine(_dir, "temp") + "/.");
            Environment.CurrentDirectory = "/";
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_productKey))
                _keyExisted = key != null;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(_productKey))
            {
                key.SetValue("VcbFrameworkDir", VcbDir());
                key.SetValue("VcbPort", _vi.Port);
            }
            ReloadOptions();
        }

        [Fact]
        public void VcbBackupPutsExportedVmIntoArchiveWithDescriptorsForBackup()
        {
            CDBManager man = _db.New();
            CDBHost esxi = EngineBackups.SoapHost(man, _vi, CDBHost.EType.ESXi);
            CDBJob job = EngineBackups.VmJob(man, esxi, CDBJob.EType.VcbBackup, CDBHost.GetLocal(man), Path.Combine(_dir, "backups"));
            CDBBackup backup = CDBBackup.Create(man, job.GetTargetHost().Id, job.Id, false);

            // CBackupJob.BackupVM after its host licence check, with the source and method it makes for the job
            CDBSession session = CDBSession.Create(man, job, false);
            CVm vm;
            using (CSoapConnection conn = SSoapConnection.Create(esxi))
            {
                vm = CHierarchyHelper.SearchByType<CVm>(conn.GetHierarchy().RawDatacenterTree(), CEntity.EType.VirtualMachine)[0];
                vm.UpdateInfo(conn);
            }
            CDBSessionInfo taskSess = CDBSessionInfo.Create(session, vm.Name, backup);
            CSourceBase source = (CSourceBase)Call("CreateSource", job);
            CMethodBase method = (CMethodBase)Call("CreateMethod", job);
            Assert.IsType<CSourceVcb>(source);
            source.Init(job, esxi, vm, new CVssOptions(), taskSess);
            CDBObjectInBackup oib;
            using (IFileCommander fcSource = FileCommanderFactory.GetCommander(source.VmHost, true))
            using (IFileCommander fcTarget = FileCommanderFactory.GetCommander(job.GetTargetHost(), true))
            {
                method.Init(job, esxi, vm, fcSource, fcTarget);
                string file = method.GetBackupFile();
                fcTarget.CreateDir(fcTarget.GetDir(file));
                MainDs.BObjectsRow bObj = man.GetBObject(1, esxi.Id, vm.Name, vm.Ref, vm.Type.ToString());
                oib = CDBObjectInBackup.Create(man, bObj.id, backup, file, null, CMethodNetBackup.GetInsideDirectoryName(vm, esxi), DateTime.Now);
                method.StartObjectBackup(source.VmHost, session, backup, null, oib, null, taskSess);
                CBackupJob backupJob = (CBackupJob)FormatterServices.GetUninitializedObject(typeof(CBackupJob));
                Set(backupJob, "_job", job);
                Set(backupJob, "_jobSess", session);
                Set(backupJob, "_source", source);
                Set(backupJob, "_method", method);
                typeof(CBackupJob).GetMethod("BackupFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(backupJob, new object[] { taskSess, vm, oib });
                method.Dispose();
            }

            Assert.False(oib.IsCorrupted);
            ManagerLib.BackupSummary summary = EngineBackups.ReadSummary(man, oib.FileName, oib.InsideDir);
            Assert.Equal("vm1", summary.Object[0].object_name);
            Assert.Contains(summary.Object[0].GetFilesRows(), f => f.filename == "vm1-flat.vmdk" && f.exist);
            using (AgentProvider.BackupClient client = ClientFactoryEx.StartClient(CDBHost.GetLocal(man), "CylenoAgent"))
            {
                // the disk came through the hook policy, the descriptor (rewritten for the backup's names) after it
                Assert.Contains(client.GetFileDirectory(oib.FileName), f => f.Name.EndsWith("vm1-flat.vmdk") && f.Size == 1024 * 1024);
                string descriptor = client.Tar2Text(oib.FileName, oib.InsideDir, "vm1.vmdk");
                Assert.Contains("\"vm1-flat.vmdk\"", descriptor);
                Assert.Contains("vmfs", descriptor);
                Assert.Contains("scsi0:0.fileName = \"vm1.vmdk\"", client.Tar2Text(oib.FileName, oib.InsideDir, "vm1.vmx"));
            }
            Assert.Contains("CreateSnapshot", _vi.Log);
            Assert.Contains("RemoveSnapshot", _vi.Log);
        }

        static object Call(string method, CDBJob job)
        {
            return typeof(CBackupJob).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { job });
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static void ReloadOptions()
        {
            typeof(SOptions).GetField("_impl", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        static string VcbDir([CallerFilePath] string source = "")
        {
            for (DirectoryInfo d = new DirectoryInfo(Path.GetDirectoryName(source)); d != null; d = d.Parent)
            {
                string dir = Path.Combine(d.FullName, "build", "Debug", "vcb");
                if (File.Exists(Path.Combine(dir, "vcbMounter.exe")))
                    return dir;
            }
            throw new FileNotFoundException("build/Debug/vcb/vcbMounter.exe not found: build stubs/vcbMounter");
        }

        public void Dispose()
        {
            if (!_keyExisted)
                Registry.LocalMachine.DeleteSubKeyTree(_productKey, false);
            else
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_productKey, true))
                {
                    key.DeleteValue("VcbFrameworkDir", false);
                    key.DeleteValue("VcbPort", false);
                }
            ReloadOptions();
            Environment.SetEnvironmentVariable("TEMP", _temp);
            Environment.CurrentDirectory = _cwd;
            _vi.Dispose();
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
