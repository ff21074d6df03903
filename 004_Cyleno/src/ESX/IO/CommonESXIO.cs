namespace Cyleno.ESX.IO
{
    using System;
    using System.Collections.Generic;
    using ElviVia;

    /// <summary>
    /// Only YesToAll carries over to later files in the same copy.
    /// </summary>
    public enum EConfirmFileReplace
    {
        Yes = 0,
        YesToAll = 1,
        No = 2,
        Cancel = 3
    }

    /// <summary>
    /// The first two separate a copy within one host from one between two hosts.
    /// </summary>
    public enum TypeCopyOperation
    {
        Esx1ToEsx1,
        Esx1ToEsx2,
        EsxToWin,
        WinToEsx,
        WinToWin,
        Unknown
    }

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

    /// <summary>
    /// Connection and Host tie an item to the SSH session it was read through.
    /// </summary>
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
