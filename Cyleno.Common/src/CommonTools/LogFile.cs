using System;
using System.IO;
using System.Text;
using System.Threading;

namespace CommonTools
{
	/// <summary>
	/// The process-wide log. Every part writes through AppendToLog; NewLog switches the file. A line
	/// is written only when its level is not above SOptions.Logginglevel. The file is opened per
	/// write with shared access, since FileStorage may write the same file, and it rotates through
	/// CLogGeneration once it grows past SOptions.MaxLogSize KB.
	/// </summary>
	public static class LogFile
	{
		public const int LM_INFO = 1;
		public const int LEVEL_DEBUG = 3;

		public enum levelenum
		{
			Normal = LM_INFO,
		}

		public enum Severity
		{
			Informational,
			Information = Informational,
			Info = Informational,
			SS_INFO = Informational,
			Warning,
			Error,
			SS_ERR = Error,
			Fatal,
			Debug,
		}

		// Also taken by FileStorage.Append, which writes the same file in the service: appends of
		// two writers that open the file each time would otherwise overwrite each other here.
		internal static readonly object s_lock = new object();
		private static string s_path;

		/// <summary>
		/// The current log file. Before the first NewLog it is "process name".log under
		/// LocalApplicationData\Cyleno\Backup.
		/// </summary>
		public static FileInfo Info
		{
			get
			{
				lock (s_lock)
				{
					return new FileInfo(CurrentPath);
				}
			}
		}

		/// <summary>
		/// Switches the log to path; the file written there before becomes generation _1.
		/// </summary>
		public static void NewLog(string path)
		{
			NewLog(path, true);
		}

		/// <summary>
		/// Switches the log to path. With shiftGeneration false the existing file is appended to
		/// (Cyleno.Common.Log hands over a file that its FileStorage keeps).
		/// </summary>
		public static void NewLog(string path, bool shiftGeneration)
		{
			lock (s_lock)
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(path));
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
				if (shiftGeneration && File.Exists(path))
				{
					CLogGeneration.ShiftGenerationSafe(path);
				}
				s_path = path;
			}
		}

		public static void AppendToLog(string format, params object[] args)
		{
			AppendToLog(LM_INFO, format, args);
		}

		public static void AppendToLog(string text, Severity severity)
		{
			Write(LevelOf(severity), Prefix(severity) + text);
		}

		public static void AppendToLog(Severity severity, string format, params object[] args)
		{
			Write(LevelOf(severity), Prefix(severity) + Format(format, args));
		}

		public static void AppendToLog(int level, Severity severity, string format, params object[] args)
		{
			Write(level, Prefix(severity) + Format(format, args));
		}

		public static void AppendToLog(LogOptions options, string format, params object[] args)
		{
			AppendToLog(LM_INFO, format, args);
		}

		public static void AppendToLog(LogLevel level, string format, params object[] args)
		{
			AppendToLog((int)level, format, args);
		}

		public static void AppendToLog(TraceLevel level, string format, params object[] args)
		{
			AppendToLog((int)level, format, args);
		}

		public static void AppendToLog(int level, string format, params object[] args)
		{
			Write(level, Format(format, args));
		}

		private static int LevelOf(Severity severity)
		{
			return severity == Severity.Debug ? LEVEL_DEBUG : LM_INFO;
		}

		private static string Prefix(Severity severity)
		{
			switch (severity)
			{
				case Severity.Warning: return "Warning: ";
				case Severity.Error: return "Error: ";
				case Severity.Fatal: return "Fatal: ";
			}
			return string.Empty;
		}

		/// <summary>
		/// Text without arguments is taken as is, so braces in it need no escaping.
		/// </summary>
		private static string Format(string format, object[] args)
		{
			if (args == null || args.Length == 0)
			{
				return format;
			}
			return string.Format(format, args);
		}

		private static string CurrentPath
		{
			get
			{
				if (s_path == null)
				{
					NewLog(string.Format("{1}{0}Cyleno{0}Backup{0}{2}.log", Path.DirectorySeparatorChar,
						Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
						System.Diagnostics.Process.GetCurrentProcess().ProcessName), false);
				}
				return s_path;
			}
		}

		private static void Write(int level, string text)
		{
			if (level > SOptions.Instance.Logginglevel)
			{
				return;
			}

			string line = string.Format("[{0:dd.MM.yyyy HH:mm:ss}] <{1:00}> {2}{3}", DateTime.Now,
				Thread.CurrentThread.ManagedThreadId, text, Environment.NewLine);

			lock (s_lock)
			{
				string path = CurrentPath;
				FileInfo info = new FileInfo(path);
				if (info.Exists && info.Length > (long)SOptions.Instance.MaxLogSize * 1024)
				{
					CLogGeneration.ShiftGenerationSafe(path);
				}

				using (FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write,
					FileShare.ReadWrite | FileShare.Delete))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(line);
					stream.Write(bytes, 0, bytes.Length);
				}
			}
		}
	}

	/// <summary>
	/// Options a caller may pass in place of a level; the line is written at the normal level and,
	/// like every line, carries its timestamp.
	/// </summary>
	public enum LogOptions
	{
		ShowTimestamps = 1,
	}

	/// <summary>
	/// Levels for LogFile.AppendToLog; D1..D3 are growing debug detail.
	/// </summary>
	public enum LogLevel
	{
		Info = LogFile.LM_INFO,
		D1 = 2,
		Debug = LogFile.LEVEL_DEBUG,
		D3 = 4,
	}

	public enum TraceLevel
	{
		INFO = LogFile.LM_INFO,
	}

	public enum LogMessageType
	{
		Info = LogFile.LM_INFO,
	}
}
