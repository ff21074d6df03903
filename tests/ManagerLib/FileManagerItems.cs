using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AgentProvider;
using Cyleno.ESX.IO;
using IxreRex;
using SyraVo;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// The browsed-tree items a file-manager view hands to SOperationManager (the view is not in the
    /// tree): local disk, datastore over SOAP, SSH host.
    /// </summary>
    abstract class ViewItem : IFileSystemItem
    {
        public abstract string Name { get; }
        public abstract string FullPath { get; }
        public string DisplayPath { get { return FullPath; } }
        public abstract long GetSize();
        public abstract void DeleteItem();
        public TransferOpts GetTransferOptions() { return new TransferOpts(); }
    }

    abstract class ViewFolder : ViewItem, IFolderItem
    {
        public long FreeSpace = long.MaxValue;
        public abstract void GetContent(List<IFolderItem> folders, List<IFileItem> files);
        public IFileSystemItem GetFileSystemItem(string name)
        {
            List<IFolderItem> folders = new List<IFolderItem>();
            List<IFileItem> files = new List<IFileItem>();
            GetContent(folders, files);
            return folders.Cast<IFileSystemItem>().Concat(files).FirstOrDefault(i => i.Name == name);
        }
        public abstract IFolderItem MakeFolder(string name);
        public abstract string CombinePath(string name);
        public long GetFreeSpace() { return FreeSpace; }
        public override long GetSize()
        {
            List<IFolderItem> folders = new List<IFolderItem>();
            List<IFileItem> files = new List<IFileItem>();
            GetContent(folders, files);
            return folders.Sum(f => f.GetSize()) + files.Sum(f => f.GetSize());
        }
    }

    class LocalFile : ViewItem, IFileItem, ILocalFileSystemViewItem
    {
        readonly FileInfo _file;
        public LocalFile(string path) { _file = new FileInfo(path); }
        public FileSystemInfo FsItem { get { return _file; } }
        public override string Name { get { return _file.Name; } }
        public override string FullPath { get { return _file.FullName; } }
        public override long GetSize() { return _file.Length; }
        public override void DeleteItem() { _file.Delete(); }
    }

    class LocalFolder : ViewFolder, ILocalFileSystemViewItem
    {
        readonly DirectoryInfo _dir;
        public LocalFolder(string path) { _dir = Directory.CreateDirectory(path); }
        public FileSystemInfo FsItem { get { return _dir; } }
        public override string Name { get { return _dir.Name; } }
        public override string FullPath { get { return _dir.FullName; } }
        public override void DeleteItem() { _dir.Delete(true); }
        public override void GetContent(List<IFolderItem> folders, List<IFileItem> files)
        {
            folders.AddRange(_dir.GetDirectories().Select(d => new LocalFolder(d.FullName)));
            files.AddRange(_dir.GetFiles().Select(f => new LocalFile(f.FullName)));
        }
        public override IFolderItem MakeFolder(string name) { return new LocalFolder(CombinePath(name)); }
        public override string CombinePath(string name) { return Path.Combine(_dir.FullName, name); }
    }

    class SoapFile : ViewItem, IFileItem, ISoapFileSystemViewItem
    {
        readonly CSoapDatastoreFile _file;
        public SoapFile(CSoapDatastoreFile file) { _file = file; }
        public CSoapDatastoreItem FsItem { get { return _file; } }
        public override string Name { get { return _file.Path.Name; } }
        public override string FullPath { get { return _file.FullName; } }
        public override long GetSize() { return _file.GetSize(); }
        public override void DeleteItem() { _file.Delete(); }
    }

    class SoapFolder : ViewFolder, ISoapFileSystemViewItem
    {
        readonly CSoapDatastoreDirectory _dir;
        public SoapFolder(CSoapDatastoreDirectory dir) { _dir = dir; }
        public CSoapDatastoreItem FsItem { get { return _dir; } }
        public override string Name { get { return _dir.Path.Name; } }
        public override string FullPath { get { return _dir.FullName; } }
        public override void DeleteItem() { _dir.Delete(); }
        public override void GetContent(List<IFolderItem> folders, List<IFileItem> files)
        {
            List<CSoapDatastoreDirectory> dirs;
            List<CSoapDatastoreFile> fs;
            _dir.ReadDirectory(out dirs, out fs);
            folders.AddRange(dirs.Select(d => new SoapFolder(d)));
            files.AddRange(fs.Select(f => new SoapFile(f)));
        }
        public override IFolderItem MakeFolder(string name) { return new SoapFolder(_dir.CreateDirectory(name)); }
        public override string CombinePath(string name) { return _dir.Path.Combine(name).FullName; }
    }

    class SshFile : ViewItem, IFileItem, ISshFileSystemViewItem
    {
        readonly ESXFileSystemInfo _file;
        public SshFile(ESXFileSystemInfo file) { _file = file; }
        public ESXFileSystemInfo FsItem { get { return _file; } }
        public override string Name { get { return _file.Name; } }
        public override string FullPath { get { return _file.FullName; } }
        public override long GetSize() { return _file.Size; }
        public override void DeleteItem() { FileManager.Delete(_file.GetParentConnection(), _file.FullName); }
    }

    class SshFolder : ViewFolder, ISshFileSystemViewItem
    {
        readonly ESXDirectoryInfo _dir;
        public SshFolder(ESXDirectoryInfo dir) { _dir = dir; }
        public ESXFileSystemInfo FsItem { get { return _dir; } }
        public override string Name { get { return _dir.Name; } }
        public override string FullPath { get { return _dir.FullName; } }
        public override void DeleteItem() { FileManager.Delete(_dir.GetParentConnection(), _dir.FullName); }
        public override void GetContent(List<IFolderItem> folders, List<IFileItem> files)
        {
            folders.AddRange(_dir.GetDirectories().Select(d => new SshFolder(d)));
            files.AddRange(_dir.GetFiles().Select(f => new SshFile(f)));
        }
        public override IFolderItem MakeFolder(string name) { return new SshFolder(_dir.CreateSubdirectory(name)); }
        public override string CombinePath(string name) { return _dir.FullName.TrimEnd('/') + "/" + name; }
    }
}
