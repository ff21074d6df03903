/*
 * Static helpers that report facts about the running program and machine: the product name from
 * the entry assembly's file version resource, and processor names and total installed memory read
 * through WMI queries on Win32_Processor and Win32_PhysicalMemory. Each call queries again and
 * caches nothing.
 */
using System.Reflection;
using System.Diagnostics;
using System.Management;
using System.Collections.Generic;

namespace CommonTools
{
	public class EnvironmentEx
	{
		public static string GetProductName()
		{
			Assembly currentApp = Assembly.GetEntryAssembly();
			return FileVersionInfo.GetVersionInfo(currentApp.Location).ProductName;
		}

		public static List<CpuInfo> GetCpuInfo()
		{
			List<CpuInfo> infoList = new List<CpuInfo>();
			ManagementClass mc = new ManagementClass("Win32_Processor");
			ManagementObjectCollection moc = mc.GetInstances();
			foreach (ManagementObject mo in moc)
			{
				infoList.Add(new CpuInfo(mo.Properties["Name"].Value.ToString()));
			}
			return infoList;
		}

		public static long GetPhysicalMemorySize()
		{
			ManagementClass memoryClass = new ManagementClass("Win32_PhysicalMemory");
			ManagementObjectCollection memoryCollection = memoryClass.GetInstances();
			long memorySize = 0;
			foreach (ManagementObject memory in memoryCollection)
			{
				long currentSize = 0;
				// Capacity is given in bytes per memory module, so the result is total bytes. A
				// module whose value does not parse as a long is skipped, and no modules gives 0.
				if (long.TryParse(memory.Properties["Capacity"].Value.ToString(), out currentSize))
					memorySize += currentSize;
			}
			return memorySize;
		}
	}

	public class CpuInfo
	{
		public readonly string Name;

		public CpuInfo(string name)
		{
            Name = name;
		}
	}
}
