/*
 * Collects the files of one VM backup, decides how each is copied, and afterwards rewrites the
 * copied VMX and disk descriptor files so they refer to renamed, directory-free file names.
 * AddBackupFile is the entry point: it filters by extension, remembers the VMX path and the
 * descriptor VMDKs, and appends one HookPolicy per accepted file, so Policies and Files grow in
 * step. UpdateVmx and UpdateVmdks then read and write those files through a navigator that works
 * locally or through an agent, depending on the job's VCB host. Both rely on AddBackupFile having
 * run first, and Dispose releases the navigator.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CommonTools;
using DBManager;
using AgentProvider;
using SyraVo;
using System.IO;


namespace SyraVo
{
  class CMethodVcbImpl : IDisposable
  {
    /// <summary>
    /// Compared against the upper-cased file name, so matching ignores case; AddBackupFile rejects
    /// any other extension.
    /// </summary>
    static string[] validExtensions = new string[] { ".LOG", ".VMDK", ".NVRAM", ".VMX" };

    /// <summary>
    /// One entry per accepted file, in the same order as _files.
    /// </summary>
    private List<HookPolicy> _policies;
    /// <summary>
    /// Path of the last VMX file accepted; it stays null until one arrives, and UpdateVmx reads and
    /// overwrites this path.
    /// </summary>
    private string _vmxFile;
    /// <summary>
    /// Descriptor VMDKs only; UpdateVmdks patches each one, and GetTargetVmdkFileName looks up
    /// renamed targets here.
    /// </summary>
    private List<CFileToBackup> _vmdkFiles;
    private List<CFileToBackup> _files;
    private CDBHost _host;
    /// <summary>
    /// Chosen once in the constructor and used for every read and write of VMX and VMDK text;
    /// Dispose releases it.
    /// </summary>
    private ISystemNavigator _navigator;
    private CDBJob _dbJob;

    public List<HookPolicy> Policies 
    {
      get 
      {
        return _policies;
      }
    }

    public string VmxFile 
    {
      get 
      {
        return _vmxFile;
      }
    }

    public List<CFileToBackup> VmdkFiles 
    {
      get 
      {
        return _vmdkFiles;
      }
    }

    public List<CFileToBackup> Files 
    {
      get
      {
        return _files;
      }
    }

    public CDBHost Host 
    {
      get 
      {
        return _host;
      }
    }

    public CMethodVcbImpl(CDBJob dbJob) 
    {
      _dbJob = dbJob;
      _policies = new List<HookPolicy>();
      _vmdkFiles = new List<CFileToBackup>();
      _files = new List<CFileToBackup>();
      
      _host = dbJob.GetVcbHost();
      // A local VCB host is accessed directly; otherwise file access goes through the agent
      // options resolved for that host.
      if (_host.IsLocal())
      {
        _navigator = new LocalSystemNav();
      }
      else
      {
        _navigator = new RemoteSystemNav(ClientFactoryEx.GetAgentOptions(_host, "CylenoAgent") as CWinAgentOptions);
      }
    }

    /// <summary>
    /// Example: "vm.nvram" becomes "VM.NVRAM" and matches ".NVRAM"; "vm.vmsd" matches none of the
    /// extensions, so the method returns false.
    /// </summary>
    static bool FileOfValidExtension(string fname) 
    {
      foreach (string ext in validExtensions)
      {
        if (fname.ToUpper().EndsWith(ext))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns false and records nothing when the extension is not allowed. A VMX is both
    /// remembered and queued, and a descriptor VMDK also goes to _vmdkFiles. Every accepted file
    /// gets a policy built with the job's compression level.
    /// </summary>
    public bool AddBackupFile(bool isMirror, string backupFileName, CFileToBackup file, string insideDir)
    {
      if (!FileOfValidExtension(file.SourceFilename))
      {
        return false;
      }

      if (file.IsVmx())
      {
        _vmxFile = file.SourceFilename;
      }
      else if (file.IsConfigVmdk())
      {
        _vmdkFiles.Add(file);
      }

      _files.Add(file);
      _policies.Add(CreatePolicy(isMirror, backupFileName, file, insideDir, _dbJob.GetOptions().CompressionLevel));

      return true;
    }

    /// <summary>
    /// For a replica, flat VMDKs are added under the mirror target, files with a controlled
    /// extension pass with only their target file name, and the rest pass under the mirror target.
    /// For a normal backup, a flat VMDK is added when IsToBackup holds and skipped otherwise, and
    /// other files pass. In the normal case all targets come from backupFileName, insideDir and
    /// compression, and the source is always reduced to its file name.
    /// </summary>
    static private HookPolicy CreatePolicy(bool isReplica, string backupFileName, CFileToBackup file, string insideDir, int compression)
    {
      if (isReplica)
      {
        if (file.IsFlatVmdk())
        {
          return new HookPolicy(HookPolicy.EAction.Add, Path.GetFileName(file.SourceFilename), BackupClientUtil.GetTargetForMirror(backupFileName, Path.GetFileName(file.TargetFilename)), file.Size);
        }
        if (SReplicaHelper.IsControlledExt(file.SourceFilename))
        {
          return new HookPolicy(HookPolicy.EAction.Pass, Path.GetFileName(file.SourceFilename), Path.GetFileName(file.TargetFilename), file.Size);
        }
        else
        {
          return new HookPolicy(HookPolicy.EAction.Pass, Path.GetFileName(file.SourceFilename), BackupClientUtil.GetTargetForMirror(backupFileName, Path.GetFileName(file.TargetFilename)), file.Size);
        }
      }
      else
      {
        if (file.IsFlatVmdk())
        {
          if (file.IsToBackup)
          {
            return new HookPolicy(HookPolicy.EAction.Add, Path.GetFileName(file.SourceFilename), BackupClientUtil.GetTargetName(backupFileName, insideDir, Path.GetFileName(file.TargetFilename), compression), file.Size);
          }
          else
          {
            return new HookPolicy(HookPolicy.EAction.Skip, Path.GetFileName(file.SourceFilename), BackupClientUtil.GetTargetName(backupFileName, insideDir, Path.GetFileName(file.TargetFilename), compression), file.Size);
          }
        }
        else
        {
          return new HookPolicy(HookPolicy.EAction.Pass, Path.GetFileName(file.SourceFilename), BackupClientUtil.GetTargetName(backupFileName, insideDir, Path.GetFileName(file.TargetFilename), compression), file.Size);
        }
      }
    }

    /// <summary>
    /// Round trip: read the VMX text, parse it, rewrite the disk and swap entries, reassemble it
    /// and write it back over the same path. The text before and after is logged at level 2.
    /// </summary>
    public void UpdateVmx()
    {
      LogFile.AppendToLog(1, "Updating VMX \"{0}\"", _vmxFile);
      string vmxContent = _navigator.ReadTextFile(_vmxFile);
      LogFile.AppendToLog(2, "VMX content original: {0}", vmxContent);
      CVmxFile vmxConfig = new CVmxFile(vmxContent);
      UpdateVmx(vmxConfig);
      vmxContent = vmxConfig.Assemble();
      LogFile.AppendToLog(2, "VMX content re parsed: {0}", vmxContent);
      _navigator.WriteTextFile(_vmxFile, vmxContent);
    }

    public void UpdateVmdks()
    {
      foreach (CFileToBackup fileToBackup in _vmdkFiles)
      {
        UpdateVmdk(fileToBackup.SourceFilename, fileToBackup.TargetFilename);
      }
    }

    /// <summary>
    /// vmdkConfig is the descriptor path, and only the base name of the target vmdkFlat is kept.
    /// Example: descriptor "scsi0-0-0-disk.vmdk" with target "disk.vmdk" turns each
    /// "scsi0-0-0-disk-flat.vmdk" into "disk-flat.vmdk". "monolithicFlat" and "FLAT" are then
    /// replaced case-sensitively by "vmfs" and "VMFS", and the descriptor is overwritten in place.
    /// </summary>
    private void UpdateVmdk(string vmdkConfig, string vmdkFlat)
    {
      LogFile.AppendToLog(1, "Updating VMDK \"{0}\", flat \"{1}\"", vmdkConfig, vmdkFlat);
      string vmdkContent = _navigator.ReadTextFile(vmdkConfig);
      string oldName = Path.GetFileNameWithoutExtension(vmdkConfig) + "-flat.vmdk";
      vmdkFlat = Path.GetFileNameWithoutExtension(vmdkFlat) + "-flat.vmdk";
      LogFile.AppendToLog(2, "VMDK content original: {0}", vmdkContent);
      vmdkContent = vmdkContent.Replace(oldName, vmdkFlat);
      vmdkContent = vmdkContent.Replace("monolithicFlat", "vmfs");
      vmdkContent = vmdkContent.Replace("FLAT", "VMFS");
      LogFile.AppendToLog(2, "VMDK content reparsed: {0}", vmdkContent);
      _navigator.WriteTextFile(vmdkConfig, vmdkContent);
    }

    /// <summary>
    /// Example: policies Add 100, Skip 50 and Pass 10 give 110, because skipped entries don't
    /// count.
    /// </summary>
    public long CalcPolicySize()
    {
      long calculatedSize = 0;
      foreach (HookPolicy policy in _policies)
      {
        if (policy.Action != HookPolicy.EAction.Skip)
        {
          calculatedSize += policy.Size;
        }
      }

      return calculatedSize;
    }


    /// <summary>
    /// Example: ("scsi", 0, 1, "disk") builds "scsi0-1-0-disk.vmdk". If a descriptor with that
    /// source file name (ignoring case) was added, its target file name is returned; otherwise the
    /// built name is returned.
    /// </summary>
    private string GetTargetVmdkFileName(string deviceType, int deviceNum, int driveNum, string vmdkName)
    {
      string fname = string.Format("{0}{1}-{2}-0-{3}.vmdk", deviceType, deviceNum, driveNum, vmdkName);
      foreach (CFileToBackup bkFile in _vmdkFiles)
      {
        if (string.Equals(fname, Path.GetFileName(bkFile.SourceFilename), StringComparison.InvariantCultureIgnoreCase))
        {
          return Path.GetFileName(bkFile.TargetFilename);
        }
      }
      return fname;
    }

    /// <summary>
    /// Only scsi0 to scsi3, with slots 0 to 14, are visited. A swap derivedName, when present, is
    /// cut to its file name.
    /// </summary>
    private void UpdateVmx(CVmxFile vmxConfig)
    {
      UpdateVmxDisks(vmxConfig, "scsi", 4, 15);

      if (vmxConfig.hasElem("sched") && vmxConfig["sched"].HasElem("swap") && vmxConfig["sched"]["swap"].HasElem("derivedName"))
      {
        string derivedName = (string)vmxConfig["sched"]["swap"]["derivedName"];
        derivedName = Path.GetFileName(derivedName);
        vmxConfig["sched"]["swap"]["derivedName"].Value = derivedName;
      }
    }



    /// <summary>
    /// For each present device and slot with a fileName, the directory is dropped first. Names
    /// matching the pattern are then mapped: "myvm-000001.vmdk" on scsi0:0 yields group "myvm",
    /// then GetTargetVmdkFileName("scsi", 0, 0, "myvm"). Other names keep only their file name.
    /// </summary>
    private void UpdateVmxDisks(CVmxFile vmxConfig, string deviceType, int maxDevices, int maxDisks) 
    {
      for (int i = 0; i < maxDevices; i++)
      {
        string curDevice = deviceType + i.ToString();

        if (vmxConfig.hasElem(curDevice))
        {
          CVmxFile.CElement vmxDevice = vmxConfig[curDevice];

          for (int j = 0; j < maxDisks; j++)
          {
            CVmxFile.CElement vmxDisk = vmxDevice[j];

            if (vmxDisk.HasElem("fileName"))
            {
              vmxDisk["fileName"].Value = Path.GetFileName(vmxDisk["fileName"].Value);
              Match m = System.Text.RegularExpressions.Regex.Match(vmxDisk["fileName"].Value, @"(.*)-\d+.vmdk");
              if (m.Success && m.Groups.Count == 2)
              {
                vmxDisk["fileName"].Value = GetTargetVmdkFileName(deviceType, i, j, m.Groups[1].Value);
              }
            }
          }
        }
      }

    }

    /// <summary>
    /// The navigator is nulled after disposal, so a second call does nothing.
    /// </summary>
    public void Dispose()
    {
      if (_navigator != null)
      {
        _navigator.Dispose();
        _navigator = null;
      }
    }

  }
}
