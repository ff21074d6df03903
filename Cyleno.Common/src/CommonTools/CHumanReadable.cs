using System;

namespace CommonTools
{
	/// <summary>
	/// Sizes, rates and times as shown in logs, reports and progress views.
	/// </summary>
	public static class CHumanReadable
	{
		private static readonly string[] s_units = { "B", "KB", "MB", "GB", "TB", "PB" };

		/// <summary>
		/// 1536 gives "1.5 KB".
		/// </summary>
		public static string FormatSize(double bytes)
		{
			int unit = 0;
			while (Math.Abs(bytes) >= 1024 && unit < s_units.Length - 1)
			{
				bytes /= 1024;
				unit++;
			}
			return string.Format("{0:0.##} {1}", bytes, s_units[unit]);
		}

		/// <summary>
		/// 1234567 gives "1,234,567".
		/// </summary>
		public static string FormatWithSeparator(long value)
		{
			return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Bytes per second, e.g. 2097152 gives "2 MB/s".
		/// </summary>
		public static string FormatRate(double bytesPerSecond)
		{
			return FormatSize(bytesPerSecond) + "/s";
		}

		/// <summary>
		/// Hours keep counting past a day, e.g. "26:03:09".
		/// </summary>
		public static string FormatTimeSpan(TimeSpan span)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
		}

		public static string FormatFilesRemained(int filesRemained, int filesTotal, long bytesRemained)
		{
			return string.Format("{0} of {1} ({2})", filesRemained, filesTotal, FormatSize(bytesRemained));
		}
	}
}
