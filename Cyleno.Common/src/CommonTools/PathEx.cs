using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CommonTools
{
	public static class PathEx
	{
		public const int MAX_PATH = 260;

		/// <summary>
		/// Joins with the given delimiter, which the target system (Windows or ESX) needs whatever
		/// this machine uses. An empty dir gives name alone.
		/// </summary>
		public static string Combine(string dir, string name, char delimiter)
		{
			if (string.IsNullOrEmpty(dir))
			{
				return name;
			}
			if (dir[dir.Length - 1] == delimiter)
			{
				return dir + name.TrimStart(delimiter);
			}
			return dir + delimiter + name.TrimStart(delimiter);
		}

		/// <summary>
		/// Joins with the delimiter dir already uses ('/' or '\'), else this system's one.
		/// </summary>
		public static string CombineEx(string dir, string name)
		{
			char delimiter = Path.DirectorySeparatorChar;
			if (dir != null && dir.IndexOf('/') >= 0 && dir.IndexOf('\\') < 0)
			{
				delimiter = '/';
			}
			else if (dir != null && dir.IndexOf('\\') >= 0 && dir.IndexOf('/') < 0)
			{
				delimiter = '\\';
			}
			return Combine(dir, name, delimiter);
		}

		/// <summary>
		/// Expands 8.3 short names on Windows; other systems have none, so the path comes back as is.
		/// </summary>
		public static string GetLongFileName(string path)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				return path;
			}
			StringBuilder longPath = new StringBuilder(MAX_PATH);
			int length = GetLongPathName(path, longPath, longPath.Capacity);
			if (length == 0)
			{
				return path;
			}
			if (length > longPath.Capacity)
			{
				longPath.Capacity = length;
				GetLongPathName(path, longPath, longPath.Capacity);
			}
			return longPath.ToString();
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern int GetLongPathName(string shortPath, StringBuilder longPath, int bufferSize);
	}

	public static class StringEx
	{
		/// <summary>
		/// The first maxLength characters, or the whole string when it is shorter.
		/// </summary>
		public static string Substring(string str, int maxLength)
		{
			if (str == null || str.Length <= maxLength)
			{
				return str;
			}
			return str.Substring(0, maxLength);
		}
	}
}
