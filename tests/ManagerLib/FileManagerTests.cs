using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonTools;
using Cyleno.ESX.IO;
using ElviVia;
using IxreRex;
using SyraVo;
using Xunit;
using EConfirmFileReplace = SyraVo.EConfirmFileReplace;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// The file-manager operations SOperationManager gives a view: copy and move with overwrite
    /// prompts, free-space check and cancel; rename and delete; on the local disk, a datastore of
    /// the stand-in VI host (API 2.5) and the loopback SSH host.
    /// </summary>
    [Collection("engine")]
    public class FileManagerTests : IDisposable
    {
        readonly SshHost _ssh;
        readonly string _dir = Path.Combine(Path.GetTempPath(), "fm-" + Guid.NewGuid().ToString("N"));

        public FileManagerTests(SshHost ssh)
        {
            _ssh = ssh;
            Directory.CreateDirectory(_dir);
            // the agent on the SSH host runs as the test account
            System.Diagnostics.Process.Start("chmod", "777 " + _dir).WaitForExit();
        }

        /// <summary>
        /// Runs the operation with the given answer to every prompt; returns the prompts asked.
        /// </summary>
        static List<CConfirmationInfo> Run(IOperation op, EConfirmFileReplace answer)
        {
            List<CConfirmationInfo> asked = new List<CConfirmationInfo>();
            int completed = 0;
            op.ConfirmationEvent += info => { asked.Add(info); return answer; };
            op.CompleteEvent += info => completed++;
            op.Do();
            Assert.True(completed > 0);
            return asked;
        }

        static List<IFileSystemItem> Items(params IFileSystemItem[] items)
        {
            return items.ToList();
        }

        string Local(string name, string text)
        {
            string path = Path.Combine(_dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void LocalCopyMoveRenameDeleteWithPromptsFreeSpaceAndCancel()
        {
            LocalFolder target = new LocalFolder(Path.Combine(_dir, "target"));
            string a = Local("src/a.txt", "new a");
            Local("src/sub/b.txt", "b");
            Local("target/a.txt", "old a");

            // the existing file is replaced when the prompt says so; the folder is copied whole
            List<CConfirmationInfo> asked = Run(SOperationManager.GetCopyOperation(Items(new LocalFile(a), new LocalFolder(Path.Combine(_dir, "src/sub"))), target), EConfirmFileReplace.EConfirmFileReplace);
            Assert.Equal(EConfirmationDisplayType.File, asked.Single().Type);
            Assert.Equal(Path.Combine(_dir, "target/a.txt"), asked.Single().Item2.FullPath);
            Assert.Equal("new a", File.ReadAllText(Path.Combine(_dir, "target/a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(_dir, "target/sub/b.txt")));

            // skipped: the target keeps its content, and a move keeps the skipped source
            File.WriteAllText(a, "newer a");
            Run(SOperationManager.GetMoveOperation(Items(new LocalFile(a)), target), EConfirmFileReplace.EConfirmFileReplaceSkip);
            Assert.Equal("new a", File.ReadAllText(Path.Combine(_dir, "target/a.txt")));
            Assert.True(File.Exists(a));

            // a move without conflicts deletes the source
            Run(SOperationManager.GetMoveOperation(Items(new LocalFolder(Path.Combine(_dir, "src/sub"))), new LocalFolder(Path.Combine(_dir, "moved"))), EConfirmFileReplace.Cancel);
            Assert.False(Directory.Exists(Path.Combine(_dir, "src/sub")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(_dir, "moved/sub/b.txt")));

            SOperationManager.GetRenameOperation(new LocalFile(Path.Combine(_dir, "target/a.txt")), "c.txt").Do();
            Assert.Equal("new a", File.ReadAllText(Path.Combine(_dir, "target/c.txt")));
            SOperationManager.GetDeleteOperation(new LocalFolder(Path.Combine(_dir, "target/sub"))).Do();
            Assert.False(Directory.Exists(Path.Combine(_dir, "target/sub")));

            // not enough free space in the target: nothing is copied
            LocalFolder full = new LocalFolder(Path.Combine(_dir, "full")) { FreeSpace = 3 };
            Assert.Throws<CommonException>(() => SOperationManager.GetCopyOperation(Items(new LocalFile(a)), full).Do());
            Assert.Empty(Directory.GetFiles(Path.Combine(_dir, "full")));

            // a folder is not copied into a folder below itself
            LocalFolder inner = new LocalFolder(Path.Combine(_dir, "target/inner"));
            Assert.Throws<CommonException>(() => SOperationManager.GetCopyOperation(Items(new LocalFolder(Path.Combine(_dir, "target"))), inner).Do());
            Assert.Empty(Directory.GetFileSystemEntries(inner.FullPath));

            // cancel during the copy of a large file: the partial target goes, the source stays
            string big = Path.Combine(_dir, "big.bin");
            File.WriteAllBytes(big, new byte[5 * 1024 * 1024]);
            IOperation copy = SOperationManager.GetCopyOperation(Items(new LocalFile(big)), full);
            full.FreeSpace = long.MaxValue;
            copy.ProgressEvent += info => copy.Cancel();
            Run(copy, EConfirmFileReplace.Cancel);
            Assert.Empty(Directory.GetFiles(Path.Combine(_dir, "full")));
            Assert.True(File.Exists(big));
        }

        [Fact]
        public void DatastoreCopyMoveRenameDeleteThroughTheHostsFileManager()
        {
            using (ViHost vi = new ViHost(d => ViHost.CreateVm(d, "vm1"), "2.5.0", false))
            using (CSoapConnection conn = new CSoapConnection(vi.Host, vi.Port, vi.User, vi.Password, false, null, 0))
            {
                CVm vm = CHierarchyHelper.SearchByType<CVm>(conn.GetHierarchy().HostsAndVms(), CEntity.EType.VirtualMachine).Single(v => v.Name == "vm1");
                CSoapDatastore ds = CSoapDatastore.Create(conn, vm.VmxFile.DatastoreRef, vm.VmxFile.DatacenterRef);
                Directory.CreateDirectory(Path.Combine(vi.DatastoreDir, "copies"));
                File.WriteAllText(Path.Combine(vi.DatastoreDir, "copies/vm1.vmx"), "old");
                SoapFolder copies = new SoapFolder(CSoapDatastoreDirectory.Get(ds, "[ds1] copies"));
                string vmx = File.ReadAllText(Path.Combine(vi.DatastoreDir, "vm1/vm1.vmx"));

                List<CConfirmationInfo> asked = Run(SOperationManager.GetCopyOperation(Items(new SoapFile(CSoapDatastoreFile.Get(ds, "[ds1] vm1/vm1.vmx"))), copies), EConfirmFileReplace.EConfirmFileReplaceYesToAll);
                Assert.Single(asked);
                Assert.Equal(vmx, File.ReadAllText(Path.Combine(vi.DatastoreDir, "copies/vm1.vmx")));

                Run(SOperationManager.GetMoveOperation(Items(new SoapFile(CSoapDatastoreFile.Get(ds, "[ds1] vm1/vm1.vmdk"))), copies), EConfirmFileReplace.Cancel);
                Assert.True(File.Exists(Path.Combine(vi.DatastoreDir, "copies/vm1.vmdk")));
                Assert.False(File.Exists(Path.Combine(vi.DatastoreDir, "vm1/vm1.vmdk")));

                SOperationManager.GetRenameOperation(new SoapFile(CSoapDatastoreFile.Get(ds, "[ds1] copies/vm1.vmx")), "renamed.vmx").Do();
                Assert.Equal(vmx, File.ReadAllText(Path.Combine(vi.DatastoreDir, "copies/renamed.vmx")));

                SOperationManager.GetDeleteOperation(copies).Do();
                Assert.False(Directory.Exists(Path.Combine(vi.DatastoreDir, "copies")));
            }
        }

        [Fact]
        public void SshHostCopyAndMoveThroughAgentsRenameDelete()
        {
            string a = Local("a.txt", "from here");
            Directory.CreateDirectory(Path.Combine(_dir, "back"));
            using (CSshConnection conn = new CSshConnection(_ssh.Host, _ssh.Port, _ssh.User, _ssh.Password, false, "", false))
            {
                PerlSoapProtocol soap = FileManager.GetPerlSoapProtocol(conn);
                string remote = _dir + "/remote";
                SshFolder folder = new SshFolder(FileManager.CreateDirectory(conn, soap, remote));
                FileManager.CreateDirectory(conn, soap, remote + "/old");
                System.Diagnostics.Process.Start("chmod", "666 " + Local("remote/a.txt", "old")).WaitForExit();

                // local -> SSH host through an agent pair, replacing the file there
                Assert.Single(Run(SOperationManager.GetCopyOperation(Items(new LocalFile(a)), folder), EConfirmFileReplace.EConfirmFileReplace));
                Assert.Equal("from here", File.ReadAllText(Path.Combine(_dir, "remote/a.txt")));

                SOperationManager.GetRenameOperation(new SshFile(FileManager.GetFileSystemItem(conn, soap, remote + "/a.txt")), "b.txt").Do();
                Assert.True(File.Exists(Path.Combine(_dir, "remote/b.txt")));
                Assert.False(File.Exists(Path.Combine(_dir, "remote/a.txt")));

                // SSH host -> local, moved: the file on the host goes
                Run(SOperationManager.GetMoveOperation(Items(new SshFile(FileManager.GetFileSystemItem(conn, soap, remote + "/b.txt"))), new LocalFolder(Path.Combine(_dir, "back"))), EConfirmFileReplace.Cancel);
                Assert.Equal("from here", File.ReadAllText(Path.Combine(_dir, "back/b.txt")));
                Assert.False(File.Exists(Path.Combine(_dir, "remote/b.txt")));

                SOperationManager.GetDeleteOperation(new SshFolder((ESXDirectoryInfo)FileManager.GetFileSystemItem(conn, soap, remote + "/old"))).Do();
                Assert.False(Directory.Exists(Path.Combine(_dir, "remote/old")));
            }
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
