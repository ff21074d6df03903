using System;
using System.Threading;
using CommonTools;

namespace Cyleno.Common
{
	/// <summary>
	/// Writes messages, warnings, errors and exceptions to a Storage, one timestamped line each
	/// (a description follows on its own line). Lines above Options.Level are skipped. The storage
	/// shifts to a new file once it grows past SOptions.MaxLogSize KB, keeping MaxLogCount files.
	/// </summary>
	public class VLog
	{
		private readonly Storage m_storage;
		private readonly LogOptions m_options = new LogOptions();

		public VLog(Storage storage)
		{
			m_storage = storage;
		}

		protected VLog(VLog log)
		{
			m_storage = log.m_storage;
			m_options = log.m_options;
		}

		/// <summary>
		/// A wrapper that lets one writer at a time through, for logs written from several threads.
		/// </summary>
		public static VLog Synchronized(VLog log)
		{
			return new SynchronizedVLog(log);
		}

		public LogOptions Options
		{
			get { return m_options; }
		}

		public Storage Storage
		{
			get { return m_storage; }
		}

		/// <summary>
		/// The session header: program, version, machine, user and system.
		/// </summary>
		public virtual void AddDeclaration()
		{
			System.Reflection.Assembly app = System.Reflection.Assembly.GetEntryAssembly() ?? typeof(VLog).Assembly;
			Write(LogLevels.LowDetailed, string.Empty, string.Format("{0} {1}", app.GetName().Name, app.GetName().Version), null);
			Write(LogLevels.LowDetailed, string.Empty, string.Format("Machine: {0}, user: {1}, OS: {2}, CLR: {3}",
				Environment.MachineName, Environment.UserName, Environment.OSVersion, Environment.Version), null);
		}

		public void Message(string text) { Message(LogLevels.Normal, text, null); }
		public void Message(string text, string desc) { Message(LogLevels.Normal, text, desc); }
		public void Message(LogLevels level, string text) { Message(level, text, null); }
		public virtual void Message(LogLevels level, string text, string desc)
		{
			Write(level, string.Empty, text, desc);
		}

		public void Warning(string text) { Warning(LogLevels.Normal, text, null); }
		public void Warning(string text, string desc) { Warning(LogLevels.Normal, text, desc); }
		public void Warning(LogLevels level, string text) { Warning(level, text, null); }
		public virtual void Warning(LogLevels level, string text, string desc)
		{
			Write(level, "Warning: ", text, desc);
		}

		public void Error(string text) { Error(LogLevels.LowDetailed, text, null); }
		public void Error(string text, string desc) { Error(LogLevels.LowDetailed, text, desc); }
		public void Error(LogLevels level, string text) { Error(level, text, null); }
		public virtual void Error(LogLevels level, string text, string desc)
		{
			Write(level, "Error: ", text, desc);
		}

		public void Exception(Exception exc) { Exception(LogLevels.LowDetailed, exc, exc.Message); }
		public void Exception(Exception exc, string text) { Exception(LogLevels.LowDetailed, exc, text); }
		public virtual void Exception(LogLevels level, Exception exc, string text)
		{
			Write(level, "Error: ", text, CCatcher.FormatMessage(exc, true));
		}

		private void Write(LogLevels level, string prefix, string text, string desc)
		{
			if (level > m_options.Level)
			{
				return;
			}

			if (m_storage.Length > (long)SOptions.Instance.MaxLogSize * 1024)
			{
				m_storage.Shift(SOptions.Instance.MaxLogCount);
			}

			string line = string.Format("[{0:dd.MM.yyyy HH:mm:ss}] <{1:00}> {2}{3}", DateTime.Now,
				Thread.CurrentThread.ManagedThreadId, prefix, text);
			if (!string.IsNullOrEmpty(desc))
			{
				line += Environment.NewLine + desc;
			}
			m_storage.AppendLine(line);
		}

		private class SynchronizedVLog : VLog
		{
			private readonly VLog m_log;

			public SynchronizedVLog(VLog log)
				: base(log)
			{
				m_log = log;
			}

			public override void AddDeclaration()
			{
				lock (m_log) { m_log.AddDeclaration(); }
			}

			public override void Message(LogLevels level, string text, string desc)
			{
				lock (m_log) { m_log.Message(level, text, desc); }
			}

			public override void Warning(LogLevels level, string text, string desc)
			{
				lock (m_log) { m_log.Warning(level, text, desc); }
			}

			public override void Error(LogLevels level, string text, string desc)
			{
				lock (m_log) { m_log.Error(level, text, desc); }
			}

			public override void Exception(LogLevels level, Exception exc, string text)
			{
				lock (m_log) { m_log.Exception(level, exc, text); }
			}
		}
	}
}
