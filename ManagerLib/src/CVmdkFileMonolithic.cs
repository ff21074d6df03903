using System;
using CommonTools;

namespace SyraVo
{
	/// <summary>
	/// A monolithic sparse VMDK ("KDMV" signature): data and descriptor are in the one file, so
	/// it has no extent files of its own.
	/// </summary>
	public class CVmdkFileMonolithic : CVmdkFile
	{
		protected CVmdkFileMonolithic(string filePath)
			: base(filePath)
		{
		}

		public static CVmdkFileMonolithic Create(string filePath, string content)
		{
			LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "Monolithic vmdk \"{0}\"", filePath);
			return new CVmdkFileMonolithic(filePath);
		}
	}
}
