namespace Cyleno.ESX.IO
{
    using System;
    using System.Collections.Generic;
    using ElviVia;

    /// <summary>
    /// A folder on an ESX host, as the copy engine sees it. FullName ends with "/", so the engine
    /// can append a file name to it.
    /// </summary>
    public class EsxDirectory : IDirectoryInfo
    {
        private ESXDirectoryInfo _dir;

        public EsxDirectory(ESXDirectoryInfo parDir)
        {
            _dir = parDir;
        }

        public ESXDirectoryInfo RefESXDirectoryInfo
        {
            get { return _dir; }
        }

        public CSshConnection Connection
        {
            get { return _dir.GetParentConnection(); }
        }

        public string Host
        {
            get { return _dir.Server; }
        }

        public string Name
        {
            get { return _dir.Name; }
        }

        public string FullName
        {
            get { return _dir.FullName.EndsWith("/") ? _dir.FullName : _dir.FullName + "/"; }
        }

        public DateTime Changed
        {
            get { return _dir.Changed; }
        }

        public IDirectoryInfo ParentDir
        {
            get
            {
                ESXDirectoryInfo parent = _dir.GetParent();
                return parent == null ? null : new EsxDirectory(parent);
            }
        }

        public List<IFileSystemInfo> GetFileSystemInfos()
        {
            List<IFileSystemInfo> list = new List<IFileSystemInfo>();
            foreach (ESXFileSystemInfo fsi in _dir.GetFileSystemItems())
            {
                if (fsi is ESXDirectoryInfo)
                    list.Add(new EsxDirectory((ESXDirectoryInfo)fsi));
                else
                    list.Add(new EsxFile((ESXFileInfo)fsi));
            }
            return list;
        }

        public IDirectoryInfo CreateSubdirectory(string parName)
        {
            return new EsxDirectory(_dir.CreateSubdirectory(parName));
        }
    }

    /// <summary>
    /// A file on an ESX host, as the copy engine sees it.
    /// </summary>
    public class EsxFile : IFileInfo
    {
        private ESXFileInfo _file;

        public EsxFile(ESXFileInfo parFile)
        {
            _file = parFile;
        }

        public ESXFileInfo RefESXFileInfo
        {
            get { return _file; }
        }

        public CSshConnection Connection
        {
            get { return _file.GetParentConnection(); }
        }

        public string Host
        {
            get { return _file.Server; }
        }

        public string Name
        {
            get { return _file.Name; }
        }

        public string FullName
        {
            get { return _file.FullName; }
        }

        public DateTime Changed
        {
            get { return _file.Changed; }
        }

        public IDirectoryInfo ParentDir
        {
            get
            {
                ESXDirectoryInfo parent = _file.GetDirectory();
                return parent == null ? null : new EsxDirectory(parent);
            }
        }

        public long Size
        {
            get { return _file.Size; }
        }

        public void Delete()
        {
            FileManager.Delete(_file.BaseSoapProtocol, new string[] { _file.FullName });
        }
    }

    /// <summary>
    /// A folder on this machine. It has no SSH connection; FullName ends with the directory
    /// separator.
    /// </summary>
    public class WinDirectory : IDirectoryInfo
    {
        private System.IO.DirectoryInfo _dir;

        public WinDirectory(System.IO.DirectoryInfo parDir)
        {
            _dir = parDir;
        }

        public WinDirectory(string parPath)
            : this(new System.IO.DirectoryInfo(parPath))
        {
        }

        public CSshConnection Connection
        {
            get { return null; }
        }

        public string Host
        {
            get { return Environment.MachineName; }
        }

        public string Name
        {
            get { return _dir.Name; }
        }

        public string FullName
        {
            get
            {
                string name = _dir.FullName;
                return name.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? name : name + System.IO.Path.DirectorySeparatorChar;
            }
        }

        public DateTime Changed
        {
            get { return _dir.LastWriteTime; }
        }

        public IDirectoryInfo ParentDir
        {
            get { return _dir.Parent == null ? null : new WinDirectory(_dir.Parent); }
        }

        public List<IFileSystemInfo> GetFileSystemInfos()
        {
            List<IFileSystemInfo> list = new List<IFileSystemInfo>();
            _dir.Refresh();
            foreach (System.IO.FileSystemInfo fsi in _dir.GetFileSystemInfos())
            {
                if (fsi is System.IO.DirectoryInfo)
                    list.Add(new WinDirectory((System.IO.DirectoryInfo)fsi));
                else
                    list.Add(new WinFile((System.IO.FileInfo)fsi));
            }
            return list;
        }

        public IDirectoryInfo CreateSubdirectory(string parName)
        {
            return new WinDirectory(_dir.CreateSubdirectory(parName));
        }
    }

    /// <summary>
    /// A file on this machine.
    /// </summary>
    public class WinFile : IFileInfo
    {
        private System.IO.FileInfo _file;

        public WinFile(System.IO.FileInfo parFile)
        {
            _file = parFile;
        }

        public CSshConnection Connection
        {
            get { return null; }
        }

        public string Host
        {
            get { return Environment.MachineName; }
        }

        public string Name
        {
            get { return _file.Name; }
        }

        public string FullName
        {
            get { return _file.FullName; }
        }

        public DateTime Changed
        {
            get { return _file.LastWriteTime; }
        }

        public IDirectoryInfo ParentDir
        {
            get { return new WinDirectory(_file.Directory); }
        }

        public long Size
        {
            get { _file.Refresh(); return _file.Length; }
        }

        public void Delete()
        {
            _file.Delete();
        }
    }
}
