using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Cyleno.Tests
{
    /// <summary>
    /// Test fixture: an OpenSSH server (Debian's /usr/sbin/sshd) on 127.0.0.1, the "remote host" of the
    /// SSH layer. It uses an sshd that is already running when CYLENO_SSH_PORT names its port (for
    /// example one started by CI); otherwise it starts its own on a free port with its own config and
    /// host keys in a temp folder, and stops it in Dispose. Either way the test account
    /// <see cref="User"/> logs in with <see cref="Password"/> (created with useradd when missing; the
    /// tests run as root), and root gets <see cref="RootPassword"/> for su when it has none.
    /// Use it with [Collection("ssh")] and a constructor parameter SshHost.
    /// </summary>
    public class SshHost : IDisposable
    {
        public const string TestUser = "cylenotest";
        public const string TestPassword = "Cyleno-test-1";

        public const string TestRootPassword = "Cyleno-root-1";

        public string User { get { return TestUser; } }
        public string Password { get { return TestPassword; } }
        /// <summary>
        /// Root's password for su, the elevation the stored credentials carry: set to
        /// TestRootPassword when root has none (locked); null when root keeps a password of its own.
        /// </summary>
        public string RootPassword { get; private set; }

        public string Host { get { return "127.0.0.1"; } }
        public int Port { get; private set; }
        /// <summary>Folder the test account may write to on the "remote" side.</summary>
        public string RemoteTmp { get { return "/tmp"; } }

        private Process _sshd;
        private string _dir;

        public SshHost()
        {
            EnsureAccount();
            RootPassword = EnsureRootPassword();

            string env = Environment.GetEnvironmentVariable("CYLENO_SSH_PORT");
            int port;
            if (!String.IsNullOrEmpty(env) && Int32.TryParse(env, out port) && IsSshd(port))
            {
                Port = port;
                return;
            }
            StartOwn();
        }

        private static void EnsureAccount()
        {
            if (Run("id", "-u " + TestUser) != 0)
            {
                Run("useradd", "-m -s /bin/sh " + TestUser);
            }
            Run("chpasswd", null, TestUser + ":" + TestPassword + "\n");
        }

        private static string EnsureRootPassword()
        {
            string hash = null;
            foreach (string line in File.ReadAllLines("/etc/shadow"))
            {
                if (line.StartsWith("root:"))
                    hash = line.Split(':')[1];
            }
            if (hash == null)
                return null;
            if (hash.Length == 0 || hash.StartsWith("*") || hash.StartsWith("!"))
            {
                Run("chpasswd", null, "root:" + TestRootPassword + "\n");
                return TestRootPassword;
            }
            // Set by an earlier run?
            bool ours = Run("perl", "-e 'exit(crypt($ARGV[0], $ARGV[1]) eq $ARGV[1] ? 0 : 1)' " + TestRootPassword + " '" + hash + "'") == 0;
            return ours ? TestRootPassword : null;
        }

        private void StartOwn()
        {
            if (!File.Exists("/usr/sbin/sshd"))
                throw new InvalidOperationException("/usr/sbin/sshd is missing: install Debian's openssh-server");

            _dir = Path.Combine(Path.GetTempPath(), "cyleno-sshd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            // sshd's privilege separation folder
            Directory.CreateDirectory("/run/sshd");

            string key = Path.Combine(_dir, "host_ed25519_key");
            Run("ssh-keygen", "-q -t ed25519 -N \"\" -f " + key);

            Port = FreePort();
            string config = Path.Combine(_dir, "sshd_config");
            File.WriteAllText(config,
                "Port " + Port + "\n" +
                "ListenAddress 127.0.0.1\n" +
                "HostKey " + key + "\n" +
                "PidFile " + Path.Combine(_dir, "sshd.pid") + "\n" +
                "UsePAM no\n" +
                "PasswordAuthentication yes\n" +
                "KbdInteractiveAuthentication no\n" +
                "PubkeyAuthentication no\n" +
                "PermitRootLogin no\n" +
                "StrictModes no\n" +
                "AllowUsers " + TestUser + "\n" +
                "MaxSessions 30\n" +
                "MaxStartups 100\n" +
                "Subsystem sftp internal-sftp\n");

            ProcessStartInfo psi = new ProcessStartInfo("/usr/sbin/sshd",
                "-D -f " + config + " -E " + Path.Combine(_dir, "sshd.log"));
            psi.UseShellExecute = false;
            _sshd = Process.Start(psi);

            for (int i = 0; i < 100; i++)
            {
                if (IsSshd(Port))
                    return;
                if (_sshd.HasExited)
                    break;
                Thread.Sleep(100);
            }
            string log = File.Exists(Path.Combine(_dir, "sshd.log")) ? File.ReadAllText(Path.Combine(_dir, "sshd.log")) : "";
            Dispose();
            throw new InvalidOperationException("sshd did not start: " + log);
        }

        /// <summary>True when an SSH server answers with its banner on 127.0.0.1:port.</summary>
        private static bool IsSshd(int port)
        {
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    c.Connect(IPAddress.Loopback, port);
                    c.ReceiveTimeout = 2000;
                    byte[] b = new byte[4];
                    int n = c.GetStream().Read(b, 0, 4);
                    return n == 4 && Encoding.ASCII.GetString(b) == "SSH-";
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static int Run(string file, string args, string input = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args ?? "");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = input != null;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                if (input != null)
                {
                    p.StandardInput.Write(input);
                    p.StandardInput.Close();
                }
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        public void Dispose()
        {
            if (_sshd != null)
            {
                try
                {
                    if (!_sshd.HasExited)
                    {
                        _sshd.Kill();
                        _sshd.WaitForExit(5000);
                    }
                }
                catch (Exception) { }
                _sshd.Dispose();
                _sshd = null;
            }
            if (_dir != null)
            {
                try { Directory.Delete(_dir, true); } catch (Exception) { }
                _dir = null;
            }
        }
    }

    [CollectionDefinition("ssh")]
    public class SshCollection : ICollectionFixture<SshHost>
    {
    }
}
