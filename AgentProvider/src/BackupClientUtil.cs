using System;
using System.Net.Sockets;
using CommonTools;
using AgentProvider;

namespace AgentProvider
{
	public struct BackupFileInfo
	{
		public string Name;
		public long Size;
	
		public BackupFileInfo(string name)
		{
			Name = name;
			Size = 0;
		}
		
		public BackupFileInfo(string name, long size)
		{
			Name = name;
			Size = size;
		}
	}

	public static class BackupClientUtil
	{
		#region Backup target names related
		//Target suffix is used to specify original filenames during backup.
		//format is dirName/filename@denotesFilename.vbk
		//dirName is a location of file being backed up (folder or storage excluded)
		//filename is a name of the file being backed up
		//denotesFilename is a name of the vbk
        public static string GetTargetName(string tarFilename, string dirName, string filename, int compression)
        {
            dirName = dirName.Replace("@", "@@");
            filename = filename.Replace("@", "@@");
            // Trailing slashes are trimmed so exactly one "/" separates folder and file name.
            dirName = dirName.TrimEnd(new char[] {'/', '\\'});
            return String.Format(@"veeamfs:{3}:{0}/{1}@{2}", dirName, filename, tarFilename, compression.ToString());
        }

        public static string GetTargetForMirror(string vbk, string filename)
        {
            filename = filename.Replace("@", "@@");
            // The "*" takes the place of the compression field in the other forms.
            return String.Format(@"veeamfs:*:/{0}@{1}", filename, vbk);
        }

        public static string GetTargetName(string tarFilename, string dirName, string filename)
        {
            dirName = dirName.Replace("@", "@@");
            filename = filename.Replace("@", "@@");
            dirName = dirName.TrimEnd(new char[] {'/', '\\'});
            return String.Format(@"veeamfs:0:{0}/{1}@{2}", dirName, filename, tarFilename);
        }
        
        public static string GetTargetName(string tarFilename, string dirName)
        {
            dirName = dirName.Replace("@", "@@");            
            dirName = dirName.TrimEnd(new char[] { '/', '\\' });
            // No file name: the result ends "/@" plus the target, e.g. "veeamfs:0:dir/@t.vbk".
            return String.Format(@"veeamfs:0:{0}/@{1}", dirName, tarFilename);
        }

		public static bool HasFilename(string targetName)
		{
			// Looks only at the last character, so it is false only when the text ends in "@".
			if(targetName.EndsWith("@"))
				return false;
			return true;
		}
		#endregion
	}
}
