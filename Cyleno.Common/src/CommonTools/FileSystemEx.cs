/*
 * Computes the size in bytes of a file, or of a directory by recursively adding up the length of
 * every file in it and in all its subdirectories.
 */
using System.IO;

namespace CommonTools
{
	public class FileSystemEx
	{
		public static long GetSize(FileSystemInfo info)
		{
			long size = 0;
			if (info is FileInfo)
			{
				size = (info as FileInfo).Length;
			}
			else
			{
				// Anything that is not a FileInfo is treated as a directory, and an empty
				// directory adds 0.
				DirectoryInfo dInfo = info as DirectoryInfo;
				FileInfo[] filesInfos = dInfo.GetFiles();
				foreach (FileInfo fInfo in filesInfos)
				{
					size += GetSize(fInfo);
				}
				DirectoryInfo[] dirInfos = dInfo.GetDirectories();
				foreach (DirectoryInfo tmpDInfo in dirInfos)
				{
					size += GetSize(tmpDInfo);
				}
			}
			return size;
		}
	}
}
