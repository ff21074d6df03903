using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Cyleno.ESX.IO;
using Cyleno.ESX.XmlFramework;
using ElviVia;
using Xunit;

namespace Cyleno.Tests
{
    /// <summary>
    /// 013's file API and host commands against the loopback sshd: LibFactory uploads and starts the
    /// host-side helper (ixrerex.tar next to the assemblies), and FileManager / ESXManager run their
    /// stored scenarios through it. The firewall stand-in (stubs/esxcfg-firewall) is put on the
    /// host's PATH for the firewall test.
    /// </summary>
    [Collection("ssh")]
    public class EsxHostTests : IDisposable
    {
        private const string FirewallOnPath = "/usr/local/bin/esxcfg-firewall";
        private const string FirewallState = "/tmp/esxcfg-firewall.state";

        private readonly SshHost _ssh;
        private readonly CSshConnection _conn;
        private readonly PerlSoapProtocol _soap;
        private readonly string _dir;

        public EsxHostTests(SshHost ssh)
        {
            _ssh = ssh;
            _conn = new CSshConnection(ssh.Host, ssh.Port, ssh.User, ssh.Password, false, "", false);
            _soap = FileManager.GetPerlSoapProtocol(_conn);
            _dir = "/tmp/cyleno-esx-" + Guid.NewGuid().ToString("N");
        }

        public void Dispose()
        {
            try
            {
                if (FileManager.ExistsFileSystem(_soap, _dir))
                    FileManager.Delete(_soap, _dir);
            }
            finally
            {
                _soap.Dispose();
                _conn.Dispose();
            }
        }

        [Fact]
        public void FileJobs()
        {
            // mkdir gives the new folder's info; a second mkdir is an error on the host
            ESXDirectoryInfo dir = FileManager.CreateDirectory(_conn, _soap, _dir + "/");
            Assert.Equal(_dir, dir.FullName);
            Assert.Equal(FileSystemType.Folder, dir.Type);
            Assert.Throws<ESXIOExceptions>(() => FileManager.CreateDirectory(_conn, _soap, _dir));
            ESXDirectoryInfo sub = dir.CreateSubdirectory("sub");
            Assert.Equal(_dir + "/sub", sub.FullName);

            string text = "first line\nsecond \"line\" <&>\n";
            string output;
            Assert.Equal(0, ESXManager.RunCommand(_soap, "printf '" + text.Replace("\n", "\\n") + "' > " + _dir + "/a.txt", out output));

            // list a folder, stat an item, and find an item's folder again
            List<ESXFileSystemInfo> items = dir.GetFileSystemItems();
            Assert.Equal(new[] { "a.txt", "sub" }, items.Select(i => i.Name).OrderBy(n => n).ToArray());
            ESXFileSystemInfo listed = items.Single(i => i.Name == "a.txt");
            Assert.IsType<ESXFileInfo>(listed);
            Assert.Equal(text.Length, listed.Size);
            Assert.Equal(_ssh.User, listed.Owner);
            Assert.Equal(_dir, ((ESXFileInfo)listed).GetDirectoryName());
            Assert.True(Math.Abs((listed.Changed - DateTime.Now).TotalMinutes) < 5);
            Assert.True(FileManager.GetDirectories(_conn, _soap, _dir).Single().HasSubDirs == false);
            Assert.Single(FileManager.GetFiles(_conn, _soap, _dir, "*.txt"));
            ESXFileSystemInfo stat = FileManager.GetFileSystemItem(_conn, _soap, _dir + "/a.txt");
            Assert.Equal(_dir + "/a.txt", stat.FullName);
            Assert.Equal("/", FileManager.GetDirectoryRoot(_conn, _soap).FullName);

            Assert.Equal(text, FileManager.ReadAllText(_soap, _dir + "/a.txt"));

            // copy, refuse to copy onto an existing file, rename (move), exists, delete
            FileManager.Copy(_soap, _dir + "/a.txt", _dir + "/b.txt");
            Assert.Throws<ESXFileOrDirectoryCopyExceptions>(() => FileManager.Copy(_soap, _dir + "/a.txt", _dir + "/b.txt"));
            ESXFileSystemInfo renamed = FileManager.GetFileSystemItem(_conn, _soap, _dir + "/b.txt").Rename(_dir + "/sub/c.txt");
            Assert.Equal(_dir + "/sub/c.txt", renamed.FullName);
            Assert.False(FileManager.ExistsFileSystem(_soap, _dir + "/b.txt"));
            Assert.True(FileManager.ExistsFileSystem(_soap, _dir + "/sub/c.txt"));
            Assert.Equal(text, FileManager.ReadAllText(_soap, _dir + "/sub/c.txt"));

            dir.DeleteSubItems(new[] { "sub" });
            Assert.False(FileManager.ExistsFileSystem(_soap, _dir + "/sub"));
            Assert.Single(dir.GetFileSystemItems());
        }

