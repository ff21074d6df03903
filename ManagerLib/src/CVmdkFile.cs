/*
 * Reads the start of a disk descriptor file, at most MAX_SIZE characters, through an
 * IFileCommander. From that text and the file's agent path it builds either a monolithic or a
 * descriptor-based CVmdkFile.
 */
using System;
using CommonTools;
using IxreRex;

namespace SyraVo
{
	public class CVmdkFile
	{
		private const long MAX_SIZE = 16 * 1024;

		string _filePath;

		public string FilePath
		{
			get { return _filePath; }
		}

		protected CVmdkFile(string filePath)
		{
			_filePath = filePath;
		}

		public static CVmdkFile Create(IFileCommander fileComm, CSoapPath file)
		{
			string vmdkFileContent = fileComm.GetFileContent(file, MAX_SIZE);
			string vmdkFileAgentPath = fileComm.LinkToAgentPath(fileComm.PathToLink(file));
			
			if (IsMonolithicVmdk(vmdkFileContent))
				return CVmdkFileMonolithic.Create(vmdkFileAgentPath, vmdkFileContent);

			return CVmdkFileDescriptor.Create(vmdkFileAgentPath, vmdkFileContent);
		}

		private static bool IsMonolithicVmdk(string content)
		{
			// Only the first four characters of the content decide which kind is built.
			if (content.StartsWith("KDMV"))
				return true;

			return false;
		}
	}
}
