/*
 * Runs vcbMounter for one VM on a worker thread, locally or on a remote VCB host, and waits for
 * the catalog it produces in a temp directory. It then turns that catalog and the VM's file lists
 * into the files to back up. Init resets per-VM state, InitSession prepares the temp directory,
 * GetFiles starts the write-redirection hook and the worker, and AbortSession or FinalizeSession
 * stop the process and clean up. The calling thread and the worker share one CVcbJob, whose
 * events, PID and error text carry status between them. FinalizeSession disposes the helper, so
 * the next VM needs a fresh Init.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using IxreRex;
using AgentProvider;
using CommonTools;
using DBManager;

namespace SyraVo
{
  public class CSourceVcb : CSourceBase
  {
    private const int MAX_VCB_WORK_TIME = 24 * 3600 * 1000; // 24h in ms
    private const int MAX_VCB_STOP_TIME = 15 * 1000; // 15 sec in ms
    /// <summary>
    /// The timeout message in GetFiles reports this value divided by 1000, i.e. 30 seconds.
    /// </summary>
    private const int TIMEOUT_TO_START_VCB = 30 * 1000;// 30 seconds in ms
    private const int MAX_VCB_EXIT_TIME = 10 * 60 * 1000; // 10 min in ms

    private CVcbJob _vcbJob;
    private string _tempDir;
    private CVcbHelper _vcbHelper;
    private CDBHost _vcbHost;
    /// <summary>
    /// Lets AbortSession end the hook only when GetFiles actually began it.
    /// </summary>
    private bool _hookStarted;

    public CSourceVcb()
    {
      LogFile.AppendToLog("Source: VCB");
      _vcbHelper = null;
    }

    /// <summary>
    /// Shared by GetFiles and the VcbThread worker. DoVCBError is filled before VCBErrorEvent is
    /// set, and VCBCompleted is set when the worker finishes, whether it succeeded or failed. A PID
    /// of 0 means no process to stop.
    /// </summary>
    public class CVcbJob
    {
      public readonly BackupJobOptions JobOptions;
      public readonly CVcbHelper Helper;
      public readonly CDBHost Host;
      public readonly CVm Vm;
      public readonly string Directory;
      public readonly ManualResetEvent Started;
      public int PID;
      public readonly string Mode;
      public string DoVCBError; // тут ошибку вернет в вышестоящий поток
      public readonly ManualResetEvent VCBErrorEvent;
      public readonly ManualResetEvent VCBCompleted;
      public readonly string RemoteServer;
      public readonly CRemoteStarter.Creds RemoteCredentials;
      public readonly CVssOptions VssOptions;
      public readonly CDBSessionInfo TaskSess;

      public CVcbJob(BackupJobOptions jobOptions, CDBHost host, CVm vm, string dir, CVcbHelper helper, string remoteSrv, CRemoteStarter.Creds remoteCreds, CVssOptions vssOptions, CDBSessionInfo taskSess)
      {
        JobOptions = jobOptions;
        Host = host;
        Vm = vm;
        Directory = dir;
        Started = new ManualResetEvent(false);
        PID = 0;
        VCBErrorEvent = new ManualResetEvent(false);
        VCBCompleted = new ManualResetEvent(false);
        DoVCBError = string.Empty;
        Mode = jobOptions.VCBMode;
        Helper = helper;
        // No remote server means a local run: an empty name and default credentials make DoVcb
        // choose the local runner.
        if (string.IsNullOrEmpty(remoteSrv))
        {
          RemoteServer = string.Empty;
          RemoteCredentials = new CRemoteStarter.Creds();
        }
        else
        {
          RemoteServer = remoteSrv;
          RemoteCredentials = remoteCreds;
        }
        VssOptions = vssOptions;
        TaskSess = taskSess;
      }
    }

    /// <summary>
    /// Called per VM. The helper created here for the job's VCB host is disposed and cleared by
    /// FinalizeSession.
    /// </summary>
    public override void Init(CDBJob dbJob, CDBHost dbHost, CVm vm, CVssOptions vssOptions, CDBSessionInfo taskSess)
    {
      _vmHost = dbHost;
      _vm = vm;
      _vssOptions = vssOptions;
      _taskSess = taskSess;

      _jobOptions = dbJob.GetOptions();
      _vcbHost = dbJob.GetVcbHost();
      _vcbHelper = CVcbHelper.Create(_vcbHost);
      // The source serves every VM of the job: the previous VM's vcbMounter run is not this one's.
      _vcbJob = null;
      _hookStarted = false;
    }

    /// <summary>
    /// Must run before GetFiles, which throws while the temp directory is unset. With
    /// VcbDeleteSnapshot on, leftover "_VCB-BACKUP_" snapshots are removed before the run.
    /// </summary>
    public override void InitSession()
    {
      _tempDir = _vcbHelper.ResetVcbDirectory();
      if (SOptions.Instance.VcbDeleteSnapshot)
      {
        DeleteVcbSnapshots();
      }
    }

    public override List<CFileToBackup> GetFiles(CMethodBase method)
    {
      if (string.IsNullOrEmpty(_tempDir))
      {
        throw new CommonException("Temp dir \"{0}\" not set", _tempDir);
      }
      string catalogFile;

      LogFile.AppendToLog(1, "Starting filter for IO write redirection");
      // The hook is begun before vcbMounter starts, so redirection for the temp directory is
      // already active when the process writes there.
      method.ReverseCopyClient.HookBegin(_tempDir);
      _hookStarted = true;

      if (_vcbHost.IsLocal())
      {
        _vcbJob = new CVcbJob(_jobOptions, _vmHost, _vm, _tempDir, _vcbHelper, string.Empty, new CRemoteStarter.Creds(), _vssOptions, _taskSess);
      }
      else
      {
        // For a remote run, the host name and credentials come from the agent options for the VCB
        // host.
        CWinAgentOptions remoteSrvOptions = ClientFactoryEx.GetAgentOptions(_vcbHost, "") as CWinAgentOptions;
        _vcbJob = new CVcbJob(_jobOptions, _vmHost, _vm, _tempDir, _vcbHelper, remoteSrvOptions.HostName,
          new CRemoteStarter.Creds(remoteSrvOptions.UserName, remoteSrvOptions.Password), _vssOptions, _taskSess);
      }
      
      // The freezer stays alive across the vcbMounter start and the catalog wait, and the finally
      // block disposes it even when either step throws.
      CVssAutoFreezer vssFreezer = new CVssAutoFreezer(_vm.Name, _vm.PowerState, _vm.GuestOs, _vssOptions, _taskSess);
      try
      {
        LogFile.AppendToLog(1, "Starting VCBMounter");
        ThreadPool.QueueUserWorkItem(VcbThread, _vcbJob);
        // Blocks for up to 30 seconds waiting for Started.
        if (!_vcbJob.Started.WaitOne(TIMEOUT_TO_START_VCB, false))
        {
          throw new CommonException("Failed to start VCB process: timeout {0} sec", TIMEOUT_TO_START_VCB / 1000);
        }
        // WaitOne(0) only polls, so a worker that has already failed is reported at once without
        // blocking.
        if (_vcbJob.VCBErrorEvent.WaitOne(0, false))
        {
          throw new CommonException("VCB start failed with error: {0}", _vcbJob.DoVCBError);
        }

        LogFile.AppendToLog(1, "Waiting for VCB catalog");
        // The delegate ends the 60-second watch once the helper has been released or the directory exists.
        catalogFile = method.ReverseCopyClient.WaitForVCBCatalog(_vcbJob.PID, _tempDir, delegate(string dir)
                                                                                            {
                                                                                              return _vcbHelper == null || _vcbHelper.IsDirExists(dir);
                                                                                            });
        // Checked again after the catalog wait, because the worker may have failed meanwhile.
        if (_vcbJob.VCBErrorEvent.WaitOne(0, false))
        {
          throw new CommonException(_vcbJob.DoVCBError);
        }
      }
      finally
      {
        if (vssFreezer != null)
        {
          vssFreezer.Dispose();
        }
      }

      LogFile.AppendToLog(1, "Parsing VCB catalog");
      List<CCatalogDisk> backupDisks = ParseCatalog(catalogFile);

      LogFile.AppendToLog(1, "Creating file list");
      List<CFileToBackup> filesToBackup = new List<CFileToBackup>();
      // The VMX, config and log files are taken from the temp directory under their own file
      // names, with size 0 and always included.
      filesToBackup.Add(new CFileToBackup(_tempDir + '\\' + Path.GetFileName(_vm.VmxFile.ScPath), Path.GetFileName(_vm.VmxFile.ScPath), 0, true));

      foreach (CSoapPath cfgFile in _vm.ConfigFiles)
      {
        filesToBackup.Add(new CFileToBackup(_tempDir + '\\' + Path.GetFileName(cfgFile.ScPath), Path.GetFileName(cfgFile.ScPath), 0, true));
      }

      foreach (CSoapPath logFile in _vm.LogFiles)
      {
        filesToBackup.Add(new CFileToBackup(_tempDir + '\\' + Path.GetFileName(logFile.ScPath), Path.GetFileName(logFile.ScPath), 0, true));
      }

      {
        // Catalog disks take their include flag from the job's disk filter, looked up by disk key.
        CDiskFilter diskFilter = CDiskFilter.CreateFromString(method.Job.GetOptions().DiskFilter);
        {
          Dictionary<int, long> vmDiskSizes = GetVmDiskSizes(_vm);
          foreach (CCatalogDisk bUpDisk in backupDisks)
          {
            // Only flat extents get a size, the VM's capacity for that key. Each such key must
            // exist among the VM's disks, or the dictionary indexer throws KeyNotFoundException.
            // Descriptors count as 0.
            if (CFileToBackup.IsFlatVmdk(bUpDisk.OldName))
            {
              filesToBackup.Add(new CFileToBackup(_tempDir + '\\' + bUpDisk.OldName, bUpDisk.NewName, vmDiskSizes[bUpDisk.Key], diskFilter.IsExist(bUpDisk.Key)));
            }
            else
            {
              filesToBackup.Add(new CFileToBackup(_tempDir + '\\' + bUpDisk.OldName, bUpDisk.NewName, 0, diskFilter.IsExist(bUpDisk.Key)));
            }
          }

          // Snapshot VMDKs are left out; the other snapshot files are listed from the temp
          // directory and always included.
          foreach (CSoapPath vmSnapshotFile in _vm.SnapshotFiles)
          {
            if (!CFileToBackup.IsVmdk(Path.GetFileName(vmSnapshotFile.ScPath)))
            {
              filesToBackup.Add(new CFileToBackup(_tempDir + '\\' + Path.GetFileName(vmSnapshotFile.ScPath), Path.GetFileName(vmSnapshotFile.ScPath), 0, true));
            }
          }
          return filesToBackup;
        }
      }
    }

    public override void ReleaseVMFiles()
    {
      //не требуется
    }

    public override void AbortSession(CMethodBase method)
    {
      // Nothing to stop before the worker has a PID, or after an earlier abort has cleared it.
      if (_vcbJob == null || _vcbJob.PID == 0)
      {
        return;
      }
      Process vcbProcess = ProcessEx.FindProcessById(_vcbJob.PID);
      if (vcbProcess != null && !vcbProcess.HasExited)
      {
        LogFile.AppendToLog("Aborting VCB mounter");
        // With event 0 and group 0, GenerateConsoleCtrlEvent sends Ctrl+C to every process sharing
        // this process's console. A zero return means failure, and the failure is reported with
        // the last Win32 error.
        if (GenerateConsoleCtrlEvent(0, 0) == 0)
        {
          throw new CommonException("Failed to GenerateConsoleCtrlEvent, error: {0}", Marshal.GetLastWin32Error());
        }
        // The hook is ended before the wait of up to 10 minutes for the process to exit.
        if (method != null && _hookStarted)
        {
          method.HookEnd();
        }
        if (!vcbProcess.WaitForExit(MAX_VCB_EXIT_TIME))
        {
          throw new CommonException("Failed to stop vcbMounter, pid {0}",
            _vcbJob.PID);
        }
      }
      // Reached only when no exception occurred, so after a failed abort FinalizeSession still
      // sees a nonzero PID and treats the process as running.
      _vcbJob.PID = 0;
    }

    /// <summary>
    /// Lets FinalizeSession go on to its wait and cleanup when the abort fails; the exception is
    /// only recorded.
    /// </summary>
    private void AbortSessionNoThrow(CMethodBase method)
    {
      try
      {
        AbortSession(method);
      }
      catch (Exception ex)
      {
        CCatcher.Write(ex);
        //не кидаем дальше
      }
    }

    public override void FinalizeSession(CMethodBase method)
    {
      // Without a job, GetFiles never started the worker, so there is nothing to stop or delete.
      if (_vcbJob == null)
      {
        return;
      }
      try
      {
        AbortSessionNoThrow(method);

        // A PID still set here means AbortSession threw. The worker then gets 15 seconds, the
        // process is killed by PID, and VCBCompleted is checked once more with a 1 ms wait.
        // Failures in this block are recorded, not thrown.
        if (_vcbJob.PID != 0)
        {
          try
          {
            LogFile.AppendToLog(1, "Finilazing session for VCB job");
            bool vcbCompleted = _vcbJob.VCBCompleted.WaitOne(MAX_VCB_STOP_TIME, false);
            if (!vcbCompleted)
            {
              LogFile.AppendToLog(1, "VCB hasn't been completes yet. Force completion...");
              _vcbHelper.KillProcess(_vcbJob.PID);
            }
            LogFile.AppendToLog(1, "VCB has been completed.");

            vcbCompleted = _vcbJob.VCBCompleted.WaitOne(1, false);
            if (!vcbCompleted)
            {
              throw new CommonException("VCB stop timeout ({0} ms)", MAX_VCB_STOP_TIME);
            }
          }
          catch (Exception ex)
          {
            CCatcher.Write(ex);
            //не кидаем дальше
          }
        }

        // A worker failure is rethrown only after the process is handled; the finally block still
        // cleans up.
        if (_vcbJob.VCBErrorEvent.WaitOne(0, false))
        {
          throw new CommonException(_vcbJob.DoVCBError);
        }

      }
      finally
      {
        if (_vcbHelper != null)
        {
          try
          {
            if (_vcbHelper.IsDirExists(_tempDir))
            {
              // The temp directory is deleted only when the process is known to be stopped (PID
              // 0); otherwise it stays.
              if (_vcbJob.PID == 0)
              {
                _vcbHelper.DeleteVcbDirectory(_tempDir);
              }
            }
          }
          catch (DirectoryNotFoundException)
          {
            //ничего не надо, репликация уже почистила
          }
          catch (Exception ex)
          {
            CCatcher.Write(ex);
            //не кидаем дальше
          }

          // Clearing the helper makes the catalog-wait delegate return true and makes a repeated
          // FinalizeSession skip this block, including the snapshot removal.
          _vcbHelper.Dispose();
          _vcbHelper = null;
          if (SOptions.Instance.VcbDeleteSnapshot)
          {
            DeleteVcbSnapshots();
          }
        }
      }
    }

    /// <summary>
    /// The VcbFrameworkDir option overrides the helper's directory lookup. Either way the directory
    /// must pass IsInstalled, or the run fails before vcbMounter is started.
    /// </summary>
    static private string GetVcbDir(CVcbHelper helper)
    {
      LogFile.AppendToLog(1, "Looking for VCB Framework");
      string dir = SOptions.Instance.VcbFrameworkDir;
      if (string.IsNullOrEmpty(dir))
      {
        dir = helper.GetDir();
      }
      if (!helper.IsInstalled(dir))
      {
        throw new CommonException("VCB framework is not installed");
      }
      string version = helper.GetVersion(dir);
      LogFile.AppendToLog(1, "VCB Framework has been found in \"{0}\", version {1}", dir, version);
      return dir;
    }

    [DllImport("kernel32.dll", SetLastError = true)]
    static extern int GenerateConsoleCtrlEvent(int dwCtrlEvent, int dwProcessGroupId);

    /// <summary>
    /// VCBCompleted is always set last. On an exception only its message survives, stored before
    /// VCBErrorEvent is set, so a reader who sees the event also finds the text.
    /// </summary>
    static void VcbThread(object o)
    {
      CVcbJob vcbJob = o as CVcbJob;
      try
      {
        DoVcb(vcbJob);
      }
      catch (Exception ex)
      {
        vcbJob.DoVCBError = ex.Message;
        vcbJob.VCBErrorEvent.Set();
      }
      finally
      {
        vcbJob.VCBCompleted.Set();
      }
    }

    /// <summary>
    /// Key comes from CVirtualDisk.GetKey on the SCSI controller and drive indices, so it can be
    /// matched against the VM's disk keys and the disk filter.
    /// </summary>
    class CCatalogDisk
    {
      public readonly int Key;
      public readonly string OldName;
      public readonly string NewName;
      public CCatalogDisk(int key, string oldName, string newName)
      {
        Key = key;
        OldName = oldName;
        NewName = newName;
      }
    }

    private static void DoVcb(CVcbJob vcbJob)
    {

      // The login defaults to the host's SOAP credentials. On ESX with SSH user root, root and the
      // SSH password are used; with another SSH user but a root password set, root and that root
      // password are used.
      string login = vcbJob.Host.SoapCreds.User;
      string passwd = vcbJob.Host.SoapCreds.Password;

      if (vcbJob.Host.IsEsx())
      {
        CDBSshCreds sshCreds = vcbJob.Host.SshCreds;
        //для ESXi раньше использовались
        //если указанные логин/пароль слетят – то нужно будет использовать root и собственный пароль
        if (sshCreds.User.Equals("root", StringComparison.InvariantCultureIgnoreCase) || !string.IsNullOrEmpty(sshCreds.RootPassword))
        {
          LogFile.AppendToLog(1, "Using root password for ESX");
          login = "root";
          if (sshCreds.User.Equals("root", StringComparison.InvariantCultureIgnoreCase))
            passwd = sshCreds.Password;
          else
            passwd = sshCreds.RootPassword;
        }
      }

      string vcbDir = GetVcbDir(vcbJob.Helper);
      string vcbCommand = vcbDir + "\\vcbMounter.exe";
      CommandLine vcbCommandLine = new CommandLine();

      // Port 0 leaves the port out; any other value is passed along with the host name.
      if (SOptions.Instance.VcbPort == 0)
      {
        vcbCommandLine.AddParam("-h", vcbJob.Host.Name);
      }
      else
      {
        vcbCommandLine.AddParam("-h", vcbJob.Host.Name, SOptions.Instance.VcbPort.ToString());
      }

      vcbCommandLine.AddParam("-u", login);
      // The log line below shows this masked value; the real password is added only after logging.
      vcbCommandLine.AddParam("-p", "******");
      vcbCommandLine.AddParam("-a", "moref", vcbJob.Vm.Ref);
      vcbCommandLine.AddParam("-r", "\"" + vcbJob.Directory + "\"");
      vcbCommandLine.AddParam("-t", "fullvm");
      vcbCommandLine.AddParam("-m", vcbJob.Mode);
      vcbCommandLine.AddParam("-M", "1");
      vcbCommandLine.AddParam("-F", "1");
      vcbCommandLine.AddParam("-L", SOptions.Instance.VcbLoggingLevel);
      // -Q 0 is added when VMToolsQuiesce is off, or when VSS is enabled and the session's VSS
      // step didn't fail.
      if (!vcbJob.JobOptions.VMToolsQuiesce || (vcbJob.VssOptions.Enabled && !vcbJob.TaskSess.VssFailed))
      {
        vcbCommandLine.AddParam("-Q", "0");
      }


      LogFile.AppendToLog(1, "VCB command: {0} {1}", vcbCommand, vcbCommandLine.Build(" ", " ", ":"));
      vcbCommandLine.AddParam("-p", passwd);

      RunVCBBase executor;
      // An empty RemoteServer selects the local runner. Both runners get the same command line,
      // working directory and 24-hour limit.
      if (string.IsNullOrEmpty(vcbJob.RemoteServer))
      {
        executor = new RunVCBLocal(vcbCommand, Path.GetDirectoryName(vcbCommand),
          vcbCommandLine.Build(" ", " ", ":"), MAX_VCB_WORK_TIME);
      }
      else
      {
        executor = new RunVCBRemote(vcbCommand, Path.GetDirectoryName(vcbCommand),
          vcbCommandLine.Build(" ", " ", ":"), MAX_VCB_WORK_TIME, vcbJob.RemoteServer, vcbJob.RemoteCredentials);
      }
      using (executor)
      {
        ManualResetEvent endOfVcb = new ManualResetEvent(false);
        string errorMsg = string.Empty;
        // The exit callback releases the wait below. The data callback logs each output line and
        // collects error text.
        EventHandler callbackOnExit = delegate(object sender, EventArgs e)
        {
          endOfVcb.Set();
        };
        RunVCBBase.OnDataDelegate callbackOnData = delegate(object sender, string eData)
        {
          LogFile.AppendToLog(2, "vcbMounter: {0}", eData);
          // Example: "[vcb error] disk busy" gives group 1 "error", so " disk busy" is appended.
          // Several messages are concatenated without a separator.
          Match m = Regex.Match(eData, @"\[.*?\s+(\S+)\](.*)");
          if (m.Success && m.Groups[1].ToString() == "error")
          {
            errorMsg += m.Groups[2].ToString();
          }
        };
        executor.OnExitEvent += callbackOnExit;
        executor.OnDataEvent += callbackOnData;
        LogFile.AppendToLog("VCB Started");
        executor.Start(vcbJob);
        // After a normal exit, any collected error text still fails the run.
        bool vcbExited = endOfVcb.WaitOne(MAX_VCB_WORK_TIME, false);
        if (!vcbExited)
        {
          throw new CommonException("VCB stop timeout ({0} ms)", MAX_VCB_WORK_TIME);
        }
        LogFile.AppendToLog("VCB Ended");
        if (!string.IsNullOrEmpty(errorMsg))
        {
          throw new CommonException("VCB error: {0}", errorMsg);
        }
      }
    }

    /// <summary>
    /// The catalog text is scanned for disk filename entries. Example: disk.scsi0:1.filename=
    /// "scsi0-1-0-myvm.vmdk" gives the key for (0, 1), old name "scsi0-1-0-myvm" and new name
    /// "myvm". Each match adds a descriptor entry and a flat entry with the same key.
    /// </summary>
    static private List<CCatalogDisk> ParseCatalog(string catalogFile)
    {
      List<CCatalogDisk> result = new List<CCatalogDisk>();
      int srch = 1;
      for (Match m = Regex.Match(catalogFile, @"disk.scsi(\d+):(\d+).filename=\s""(scsi\d-\d+-\d-)(.*)\.vmdk"); m.Success; m = m.NextMatch())
      {
        int scsiIndex = Int32.Parse(m.Groups[1].Value);
        int driveIndex = Int32.Parse(m.Groups[2].Value);
        string oldName = m.Groups[3].Value + m.Groups[4].Value;
        string newName = m.Groups[4].Value;

        // A new name already taken (ignoring case) becomes the drive index, an underscore and a
        // counter shared across the whole catalog. Example: a second "myvm" on drive 2 becomes
        // "2_1", and the next clash anywhere uses 2.
        while (FindBackupDisk(result, newName + ".vmdk"))
        {
          newName = m.Groups[2].Value + "_" + (srch++);
        }
        result.Add(new CCatalogDisk(CVirtualDisk.GetKey(scsiIndex, driveIndex), oldName + ".vmdk", newName + ".vmdk"));
        result.Add(new CCatalogDisk(CVirtualDisk.GetKey(scsiIndex, driveIndex), oldName + "-flat.vmdk", newName + "-flat.vmdk"));
      }
      return result;
    }

    static bool FindBackupDisk(List<CCatalogDisk> backupDisks, string newName)
    {
      foreach (CCatalogDisk bUpDisk in backupDisks)
      {
        if (string.Equals(newName, bUpDisk.NewName, StringComparison.InvariantCultureIgnoreCase))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A VM with no disk data yields an empty map. Dictionary.Add throws if two disks share a key.
    /// </summary>
    static private Dictionary<int, long> GetVmDiskSizes(CVm vm)
    {
      LogFile.AppendToLog(1, "Retrieving VM disk sizes");
      Dictionary<int, long> result = new Dictionary<int, long>();
      if (vm.Disks != null)
      {
        foreach (CVirtualDisk vmDisk in vm.Disks)
        {
          result.Add(vmDisk.Key, vmDisk.Capacity);
        }
      }
      return result;
    }


		/// <summary>
		/// Removes every snapshot the SOAP lookup returns for "_VCB-BACKUP_", with a one-hour
		/// timeout. It then pauses for VM_RELOAD_DELAY and refreshes the VM info, so later steps
		/// see the current state.
		/// </summary>
		private void DeleteVcbSnapshots()
		{
			using (CSoapConnection soapConn = SSoapConnection.Create(_vmHost.GetSoapConnHost()))
      {
        List<CSnapshot> snapshots = soapConn.GetSnapshotsByName(_vm.Ref, "_VCB-BACKUP_");

        if (snapshots.Count > 0)
        {
          soapConn.RemoveSnapshots(snapshots, 3600000);
          System.Threading.Thread.Sleep(VM_RELOAD_DELAY);
          _vm.UpdateInfo(soapConn);
        }
      }
		}
  }
}
