/*
 * Disposable contract for host actions: environment and registry reads, file and directory checks
 * and changes, text file I/O, and killing a process.
 */
using System;

namespace SyraVo
{
    public interface ISystemNavigator : IDisposable
    {
        //----------------------
        // General interfaces
        //----------------------
        string GetEnv(string env);
        /// <summary>
        /// The hive comes from Microsoft.Win32.RegistryHive; keyPath and valName pick the value to
        /// read.
        /// </summary>
        string GetRegValue(Microsoft.Win32.RegistryHive hive, string keyPath, string valName);
        void   CreateDirectory(string dir);
        void   RemoveDirectory(string dir);
        string MakeLongPath(string path);
        bool   IsDirExists(string dirPath);
        bool   IsFileExists(string filePath);
        string GetFileVersion(string filePath);
        string ReadTextFile(string filename);
        void   WriteTextFile(string filename, string text);
        void   KillProcess(int pid);
    }
}
