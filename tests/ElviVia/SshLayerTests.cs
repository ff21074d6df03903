using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ElviVia;
using Xunit;

namespace Cyleno.Tests
{
    /// <summary>
    /// The SSH layer of 006 (CSshConnection, SSHC channels, ExecCommand) and the protocols on it,
    /// against the loopback sshd of the "ssh" fixture. The "remote" host is this machine, so uploaded
    /// files are checked in place.
    /// </summary>
    [Collection("ssh")]
    public class SshLayerTests
    {
        private readonly SshHost _ssh;

        public SshLayerTests(SshHost ssh)
        {
            _ssh = ssh;
        }

        private CSshConnection Connect()
        {
            return new CSshConnection(_ssh.Host, _ssh.Port, _ssh.User, _ssh.Password, false, null, false);
        }

        [Fact]
        public void RunCommand_ReturnsStdoutAndStderrApart()
        {
            using (CSshConnection conn = Connect())
            {
                LibFactory.FullAnswer fa = LibFactory.RunCommand(conn, "id -un; echo oops >&2");

                Assert.Equal(_ssh.User + "\n", fa.Answer);
                Assert.Equal("oops\n", fa.StdError);
                // The agents meet at the addresses of the SSH session's two ends.
                Assert.Equal("127.0.0.1", conn.RemoteIP.ToString());
                Assert.Equal("127.0.0.1", conn.LocalIP.ToString());
            }
        }

        [Theory]
        [InlineData(0, "0666")]
        [InlineData(100, "0755")]
        [InlineData(32766, "0640")]
        [InlineData(32768, "0755")]
        [InlineData(65536, "0600")]
        [InlineData(1000003, "0755")]
        public void ScpPut_CopiesFileByteExactWithMode(int size, string mode)
        {
            byte[] content = new byte[size];
            new Random(size).NextBytes(content);
            string local = Path.GetTempFileName();
            // A quote and a space in the name: the remote path must be quoted for the shell.
            string remote = "/tmp/cyleno scp 'q' " + Guid.NewGuid().ToString("N");
            try
            {
                File.WriteAllBytes(local, content);
                using (CSshConnection conn = Connect())
                {
                    SCPProtocol scp = new SCPProtocol(SCPDirection.ToRemote, local, remote, mode);
                    conn.OpenEXEC(scp);
                    scp.WaitUntilDone();

                    LibFactory.FullAnswer fa = LibFactory.RunCommand(conn, "stat -c %a \"" + remote + "\"");
                    Assert.Equal(mode.TrimStart('0') + "\n", fa.Answer);
                }
                Assert.Equal(content, File.ReadAllBytes(remote));
            }
            finally
            {
                File.Delete(local);
                File.Delete(remote);
            }
        }

        [Fact]
        public void ScpPut_ToUnwritablePlace_ThrowsScpException()
        {
            string local = Path.GetTempFileName();
            try
            {
                File.WriteAllText(local, "data");
                using (CSshConnection conn = Connect())
                {
                    SCPProtocol scp = new SCPProtocol(SCPDirection.Put, local, "/nonexistent-dir/file");
                    conn.OpenEXEC(scp);

                    SCPException e = Assert.Throws<SCPException>(() => scp.WaitUntilDone());
                    Assert.Contains("nonexistent-dir", e.Message);
                }
            }
            finally
            {
                File.Delete(local);
            }
        }

        [Fact]
        public void PerlSoap_ReadyMarkerThenRequestReply()
        {
            // A helper that says ready with the delimiter, then answers each request with its
            // upper-cased text followed by the delimiter.
            const string helper = "perl -e '$|=1; print \"__XML__END__\"; my $r=\"\"; " +
                "while(<STDIN>){ if(/^__XML__END__$/){ chomp $r; print uc($r), \"__XML__END__\"; $r=\"\"; } else { $r.=$_; } }'";
            using (CSshConnection conn = Connect())
            using (PerlSoapProtocol psp = new PerlSoapProtocol(helper))
            {
                conn.OpenEXEC(psp);
                psp.WaitReady();

                Assert.Equal("<A>1</A>", psp.ExecuteRequest("<a>1</a>", 10000));
                Assert.Equal("<B/>", psp.ExecuteRequest("<b/>", 10000));
            }
        }

        [Fact]
        public void PerlSoap_HelperEndingBeforeReady_FailsAtOnceWithItsOutput()
        {
            using (CSshConnection conn = Connect())
            using (PerlSoapProtocol psp = new PerlSoapProtocol("echo cannot start helper"))
            {
                conn.OpenEXEC(psp);

                PerlSoapException e = Assert.Throws<PerlSoapException>(() => psp.WaitReady());
                Assert.Contains("cannot start helper", e.Message);
            }
        }

        [Fact]
        public void Connect_Failures_AreReportedByKind()
        {
            Assert.Throws<ElviVia.SSHC.SSHException>(() =>
                new CSshConnection(_ssh.Host, _ssh.Port, _ssh.User, "wrong-password", false, null, false));

            TcpListener l = new TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int closedPort = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Assert.Throws<SocketException>(() =>
                new CSshConnection(_ssh.Host, closedPort, _ssh.User, _ssh.Password, false, null, false));
        }

        [Fact]
        public void Elevation_SuWithRootPassword_AndSudoOnlyWhileEnabled()
        {
            Assert.True(_ssh.RootPassword != null, "root has a password of its own; the test cannot su");
            Assert.True(File.Exists("/usr/bin/sudo"), "sudo is not installed");

            using (CSshConnection conn = new CSshConnection(_ssh.Host, _ssh.Port, _ssh.User, _ssh.Password, true, _ssh.RootPassword, true))
            {
                Assert.True(conn.NeedToElevate);
                Assert.Equal("0", ExecUtils.RunSU(conn, "id -u").Trim());

                const string sudo = "sudo -n id -u";
                using (new SudoEnabler(conn))
                {
                    Assert.Equal("0\n", LibFactory.RunCommand(conn, sudo).Answer);
                }
                Assert.NotEqual("", LibFactory.RunCommand(conn, sudo).StdError);
            }

            using (CSshConnection conn = new CSshConnection(_ssh.Host, _ssh.Port, _ssh.User, _ssh.Password, true, "wrong-password", true))
            {
                Assert.Throws<ElviVia.SSHC.SSHException>(() => ExecUtils.RunSU(conn, "id -u"));
            }
        }

        [Fact]
        public void ClearCache_ClosesCachedSessions()
        {
            string first;
            using (CSshConnection conn = Connect())
            {
                first = LibFactory.RunCommand(conn, "echo $SSH_CONNECTION").Answer;
            }

            CSshConnection again = Connect();
            // A disposed connection's session is reused by the next one with the same credentials.
            Assert.Equal(first, LibFactory.RunCommand(again, "echo $SSH_CONNECTION").Answer);
            ExecCommand running = new ExecCommand("sleep 20");
            again.OpenEXEC(running);

            CSshConnection.ClearCache();

            Thread waiter = new Thread(running.WaitUntilDone);
            waiter.Start();
            Assert.True(waiter.Join(10000), "the running command's channel was not closed");
            using (CSshConnection fresh = Connect())
            {
                Assert.NotEqual(first, LibFactory.RunCommand(fresh, "echo $SSH_CONNECTION").Answer);
            }
        }
    }
}
