/*
 * Interfaces for remote file-system entries: the base gives each entry's CSshConnection, host,
 * names, change time and parent directory, while the file and directory interfaces add size,
 * deletion, listing and subdirectory creation.
 */
namespace Cyleno.ESX.IO
{
    using System;
    using System.Collections.Generic;
    using ElviVia;

    public interface IDirectoryInfo : IFileSystemInfo
    {
        List<IFileSystemInfo> GetFileSystemInfos();
        IDirectoryInfo CreateSubdirectory(string parName);
    }

    public interface IFileInfo : IFileSystemInfo
    {
        long Size { get; }
        void Delete();
    }

    public interface IFileSystemInfo
    {
        CSshConnection Connection { get; }
        string Host { get; }
        string Name { get; }
        string FullName { get; }
        DateTime Changed { get; }
        IDirectoryInfo ParentDir { get; }
    }
}
