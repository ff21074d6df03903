using System;
using System.Collections.Generic;
using CommonTools;
using IxreRex;
using AgentProvider;

namespace SyraVo
{
	/// <summary>
	/// File commander for datastores reached over the SOAP connection (ESXi, vCenter, ESX in NFC
	/// mode). Links are CSoapPath link strings; the agent gets the NFC path of the same item.
	/// </summary>
	public class NfcFileCommander : IFileCommander
	{
		private CSoapConnection _conn;

		public NfcFileCommander(CSoapConnection conn)
		{
			_conn = conn;
		}

		public string CombinePath(string link, string name)
		{
			return CSoapPath.CreateFromLink(link).Combine(name).Link;
		}

		public string GetDir(string link)
		{
			return CSoapPath.CreateFromLink(link).Parent.Link;
		}

		public List<FSItem> GetContent(string link)
		{
			List<FSItem> fsItems = new List<FSItem>();
			CSoapDatastoreDirectory dir = CSoapDatastoreItem.Get(_conn, CSoapPath.CreateFromLink(link)) as CSoapDatastoreDirectory;
			if (dir == null)
				throw new CommonException("Failed to get dir items \"{0}\"", LinkToDisplayPath(link));

			List<CSoapDatastoreDirectory> subdirs;
			List<CSoapDatastoreFile> files;
			dir.ReadDirectory(out subdirs, out files);
			foreach (CSoapDatastoreFile f in files)
				fsItems.Add(new FSItem(f.Path.Name, false, f.GetSize()));
			foreach (CSoapDatastoreDirectory d in subdirs)
				fsItems.Add(new FSItem(d.Path.Name, true, 0));
			return fsItems;
		}

		/// <summary>
		/// Creates each missing level under the datastore root in turn.
		/// </summary>
		public void CreateDir(string link)
		{
			CSoapPath path = CSoapPath.CreateFromLink(link);
			if (string.IsNullOrEmpty(path.Name) || IsExists(link))
				return;

			CreateDir(path.Parent.Link);
			CSoapDatastoreDirectory parent = CSoapDatastoreItem.Get(_conn, path.Parent) as CSoapDatastoreDirectory;
			if (parent == null)
				throw new CommonException("Failed to create dir \"{0}\"", path.FullName);
			parent.CreateDirectory(path.Name);
		}

		public bool IsExists(string link)
		{
			try
			{
				return CSoapDatastoreItem.Find(_conn, CSoapPath.CreateFromLink(link)) != null;
			}
			catch (Exception e)
			{
				throw new CommonException(e, "Error during request file item \"{0}\"", LinkToDisplayPath(link));
			}
		}

		public void DeleteFile(string link)
		{
			CSoapDatastoreFile file = CSoapDatastoreItem.Find(_conn, CSoapPath.CreateFromLink(link)) as CSoapDatastoreFile;
			if (file != null)
			{
				try
				{
					file.Delete();
				}
				catch (Exception e)
				{
					throw new CommonException(e, "Failed to delete file {0}", file.FullName);
				}
			}
		}

		public void DeleteDir(string link)
		{
			CSoapDatastoreDirectory dir = CSoapDatastoreItem.Find(_conn, CSoapPath.CreateFromLink(link)) as CSoapDatastoreDirectory;
			if (dir != null)
			{
				try
				{
					dir.Delete();
				}
				catch (Exception e)
				{
					throw new CommonException(e, "Failed to delete directory {0}", dir.FullName);
				}
			}
		}

		/// <summary>
		/// The file is read by an NFC agent started for this call only.
		/// </summary>
		public string GetFileContent(CSoapPath filePath, long maxSize)
		{
			using (BackupClient client = BackupClient.StartClient(new CNfcAgentOptions(_conn, new TransferOpts(), "CylenoAgent")))
			{
				return client.File2Text(filePath.GetNfcHostentPath(_conn.Host), maxSize);
			}
		}

		public FSItem GetItem(CSoapPath path)
		{
			CSoapDatastoreItem item = CSoapDatastoreItem.Get(_conn, path);
			return new FSItem(path.Name, item is CSoapDatastoreDirectory, item is CSoapDatastoreDirectory ? 0 : item.GetSize());
		}

		public void LogDrivesInfo()
		{
			LogFile.AppendToLog(LogFile.LEVEL_DEBUG + 1, "Datastores are accessed over NFC through the host \"{0}\"", _conn.Host);
		}

		public string PathToLink(CSoapPath path)
		{
			return path.Link;
		}

		public string LinkToAgentPath(string link)
		{
			return CSoapPath.CreateFromLink(link).GetNfcHostentPath(_conn.Host);
		}

		public string LinkToDisplayPath(string link)
		{
			return CSoapPath.CreateFromLink(link).FullName;
		}

		public void Dispose()
		{
			if (_conn != null)
			{
				_conn.Dispose();
				_conn = null;
			}
		}
	}
}
