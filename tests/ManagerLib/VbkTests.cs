using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AgentProvider;
using DBManager;
using ManagerLib;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// Two backup points of one VM in the catalogue and in archives of the stand-in agent, laid out
    /// as CMethodNetBackup writes them: the VM's files and summary.xml under its folder in the .vbk
    /// (the newest point), the older state in the .vrb rollback. The flat disk holds an MBR and one
    /// ext2 partition (mke2fs) whose readme.txt tells the point.
    /// </summary>
    class BackupPoint
    {
        public const string InsideDir = "vm1 (vm-16)";
        public Guid BackupId;
        public Guid ObjectId;
        public string Vbk;
        public string Vrb;

        /// <summary>
        /// Returns the older point.
        /// </summary>
        public static BackupPoint Make(CDBManager man, string dir)
        {
            CDBHost local = CDBHost.GetLocal(man);
            CDBJob job = EngineDatabase.NewJob(man, "vm job", CDBJob.EType.Backup, local, dir);
            MainDs.BObjectsRow obj = man.GetBObject(1, local.Id, "vm1", "vm-16", "VirtualMachine");
            CDBBackup first = CDBBackup.Create(man, local.Id, job.Id, false);
            BackupPoint point = new BackupPoint { BackupId = first.Id, ObjectId = obj.id, Vbk = Path.Combine(dir, "vm job.vbk"), Vrb = Path.Combine(dir, "vm job.vrb") };
            // completed backups of the VM, as CBackupJob marks them
            CDBObjectInBackup older = CDBObjectInBackup.Create(man, obj.id, first, point.Vbk, null, InsideDir, DateTime.Now);
            older.IsCorrupted = false;
            CDBBackup second = CDBBackup.Create(man, local.Id, job.Id, false);
            first.TransformToRollback(second);
            CDBObjectInBackup newest = CDBObjectInBackup.Create(man, obj.id, second, point.Vbk, null, InsideDir, DateTime.Now);
            newest.IsCorrupted = false;
            MainDs.ObjectsInBackupsRow row = man.MainDS.ObjectsInBackups.FindByid(older.Id);
            row.filename = point.Vrb;
            row.next_id = newest.Id;
            man.Save();

            using (BackupClient client = ClientFactoryEx.StartClient(local, false, "test"))
            {
                Store(client, dir, job, first, point.Vbk, "", "first point");
                client.Text2Tar(client.Tar2Text(point.Vbk, InsideDir, "summary.xml"), point.Vrb, InsideDir, "summary.xml");
                Store(client, dir, job, second, point.Vbk, point.Vrb, "second point");
            }
            return point;
        }

        static void Store(BackupClient client, string dir, CDBJob job, CDBBackup backup, string vbk, string vrb, string text)
        {
            string disk = MakeDisk(dir, text);
            BackupSummary summary = new BackupSummary();
            summary.Summary.AddSummaryRow(job.Name, DateTime.Now, DateTime.Now, 1, new FileInfo(disk).Length, Guid.NewGuid(), backup.Id, job.Id, vbk, 0, vrb, false, "");
            BackupSummary.ObjectRow vm = summary.Object.AddObjectRow(summary.Summary[0], 1, "vm1", "vm-16", 0, false, "", "esx1", "vm1", "pool", backup.Host.Id, true);
            summary.Files.AddFilesRow(vm, "vm1-flat.vmdk", new FileInfo(disk).Length, true, "", true, DateTime.Now, true);
            client.BackupFile(disk, vbk, InsideDir, "vm1-flat.vmdk", vrb);
            client.Text2Tar(summary.SaveToString(), vbk, InsideDir, "summary.xml");
        }

        static string MakeDisk(string dir, string text)
        {
            string files = Path.Combine(dir, "guest"), part = Path.Combine(dir, "part.img"), disk = Path.Combine(dir, "vm1-flat.vmdk");
            Directory.CreateDirectory(files);
            File.WriteAllText(Path.Combine(files, "readme.txt"), text);
            File.Delete(part);
            Process.Start("mke2fs", "-q -t ext2 -d \"" + files + "\" \"" + part + "\" 1024").WaitForExit();
            byte[] fs = File.ReadAllBytes(part);
            byte[] mbr = new byte[512];
            mbr[446 + 4] = 0x83;
            BitConverter.GetBytes(1).CopyTo(mbr, 446 + 8);
            BitConverter.GetBytes(fs.Length / 512).CopyTo(mbr, 446 + 12);
            mbr[510] = 0x55;
            mbr[511] = 0xAA;
            File.WriteAllBytes(disk, mbr.Concat(fs).ToArray());
            return disk;
        }
    }

    /// <summary>
    /// Browsing an archive through CVbkManager: its files, the VM's summary, the chain.
    /// </summary>
    [Collection("engine")]
    public class VbkTests : IDisposable
    {
        readonly EngineDatabase _db = new EngineDatabase();
        readonly string _dir = Path.Combine(Path.GetTempPath(), "vbk-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void ListsArchiveFilesAndReadsVmSummary()
        {
            Directory.CreateDirectory(_dir);
            CDBManager man = _db.New();
            BackupPoint point = BackupPoint.Make(man, _dir);

            using (CVbkManager vbks = new CVbkManager(CDBHost.GetLocal(man)))
            {
                string[] names = vbks.GetFileDirectory(point.Vbk).Select(f => f.Name.Trim()).ToArray();
                Assert.Contains(BackupPoint.InsideDir + "/vm1-flat.vmdk", names);
                Assert.Contains(BackupPoint.InsideDir + "/summary.xml", names);

                CVbk vbk = vbks.GetVbk(point.Vbk);
                Assert.True(vbk.IsExists());
                CVbkVm vm = vbk.GetVm(BackupPoint.InsideDir);
                Assert.Equal("vm1", vm.Name);
                Assert.Equal("vm job", vm.JobName);
                Assert.True(vm.IsFull);

                // the chain: the older point in the rollback beside the archive, then its start
                CVbkVm previous = vm.GetPrevious();
                Assert.Equal(point.Vrb, previous.Vbk.FilePath);
                Assert.Equal(point.BackupId, previous.BackupId);
                Assert.Null(previous.GetPrevious());

                // a VM folder without a summary is reported, and the manager stays usable
                Assert.Throws<CommonTools.CommonException>(() => vbk.GetVm("other"));
                Assert.False(vbks.GetVbk(Path.Combine(_dir, "missing.vbk")).IsExists());
            }
        }

        public void Dispose()
        {
            _db.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
