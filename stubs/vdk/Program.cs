// Stand-in for vdk.exe, the command line of a Windows virtual disk driver that CMountSession (005)
// runs to show the partitions of a mounted restore point's flat disks as drive letters. Neither the
// driver nor drive letters exist here, so this program does the same work with what there is: it
// reads the MBR partition table of the disk image itself, and "opening" a partition copies the
// files of its ext2/3/4 file system (read by debugfs, e2fsprogs) into the folder that stands for the
// drive, <temp>/vdk/<letter>. The state (disk count, open disks) is kept in <temp>/vdk/state.
// Commands and output as CMountSession reads them:
//   install | start | stop | disk <count>
//   view "<disk>"                      one line per partition: "<n> <type>h: <start> <sectors>"
//   open <disk#> "<disk>" /P:<n> [/RW]  "<letter>: <disk#> <start> <sectors>"
//   link <disk#> <n>                    "Assigned the drive letter '<letter>' to disk <disk#> partition <n>."
//   close * /F                          removes every drive folder
// A partition opened with /RW is still a copy: changes are not written back to the disk.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Vdk
{
	static class Program
	{
		static readonly string Root = Path.Combine(Path.GetTempPath(), "vdk");
		static readonly string StateFile = Path.Combine(Root, "state");

		static int Main(string[] args)
		{
			try
			{
				Directory.CreateDirectory(Root);
				string cmd = args.Length > 0 ? args[0].ToLowerInvariant() : "";
				switch (cmd)
				{
					case "install":
					case "start":
					case "stop":
						Console.WriteLine("Virtual disk driver: {0} done", cmd);
						break;
					case "disk":
						SetState("disks", args[1]);
						Console.WriteLine("Number of disks set to {0}", args[1]);
						break;
					case "view":
						foreach (Partition p in ReadPartitions(args[1]))
							Console.WriteLine("{0} {1:X2}h: {2} {3}", p.Number, p.Type, p.Start, p.Sectors);
						break;
					case "open":
						Open(int.Parse(args[1]), args[2], int.Parse(Switch(args, "/P:")));
						break;
					case "link":
						Link(int.Parse(args[1]), int.Parse(args[2]));
						break;
					case "close":
						foreach (string dir in Directory.GetDirectories(Root))
							Directory.Delete(dir, true);
						File.Delete(StateFile);
						Console.WriteLine("All disks closed");
						break;
					default:
						throw new Exception("Unknown command \"" + cmd + "\"");
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: {0}", e.Message);
				return 1;
			}
		}

		class Partition
		{
			public int Number;
			public int Type;
			public long Start;
			public long Sectors;
		}

		/// <summary>
		/// The four primary entries of the MBR in sector 0.
		/// </summary>
		static List<Partition> ReadPartitions(string disk)
		{
			byte[] mbr = new byte[512];
			using (FileStream f = File.OpenRead(disk))
				f.Read(mbr, 0, mbr.Length);
			if (mbr[510] != 0x55 || mbr[511] != 0xAA)
				throw new Exception("No partition table on \"" + disk + "\"");
			List<Partition> list = new List<Partition>();
			for (int i = 0; i < 4; i++)
			{
				int e = 446 + i * 16;
				if (mbr[e + 4] == 0)
					continue;
				list.Add(new Partition { Number = i + 1, Type = mbr[e + 4], Start = BitConverter.ToUInt32(mbr, e + 8), Sectors = BitConverter.ToUInt32(mbr, e + 12) });
			}
			return list;
		}

		static void Open(int diskNumber, string disk, int number)
		{
			int disks;
			if (!int.TryParse(GetState("disks"), out disks) || diskNumber >= disks)
				throw new Exception("Disk number " + diskNumber + " is out of range");
			string letter = Mount(disk, number);
			SetState("disk" + diskNumber, disk);
			Partition p = ReadPartitions(disk).First(x => x.Number == number);
			Console.WriteLine("{0}: {1} {2} {3}", letter, diskNumber, p.Start, p.Sectors);
		}

		static void Link(int diskNumber, int number)
		{
			string disk = GetState("disk" + diskNumber);
			if (disk == null)
				throw new Exception("Disk " + diskNumber + " is not open");
			Console.WriteLine("Assigned the drive letter '{0}' to disk {1} partition {2}.", Mount(disk, number), diskNumber, number);
		}

		/// <summary>
		/// Copies the partition's files into the folder of the first free letter from E.
		/// </summary>
		static string Mount(string disk, int number)
		{
			Partition p = ReadPartitions(disk).FirstOrDefault(x => x.Number == number);
			if (p == null)
				throw new Exception("No partition " + number + " on \"" + disk + "\"");
			string letter = null;
			for (char c = 'E'; c <= 'Z' && letter == null; c++)
				if (!Directory.Exists(Path.Combine(Root, c.ToString())))
					letter = c.ToString();
			if (letter == null)
				throw new Exception("No free drive letter");
			string image = Path.Combine(Root, "partition.img");
			try
			{
				using (FileStream from = File.OpenRead(disk))
				using (FileStream to = File.Create(image))
				{
					from.Position = p.Start * 512;
					byte[] buffer = new byte[1 << 20];
					long left = p.Sectors * 512;
					int read;
					while (left > 0 && (read = from.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
					{
						to.Write(buffer, 0, read);
						left -= read;
					}
				}
				string drive = Path.Combine(Root, letter);
				Directory.CreateDirectory(drive);
				Process debugfs = Process.Start(new ProcessStartInfo("debugfs", "-R \"rdump / " + drive + "\" \"" + image + "\"")
				{
					UseShellExecute = false,
					RedirectStandardError = true
				});
				string errors = debugfs.StandardError.ReadToEnd();
				debugfs.WaitForExit();
				if (debugfs.ExitCode != 0 || errors.Contains("Bad magic number") || errors.Contains("rdump:"))
				{
					Directory.Delete(drive, true);
					throw new Exception("Cannot read the file system of partition " + number + ": " + errors.Trim());
				}
			}
			finally
			{
				File.Delete(image);
			}
			return letter;
		}

		static string Switch(string[] args, string name)
		{
			foreach (string a in args)
				if (a.StartsWith(name, StringComparison.OrdinalIgnoreCase))
					return a.Substring(name.Length);
			throw new Exception("Missing " + name);
		}

		static string GetState(string key)
		{
			if (!File.Exists(StateFile))
				return null;
			foreach (string line in File.ReadAllLines(StateFile))
				if (line.StartsWith(key + "="))
					return line.Substring(key.Length + 1);
			return null;
		}

		static void SetState(string key, string value)
		{
			List<string> lines = File.Exists(StateFile) ? File.ReadAllLines(StateFile).Where(l => !l.StartsWith(key + "=")).ToList() : new List<string>();
			lines.Add(key + "=" + value);
			File.WriteAllLines(StateFile, lines);
		}
	}
}
