/*
 * Finds and manages a backup tool installation on a host, reading either the local machine or a
 * remote Windows machine through the same navigator interface. Create picks the local navigator
 * for a local host and otherwise a remote one, which needs Windows agent options. The installation
 * directory comes from the first of three registry lookups that returns a value, and it counts as
 * installed when it holds the core library. The helper also builds unique scratch directory names
 * under TEMP, deletes them, and kills processes on the same host.
 */
using System;
using System.IO;
using CommonTools;
using DBManager;
using AgentProvider;
using Microsoft.Win32;

namespace SyraVo
{
	//--------------------------------------------------------------------------
	public class CVcbHelper : IDisposable
	{
		//---------------------------------------------
		private const string VIE_CB_VALUE_NAME = "CodeBase";
		private const string VCB_CORE_FILE = "vmomi.dll";
		private ISystemNavigator _Navigator;

		//---------------------------------------------
		public static CVcbHelper Create(CDBHost host)
		{
			if (host.IsLocal())
				return new CVcbHelper(new LocalSystemNav());
			else
			{
				// Remote hosts must have Windows agent options; any other option type is rejected
				// before a remote navigator is created.
				IAgentOptions options = ClientFactoryEx.GetAgentOptions(host, "CylenoAgent");
				if(!(options is CWinAgentOptions))
					throw new CommonException("Server \"{0}\" type is not a RemoteWindows", host.Name);
				
				return new CVcbHelper(new RemoteSystemNav(options as CWinAgentOptions));
			}
		}
		//---------------------------------------------
		public static CVcbHelper CreateLocal()
		{
			return new CVcbHelper(new LocalSystemNav());
		}
		//---------------------------------------------
		private CVcbHelper(ISystemNavigator nav)
		{
			_Navigator = nav;
		}

		//---------------------------------------------
		public bool IsInstalled(string vcbDir)
		{
			// Both checks go through the navigator, so on a remote host they test the remote file
			// system.
			return this._Navigator.IsDirExists(vcbDir) && this._Navigator.IsFileExists(vcbDir + Path.DirectorySeparatorChar + VCB_CORE_FILE);
		}
		//---------------------------------------------
		public bool IsInstalled()
		{
			string vcbDir = GetDir();
			if (!string.IsNullOrEmpty(vcbDir))
			{
				string vcmlib = Path.Combine(vcbDir,VCB_CORE_FILE);
				return this._Navigator.IsDirExists(vcbDir) && this._Navigator.IsFileExists(vcmlib);
			}
			
			return false;
		}
		//---------------------------------------------
		public bool IsDirExists(string dir)
		{
			return _Navigator.IsDirExists(dir);
		}
		//---------------------------------------------
		public string GetDir()
		{
			// The lookups run in a fixed order and the first non-empty result wins, so the third
			// is read only when the first two keys have no value. If all three are empty, an empty
			// string is returned and the path clean-up below is skipped.
			string vcbFile = FindVcb30Dir();
			if (string.IsNullOrEmpty(vcbFile))
			{
				vcbFile = FindVcb35Dir();
				if(string.IsNullOrEmpty(vcbFile))
				{
					vcbFile = FindVcb35U2Dir(); //!added for 3.5.u2
					if(string.IsNullOrEmpty(vcbFile))
						return string.Empty;
				}
			}
			
			// remove file\dll name
			vcbFile = Path.GetDirectoryName(vcbFile);
			
            // remove "file:\"
            if (vcbFile.IndexOf(@"file:\") == 0)
            {
                vcbFile = vcbFile.Substring(@"file:\".Length);
            }
			
			return vcbFile;
		}
		//---------------------------------------------
		public string GetVersion(string vcbDir)
		{
			return _Navigator.GetFileVersion(vcbDir + Path.DirectorySeparatorChar + VCB_CORE_FILE);
		}
		//---------------------------------------------
		private string FindVcb30Dir()
		{
			return _Navigator.GetRegValue(RegistryHive.ClassesRoot, @"CLSID\{3F9B29D5-CE36-3826-968B-3F36F186B622}\InprocServer32", VIE_CB_VALUE_NAME);
		}
		//---------------------------------------------
		private string FindVcb35Dir()
		{
			return _Navigator.GetRegValue(RegistryHive.ClassesRoot, @"CLSID\{32D86BBD-CD34-32F1-95D6-3BAC9F678DAB}\InprocServer32", VIE_CB_VALUE_NAME);
		}
		//---------------------------------------------
		private string FindVcb35U2Dir()	//!added for 3.5.u2
		{
			return _Navigator.GetRegValue(RegistryHive.LocalMachine, @"SOFTWARE\VMware, Inc.\VMware Consolidated Backup", "InstallPath");
		}

		//---------------------------------------------
		public string ResetVcbDirectory()
		{
			// The path is built from TEMP in long form with any trailing slashes removed, then a
			// fixed name and a new Guid are appended, so every call returns a different directory.
			// The directory is not created here; an existing one with the same name is removed
			// first.
			string dir = _Navigator.GetEnv("TEMP");
			dir = _Navigator.MakeLongPath(dir);
			dir = dir.TrimEnd('\\', '/');
			dir = dir + @"\veeamvcb" + Guid.NewGuid();

			if (_Navigator.IsDirExists(dir))
				_Navigator.RemoveDirectory(dir);

			return dir;
		}
		//---------------------------------------------
		public void DeleteVcbDirectory(string dir)
		{
			LogFile.AppendToLog(1, "Deleting vcb directory \"{0}\"", dir);
			_Navigator.RemoveDirectory(dir);
		}

		internal void KillProcess(int pid)
		{
			_Navigator.KillProcess(pid);
		}

		//---------------------------------------------
		public void Dispose()
		{
			// Disposing the helper also disposes the navigator, which closes the remote channel
			// when there is one.
			if (_Navigator != null)
				_Navigator.Dispose();
		}
	}
	//--------------------------------------------------------------------------
}
