using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cyleno.Controls;
using Cyleno.ESX.IO;
using ElviVia;
using Xunit;

namespace Cyleno.Tests
{
    /// <summary>
    /// FileCopyManager between this machine and the loopback SSH host, with the logins given
    /// through OnGetHostCredential: up, back down, and host to host in "Get" mode (the source
    /// host is the transfer server). The host is reached as "127.0.0.1" and as "localhost", so
    /// the two names can get different logins. The file list's own Copy and Paste copy on the host.
    /// </summary>
    [Collection("ssh")]
    public class EsxCopyTests : IDisposable
    {
        private readonly SshHost _ssh;
        private readonly string _local = Path.Combine(Path.GetTempPath(), "esxcopy-" + Guid.NewGuid().ToString("N"));
        private readonly string _remote = "/tmp/esxcopy-" + Guid.NewGuid().ToString("N");
        private readonly CSshConnection _conn, _conn2;
        private readonly PerlSoapProtocol _soap, _soap2;
        private readonly EventHandler<FileCopyManager.GetHostCredentialEventArgs> _credentials;

        public EsxCopyTests(SshHost ssh)
        {
            _ssh = ssh;
            Directory.CreateDirectory(_local);
            _conn = new CSshConnection(ssh.Host, ssh.Port, ssh.User, ssh.Password, false, "", false);
            _soap = FileManager.GetPerlSoapProtocol(_conn);
            _conn2 = new CSshConnection("localhost", ssh.Port, ssh.User, ssh.Password, false, "", false);
            _soap2 = FileManager.GetPerlSoapProtocol(_conn2);
            _credentials = (s, e) =>
            {
                HostCredential hc = new HostCredential();
                hc.HostName = e.HostName;
                hc.Port = _ssh.Port;
                hc.User = _ssh.User;
                hc.Password = _ssh.Password;
                hc.IsFtServer = e.HostName == "localhost";
                e.SetHostCredential(hc);
            };
            FileCopyManager.OnGetHostCredential += _credentials;
        }

        public void Dispose()
        {
            FileCopyManager.OnGetHostCredential -= _credentials;
            FileManager.Delete(_soap, _remote);
            _soap.Dispose();
            _soap2.Dispose();
            _conn.Dispose();
            _conn2.Dispose();
            Directory.Delete(_local, true);
        }

        private static void Copy(IFileSystemInfo source, IDirectoryInfo target, TypeCopyOperation expected)
        {
            using (FileCopyManager man = new FileCopyManager(new[] { source }, target))
            {
                Assert.Equal(expected, man.TypeCopyOperation);
                man.StartCopy();
            }
        }

        [Fact]
        public void CopiesKeepTheirDirection()
        {
            string file = Path.Combine(_local, "up.txt");
            File.WriteAllText(file, "from this machine");
            ESXDirectoryInfo a = FileManager.CreateDirectory(_conn, _soap, _remote);
            ESXDirectoryInfo b = a.CreateSubdirectory("b");

            Copy(new WinFile(new FileInfo(file)), new EsxDirectory(a), TypeCopyOperation.WinToEsx);
            Assert.Equal("from this machine", File.ReadAllText(_remote + "/up.txt"));

            // host to host: the source, reached as "localhost", is the transfer server
            ESXFileInfo up = (ESXFileInfo)FileManager.GetFileSystemItem(_conn2, _soap2, _remote + "/up.txt");
            Copy(new EsxFile(up), new EsxDirectory(b), TypeCopyOperation.Esx1ToEsx2);
            Assert.Equal("from this machine", File.ReadAllText(_remote + "/b/up.txt"));

            ESXFileInfo down = (ESXFileInfo)FileManager.GetFileSystemItem(_conn, _soap, _remote + "/b/up.txt");
            Directory.CreateDirectory(Path.Combine(_local, "back"));
            Copy(new EsxFile(down), new WinDirectory(Path.Combine(_local, "back")), TypeCopyOperation.EsxToWin);
            Assert.Equal("from this machine", File.ReadAllText(Path.Combine(_local, "back", "up.txt")));
        }

        /// <summary>Selects the list's item named <paramref name="item"/> and runs the control's handler.</summary>
        private static void Click(Control list, string item, string handler)
        {
            ListView view = (ListView)list.GetType().GetField("listViewFileSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            foreach (ListViewItem i in view.Items)
                i.Selected = i.Text == item;
            list.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { null, EventArgs.Empty });
        }

        /// <summary>The file list, and the folder-selection list with its default Filter.</summary>
        [Theory]
        [InlineData(typeof(FileSystemListView))]
        [InlineData(typeof(FileSelectView))]
        public void ListCopyPastesIntoSelectedFolder(Type control)
        {
            ESXDirectoryInfo a = FileManager.CreateDirectory(_conn, _soap, _remote);
            a.CreateSubdirectory("b");
            File.WriteAllText(_remote + "/x.txt", "pasted");
            using (Form form = new Form())
            {
                dynamic list = Activator.CreateInstance(control);
                form.Controls.Add((Control)list);
                form.Show();
                list.DDBuffer = new PublicBuffer();
                list.ParentDirectoryNode = new ESXDirectoryNode(a);
                list.Refresh(true);
                // Cancel in the progress window once the file is complete: the file stays
                EventHandler<FileCopyManager.CompleteFileCopyEventArgs> cancel = (s, e) => form.Invoke((Action)(() =>
                {
                    Form copy = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "frmCopyProcess");
                    copy.GetType().GetMethod("btnCopyCancel_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(copy, new object[] { null, EventArgs.Empty });
                }));
                FileCopyManager.OnCompleteFileCopy += cancel;
                Click((Control)list, "x.txt", "toolStripMenuItemContextCopy_Click");
                Click((Control)list, "b", "toolStripMenuItemContextPaste_Click");
                // Paste returns once the copy has started; its progress window closes at the end
                for (int i = 0; i < 600 && Application.OpenForms.Count > 1; i++)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
                FileCopyManager.OnCompleteFileCopy -= cancel;
                // The control's handler of the manager's static completion event outlives its form
                typeof(FileCopyManager).GetEvent("OnCompleteFileCopy").RemoveEventHandler(null,
                    Delegate.CreateDelegate(typeof(EventHandler<FileCopyManager.CompleteFileCopyEventArgs>), (object)list, "CompleteFileCopy"));
            }
            Assert.Equal("pasted", File.ReadAllText(_remote + "/b/x.txt"));
        }
    }
}
