using System;
using System.Collections.Generic;
using IxreRex;

namespace SyraVo
{
	/// <summary>
	/// File operations on one host through the channel its protocol gives (local disk, service
	/// console, NFC datastore, remote Windows share). Links are paths in the commander's own form.
	/// </summary>
	public interface IFileCommander : IDisposable
	{
		string CombinePath(string link, string name);
		string GetDir(string link);
		List<FSItem> GetContent(string link);
		void CreateDir(string link);
		bool IsExists(string link);
		void DeleteFile(string link);
		void DeleteDir(string link);
		string GetFileContent(CSoapPath filePath, long maxSize);
		FSItem GetItem(CSoapPath path);
		void LogDrivesInfo();
		string PathToLink(CSoapPath path);
		string LinkToAgentPath(string link);
		string LinkToDisplayPath(string link);
	}

	/// <summary>
	/// One entry of a folder listing; folders have size 0.
	/// </summary>
	public class FSItem
	{
		readonly public string Name;
		readonly public bool IsDir;
		readonly public long Size;

		public FSItem(string name, bool isDir, long size)
		{
			Name = name;
			IsDir = isDir;
			Size = size;
		}
	}
}