        [Fact]
        public void HostErrorsComeBackAsTheCodeReportsThem()
        {
            FileManager.CreateDirectory(_conn, _soap, _dir);
            string missing = _dir + "/missing.txt";

            var delete = Assert.Throws<ESXFileOrDirectoryDeleteExceptions>(() => FileManager.Delete(_soap, missing));
            Assert.Contains(missing, delete.Message);
            Assert.Throws<ESXFileOrDirectoryNotFoundExceptions>(() => FileManager.GetFileSystemItem(_conn, _soap, missing));
            Assert.Throws<ESXFileOrDirectoryNotFoundExceptions>(() => FileManager.GetFileSystemItems(_conn, _soap, missing));
            Assert.Throws<ESXFileOrDirectoryNotFoundExceptions>(() => FileManager.ReadAllText(_soap, missing));
            Assert.Throws<ESXFileOrDirectoryMoveExceptions>(() => FileManager.Move(_soap, missing, _dir + "/x"));
            Assert.Throws<CommonTools.CommonException>(() => ESXManager.Chmod(_soap, "0644", missing));

            // the helper keeps answering after errors
            Assert.True(FileManager.ExistsFileSystem(_soap, _dir));
        }

        [Fact]
        public void DfAndFreeSpace()
        {
            List<DfInfo> dfs = FileManager.GetDfInfos(_conn, _soap);
            DfInfo root = dfs.First(d => d.MountPoint == "/");
            Assert.True(root.Size > 0 && root.Available > 0 && root.Used <= root.Size);
            Assert.Equal(_ssh.Host, root.HostName);

            ESXDirectoryInfo dir = FileManager.CreateDirectory(_conn, _soap, _dir);
            long free = dir.FreeSpace;
            Assert.True(free > 0 && free < long.MaxValue);
        }

        [Fact]
        public void RunCommandChmodChown()
        {
            string output;
            Assert.Equal(3, ESXManager.RunCommand(_soap, "echo hello; echo ignored >&2; exit 3", out output));
            Assert.Equal("hello\n", output);

            FileManager.CreateDirectory(_conn, _soap, _dir);
            string file = _dir + "/f";
            ESXManager.RunCommand(_soap, "touch " + file, out output);
            Assert.Equal(1, ESXManager.Chmod(_soap, "0640", file));
            Assert.Equal("0640", FileManager.GetFileSystemItem(_conn, _soap, file).RightsRaw);
            Assert.Equal("rw-r-----", FileManager.GetFileSystemItem(_conn, _soap, file).Rights);
            Assert.Equal(1, ESXManager.Chown(_soap, _ssh.User, _ssh.User, file));
            Assert.Equal(_ssh.User, FileManager.GetFileSystemItem(_conn, _soap, file).Group);
        }

        [Fact]
        public void FirewallPorts()
        {
            InstallFirewallStandIn();
            try
            {
                const int port = 2511;
                Assert.False(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.IsPortOpenIn, port));
                Assert.True(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.OpenPortIn, port));
                Assert.True(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.IsPortOpenIn, port));
                Assert.False(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.IsPortOpenOut, port));
                Assert.True(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.OpenPortOut, port));
                Assert.True(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.ClosePortIn, port));
                Assert.False(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.IsPortOpenIn, port));
                Assert.True(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.IsPortOpenOut, port));
                Assert.True(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.ClosePortOut, port));

                // the sshd the helper runs under holds its port
                Assert.True(ESXManager.CommandFirewall(_soap, ESXManager.FirewallOperations.IsPortInUse, _ssh.Port));
            }
            finally
            {
                File.Delete(FirewallOnPath);
                File.Delete(FirewallState);
            }
        }

        /// <summary>
        /// Puts the esxcfg-firewall stand-in on the PATH of the test host's SSH sessions (the tests
        /// run as root) with an empty port list.
        /// </summary>
        private static void InstallFirewallStandIn([CallerFilePath] string source = "")
        {
            string standIn = Path.Combine(Path.GetDirectoryName(source), "..", "..", "stubs", "esxcfg-firewall", "esxcfg-firewall");
            File.Copy(standIn, FirewallOnPath, true);
            File.Delete(FirewallState);
            using (var chmod = System.Diagnostics.Process.Start("chmod", "755 " + FirewallOnPath))
            {
                chmod.WaitForExit();
            }
        }
    }
}
