/*
 * Implements IFileCommander for the local Windows file system, where a link is simply a Windows
 * path. LinkToAgentPath and LinkToDisplayPath return it unchanged. PathToLink, GetFileContent and
 * GetItem throw NotSupportedException. Listing, creating and deleting go straight to System.IO,
 * and failures are wrapped in a CommonException that names the path.
 */
using System;
using System.IO;
using System.Collections.Generic;

using CommonTools;
using IxreRex;
using System.Runtime.InteropServices;

namespace SyraVo
{
    class WinFileCommander : IFileCommander
    {
      const char PATH_DELIMITER = '\\';
      #region - Construction -
      public WinFileCommander()
      {
      }
      #endregion

      #region - Static New style methods -
      public string CombinePath(string link, string name)
      {
        return PathEx.Combine(link, name, PATH_DELIMITER);
      }
      public string GetDir(string link)
      {
        return Path.GetDirectoryName(link);
      }
      #endregion

      #region - IFileCommander Virtual methods -
      /// <summary>
      /// Files come first, with their lengths, then subdirectories with size 0. Any failure, such
      /// as a missing directory, is rethrown as a CommonException naming dirLink.
      /// </summary>
      public virtual List<FSItem> GetContent(string dirLink)
      {
        List<FSItem> contents = new List<FSItem>();
        try
        {
          DirectoryInfo dirInfo = new DirectoryInfo(dirLink);

          FileInfo[] files = dirInfo.GetFiles();
          foreach (FileInfo f in files)
          {
            contents.Add(new FSItem(f.Name, false, f.Length));
          }
          DirectoryInfo[] dirs = dirInfo.GetDirectories();
          foreach (DirectoryInfo d in dirs)
          {
            contents.Add(new FSItem(d.Name, true, 0));
          }
        }
        catch (Exception ex)
        {
          throw new CommonException(ex, "Failed to get dir items \"{0}\"", dirLink);
        }
        return contents;
      }
      /// <summary>
      /// Builds the path one level at a time and creates each missing level. For "\\server\share\a"
      /// the "\\server\" prefix is kept whole, then "\\server\share\" and "\\server\share\a\" are
      /// checked in turn. For "C:\a\b" the steps are "C:\", "C:\a\" and "C:\a\b\". On failure the
      /// error names the prefix that had been reached.
      /// </summary>
      public virtual void CreateDir(string dirLink)
      {
        LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "[Win] Creating dir \"{0}\"", dirLink);
        string dirName = string.Empty;
        string[] subDirs = null;
        try
        {
          if (dirLink.StartsWith(@"\\"))
          {
            // In the path "\\server\dir1\dir2\file.ext" do skip "\\"
            int pos = dirLink.IndexOf(PATH_DELIMITER, 2);
            // A UNC path with no backslash after the server name, such as "\\server", is rejected.
            if (-1 == pos)
              throw new CommonException("Wrong path format in {0}", dirLink);

            dirName = dirLink.Substring(0, pos + 1);
            subDirs = dirLink.Substring(pos + 1).Split(PATH_DELIMITER);
          }
          else
          {
            subDirs = dirLink.Split(PATH_DELIMITER);
          }
        }
        catch (Exception ex)
        {
          throw new CommonException(ex, "BuildPath for directory \"{0}\" failed", dirLink);
        }
        try
        {
          foreach (string subDir in subDirs)
          {
            dirName += subDir + PATH_DELIMITER;
            if(!Directory.Exists(dirName))
            {
              Directory.CreateDirectory(dirName);
            }
          }
        }
        catch (Exception ex)
        {
          throw new CommonException(ex, "Failed to create dir \"{0}\"", dirName);
        }
      }
      public virtual bool IsExists(string link)
      {
        // True for either a file or a directory, so DeleteFile and DeleteDir do nothing when
        // nothing exists at the path.
        return File.Exists(link) || Directory.Exists(link);
      }
      public virtual void DeleteFile(string fileLink) 
      {
        if (IsExists(fileLink))
        {
          try
          {
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "[Win] Deleting file \"{0}\"", fileLink);
            File.Delete(fileLink);
          }
          catch (Exception ex)
          {
            throw new CommonException(ex, "Failed to delete file \"{0}\"", fileLink);
          }
        }
      }
      public virtual void DeleteDir(string dirLink)
      {
        if (IsExists(dirLink))
        {
          try
          {
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "[Win] Deleting dir \"{0}\"", dirLink);
            // Deletes recursively, including everything inside.
            Directory.Delete(dirLink, true);
          }
          catch (Exception ex)
          {
            throw new CommonException(ex, "Failed to delete dir \"{0}\"", dirLink);
          }
        }
      }
      #endregion

      #region - IFileCommander Not Virtual methods -
      public string GetFileContent(CSoapPath filePath, long maxSize)
      {
        throw new NotSupportedException();
      }

      public FSItem GetItem(CSoapPath path)
      {
        throw new NotSupportedException();
      }
      
      #endregion

      #region - IDisposable Virtual methods -
      public virtual void LogDrivesInfo()
      {
        // Logs only drives that are ready and are fixed or network drives, at LEVEL_DEBUG + 1,
        // with sizes formatted for reading.
        DriveInfo[] dis = DriveInfo.GetDrives();
        foreach (DriveInfo di in dis)
        {
          if (di.IsReady)
          {
            if (di.DriveType == DriveType.Fixed || di.DriveType == DriveType.Network)
            {
              LogFile.AppendToLog(LogFile.LEVEL_DEBUG + 1, "Drive \"{0}\", type \"{1}\", volume label \"{2}\", file system \"{3}\"," +
                " total space {4}, free space {5}, free space to current user {6}",
                di.Name, di.DriveType, di.VolumeLabel, di.DriveFormat,
                CHumanReadable.FormatSize(di.TotalSize), CHumanReadable.FormatSize(di.TotalFreeSpace), CHumanReadable.FormatSize(di.AvailableFreeSpace));
            }
          }
        }
      }
      public virtual void Dispose()
      {
      }
      #endregion

      #region - IFileCommander Not Virtual methods -
      public string PathToLink(CSoapPath path)
      {
        throw new NotSupportedException();
      }

      public string LinkToAgentPath(string link)
      {
        return link;
      }

      public string LinkToDisplayPath(string link)
      {
        return link;
      }
      #endregion
    }
}
