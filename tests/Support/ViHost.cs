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
    /// Test fixture: the stand-in VI host (stubs/ViHost, build/Debug/ViHost.exe) on 127.0.0.1, reached
    /// as https://localhost:<see cref="Port"/>/sdk with <see cref="User"/>/<see cref="Password"/>.
    /// Its one datastore "[ds1]" is the folder <see cref="DatastoreDir"/>, made as
    /// /vmfs/volumes/&lt;uuid&gt; (the host's own path for it, so the SSH host sees the same files at
    /// the datastore's ScPath; a temp folder when /vmfs cannot be written). The VMs are the folders
    /// with a .vmx found there at start: the fixture seeds "vm1" (see <see cref="CreateVm"/>).
    /// The client trusts the host's certificate through Mono's trust store: the fixture makes a test
    /// CA and a localhost certificate once (openssl, kept in &lt;temp&gt;/cyleno-vihost-cert) and adds the
    /// CA to Mono's user trust store (as `cert-sync --user` does, keeping the other entries). Use it with [Collection("vihost")] and a constructor parameter ViHost;
    /// <see cref="Log"/> holds the calls the host served (user events as "LogUserEvent &lt;ref&gt; &lt;msg&gt;").
    /// </summary>
    public class ViHost : IDisposable
    {
        public const string TestUser = "root";
        public const string TestPassword = "ViHost-test-1";

        public string Host { get { return "localhost"; } }
        public int Port { get; private set; }
        public string User { get { return TestUser; } }
        public string Password { get { return TestPassword; } }
        public string DatastoreName { get { return "ds1"; } }
        public string DatastoreUuid { get; private set; }
        public string DatastoreDir { get; private set; }

        private Process _process;
        private readonly StringBuilder _log = new StringBuilder();
        private readonly ManualResetEvent _ready = new ManualResetEvent(false);

        public string Log { get { lock (_log) return _log.ToString(); } }

        public ViHost() : this(dir => CreateVm(dir, "vm1")) { }

        public ViHost(Action<string> seed) : this(seed, "2.0.0", false) { }

        public ViHost(Action<string> seed, string apiVersion) : this(seed, apiVersion, false) { }

        public ViHost(Action<string> seed, string apiVersion, bool freeEsxi) : this(seed, apiVersion, freeEsxi, freeEsxi) { }

        /// <param name="seed">fills the datastore folder before the host starts</param>
        /// <param name="apiVersion">the API version the host reports: "2.0.0" (ESX 3.0) or "2.5.0" (ESX 3.5, datastore file operations)</param>
        /// <param name="esxi">an ESXi host (product embeddedEsx), whose files the program reaches through NFC</param>
        /// <param name="freeEsxi">an ESXi host of the free edition: changes through the public API fail with RestrictedVersion</param>
        public ViHost(Action<string> seed, string apiVersion, bool esxi, bool freeEsxi)
        {
            string exe = FindExe();
            string cert = EnsureCertificate();
            DatastoreUuid = "4b1f0c2a-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "-0000-0019b9f1e5c0";
            try
            {
                DatastoreDir = Path.Combine("/vmfs/volumes", DatastoreUuid);
                Directory.CreateDirectory(DatastoreDir);
            }
            catch (Exception)
            {
                DatastoreDir = Path.Combine(Path.GetTempPath(), "cyleno-vihost-" + DatastoreUuid);
                Directory.CreateDirectory(DatastoreDir);
            }
            seed(DatastoreDir);

            Port = FreePort();
            string args = "--port " + Port + " --datastore \"" + DatastoreDir + "\" --cert \"" + cert + "\" --cert-password vihost" +
                " --user " + TestUser + " --password " + TestPassword + " --ds-name " + DatastoreName + " --ds-uuid " + DatastoreUuid + " --api " + apiVersion + (esxi ? " --product embeddedEsx" : "") + (freeEsxi ? " --restricted true" : "");
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };
            _process = new Process { StartInfo = psi };
            _process.OutputDataReceived += OnOutput;
            _process.ErrorDataReceived += OnOutput;
            _process.Start();
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            if (!_ready.WaitOne(30000))
            {
                Dispose();
                throw new InvalidOperationException("The stand-in VI host did not start: " + Log);
            }
        }

        private void OnOutput(object sender, DataReceivedEventArgs e)
        {
            if (e.Data == null) return;
            lock (_log) _log.AppendLine(e.Data);
            if (e.Data.StartsWith("ViHost listening")) _ready.Set();
        }

        /// <summary>
        /// Makes a VM folder &lt;name&gt;/ in a datastore folder: &lt;name&gt;.vmx (one SCSI disk),
        /// the disk's descriptor and flat file (1 MB), .nvram and vmware.log.
        /// </summary>
        public static void CreateVm(string datastoreDir, string name)
        {
            string dir = Path.Combine(datastoreDir, name);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".vmx"),
                "config.version = \"8\"\nvirtualHW.version = \"4\"\ndisplayName = \"" + name + "\"\nguestOS = \"winnetenterprise\"\nmemsize = \"256\"\n" +
                "scsi0.present = \"TRUE\"\nscsi0:0.present = \"TRUE\"\nscsi0:0.fileName = \"" + name + ".vmdk\"\nnvram = \"" + name + ".nvram\"\n" +
                "uuid.bios = \"56 4d " + Guid.NewGuid().ToString("N").Substring(0, 8) + "\"\n");
            File.WriteAllText(Path.Combine(dir, name + ".vmdk"),
                "# Disk DescriptorFile\nversion=1\nCID=fffffffe\nparentCID=ffffffff\ncreateType=\"vmfs\"\n\n# Extent description\nRW 2048 VMFS \"" + name + "-flat.vmdk\"\n");
            File.WriteAllBytes(Path.Combine(dir, name + "-flat.vmdk"), new byte[1024 * 1024]);
            File.WriteAllText(Path.Combine(dir, name + ".nvram"), "nvram");
            File.WriteAllText(Path.Combine(dir, "vmware.log"), "log start\n");
        }

        /// <summary>CA + localhost certificate, made once; the CA is (re)added to Mono's user trust store.</summary>
        private static string EnsureCertificate()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cyleno-vihost-cert");
            string pfx = Path.Combine(dir, "host.pfx");
            string ca = Path.Combine(dir, "ca.pem");
            lock (typeof(ViHost))
            {
                if (!File.Exists(pfx))
                {
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(Path.Combine(dir, "ext.cnf"),
                        "subjectAltName=DNS:localhost,IP:127.0.0.1\nbasicConstraints=CA:FALSE\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n");
                    Run(dir, "openssl", "req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.pem -days 3650 -subj \"/CN=Cyleno test ViHost CA " + Guid.NewGuid().ToString("N").Substring(0, 8) + "\"" +
                        " -addext basicConstraints=critical,CA:TRUE -addext keyUsage=critical,keyCertSign,cRLSign");
                    Run(dir, "openssl", "req -newkey rsa:2048 -nodes -keyout host.key -out host.csr -subj /CN=localhost");
                    Run(dir, "openssl", "x509 -req -in host.csr -CA ca.pem -CAkey ca.key -CAcreateserial -out host.pem -days 3650 -extfile ext.cnf");
                    // Mono reads only the older PKCS#12 ciphers
                    Run(dir, "openssl", "pkcs12 -export -out host.tmp -inkey host.key -in host.pem -passout pass:vihost -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                    File.Move(Path.Combine(dir, "host.tmp"), pfx);
                }
                if (Type.GetType("Mono.Runtime") != null)
                    TrustForMono(dir, ca);
            }
            return pfx;
        }

        /// <summary>
        /// Puts the CA into Mono's user trust store (~/.config/.mono/new-certs/Trust/&lt;subject hash&gt;.N),
        /// as `cert-sync --user` would, without removing the certificates others trust there.
        /// </summary>
        private static void TrustForMono(string dir, string ca)
        {
            string trust = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(trust);
            string hash = Run(dir, "openssl", "x509 -in \"" + ca + "\" -noout -subject_hash").Trim();
            string pem = File.ReadAllText(ca);
            for (int i = 0; ; i++)
            {
                string file = Path.Combine(trust, hash + "." + i);
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, pem);
                    return;
                }
                if (File.ReadAllText(file) == pem)
                    return;
            }
        }

        private static string FindExe([System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            string env = Environment.GetEnvironmentVariable("CYLENO_VIHOST_EXE");
            if (!String.IsNullOrEmpty(env)) return env;
            // from the test output folder up, then from this source file (tests/Support) up
            foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(source) })
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string exe = Path.Combine(d.FullName, "build", "Debug", "ViHost.exe");
                if (File.Exists(exe)) return exe;
                exe = Path.Combine(d.FullName, "ViHost.exe");
                if (File.Exists(exe)) return exe;
            }
            throw new FileNotFoundException("ViHost.exe not found: build stubs/ViHost/ViHost.csproj (or set CYLENO_VIHOST_EXE)");
        }

        private static string Run(string dir, string file, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException(file + " " + args + " failed: " + output);
                return output;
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

        public void Dispose()
        {
            if (_process != null)
            {
                try { if (!_process.HasExited) _process.Kill(); _process.WaitForExit(5000); } catch (Exception) { }
                _process.Dispose();
                _process = null;
            }
            try { if (DatastoreDir != null) Directory.Delete(DatastoreDir, true); } catch (Exception) { }
        }
    }

    [CollectionDefinition("vihost")]
    public class ViHostCollection : ICollectionFixture<ViHost> { }
}
