/*
 * Installs and starts an agent on a remote machine through the CylenoGuestAgentCtrlLib COM remote
 * console. StartCompRemotely connects with the given credentials, adds each component file to the
 * agent package and sets the install options. It then collects guest metrics, installs, and wraps
 * the resulting console control in a CRemoteAgentConnection. The shorter overloads pass empty
 * strings, which select the default service name and leave the working directory unset.
 */
namespace AgentProvider
{
	public static class CRemoteStarter
	{
		public struct Creds
		{
			public readonly string Username;
			public readonly string Password;

			public Creds(string user, string pass)
			{
				Username = user;
				Password = pass;
			}
		}

		public struct CompInfo
		{
			public readonly string FullPath;
			public readonly string Filename;

			public CompInfo(string fullpath, string filename)
			{
				FullPath = fullpath;
				Filename = filename;
			}
		}

		public static CRemoteAgentConnection StartCompRemotely(string server, Creds credentials, System.Collections.Generic.List<CompInfo> components, string exeName, string args, string serviceName, string currDir)
		{
			CylenoGuestAgentCtrlLib.CylenoRemoteConsoleConnection conn = null;
			CylenoGuestAgentCtrlLib.ICylenoRemoteConsoleCtrl consoleCtrl = null;
			try
			{
				// The debug log rcmdagent.log is written next to the executing assembly.
				string dirname = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar;

				conn = new CylenoGuestAgentCtrlLib.CylenoRemoteConsoleConnectionClass();
				conn.InitLogging(CylenoGuestAgentCtrlLib.ECylenoGuestAgentLogLevel.eLogLevelDebug, dirname + "rcmdagent.log");
				conn.Connect(server, credentials.Username, credentials.Password);

				CylenoGuestAgentCtrlLib.ICylenoRemoteConsoleInstallInfo info = conn.Installer.PluginSpecificInfo as CylenoGuestAgentCtrlLib.ICylenoRemoteConsoleInstallInfo;
				// Setup cannot continue without the install-info interface, so a missing one
				// aborts before anything is installed.
				if (info == null)
				{
					throw new CommonTools.CommonException("connInfo == null");
				}

				// A null component list is allowed and adds no package files.
				if (null != components)
				{
					foreach (CompInfo p in components)
					{
						info.AddAgentPckgFile(p.FullPath, p.Filename);
					}
				}

				info.AgentAutoUninstall = true;
				info.AgentExecPath = exeName;

				// Both null and empty fall back to the default service name.
				if (string.IsNullOrEmpty(serviceName))
				{
					info.AgentSvcName = "CylenoRemoteBackupAgent";
				}
				else
				{
					info.AgentSvcName = serviceName;
				}

				// The working directory is set only when one is given; otherwise the installer's
				// default stays.
				if (!string.IsNullOrEmpty(currDir))
					info.AgentWorkingDir = currDir;

				(conn.Installer).CollectGuestMetrics();
				conn.Installer.Install();
				consoleCtrl = conn.Ctrl as CylenoGuestAgentCtrlLib.ICylenoRemoteConsoleCtrl;
				if (consoleCtrl == null)
				{
					throw new CommonTools.CommonException("consoleCtrl == null");
				}
			}
			finally
			{
				// The COM connection is released on both success and failure; only the control
				// obtained before the release is kept for the return value.
				if (null != conn)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(conn);
			}

			return new CRemoteAgentConnection(consoleCtrl);
		}

		public static CRemoteAgentConnection StartCompRemotely(string server, Creds credentials, System.Collections.Generic.List<CompInfo> components, string exeName, string args, string serviceName)
		{
			return StartCompRemotely(server, credentials, components, exeName, args, serviceName, string.Empty);
		}

		public static CRemoteAgentConnection StartCompRemotely(string server, Creds credentials, System.Collections.Generic.List<CompInfo> components, string exeName, string args)
		{
			return StartCompRemotely(server, credentials, components, exeName, args, string.Empty, string.Empty);
		}

	}
}
