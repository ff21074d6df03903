/*
 * Mounts the disks of a backed-up VM as Windows drive letters by running the vdk.exe tool that
 * sits beside this assembly. The constructor gets the disk image paths for one backup and object
 * from CMountVm and keeps at most 22 of them. It then runs VDK's install, disk count and start
 * commands and opens each image. Any failure disposes the session and rethrows. Each VDK command
 * is a separate hidden process whose output lines a per-command handler logs and parses.
 * MountPoints lists the drive roots that were mounted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using CommonTools;
using DBManager;

namespace SyraVo
{
  public class CMountSession: IDisposable
  {
    #region Variables
    private CMountVm _mountVm;
    private IMountSink _mountSink;
    private List<string> _mountPoints = new List<string>();
    #endregion

    public string[] MountPoints
    {
      get { return _mountPoints.ToArray(); }
    }

    public CMountSession(CDBManager dbMan, Guid backup, Guid obj, IMountSink mountSink)
    {
      try
      {
        _mountVm = new CMountVm(dbMan);
        _mountSink = mountSink;
        _mountVm.OnVmMountFailureEvent += OnVmMountFailure;

        InstallVDK();

        List<string> vmdks = _mountVm.Run(backup, obj);
        // 24 - 2 gives 22. With 25 images the last 3 are dropped, and the same 22 is passed as the
        // disk count below.
        if (vmdks.Count > 24 - 2)
        {
          vmdks.RemoveRange(24 - 2, vmdks.Count - (24 - 2));
        }

        SetMaxDisksCount(24 - 2);
        
        StartVDK();

        _mountPoints = MountVMDKs(vmdks);
      }
      catch 
      {
        // Dispose closes any images already opened and releases CMountVm. If CMountVm itself
        // failed to construct, _mountVm is null and Dispose does nothing.
        this.Dispose();
        throw;
      }
    }
    private void InstallVDK()
    {
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
        {
          if (e.Data != null)
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK install: {0}", e.Data);
        };
      ExecuteVdkCommand("install", eventHandler);
    }
    private void StartVDK()
    {
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
        {
          if (e.Data != null)
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK start: {0}", e.Data);
        };
      ExecuteVdkCommand("start", eventHandler);
    }
    private void SetMaxDisksCount(int disksCount)
    {
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
        {
          if (e.Data != null)
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK disk: {0}", e.Data);
        };
      ExecuteVdkCommand(String.Format("disk {0}", disksCount), eventHandler);
    }
    private List<string> GetVmdkPartitions(string vmdk)
    {
      List<string> partitions = new List<string>();
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
        {
          if (e.Data != null)
          {
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK view: {0}", e.Data);
            // Keeps lines that contain hex digits followed by "h:" and takes the first
            // space-separated token of the trimmed line as the partition identifier. That
            // identifier is later passed to /P: and to link.
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(e.Data, @"[0-9a-fA-F]+h\:");
            if (match.Success)
            {
              String s = e.Data.Trim();
              int spacePos = s.IndexOf(' ');
              partitions.Add(s.Substring(0, spacePos));
            }
          }
        };
      ExecuteVdkCommand(String.Format("view \"{0}\"", vmdk), eventHandler);
      return partitions;
    }
    private void CloseVMDKs()
    {
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
        {
          if (e.Data != null)
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK close: {0}", e.Data);
        };
      ExecuteVdkCommand("close * /F", eventHandler);
    }
    private void StopVDK()
    {
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
        {
          if (e.Data != null)
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK stop: {0}", e.Data);
        };
      ExecuteVdkCommand("stop", eventHandler);
    }
    private string MountPartition(int diskNumber, string vmdk, string partition)
    {
      String diskLetter = null;
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
        {
          if (e.Data != null)
          {
            LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK open: {0}", e.Data);
            // The letter comes from a line of a drive letter, a number with an optional "*", then
            // two more numbers, such as "E:   1   2048   204800". If several lines match, the last
            // one wins. If none matches, the exception below is thrown.
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(e.Data, @"([A-Z]):\s+\d+[*]?\s+\d+\s+\d+");
            if (match.Success)
            {
              diskLetter = match.Groups[1].Value;
            }
          }
        };
      ExecuteVdkCommand(String.Format("open {0} \"{1}\" /P:{2} /RW", diskNumber, vmdk, partition), eventHandler);
      if (String.IsNullOrEmpty(diskLetter))
      {
        throw new CommonException("Can't open partition, vmdk \"{0}\", partition \"{1}\"", vmdk, partition);
      }
      return diskLetter;
    }
    private string LinkPartition(int diskNumber, string partition)
    {
      String diskLetter = null;
      DataReceivedEventHandler eventHandler = (object sender, DataReceivedEventArgs e) =>
      {
        if (e.Data != null)
        {
          LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "VDK link: {0}", e.Data);
          // Reads the letter from VDK's "Assigned the drive letter" message; without that message
          // the partition counts as failed.
          System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(e.Data, @"Assigned the drive letter '([A-Z])' to disk ([0-9])+ partition ([0-9])+.");
          if (match.Success)
          {
            diskLetter = match.Groups[1].Value;
          }
        }
      };
      ExecuteVdkCommand(String.Format("link {0} {1}", diskNumber, partition), eventHandler);
      if(String.IsNullOrEmpty(diskLetter)){
        throw new CommonException( "Can't assign a drive letter to disk \"{0}\" partition \"{1}\"", diskNumber, partition);
      }
      return diskLetter;
    }
    /// <summary>
    /// Gives each image a disk number in list order. The first partition of an image is opened with
    /// MountPartition under that number, and later partitions are linked to the same number.
    /// Example: image A with 2 partitions and image B with 1 give open 0 on A, link 0 for A's
    /// second partition, then open 1 on B. A failed partition is logged and skipped. If listing an
    /// image's partitions fails, the image is skipped without advancing the number, so the next
    /// image reuses it.
    /// </summary>
    private List<string> MountVMDKs(List<string> vmdks)
    {
      LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "Trying to mount {0} VMDK's", vmdks.Count);
      List<string> mounts = new List<string>();
      int diskNumber = 0;
      foreach (var vmdk in vmdks)
      {
        try
        {
          List<String> partitions = GetVmdkPartitions(vmdk);
          for (int i = 0; i < partitions.Count; i++)
          {
            try
            {
              string driveLetter;
              if (i == 0)
                driveLetter = MountPartition(diskNumber, vmdk, partitions[i]);
              else
                driveLetter = LinkPartition(diskNumber, partitions[i]);
              mounts.Add(driveLetter + ":\\");
            }
            catch (Exception e)
            {
              CCatcher.Write(e);
            }
          }
          diskNumber++;
        }
        catch (Exception e)
        {
          CCatcher.Write(e);
        }
      }

      LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "{0} partition(s) have been mounted", mounts.Count);
      return mounts;
    }
    private static String GetVDKPath()
    {
      string onlyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      // vdk.exe must be in the same directory as the executing assembly.
      return string.Concat(onlyPath, Path.DirectorySeparatorChar, "vdk.exe");
    }
    /// <summary>
    /// Runs vdk.exe once with the given arguments and blocks until it exits. Output lines reach the
    /// handler on another thread. WaitForExit without a timeout also waits for redirected
    /// asynchronous output to finish, so the values the handlers collect are complete when this
    /// returns. The exit code is not read, so success is judged only from the parsed output.
    /// </summary>
    private void ExecuteVdkCommand(String vdkCommand, DataReceivedEventHandler outputHandler) 
    {
      LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "Execute VDK command: {0}", vdkCommand);
      ProcessStartInfo startInfo = new ProcessStartInfo();
      startInfo.FileName = GetVDKPath();
      startInfo.UseShellExecute = false;
      startInfo.WindowStyle = ProcessWindowStyle.Hidden;
      startInfo.CreateNoWindow = true;
      startInfo.RedirectStandardOutput = true;
      startInfo.Arguments = vdkCommand;

      Process process = new Process();
      process.StartInfo = startInfo;
      
      if (outputHandler != null)
      {
        process.OutputDataReceived += outputHandler;
      }

      process.Start();
      process.BeginOutputReadLine();
      process.WaitForExit();
      process.Close();
    }

    #region Session Event Handlers 
    private void OnVmMountFailure(object sender, String errDescr )
    {
      if (_mountSink != null)
        _mountSink.OnMountSessionFailed(sender, errDescr);
    }
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      if (_mountVm != null)
      {
        // "close * /F" closes every opened image before CMountVm is released. Setting _mountVm to
        // null makes a second Dispose do nothing.
        CloseVMDKs();
        _mountVm.Dispose();
        _mountVm = null;
      }
    }

    #endregion
  }
}
