/*
 * Runs file operations on a Linux-based host over an SSH connection and a SOAP channel started on
 * that connection. Paths use forward slashes; listing, size, create, exists and delete calls go
 * through FileManager, while reading a file and listing drives run shell commands through
 * ESXManager. Path conversions are identity mappings because links are already host paths.
 * Disposing closes the SOAP channel and then the connection.
 */
using System;
using System.Collections.Generic;
using Cyleno.ESX;
using Cyleno.ESX.IO;
using CommonTools;
using Cyleno.ESX.XmlFramework;
using IxreRex;
using ElviVia;

namespace SyraVo
{
	public class LinFileCommander : IFileCommander
	{
		//---------------------------------------------
		private const char PATH_DELIMITER = '/';

		//---------------------------------------------
		private CSshConnection _conn;
		private PerlSoapProtocol _soapPerl;

		//---------------------------------------------
		public CSshConnection SSHConnection { get { return _conn; } }
		public PerlSoapProtocol SoapPerl { get { return _soapPerl; } }

		//---------------------------------------------
		public LinFileCommander(CSshConnection conn)
		{			
			_conn = conn;
			LibFactory fac = new LibFactory(_conn);

			// Starting the SOAP channel happens while holding a machine-wide mutex named after the
			// host, so two commanders on the same machine don't start it for one host at the same
			// time.
			using (MachineMutex machineMutex = new MachineMutex("perlsoap", _conn.HostName, true, 20))
			{
				_soapPerl = fac.StartSoapProtocol();
			}
		}

		//---------------------------------------------
		public virtual string CombinePath(string link, string name)
		{
			return PathEx.Combine(link, name, PATH_DELIMITER);
		}
		//---------------------------------------------
		public string GetDir(string link)
		{
			// Returns everything before the last slash: "/vmfs/vol/a.vmx" gives "/vmfs/vol", and
			// "/a" gives an empty string, as does a link with no slash.
			int pos = link.LastIndexOf(PATH_DELIMITER);

			if (pos != -1)
				return link.Substring(0, pos);
			else
				return "";
		}
		//---------------------------------------------
		public virtual List<FSItem> GetContent(string link)
		{
			List<FSItem> fsItems = new List<FSItem>();
			List<ESXFileSystemInfo> items = FileManager.GetFileSystemItems(_conn, _soapPerl, link);

			foreach(ESXFileSystemInfo item in items)
			{
				// Folders are listed with size 0; files keep the size reported by the host.
				if(item.Type == FileSystemType.Folder)
					fsItems.Add(new FSItem(item.Name, true, 0));
				else
					fsItems.Add(new FSItem(item.Name, false, item.Size));
			}

			return fsItems;
		}
		//---------------------------------------------
		public long GetSize(string link)
		{
			ESXFileSystemInfo fs = FileManager.GetFileSystemItem(_conn, _soapPerl, link);
			return fs.Size;
		}

		//---------------------------------------------
		public virtual void CreateDir(string path)
		{
			// Each prefix of the path is checked, starting at the root, and any missing level is
			// created, so "/a/b/c" creates whichever of "/a", "/a/b" and "/a/b/c" are missing.
			string[] split = path.Split(new char[] { PATH_DELIMITER });
			string localpath = PATH_DELIMITER.ToString();
			foreach (string s in split)
			{
				localpath = CombinePath(localpath, s);
				if (!IsExists(localpath))
					FileManager.CreateDirectory(_conn, _soapPerl, localpath);
			}
		}
		//---------------------------------------------
		public virtual bool IsExists(string path)
		{
			try
			{
				// Any failure while querying is rethrown as a CommonException that names the path,
				// so callers see one exception type.
				return FileManager.ExistsFileSystem(_soapPerl, path);
			}
			catch (Exception e)
			{
				throw new CommonException(e, "Error during request file item \"{0}\"", path);
			}
		}

		//---------------------------------------------
		public virtual void DeleteFile(string link)
		{
			// A path that doesn't exist is ignored, so deleting twice isn't an error; DeleteDir
			// follows the same rule.
			if (IsExists(link))
			{
				try
				{
					FileManager.Delete(_soapPerl, link);
				}
				catch (Exception e)
				{
					throw new CommonException(e, "Failed to delete file {0}", link);
				}
			}
		}
		//---------------------------------------------
		public virtual void DeleteDir(string link)
		{
			if (IsExists(link))
			{
				try
				{
					FileManager.Delete(_soapPerl, link);
				}
				catch (Exception e)
				{
					throw new CommonException(e, "Failed to delete directory {0}", link);
				}
			}
		}

		//---------------------------------------------
		public virtual string GetFileContent(CSoapPath filePath, long maxSize)
		{
			// dd reads one block of maxSize bytes, so at most maxSize bytes of the file are
			// returned. The path is escaped first because it goes inside double quotes in a shell
			// command.
			string command = string.Format("dd if=\"{0}\" count=1 bs={1}", ShieldSpecialSymbols(filePath.ScPath), maxSize);
			string stdout;
			ESXManager.RunCommand(_soapPerl, command, out stdout);
			return stdout;
		}

		//---------------------------------------------
		private string ShieldSpecialSymbols(string str)
		{
			// The backslash is escaped first; if it came later, it would double the backslashes
			// added for the other symbols.
			char[] specSyms = { '\\', '`', '$', '\n', '\"' };

			foreach (char ss in specSyms)
				str = ShieldSpecialSymbol(str, ss);

			return str;
		}
		//---------------------------------------------
		private string ShieldSpecialSymbol(string str, char sym)
		{
			// After a backslash is put in at pos, the symbol moves to pos + 1, so the search
			// continues at pos + 2: "a$b$" becomes "a\$b\$".
			for (int pos = str.IndexOf(sym); pos != -1; pos = str.IndexOf(sym, pos + 2))
				str = str.Insert(pos, "\\");

			return str;
		}

		//---------------------------------------------
		public virtual void LogDrivesInfo()
		{
			string command = "vdf -h";
			string stdout;
			ESXManager.RunCommand(_soapPerl, command, out stdout);
			// Each non-empty output line of the drive listing is logged on its own.
			string[] drives = stdout.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
			foreach (String s in drives)
				LogFile.AppendToLog(2, s);
		}
		//---------------------------------------------

		public virtual FSItem GetItem(CSoapPath path)
		{
            // Unlike the other calls, no SSH connection is passed here; the item is looked up
            // through the SOAP channel alone.
            ESXFileSystemInfo fs = FileManager.GetFileSystemItem(null, _soapPerl, path.ScPath);

			return new FSItem(fs.Name, fs is ESXDirectoryInfo, fs.Size);
		}

		//---------------------------------------------

        public string PathToLink(IxreRex.CSoapPath path)
        {
            return path.ScPath;
        }

        public string LinkToAgentPath(string link)
        {
            return link;
        }
        //---------------------------------------------
        public string LinkToDisplayPath(string link)
        {
			return link;
        }
        //---------------------------------------------

        public virtual void Dispose()
		{
			// Errors while closing are written through CCatcher and not rethrown, so Dispose
			// doesn't throw.
			try
			{
				if (_soapPerl != null)
				{
					_soapPerl.Close();
					_soapPerl = null;
				}

				if (_conn != null)
				{
					_conn.Dispose();
					_conn = null;
				}
			}
			catch (Exception e)
			{
				CCatcher.Write(e);
			}
		}
	}


	//---------------------------------------------
	//---------------------------------------------
	//---------------------------------------------

}
