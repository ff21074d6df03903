using System;
using System.Collections.Generic;
using AgentProvider;
using CommonTools;
using DBManager;

namespace SyraVo
{
	/// <summary>
	/// File commander for a remote Windows host: the same Windows paths as WinFileCommander, with
	/// each operation run on the host by the remote command service.
	/// </summary>
	class RemoteWinFileCommander : WinFileCommander
	{
		const char PATH_DELIMITER = '\\';

		private WinRcmdProtocol _protocol;

		public RemoteWinFileCommander(CDBHost host)
		{
			CRemoteWinAgentFactory factory = new CRemoteWinAgentFactory((CWinAgentOptions)ClientFactoryEx.GetAgentOptions(host, "CylenoRcmd"));
			_protocol = ((IWinRcmdFactory)factory).StartRcmd("CylenoRcmdService");
		}

		public override List<FSItem> GetContent(string dirLink)
		{
			List<FSItem> contents = new List<FSItem>();
			try
			{
				foreach (WinRcmdProtocol.FileOrDir item in _protocol.BrowseDirectory(dirLink))
				{
					contents.Add(new FSItem(item.Name, item.IsDir, item.FileSize));
				}
			}
			catch (Exception ex)
			{
				throw new CommonException(ex, "Failed to get dir items \"{0}\"", dirLink);
			}
			return contents;
		}

		/// <summary>
		/// Creates each missing level in turn, as WinFileCommander does; a UNC server part stays
		/// whole.
		/// </summary>
		public override void CreateDir(string dirLink)
		{
			LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "[RemoteWin] Creating dir \"{0}\"", dirLink);
			string dirName = string.Empty;
			string[] subDirs;
			if (dirLink.StartsWith(@"\\"))
			{
				int pos = dirLink.IndexOf(PATH_DELIMITER, 2);
				if (-1 == pos)
					throw new CommonException("Wrong path format in {0}", dirLink);

				dirName = dirLink.Substring(0, pos + 1);
				subDirs = dirLink.Substring(pos + 1).Split(PATH_DELIMITER);
			}
			else
			{
				subDirs = dirLink.Split(PATH_DELIMITER);
			}
			try
			{
				foreach (string subDir in subDirs)
				{
					dirName += subDir + PATH_DELIMITER;
					if (!_protocol.IsDirExists(dirName))
					{
						_protocol.CreateDirectory(dirName);
					}
				}
			}
			catch (Exception ex)
			{
				throw new CommonException(ex, "Failed to create dir \"{0}\"", dirName);
			}
		}

		public override bool IsExists(string link)
		{
			return _protocol.IsFileExists(link) || _protocol.IsDirExists(link);
		}

		public override void DeleteFile(string fileLink)
		{
			if (IsExists(fileLink))
			{
				try
				{
					LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "[RemoteWin] Deleting file \"{0}\"", fileLink);
					_protocol.RemoveFile(fileLink);
				}
				catch (Exception ex)
				{
					throw new CommonException(ex, "Failed to delete file \"{0}\"", fileLink);
				}
			}
		}

		public override void DeleteDir(string dirLink)
		{
			if (IsExists(dirLink))
			{
				try
				{
					LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "[RemoteWin] Deleting dir \"{0}\"", dirLink);
					_protocol.RemoveDirectory(dirLink);
				}
				catch (Exception ex)
				{
					throw new CommonException(ex, "Failed to delete dir \"{0}\"", dirLink);
				}
			}
		}

		public override void LogDrivesInfo()
		{
		}

		public override void Dispose()
		{
			if (_protocol != null)
			{
				_protocol.Dispose();
				_protocol = null;
			}
		}
	}
}
