using System;
using System.Collections.Generic;

namespace SyraVo
{
	/// <summary>
	/// The disks a job backs up, as the ';'-separated disk keys of the job options (for example
	/// "2000;2001" keeps the first two disks of the first SCSI controller).
	/// </summary>
	public class CDiskFilter
	{
		private List<int> _keys = new List<int>();

		public static CDiskFilter CreateFromString(string filter)
		{
			CDiskFilter diskFilter = new CDiskFilter();
			if (!string.IsNullOrEmpty(filter))
			{
				foreach (string key in filter.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					diskFilter._keys.Add(int.Parse(key.Trim()));
				}
			}
			return diskFilter;
		}

		public bool IsExist(int key)
		{
			return _keys.Contains(key);
		}
	}
}
