using System;
using System.IO;
using AgentProvider;
using CommonTools;
using DBManager;
using ManagerLib;

namespace SyraVo
{
	/// <summary>
	/// Helpers of the replica methods for the VM's metadata ("controlled") files, which are kept
	/// whole next to the replica and inside its archive instead of being patched like disks.
	/// </summary>
	public static class SReplicaHelper
	{
		private static readonly string[] CONTROLLED_EXTS = { ".VMX", ".VMXF", ".VMSD", ".VMTX", ".NVRAM" };

		private static readonly string[] DISK_DEVICES = { "scsi", "ide" };
		private const int MAX_DEVICES = 4;
		private const int MAX_DISKS = 16;

		public static bool IsControlledExt(string fileName)
		{
			string name = fileName.ToUpper();
			foreach (string ext in CONTROLLED_EXTS)
			{
				if (name.EndsWith(ext))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the file kept at the root of the archive back into dir on the host.
		/// </summary>
		public static void RestoreControlledFile(IFileCommander fc, string backupFile, string fileName, string dir, BackupClient client)
		{
			string target = fc.CombinePath(dir, fileName);
			LogFile.AppendToLog(1, "Restoring controlled file \"{0}\" from \"{1}\" to \"{2}\"", fileName, backupFile, target);
			client.RestoreLocalFile(backupFile, "", fileName, fc.LinkToAgentPath(target), string.Empty);
		}

		public static void RestoreAllControlled(IFileCommander fc, BackupSummary summary, string backupFile, string dir, BackupClient client)
		{
			foreach (BackupSummary.FilesRow file in summary.Files)
			{
				if (IsControlledExt(file.filename))
				{
					RestoreControlledFile(fc, backupFile, Path.GetFileName(file.filename), dir, client);
				}
			}
		}

		/// <summary>
		/// Points every disk of the VMX at the file of that name next to it (with prefix before
		/// the name): the replica keeps all disks in its own folder. The VMX is brought to this
		/// machine by an agent pair, changed and sent back.
		/// </summary>
		public static void UpdateVmxDiskPaths(IFileCommander fc, CDBHost localHost, CDBHost targetHost, string vmxFile, string prefix)
		{
			LogFile.AppendToLog(1, "Updating disk paths in \"{0}\"", vmxFile);
			string localVmx = Path.GetTempFileName();
			try
			{
				using (BackupClient client = ClientFactoryEx.StartClientServer(targetHost, localHost, false, "CylenoAgent"))
				{
					client.Get(fc.LinkToAgentPath(vmxFile), localVmx);

					CVmxFile vmxConfig = new CVmxFile(File.ReadAllText(localVmx));
					foreach (string deviceType in DISK_DEVICES)
					{
						for (int i = 0; i < MAX_DEVICES; i++)
						{
							string device = deviceType + i.ToString();
							if (!vmxConfig.hasElem(device))
								continue;
							for (int j = 0; j < MAX_DISKS; j++)
							{
								CVmxFile.CElement disk = vmxConfig[device][j];
								if (disk.HasElem("fileName") && disk["fileName"].Value.ToUpper().EndsWith(".VMDK"))
								{
									string name = disk["fileName"].Value;
									disk["fileName"].Value = prefix + name.Substring(name.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
								}
							}
						}
					}
					string content = vmxConfig.Assemble();
					LogFile.AppendToLog(2, "VMX content updated: {0}", content);
					File.WriteAllText(localVmx, content);

					client.Put(localVmx, fc.LinkToAgentPath(vmxFile));
				}
			}
			finally
			{
				File.Delete(localVmx);
			}
		}
	}
}
