using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace CommonTools
{
	/// <summary>
	/// Thrown when a MachineMutex is already held, by this or another process.
	/// </summary>
	[Serializable]
	public class MachineMutexExistException : CommonException
	{
		public MachineMutexExistException(string category, string name)
			: base("Mutex \"{0}\" of \"{1}\" is already held", name, category)
		{ }
	}

	/// <summary>
	/// A named lock held by one owner on the whole machine until Dispose. It is an exclusive lock
	/// on a file under the temp folder, so it holds across processes (named mutexes do not on every
	/// runtime). Within one process a table of held names does the same, since a file lock is per
	/// process.
	/// </summary>
	public class MachineMutex : IDisposable
	{
		private static readonly Dictionary<string, MachineMutex> s_held = new Dictionary<string, MachineMutex>();

		private readonly string _path;
		private FileStream _stream;

		/// <summary>
		/// Takes the mutex or throws MachineMutexExistException when it is held.
		/// </summary>
		public MachineMutex(string category, string name)
			: this(category, name, false, 0)
		{ }

		/// <summary>
		/// With wait, waits for the mutex up to timeoutSec seconds (a negative value waits without
		/// end) and throws MachineMutexExistException when the time is up.
		/// </summary>
		public MachineMutex(string category, string name, bool wait, int timeoutSec = -1)
		{
			_path = GetPath(category, name);
			DateTime deadline = DateTime.Now.AddSeconds(timeoutSec);
			while (!TryTake())
			{
				if (!wait || (timeoutSec >= 0 && DateTime.Now >= deadline))
				{
					throw new MachineMutexExistException(category, name);
				}
				Thread.Sleep(100);
			}
		}

		public static bool IsMutexExist(string category, string name)
		{
			string path = GetPath(category, name);
			lock (s_held)
			{
				if (s_held.ContainsKey(path))
				{
					return true;
				}
				// Closing a handle drops every lock this process has on the file, so the file is
				// probed only while no mutex of this process uses it (ensured by the table lock).
				FileStream stream = Open(path);
				if (stream == null)
				{
					return true;
				}
				using (stream)
				{
					try
					{
						stream.Lock(0, 1);
					}
					catch (IOException)
					{
						return true;
					}
					stream.Unlock(0, 1);
					return false;
				}
			}
		}

		public void Dispose()
		{
			lock (s_held)
			{
				if (_stream == null)
				{
					return;
				}
				s_held.Remove(_path);
				_stream.Unlock(0, 1);
				_stream.Close();
				_stream = null;
			}
		}

		private bool TryTake()
		{
			lock (s_held)
			{
				if (s_held.ContainsKey(_path))
				{
					return false;
				}
				FileStream stream = Open(_path);
				if (stream == null)
				{
					return false;
				}
				try
				{
					stream.Lock(0, 1);
				}
				catch (IOException)
				{
					stream.Close();
					return false;
				}
				_stream = stream;
				s_held.Add(_path, this);
				return true;
			}
		}

		private static FileStream Open(string path)
		{
			try
			{
				return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
			}
			catch (IOException)
			{
				return null;
			}
		}

		private static string GetPath(string category, string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "CylenoMutex");
			Directory.CreateDirectory(dir);
			string fileName = category + "_" + name;
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				fileName = fileName.Replace(c, '_');
			}
			return Path.Combine(dir, fileName.Replace(':', '_') + ".lock");
		}
	}
}
