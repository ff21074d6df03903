/*
 * Forwards each navigator operation to a remote Windows machine through a remote command channel
 * that is started when the object is created. All results and errors come from that channel, and
 * disposing closes it, so no further call can be made afterwards.
 */
using AgentProvider;
using Microsoft.Win32;
using CommonTools;

namespace SyraVo
{
	//--------------------------------------------------------------------------
	internal class RemoteSystemNav : ISystemNavigator
	{
		private WinRcmdProtocol _protocal;
		
		private CRemoteWinAgentFactory _factory;
		
		public RemoteSystemNav(CWinAgentOptions server)
		{
			_factory = new CRemoteWinAgentFactory(server);
			// The channel is opened once here and used for every call, so creating the object
			// already needs a reachable agent.
			_protocal = ((IWinRcmdFactory)_factory).StartRcmd("CylenoRcmdService");
			
		}
		//---------------------------------------------
		public string GetEnv(string env)
		{
			return _protocal.GetEnv(env);
		}
		//---------------------------------------------
		public string GetRegValue(RegistryHive hive, string keyPath, string valName)
		{
			return _protocal.GetRegValue(hive, keyPath, valName);
		}
		//---------------------------------------------
		public string MakeLongPath(string path)
		{
			return _protocal.ConvertPathToLong(path);
		}
		//---------------------------------------------
		public void CreateDirectory(string dir)
		{
			_protocal.CreateDirectory(dir);
		}
		//---------------------------------------------
		public void RemoveDirectory(string dir)
		{
			_protocal.RemoveDirectory(dir);
		}
		//---------------------------------------------
		public bool IsDirExists(string dirPath)
		{
			return _protocal.IsDirExists(dirPath);
		}
		//---------------------------------------------
		public bool IsFileExists(string filePath)
		{
			return _protocal.IsFileExists(filePath);
		}
		//---------------------------------------------
		public string GetFileVersion(string filePath)
		{
			return _protocal.GetFileVersion(filePath);
		}
		//---------------------------------------------
		public string ReadTextFile(string filename)
		{
			return _protocal.ReadTextFile(filename);
		}
		//---------------------------------------------
		public void WriteTextFile(string filename, string text)
		{
			_protocal.WriteTextFile(filename, text);
		}

		public void KillProcess(int pid)
		{
			// The channel takes the process id as a string.
			_protocal.KillProcess(pid.ToString());
		}

		//---------------------------------------------
		public void Dispose()
		{
			_protocal.Dispose();
		}

	}
	//--------------------------------------------------------------------------
}
