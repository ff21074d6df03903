// Stand-in for vcbMounter.exe, the VMware Consolidated Backup program that the job engine runs
// (005 CSourceVcb.DoVcb) to export a VM for backup. VCB is a Windows-only framework that is not in
// the tree. Like vcbMounter -t fullvm, this program logs on to the VI host given with -h/-u/-p,
// takes a snapshot of the VM named by -a moref:<ref>, copies the VM's files into the folder -r
// (which it creates), the disks as flat disks named scsi<bus>-<unit>-0-<name>.vmdk with a
// "catalog" listing them, and removes the snapshot. It reads the files straight from the
// datastore's folder on this machine (the stand-in VI host's datastore is a local folder), as
// vcbMounter reads a SAN LUN. Log lines are "[time 'App' pid level] text"; errors end the run with
// exit code 1.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using IxreRex;

namespace vcbMounter
{
	static class Program
	{
		const int TIMEOUT = 600000;
		const string SNAPSHOT_NAME = "_VCB-BACKUP_";

		static int Main(string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				// a repeated option (the engine passes -p twice) takes its last value
				options[args[i]] = args[i + 1].Trim('"');
			}
			try
			{
				Export(options);
				return 0;
			}
			catch (Exception e)
			{
				Log("error", e.Message);
				return 1;
			}
		}

		static void Log(string level, string text)
		{
			Console.WriteLine("[{0:yyyy-MM-dd HH:mm:ss.fff} 'App' {1} {2}] {3}", DateTime.Now, Process.GetCurrentProcess().Id, level, text);
		}

		static string Option(Dictionary<string, string> options, string name)
		{
			string value;
			if (!options.TryGetValue(name, out value))
				throw new ArgumentException("Missing option " + name);
			return value;
		}

		static void Export(Dictionary<string, string> options)
		{
			string[] host = Option(options, "-h").Split(':');
			string vmRef = Option(options, "-a");
			if (!vmRef.StartsWith("moref:"))
				throw new ArgumentException("Only -a moref:<ref> is supported");
			vmRef = vmRef.Substring("moref:".Length);
			string dir = Option(options, "-r");
			if (Directory.Exists(dir))
				throw new IOException(string.Format("Backup directory \"{0}\" already exists", dir));

			using (CSoapConnection conn = new CSoapConnection(host[0], host.Length > 1 ? int.Parse(host[1]) : 443,
				Option(options, "-u"), Option(options, "-p"), false, string.Empty, 0))
			{
				CVm vm = null;
				foreach (CVm candidate in CHierarchyHelper.SearchByType<CVm>(conn.GetHierarchy().RawDatacenterTree(), CEntity.EType.VirtualMachine))
				{
					if (candidate.Ref == vmRef)
						vm = candidate;
				}
				if (vm == null)
					throw new ArgumentException(string.Format("Virtual machine \"{0}\" was not found", vmRef));
				vm.UpdateInfo(conn);

				Log("info", string.Format("Taking snapshot of \"{0}\"", vm.Name));
				string snapshot = conn.CreateSnapshot(vm.Ref, TIMEOUT, SNAPSHOT_NAME, "VCB backup", false, !options.ContainsKey("-Q") || options["-Q"] != "0");
				try
				{
					Directory.CreateDirectory(dir);
					string vmx = vm.VmxFile.ScPath;
					CopyFile(vmx, dir);
					foreach (CSoapPath file in vm.ConfigFiles)
						CopyFile(file.ScPath, dir);
					foreach (CSoapPath file in vm.LogFiles)
						CopyFile(file.ScPath, dir);
					ExportDisks(vmx, dir);
				}
				finally
				{
					Log("info", "Removing snapshot");
					conn.RemoveSnapshot(snapshot, TIMEOUT);
				}
			}
			Log("info", "Export done");
		}

		static void CopyFile(string file, string dir)
		{
			Log("info", string.Format("Copying \"{0}\"", file));
			File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
		}

		/// <summary>
		/// Every SCSI disk of the VMX becomes scsi&lt;bus&gt;-&lt;unit&gt;-0-&lt;name&gt;.vmdk with its flat
		/// extent; the catalog names them as disk.scsi&lt;bus&gt;:&lt;unit&gt;.filename.
		/// </summary>
		static void ExportDisks(string vmx, string dir)
		{
			string vmDir = Path.GetDirectoryName(vmx);
			List<string> catalog = new List<string>();
			foreach (Match m in Regex.Matches(File.ReadAllText(vmx), "^scsi(\\d+):(\\d+)\\.fileName\\s*=\\s*\"(.*\\.vmdk)\"", RegexOptions.Multiline | RegexOptions.IgnoreCase))
			{
				string source = m.Groups[3].Value.StartsWith("/") ? m.Groups[3].Value : Path.Combine(vmDir, m.Groups[3].Value);
				string name = string.Format("scsi{0}-{1}-0-{2}", m.Groups[1].Value, m.Groups[2].Value, Path.GetFileNameWithoutExtension(source));
				string descriptor = File.ReadAllText(source);
				Match extent = Regex.Match(descriptor, "^(RW|RDONLY)\\s+(\\d+)\\s+\\w+\\s+\"(.*)\"", RegexOptions.Multiline);
				if (!extent.Success)
					throw new InvalidDataException(string.Format("No extent in \"{0}\"", source));
				string extentFile = extent.Groups[3].Value.StartsWith("/") ? extent.Groups[3].Value : Path.Combine(Path.GetDirectoryName(source), extent.Groups[3].Value);
				Log("info", string.Format("Exporting disk \"{0}\"", source));
				File.Copy(extentFile, Path.Combine(dir, name + "-flat.vmdk"));
				File.WriteAllText(Path.Combine(dir, name + ".vmdk"), string.Format(
					"# Disk DescriptorFile\nversion=1\nCID=fffffffe\nparentCID=ffffffff\ncreateType=\"monolithicFlat\"\n\n# Extent description\nRW {0} FLAT \"{1}-flat.vmdk\" 0\n",
					extent.Groups[2].Value, name));
				catalog.Add(string.Format("disk.scsi{0}:{1}.filename= \"{2}.vmdk\"", m.Groups[1].Value, m.Groups[2].Value, name));
			}
			File.WriteAllText(Path.Combine(dir, "catalog"), string.Join("\n", catalog.ToArray()) + "\n");
		}
	}
}
