/*
 * Carries out the navigator operations on the local machine with the environment, registry, file
 * system and process classes of .NET. It is the local counterpart of the remote navigator, so the
 * helper code works the same way whichever one it holds.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using CommonTools;

namespace SyraVo
{
	//--------------------------------------------------------------------------
	internal class LocalSystemNav : ISystemNavigator
	{
		public LocalSystemNav()
		{
		}

		//---------------------------------------------
		public string GetEnv(string env)
		{
			return Environment.GetEnvironmentVariable(env);
		}
		//---------------------------------------------
		public string MakeLongPath(string path)
		{
			return CommonTools.PathEx.GetLongFileName(path);
		}
		//---------------------------------------------
		public string GetRegValue(Microsoft.Win32.RegistryHive hive, string keyPath, string valName)
		{
			RegistryKey rk;
			switch (hive)
			{
				// Only these four hives are supported; any other hive throws.
				case RegistryHive.ClassesRoot:
					rk = Registry.ClassesRoot;
					break;
				case RegistryHive.CurrentUser:
					rk = Registry.CurrentUser;
					break;
				case RegistryHive.LocalMachine:
					rk = Registry.LocalMachine;
					break;
				case RegistryHive.Users:
					rk = Registry.Users;
					break;
				default:
					throw new CommonException("wrong hive type");
			}

			// A missing key, a missing value or any failure while reading returns null. A value
			// that isn't a string fails the cast inside the try and also ends up as null.
			string retVal = null;
			try
			{
				using (RegistryKey subKey = rk.OpenSubKey(keyPath))
				{
					if (subKey != null)
						retVal = (string)subKey.GetValue(valName, null);
				}
			}
			catch 
			{
			}

			return retVal;
		}
		//---------------------------------------------
		public void CreateDirectory(string dir)
		{
			System.IO.Directory.CreateDirectory(dir);
		}
		//---------------------------------------------
		public void RemoveDirectory(string dir)
		{
			System.IO.Directory.Delete(dir, true);
		}
		//---------------------------------------------
		public bool IsDirExists(string dirPath)
		{
            // Tests the directory by listing its parent with the leaf name as the search pattern.
            // A drive root has no parent, so it is tested directly.
            if (Path.GetPathRoot(dirPath) == dirPath)
                return Directory.Exists(dirPath);
            // For example "C:\Data\Vms\" is trimmed to "C:\Data\Vms"; its parent is "C:\Data", and
            // the check passes if listing that parent with the pattern "Vms" finds a directory.
            string _dirPath = dirPath.Trim(Path.DirectorySeparatorChar);
            DirectoryInfo parent = Directory.GetParent(_dirPath);
            // When the parent is missing the result is false; with no parent at all, the path is
            // tested directly.
            if (parent == null || !parent.Exists)
                return parent == null && Directory.Exists(dirPath);
            string key = _dirPath.Substring(_dirPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            DirectoryInfo[] exists = parent.GetDirectories(key);
            return exists.Length > 0;
		}
		//---------------------------------------------
		public bool IsFileExists(string filePath)
		{
			return System.IO.File.Exists(filePath);
		}
		//---------------------------------------------
		public string GetFileVersion(string filePath)
		{
			FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(filePath);
			// The four version parts are joined with dots, for example "3.5.0.1234".
			return string.Format("{0}.{1}.{2}.{3}", fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart, fvi.FilePrivatePart);
		}
		//---------------------------------------------
		public string ReadTextFile(string filename)
		{
			using (StreamReader sr = new StreamReader(filename))
				return sr.ReadToEnd();
		}
		//---------------------------------------------
		public void WriteTextFile(string filename, string text)
		{
			using (StreamWriter sw = new StreamWriter(filename))
				sw.Write(text);
		}

		public void KillProcess(int pid)
		{
			Process p = System.Diagnostics.Process.GetProcessById(pid);
			// Kill only sends the request to end the process, so the method waits up to 60000 ms
			// for it to exit and throws if it is still running.
			p.Kill();
			//wait no more then 60 seconds
			if (!p.WaitForExit(60000))
				throw new CommonException("Failed to kill the process, pid {0}", pid);
		}

		//---------------------------------------------
		public virtual void Dispose()
		{
		}
	}
	//--------------------------------------------------------------------------
}
