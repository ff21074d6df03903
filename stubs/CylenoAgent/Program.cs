// Stand-in for the transfer agent programs that AgentProvider starts and drives through stdin and
// stdout: the local agent (CylenoAgent.exe), the agent for an SSH host (CylenoAgent, here a shell
// wrapper that runs this program under mono) and the Windows rcmd helper (rcmd.exe, this program
// under that name). The original programs are not in the tree. This one speaks the protocols of
// AgentServerProtocol, AgentClientProtocol and WinRcmdProtocol and does the work itself:
//  - with -s the server agent listens on the first free port of the range, announces it, and serves
//    the files of its machine to the client agent that logs on with the one-time user and password;
//  - otherwise the client agent reads commands; "remote" files are those of the connected server
//    agent (of this machine when no server is connected), moved over TCP;
//  - an archive (the file named after '@' in a target "<name>fs:<compression>:<dir>/<file>@<archive>")
//    is a zip file with one entry per "<dir>/<file>"; a rollback archive also holds the entry
//    "$absent" listing files that did not exist before the change it undoes; a replica's files
//    (compression "*") are plain files in the archive's folder, listed in the entry "$mirror";
//  - the VCB hook commands work on the folder that vcbMounter exports into on the server agent's
//    machine; with no write redirection here, the policy takes the exported files from there;
//  - a path "nfc://conn:<conn>,[nfchost:<host ref>,]stg:<datastore ref>@<path>", on either side, is
//    a file of a VI host's datastore, read and written through the host's HTTPS file access
//    with the SOAP credentials that viSoapCreds gave for the connection; backupDisk backs up the
//    flat extent that such a disk descriptor names.
// A failing command prints its error on stderr and ends the agent, which AgentClientProtocol reports
// as a closed agent.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace CylenoAgent
{
	class AgentException : Exception
	{
		public AgentException(string format, params object[] args) : base(string.Format(format, args)) { }
	}

	static class Program
	{
		static TextWriter Out;
		static TextReader In;

		static int Main(string[] args)
		{
			Out = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			In = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
			try
			{
				string self = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
				if (self.Equals("rcmd", StringComparison.OrdinalIgnoreCase))
				{
					Rcmd.Run(Out);
					return 0;
				}
				Out.WriteLine("PID: {0}", Process.GetCurrentProcess().Id);
				string range = Option(args, "-s");
				if (range != null)
				{
					string[] ports = range.Split(new[] { '-', ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
					Server.Run(Out, int.Parse(ports[0]), int.Parse(ports[ports.Length - 1]), Option(args, "-u"), Option(args, "-p"));
				}
				else
				{
					new Client(Out).Run();
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e is AgentException || e is IOException || e is UnauthorizedAccessException || e is SocketException || e is WebException
					? e.Message : e.ToString());
				return 1;
			}
		}

		/// <summary>
		/// The value of a switch, given as "-s2500-5000" or as "-s 2500 5000".
		/// </summary>
		static string Option(string[] args, string name)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (!args[i].StartsWith(name))
					continue;
				if (args[i].Length > name.Length)
					return args[i].Substring(name.Length);
				var values = new List<string>();
				for (int j = i + 1; j < args.Length && !args[j].StartsWith("-"); j++)
					values.Add(args[j]);
				return string.Join(" ", values);
			}
			return null;
		}

		/// <summary>
		/// One line of stdin without its line end; null at the end of input or on Ctrl-C.
		/// </summary>
		public static string ReadLine()
		{
			string line = In.ReadLine();
			if (line == null || line.IndexOf('\x0003') >= 0)
				return null;
			return line.EndsWith("\r") ? line.Substring(0, line.Length - 1) : line;
		}

		public static string ReadArg()
		{
			string line = ReadLine();
			if (line == null)
				throw new AgentException("Unexpected end of input");
			return line;
		}

		/// <summary>
		/// Lines up to the one that is only ".".
		/// </summary>
		public static List<string> ReadList()
		{
			var list = new List<string>();
			for (string line = ReadArg(); line != "."; line = ReadArg())
				list.Add(line);
			return list;
		}

		public static bool IsRunning(int pid)
		{
			try
			{
				return !Process.GetProcessById(pid).HasExited;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>
		/// Copies len bytes, printing "--size: len" and the percentage done as the client protocol
		/// expects.
		/// </summary>
		public static void Copy(Stream from, Stream to, long len, TextWriter progress)
		{
			if (progress != null)
			{
				progress.WriteLine("--size: {0}", len);
				progress.WriteLine("0");
			}
			byte[] buf = new byte[65536];
			long done = 0;
			int percent = 0;
			while (done < len)
			{
				int n = from.Read(buf, 0, (int)Math.Min(buf.Length, len - done));
				if (n <= 0)
					throw new AgentException("Connection lost after {0} of {1} bytes", done, len);
				to.Write(buf, 0, n);
				done += n;
				int p = (int)(done * 100 / len);
				if (progress != null && p != percent && p < 100)
					progress.WriteLine("{0}", percent = p);
			}
			if (progress != null)
				progress.WriteLine("100");
		}
	}

	/// <summary>
	/// The server agent: no commands, only the files of its machine for the client agent.
	/// Requests on the TCP link are a name and its arguments; each answer starts with an error text,
	/// empty on success.
	/// </summary>
	static class Server
	{
		public static void Run(TextWriter output, int startPort, int endPort, string user, string password)
		{
			TcpListener listener = null;
			for (int port = startPort; port <= endPort && listener == null; port++)
			{
				try
				{
					listener = new TcpListener(IPAddress.Any, port);
					listener.Start();
				}
				catch (SocketException)
				{
					listener = null;
				}
			}
			if (listener == null)
				throw new AgentException("No free port in the range {0}-{1}", startPort, endPort);
			output.WriteLine("Listening port: {0}", ((IPEndPoint)listener.LocalEndpoint).Port);

			// Ends with its input, as when the controller stops it.
			var stdin = new Thread(() => { while (Program.ReadLine() != null) { } Environment.Exit(0); });
			stdin.IsBackground = true;
			stdin.Start();

			while (true)
			{
				using (TcpClient tcp = listener.AcceptTcpClient())
				{
					var stream = tcp.GetStream();
					var r = new BinaryReader(stream);
					var w = new BinaryWriter(stream);
					if (r.ReadString() != user | r.ReadString() != password)
					{
						w.Write("Access denied");
						continue;
					}
					w.Write("");
					try
					{
						if (!Serve(r, w, stream))
							return;
					}
					catch (IOException)
					{
						// The client agent went away without a word: its session is over.
						return;
					}
				}
			}
		}

		/// <summary>
		/// Serves one session; false when the client asks the server to end.
		/// </summary>
		static bool Serve(BinaryReader r, BinaryWriter w, Stream stream)
		{
			while (true)
			{
				string op = r.ReadString();
				switch (op)
				{
					case "read":
						{
							string path = r.ReadString();
							FileStream file;
							try
							{
								file = File.OpenRead(path);
							}
							catch (Exception e)
							{
								w.Write(e.Message);
								break;
							}
							using (file)
							{
								w.Write("");
								w.Write(file.Length);
								Program.Copy(file, stream, file.Length, null);
							}
							break;
						}
					case "write":
						{
							string path = r.ReadString();
							long len = r.ReadInt64();
							string error = "";
							FileStream file = null;
							try
							{
								file = File.Create(path);
							}
							catch (Exception e)
							{
								error = e.Message;
							}
							// The bytes follow in any case; without a file they are read and dropped.
							using (Stream to = file ?? Stream.Null)
								Program.Copy(stream, to, len, null);
							w.Write(error);
							break;
						}
					case "delete":
						{
							string path = r.ReadString();
							try
							{
								File.Delete(path);
								w.Write("");
							}
							catch (Exception e)
							{
								w.Write(e.Message);
							}
							break;
						}
					case "alive":
						w.Write(Program.IsRunning(r.ReadInt32()));
						break;
					case "bye":
						return true;
					case "quit":
						return false;
					default:
						w.Write("Unknown request " + op);
						break;
				}
			}
		}
	}

	/// <summary>
	/// The target forms the controller builds: "&lt;name&gt;fs:&lt;compression&gt;:&lt;dir&gt;/&lt;file&gt;@&lt;archive&gt;",
	/// with '@' doubled in the folder and file names and an empty file name for a folder.
	/// </summary>
	class Target
	{
		public string Compression;
		public string Dir;
		public string File;
		public string Archive;

		public string Name
		{
			get { return Dir.Length == 0 ? File : Dir + "/" + File; }
		}

		/// <summary>
		/// Entry names of the folder start with this.
		/// </summary>
		public string Prefix
		{
			get { return Dir.Length == 0 ? "" : Dir + "/"; }
		}

		public static Target Parse(string text)
		{
			int c1 = text.IndexOf(':');
			int c2 = c1 < 0 ? -1 : text.IndexOf(':', c1 + 1);
			if (c2 < 0 || !text.Substring(0, c1).EndsWith("fs"))
				throw new AgentException("Wrong target \"{0}\"", text);
			var t = new Target();
			t.Compression = text.Substring(c1 + 1, c2 - c1 - 1);
			string rest = text.Substring(c2 + 1);
			var path = new StringBuilder();
			int i = 0;
			for (; i < rest.Length; i++)
			{
				if (rest[i] == '@')
				{
					if (i + 1 < rest.Length && rest[i + 1] == '@')
						i++;
					else
						break;
				}
				path.Append(rest[i]);
			}
			if (i >= rest.Length)
				throw new AgentException("Wrong target \"{0}\": no archive", text);
			t.Archive = rest.Substring(i + 1);
			string p = path.ToString().Replace('\\', '/');
			int slash = p.LastIndexOf('/');
			t.Dir = slash < 0 ? "" : p.Substring(0, slash).Trim('/');
			t.File = p.Substring(slash + 1);
			return t;
		}

		/// <summary>
		/// Rollback and patch targets may name no archive; null then.
		/// </summary>
		public static Target ParseOptional(string text)
		{
			if (text.Length == 0)
				return null;
			Target t = Parse(text);
			return t.Archive.Length == 0 ? null : t;
		}
	}

	/// <summary>
	/// An archive: a zip file, one entry per file; "$absent" lists the files a rollback removes. A
	/// replica (compression "*") keeps its files as plain files in the archive's folder, so that the
	/// virtual machine can run from there; "$mirror" lists them.
	/// </summary>
	class Archive : IDisposable
	{
		const string ABSENT = "$absent";
		const string MIRROR = "$mirror";
		public const int VERSION = 1;

		readonly ZipArchive _zip;
		readonly string _folder;
		readonly HashSet<string> _absent;
		readonly HashSet<string> _mirror;
		bool _changed;

		Archive(string path, ZipArchive zip)
		{
			_zip = zip;
			_folder = Path.GetDirectoryName(Path.GetFullPath(path));
			_absent = ReadList(ABSENT);
			_mirror = ReadList(MIRROR);
		}

		HashSet<string> ReadList(string name)
		{
			var set = new HashSet<string>();
			ZipArchiveEntry list = _zip.GetEntry(name);
			if (list != null)
				using (var reader = new StreamReader(list.Open()))
					for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
						set.Add(line);
			return set;
		}

		public static Archive Open(string path, bool create)
		{
			if (!create && !System.IO.File.Exists(path))
				throw new AgentException("Backup file \"{0}\" not found", path);
			return new Archive(path, ZipFile.Open(path, create ? ZipArchiveMode.Update : ZipArchiveMode.Read));
		}

		string MirrorPath(string name)
		{
			return Path.Combine(_folder, Path.GetFileName(name));
		}

		/// <summary>
		/// Names and sizes of the files in the archive.
		/// </summary>
		public IEnumerable<KeyValuePair<string, long>> Files
		{
			get
			{
				return _zip.Entries.Where(e => e.FullName != ABSENT && e.FullName != MIRROR)
					.Select(e => new KeyValuePair<string, long>(e.FullName, e.Length))
					.Concat(_mirror.Select(n => new KeyValuePair<string, long>(n, new FileInfo(MirrorPath(n)).Length)))
					.ToList();
			}
		}

		public IEnumerable<string> Absent
		{
			get { return _absent; }
		}

		public bool Has(string name)
		{
			return _mirror.Contains(name) || _zip.GetEntry(name) != null;
		}

		public bool IsAbsent(string name)
		{
			return _absent.Contains(name);
		}

		public Stream OpenRead(string name, out long len)
		{
			if (_mirror.Contains(name))
			{
				FileStream f = System.IO.File.OpenRead(MirrorPath(name));
				len = f.Length;
				return f;
			}
			ZipArchiveEntry e = _zip.GetEntry(name);
			if (e == null)
				throw new AgentException("File \"{0}\" not found in the backup", name);
			len = e.Length;
			return e.Open();
		}

		public void Write(string name, string compression, Stream from, long len, TextWriter progress)
		{
			if (compression == "*" || _mirror.Contains(name))
			{
				ZipArchiveEntry old = _zip.GetEntry(name);
				if (old != null)
					old.Delete();
				_changed |= _mirror.Add(name) | _absent.Remove(name);
				using (FileStream f = System.IO.File.Create(MirrorPath(name)))
					Program.Copy(from, f, len, progress);
				return;
			}
			Remove(name);
			ZipArchiveEntry e = _zip.CreateEntry(name, compression == "0" ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
			using (Stream to = e.Open())
				Program.Copy(from, to, len, progress);
		}

		public void Remove(string name)
		{
			ZipArchiveEntry e = _zip.GetEntry(name);
			if (e != null)
				e.Delete();
			if (_mirror.Remove(name))
			{
				System.IO.File.Delete(MirrorPath(name));
				_changed = true;
			}
			_changed |= _absent.Remove(name);
		}

		public void MarkAbsent(string name)
		{
			_changed |= _absent.Add(name);
		}

		/// <summary>
		/// Keeps in this rollback archive how the file stands in 'from' before it changes, unless the
		/// rollback already holds an earlier state of it.
		/// </summary>
		public void KeepState(string name, Archive from, string compression)
		{
			if (Has(name) || IsAbsent(name))
				return;
			if (!from.Has(name))
			{
				MarkAbsent(name);
				return;
			}
			long len;
			using (Stream s = from.OpenRead(name, out len))
				Write(name, compression == "*" ? "0" : compression, s, len, null);
		}

		void WriteList(string name, HashSet<string> set)
		{
			ZipArchiveEntry old = _zip.GetEntry(name);
			if (old != null)
				old.Delete();
			if (set.Count > 0)
				using (var w = new StreamWriter(_zip.CreateEntry(name).Open()))
					foreach (string line in set)
						w.WriteLine(line);
		}

		public void Dispose()
		{
			if (_changed)
			{
				WriteList(ABSENT, _absent);
				WriteList(MIRROR, _mirror);
			}
			_zip.Dispose();
		}
	}

	/// <summary>
	/// Files of a VI host's datastore, "nfc://conn:&lt;conn&gt;,[nfchost:&lt;host ref&gt;,]stg:&lt;datastore
	/// ref&gt;@&lt;path&gt;", through the host's HTTPS file access (GET and PUT of
	/// /folder/&lt;path&gt;?dsName=&lt;datastore&gt;), logged on with the connection's SOAP credentials.
	/// </summary>
	static class Nfc
	{
		/// <summary>
		/// Host, port, user and password of each connection name.
		/// </summary>
		static readonly Dictionary<string, string[]> _creds = new Dictionary<string, string[]>();

		public static bool Is(string path)
		{
			return path.StartsWith("nfc://");
		}

		public static void SetCreds(string conn, string host, string port, string user, string password)
		{
			_creds[conn] = new[] { host, port, user, password };
		}

		static HttpWebRequest Request(string path, string method)
		{
			Match m = Regex.Match(path, "^nfc://conn:([^,@]*),(?:nfchost:[^,@]*,)?stg:([^,@]*)@(.*)$");
			if (!m.Success)
				throw new AgentException("Wrong NFC path \"{0}\"", path);
			string[] c;
			if (!_creds.TryGetValue(m.Groups[1].Value, out c))
				throw new AgentException("No SOAP credentials for the connection \"{0}\"", m.Groups[1].Value);
			string file = string.Join("/", m.Groups[3].Value.Trim('/').Split('/').Select(Uri.EscapeDataString));
			var r = (HttpWebRequest)WebRequest.Create(string.Format("https://{0}:{1}/folder/{2}?dsName={3}", c[0], c[1], file, Uri.EscapeDataString(m.Groups[2].Value)));
			r.Method = method;
			r.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(c[2] + ":" + c[3]));
			return r;
		}

		public static Stream OpenRead(string path, out long len)
		{
			WebResponse response = Request(path, "GET").GetResponse();
			len = response.ContentLength;
			return response.GetResponseStream();
		}

		public static void Write(string path, Stream from, long len, TextWriter progress)
		{
			HttpWebRequest r = Request(path, "PUT");
			r.ContentLength = len;
			r.AllowWriteStreamBuffering = false;
			using (Stream to = r.GetRequestStream())
				Program.Copy(from, to, len, progress);
			r.GetResponse().Close();
		}
	}

	/// <summary>
	/// The client agent: reads commands, each ended by a "&gt;" prompt line.
	/// </summary>
	class Client
	{
		const string ADAPTER_MARK = "{C3903B13-4B3A-45ee-AABC-DB06B6100186}\n";

		readonly TextWriter _out;
		TcpClient _tcp;
		BinaryReader _r;
		BinaryWriter _w;
		/// <summary>
		/// The folder of the server agent's machine that vcbMounter exports into, between hookBegin
		/// and hookEnd.
		/// </summary>
		string _hookDir;

		public Client(TextWriter output)
		{
			_out = output;
		}

		public void Run()
		{
			_out.WriteLine(">");
			for (string cmd = Program.ReadLine(); cmd != null; cmd = Program.ReadLine())
			{
				if (cmd.Length == 0)
					continue;
				if (!Do(cmd))
				{
					_out.WriteLine(">");
					return;
				}
				_out.WriteLine(">");
			}
		}

		bool Do(string cmd)
		{
			switch (cmd)
			{
				case "connect": Connect(Program.ReadArg(), Program.ReadArg(), Program.ReadArg(), Program.ReadArg(), Program.ReadArg()); break;
				case "disconnect": Disconnect("bye"); break;
				case "quit": Disconnect("quit"); return false;
				case "put": Put(Program.ReadArg(), Program.ReadArg()); break;
				case "get": Get(Program.ReadArg(), Program.ReadArg()); break;
				case "delLocalFile": File.Delete(Program.ReadArg()); break;
				case "delRemoteFile": DeleteRemote(Program.ReadArg()); break;
				case "backupFile": BackupFile(Program.ReadArg(), Program.ReadArg(), Program.ReadArg()); break;
				case "backupDisk": BackupDisk(Program.ReadArg(), Program.ReadArg(), Program.ReadArg()); break;
				case "backupText": BackupText(Program.ReadArg(), Program.ReadArg(), Program.ReadList()); break;
				case "putLocalFile": PutLocalFile(Program.ReadArg(), Program.ReadArg()); break;
				case "copyLocal": CopyLocal(Program.ReadArg(), Program.ReadArg()); break;
				case "restoreLocalFile": RestoreLocalFile(Program.ReadArg(), Program.ReadArg(), Program.ReadArg()); break;
				case "restore": Restore(Program.ReadArg(), Program.ReadArg(), Program.ReadList()); break;
				case "patch": Patch(Program.ReadArg(), Program.ReadList(), Program.ReadArg()); break;
				case "delete": Delete(Program.ReadArg(), Program.ReadArg()); break;
				case "undir": Undir(Program.ReadArg(), Program.ReadArg()); break;
				case "dir": Dir(Program.ReadArg()); break;
				case "tar2text": Tar2Text(Program.ReadArg()); break;
				case "text2tar": Text2Tar(Program.ReadArg(), Program.ReadList()); break;
				case "file2text": File2Text(Program.ReadArg(), Program.ReadArg()); break;
				case "text2file": File.WriteAllText(Program.ReadArg(), Text(Program.ReadList())); break;
				case "stat": Stat(Program.ReadArg()); break;
				case "freeSpace": FreeSpace(Program.ReadArg()); break;
				case "version": using (Archive.Open(Program.ReadArg(), false)) _out.WriteLine(Archive.VERSION); break;
				case "viSoapCreds": Nfc.SetCreds(Program.ReadArg(), Program.ReadArg(), Program.ReadArg(), Program.ReadArg(), Program.ReadArg()); break;
				case "mount": Mount(Program.ReadArg(), Program.ReadList(), Program.ReadList()); break;
				case "hookBegin": _hookDir = Program.ReadArg(); break;
				case "queryCatalog": WriteText(QueryCatalog(int.Parse(Program.ReadArg()))); break;
				case "policy": Policy(Program.ReadArg(), Program.ReadList()); break;
				case "hookEnd": _hookDir = null; break;
				default:
					throw new AgentException("Command \"{0}\" is not supported by this agent", cmd);
			}
			return true;
		}

		#region Link to the server agent

		void Connect(string server, string port, string outPort, string user, string password)
		{
			Disconnect("bye");
			_tcp = outPort.Length == 0 ? new TcpClient() : new TcpClient(new IPEndPoint(IPAddress.Any, int.Parse(outPort)));
			_tcp.Connect(server, int.Parse(port));
			_r = new BinaryReader(_tcp.GetStream());
			_w = new BinaryWriter(_tcp.GetStream());
			_w.Write(user);
			_w.Write(password);
			Check(_r.ReadString());
		}

		void Disconnect(string how)
		{
			if (_tcp == null)
				return;
			_w.Write(how);
			_tcp.Close();
			_tcp = null;
		}

		static void Check(string error)
		{
			if (error.Length != 0)
				throw new AgentException("Server agent: {0}", error);
		}

		/// <summary>
		/// A file of the server agent's machine, or of this one when no server is connected.
		/// </summary>
		Stream OpenRemoteRead(string path, out long len)
		{
			if (_tcp == null || Nfc.Is(path))
				return OpenLocalRead(path, out len);
			_w.Write("read");
			_w.Write(path);
			Check(_r.ReadString());
			len = _r.ReadInt64();
			return _tcp.GetStream();
		}

		void WriteRemote(string path, Stream from, long len)
		{
			if (_tcp == null || Nfc.Is(path))
			{
				WriteLocal(path, from, len);
				return;
			}
			_w.Write("write");
			_w.Write(path);
			_w.Write(len);
			Program.Copy(from, _tcp.GetStream(), len, _out);
			Check(_r.ReadString());
		}

		bool IsRemoteRunning(int pid)
		{
			if (_tcp == null)
				return Program.IsRunning(pid);
			_w.Write("alive");
			_w.Write(pid);
			return _r.ReadBoolean();
		}

		void DeleteRemote(string path)
		{
			if (_tcp == null)
			{
				File.Delete(path);
				return;
			}
			_w.Write("delete");
			_w.Write(path);
			Check(_r.ReadString());
		}

		/// <summary>
		/// False for the link to the server agent, which stays open after a read.
		/// </summary>
		bool Owned(Stream s)
		{
			return _tcp == null || s != _tcp.GetStream();
		}

		#endregion

		#region Files of this machine or of a datastore

		Stream OpenLocalRead(string path, out long len)
		{
			if (Nfc.Is(path))
				return Nfc.OpenRead(path, out len);
			FileStream f = File.OpenRead(path);
			len = f.Length;
			return f;
		}

		void WriteLocal(string path, Stream from, long len)
		{
			if (Nfc.Is(path))
			{
				Nfc.Write(path, from, len, _out);
				return;
			}
			using (FileStream f = File.Create(path))
				Program.Copy(from, f, len, _out);
		}

		#endregion

		void Put(string remote, string local)
		{
			long len;
			using (Stream f = OpenLocalRead(local, out len))
				WriteRemote(remote, f, len);
		}

		void Get(string remote, string local)
		{
			long len;
			Stream from = OpenRemoteRead(remote, out len);
			try
			{
				WriteLocal(local, from, len);
			}
			finally
			{
				if (Owned(from))
					from.Dispose();
			}
		}

		/// <summary>
		/// Puts the data into the archive; the state it replaces goes into the rollback archive.
		/// </summary>
		void Store(string target, string rollback, Stream from, long len)
		{
			Target t = Target.Parse(target);
			Target rb = Target.ParseOptional(rollback);
			using (Archive a = Archive.Open(t.Archive, true))
			{
				if (rb != null)
					using (Archive r = Archive.Open(rb.Archive, true))
						r.KeepState(t.Name, a, rb.Compression);
				a.Write(t.Name, t.Compression, from, len, _out);
			}
		}

		void BackupFile(string target, string rollback, string path)
		{
			long len;
			Stream from = OpenRemoteRead(path, out len);
			try
			{
				Store(target, rollback, from, len);
			}
			finally
			{
				if (Owned(from))
					from.Dispose();
			}
		}

		/// <summary>
		/// Backs up the disk of a datastore's descriptor: the flat extent it names, in its folder.
		/// </summary>
		void BackupDisk(string target, string rollback, string descriptor)
		{
			Match m = Regex.Match(ReadText(descriptor, -1), "^\\s*RW\\s+\\d+\\s+\\w+\\s+\"([^\"]+)\"", RegexOptions.Multiline);
			if (!m.Success)
				throw new AgentException("No extent in the disk descriptor \"{0}\"", descriptor);
			BackupFile(target, rollback, descriptor.Substring(0, descriptor.LastIndexOfAny(new[] { '/', '@' }) + 1) + m.Groups[1].Value);
		}

		void BackupText(string target, string rollback, List<string> lines)
		{
			byte[] data = Encoding.UTF8.GetBytes(Text(lines));
			Store(target, rollback, new MemoryStream(data), data.Length);
		}

		void PutLocalFile(string file, string target)
		{
			Target t = Target.Parse(target);
			using (FileStream f = File.OpenRead(file))
			using (Archive a = Archive.Open(t.Archive, true))
				a.Write(t.Name, t.Compression, f, f.Length, _out);
		}

		void CopyLocal(string from, string to)
		{
			string temp = Path.GetTempFileName();
			try
			{
				Extract(Target.Parse(from), temp);
				PutLocalFile(temp, to);
			}
			finally
			{
				File.Delete(temp);
			}
		}

		void RestoreLocalFile(string target, string file, string mode)
		{
			Extract(Target.Parse(target), file);
		}

		void Extract(Target t, string file)
		{
			long len;
			using (Archive a = Archive.Open(t.Archive, false))
			using (Stream s = a.OpenRead(t.Name, out len))
			using (FileStream f = File.Create(file))
				Program.Copy(s, f, len, _out);
		}

		/// <summary>
		/// The archive holding the file as it stood at the point of the first of the given
		/// rollbacks, which come oldest first (CDBManager.GetRollbackList): the first one that kept
		/// the file's state, or the archive itself when none did; null when the file did not exist
		/// then.
		/// </summary>
		static string FindState(Target t, List<string> rollbacks)
		{
			foreach (string rollback in rollbacks)
			{
				Target rb = Target.Parse(rollback);
				using (Archive r = Archive.Open(rb.Archive, false))
				{
					if (r.Has(t.Name))
						return rb.Archive;
					if (r.IsAbsent(t.Name))
						return null;
				}
			}
			return t.Archive;
		}

		void Restore(string toFile, string target, List<string> rollbacks)
		{
			Target t = Target.Parse(target);
			string archive = FindState(t, rollbacks);
			if (archive == null)
				throw new AgentException("File \"{0}\" did not exist at that point", t.Name);
			long len;
			using (Archive a = Archive.Open(archive, false))
			using (Stream s = a.OpenRead(t.Name, out len))
				WriteRemote(toFile, s, len);
		}

		/// <summary>
		/// Mount (added for 005's CMountVm): with no file system driver here, each disk of the
		/// archive, as it stood at the point of the rollbacks (plain archive paths, see FindState), is
		/// written to a local file, and its path is printed; the files go when the agent ends.
		/// </summary>
		void Mount(string vbk, List<string> rollbacks, List<string> vmdks)
		{
			string dir = Path.Combine(Path.GetTempPath(), "CylenoMount", Process.GetCurrentProcess().Id.ToString());
			Directory.CreateDirectory(dir);
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(dir)) Directory.Delete(dir, true); };
			foreach (string vmdk in vmdks)
			{
				string p = vmdk.Replace('\\', '/');
				int slash = p.LastIndexOf('/');
				var t = new Target { Compression = "", Dir = slash < 0 ? "" : p.Substring(0, slash), File = p.Substring(slash + 1), Archive = vbk };
				string archive = FindState(t, rollbacks.Select(r => "fs::@" + r).ToList());
				if (archive == null)
					throw new AgentException("Disk \"{0}\" did not exist at that point", p);
				string file = Path.Combine(dir, t.File);
				long len;
				using (Archive a = Archive.Open(archive, false))
				using (Stream s = a.OpenRead(t.Name, out len))
				using (FileStream f = File.Create(file))
					Program.Copy(s, f, len, null);
				_out.WriteLine(file);
			}
		}

		/// <summary>
		/// Brings the file in the archive back to its state before the rollbacks; what it replaces
		/// goes into the new patch, which undoes this.
		/// </summary>
		void Patch(string target, List<string> patches, string newPatch)
		{
			Target t = Target.Parse(target);
			string archive = FindState(t, patches);
			string temp = null;
			try
			{
				if (archive != null && archive != t.Archive)
				{
					temp = Path.GetTempFileName();
					Extract(new Target { Compression = t.Compression, Dir = t.Dir, File = t.File, Archive = archive }, temp);
				}
				Target np = Target.ParseOptional(newPatch);
				using (Archive a = Archive.Open(t.Archive, true))
				{
					if (np != null)
						using (Archive r = Archive.Open(np.Archive, true))
							r.KeepState(t.Name, a, np.Compression);
					if (archive == null)
						a.Remove(t.Name);
					else if (temp != null)
						using (FileStream f = File.OpenRead(temp))
							a.Write(t.Name, t.Compression, f, f.Length, _out);
				}
			}
			finally
			{
				if (temp != null)
					File.Delete(temp);
			}
		}

		void Delete(string target, string patch)
		{
			Target t = Target.Parse(target);
			Target np = Target.ParseOptional(patch);
			if (!File.Exists(t.Archive))
				throw new AgentException("Backup file \"{0}\" not found", t.Archive);
			using (Archive a = Archive.Open(t.Archive, true))
			{
				if (!a.Has(t.Name))
					throw new AgentException("File \"{0}\" not found in the backup", t.Name);
				if (np != null)
					using (Archive r = Archive.Open(np.Archive, true))
						r.KeepState(t.Name, a, np.Compression);
				a.Remove(t.Name);
			}
		}

		/// <summary>
		/// Without a rollback removes the folder from the archive; with one, brings the folder back
		/// to the state the rollback keeps.
		/// </summary>
		void Undir(string target, string rollback)
		{
			Target t = Target.Parse(target);
			if (!File.Exists(t.Archive))
				throw new AgentException("Backup file \"{0}\" not found", t.Archive);
			using (Archive a = Archive.Open(t.Archive, true))
			{
				if (rollback.Length == 0)
				{
					foreach (var f in a.Files.Where(f => f.Key.StartsWith(t.Prefix)))
						a.Remove(f.Key);
					return;
				}
				string path = rollback.Contains("fs:") ? Target.Parse(rollback).Archive : rollback;
				using (Archive r = Archive.Open(path, false))
				{
					foreach (var f in r.Files.Where(f => f.Key.StartsWith(t.Prefix)))
					{
						long len;
						using (Stream s = r.OpenRead(f.Key, out len))
							a.Write(f.Key, t.Compression, s, len, null);
					}
					foreach (string name in r.Absent.Where(n => n.StartsWith(t.Prefix)))
						a.Remove(name);
				}
			}
		}

		#region VCB hook

		/// <summary>
		/// A file of the hook's folder; the name may come with the folder, Windows style.
		/// </summary>
		string HookFile(string name)
		{
			if (_hookDir == null)
				throw new AgentException("No hook started");
			return Path.Combine(_hookDir, name.Substring(name.Replace('\\', '/').LastIndexOf('/') + 1));
		}

		/// <summary>
		/// The text of the catalog vcbMounter (process pid) writes into the hook's folder, once it
		/// is whole (its last line ended); an error when vcbMounter ended without one.
		/// </summary>
		string QueryCatalog(int pid)
		{
			string catalog = HookFile("catalog");
			while (true)
			{
				bool running = IsRemoteRunning(pid);
				long len;
				Stream from = null;
				try
				{
					from = OpenRemoteRead(catalog, out len);
				}
				catch (Exception e)
				{
					if (!(e is AgentException || e is FileNotFoundException || e is DirectoryNotFoundException))
						throw;
					len = 0;
				}
				if (from != null)
				{
					var text = new MemoryStream();
					try
					{
						Program.Copy(from, text, len, null);
					}
					finally
					{
						if (_tcp == null)
							from.Dispose();
					}
					string result = Encoding.UTF8.GetString(text.ToArray());
					if (result.EndsWith("\n") || !running)
						return result;
				}
				else if (!running)
				{
					throw new AgentException("vcbMounter (pid {0}) ended without a catalog in \"{1}\"", pid, _hookDir);
				}
				Thread.Sleep(200);
			}
		}

		/// <summary>
		/// What becomes of each file vcbMounter wrote into the hook's folder: "add size|src|target"
		/// puts it into the archive (its former state into the rollback), "pass size|src" leaves it
		/// in the folder, "skip src" drops its data.
		/// </summary>
		void Policy(string rollback, List<string> items)
		{
			foreach (string item in items)
			{
				int space = item.IndexOf(' ');
				string action = space < 0 ? item : item.Substring(0, space);
				string[] args = space < 0 ? new string[0] : item.Substring(space + 1).Split('|');
				switch (action)
				{
					case "add": BackupFile(args[2], rollback, HookFile(args[1])); break;
					case "pass": break;
					case "skip": DeleteRemote(HookFile(args[0])); break;
					default: throw new AgentException("Wrong policy \"{0}\"", item);
				}
			}
		}

		#endregion

		void Dir(string archive)
		{
			using (Archive a = Archive.Open(archive, false))
				foreach (var f in a.Files)
					_out.WriteLine("{0} {1}", f.Value, f.Key);
		}

		void Tar2Text(string target)
		{
			Target t = Target.Parse(target);
			long len;
			using (Archive a = Archive.Open(t.Archive, false))
			using (var reader = new StreamReader(a.OpenRead(t.Name, out len), Encoding.UTF8))
				WriteText(reader.ReadToEnd());
		}

		void Text2Tar(string target, List<string> lines)
		{
			Target t = Target.Parse(target);
			byte[] data = Encoding.UTF8.GetBytes(Text(lines).Replace(ADAPTER_MARK, ""));
			using (Archive a = Archive.Open(t.Archive, true))
				a.Write(t.Name, t.Compression, new MemoryStream(data), data.Length, null);
		}

		void File2Text(string file, string size)
		{
			WriteText(ReadText(file, size == "." ? -1 : long.Parse(size)));
		}

		/// <summary>
		/// The text of a file, or of its first max bytes when max is not negative.
		/// </summary>
		string ReadText(string file, long max)
		{
			long len;
			var data = new MemoryStream();
			using (Stream s = OpenLocalRead(file, out len))
				Program.Copy(s, data, max < 0 ? len : Math.Min(len, max), null);
			return Encoding.UTF8.GetString(data.ToArray());
		}

		void WriteText(string text)
		{
			_out.Write(text);
			if (text.Length != 0 && !text.EndsWith("\n"))
				_out.WriteLine();
		}

		static string Text(List<string> lines)
		{
			return lines.Count == 0 ? "" : string.Join("\n", lines) + "\n";
		}

		/// <summary>
		/// Size of the archive file, size of the data in it, deduplication (data size over the size
		/// of its distinct contents) and compression (archive size in percent of the data).
		/// </summary>
		void Stat(string archive)
		{
			long fileSize = new FileInfo(archive).Length;
			long dataSize = 0, uniqueSize = 0;
			var seen = new HashSet<string>();
			using (Archive a = Archive.Open(archive, false))
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				foreach (var f in a.Files)
				{
					long len;
					dataSize += f.Value;
					using (Stream s = a.OpenRead(f.Key, out len))
						if (seen.Add(Convert.ToBase64String(md5.ComputeHash(s))))
							uniqueSize += len;
				}
			}
			_out.WriteLine(fileSize);
			_out.WriteLine(dataSize);
			_out.WriteLine(uniqueSize == 0 ? 1 : (int)Math.Max(1, dataSize / uniqueSize));
			_out.WriteLine(dataSize == 0 ? 100 : (int)(fileSize * 100 / dataSize));
		}

		/// <summary>
		/// Free bytes on the file system that holds the path.
		/// </summary>
		void FreeSpace(string path)
		{
			string full = Path.GetFullPath(path);
			DriveInfo drive = DriveInfo.GetDrives()
				.Where(d => full.StartsWith(d.RootDirectory.FullName))
				.OrderByDescending(d => d.RootDirectory.FullName.Length)
				.First();
			_out.WriteLine(drive.AvailableFreeSpace);
		}
	}

	/// <summary>
	/// The rcmd helper: file system, environment and registry queries of this machine.
	/// </summary>
	static class Rcmd
	{
		public static void Run(TextWriter output)
		{
			output.WriteLine(">");
			for (string cmd = Program.ReadLine(); cmd != null; cmd = Program.ReadLine())
			{
				if (cmd.Length == 0)
					continue;
				foreach (string line in Do(cmd))
					output.WriteLine(line);
				output.WriteLine(">");
			}
		}

		static IEnumerable<string> Do(string cmd)
		{
			switch (cmd)
			{
				case "getenv":
					return new[] { Environment.GetEnvironmentVariable(Program.ReadArg()) ?? "" };
				case "getRegValue":
					{
						string hive = Program.ReadArg(), key = Program.ReadArg(), value = Program.ReadArg();
						Microsoft.Win32.RegistryKey root =
							hive == "HKCR" ? Microsoft.Win32.Registry.ClassesRoot :
							hive == "HKCU" ? Microsoft.Win32.Registry.CurrentUser :
							hive == "HKU" ? Microsoft.Win32.Registry.Users : Microsoft.Win32.Registry.LocalMachine;
						using (Microsoft.Win32.RegistryKey k = root.OpenSubKey(key))
						{
							object v = k == null ? null : k.GetValue(value);
							return new[] { v == null ? "NOT_FOUND" : v.ToString() };
						}
					}
				case "pathToLong":
					return new[] { Path.GetFullPath(Program.ReadArg()) };
				case "mkdir":
					Directory.CreateDirectory(Program.ReadArg());
					return new string[0];
				case "rmdir":
					Directory.Delete(Program.ReadArg(), true);
					return new string[0];
				case "rmfile":
					File.Delete(Program.ReadArg());
					return new string[0];
				case "isDirExists":
					return new[] { Directory.Exists(Program.ReadArg()) ? "true" : "false" };
				case "isFileExists":
					return new[] { File.Exists(Program.ReadArg()) ? "true" : "false" };
				case "getFileVersion":
					return new[] { FileVersionInfo.GetVersionInfo(Program.ReadArg()).FileVersion ?? "" };
				case "readTextFile":
					return File.ReadAllLines(Program.ReadArg());
				case "writeTextFile":
					{
						string file = Program.ReadArg();
						File.WriteAllLines(file, Program.ReadList());
						return new string[0];
					}
				case "killProcess":
					Process.GetProcessById(int.Parse(Program.ReadArg())).Kill();
					return new string[0];
				case "browseFS":
					{
						var dir = new DirectoryInfo(Program.ReadArg());
						Program.ReadArg();
						var lines = new List<string>();
						foreach (DirectoryInfo d in dir.GetDirectories())
							lines.Add(string.Format("d|{0}|{1}", d.Name, d.GetDirectories().Length > 0 ? 1 : 0));
						foreach (FileInfo f in dir.GetFiles())
							lines.Add(string.Format("f|{0}|{1}", f.Name, f.Length));
						return lines;
					}
				default:
					throw new AgentException("Command \"{0}\" is not supported", cmd);
			}
		}
	}
}
