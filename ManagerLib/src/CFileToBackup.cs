/*
 * Describes one file picked for backup by a source path, a target path, a size that callers may
 * change later, and a flag saying whether the file is to be copied. Create turns a CSoapPath into
 * an agent path through the given IFileCommander and uses that one string as both source and
 * target. The Is* checks classify a file by its extension and ignore case. Each instance check
 * tests only the source name.
 */
using System;

using IxreRex;
namespace SyraVo
{
  public class CFileToBackup
  {
    String _sourceFilename;
    String _targetFilename;
    Int64 _size;
    bool _isToBackup;

    public String SourceFilename { get { return _sourceFilename; } }
    public String TargetFilename { get { return _targetFilename; } }
    public Int64 Size { get { return _size; } set { _size = value; } }
    public bool IsToBackup { get { return _isToBackup; } }

    public CFileToBackup(String sourceFileName, String targetFileName, Int64 size, bool isToBackup)
    {
      _sourceFilename = sourceFileName;
      _targetFilename = targetFileName;
      _size = size;
      _isToBackup = isToBackup;
    }

    //static
    public static CFileToBackup Create(IFileCommander fileComm, CSoapPath path, Int64 size, bool isToBackup)
    {
      string link = fileComm.LinkToAgentPath(fileComm.PathToLink(path));
      return new CFileToBackup(link, link, size, isToBackup);
    }
    public static bool IsVmx(String fileName)
    {
      return fileName.ToUpper().EndsWith(".VMX");
    }
    public bool IsVmx()
    {
      return IsVmx(_sourceFilename);
    }
    public static bool IsVmtx(String fileName)
    {
      return fileName.ToUpper().EndsWith(".VMTX");
    }
    public bool IsVmtx()
    {
      return IsVmtx(_sourceFilename);
    }

    public bool IsVmsd()
    {
      return _sourceFilename.ToUpper().EndsWith(".VMSD");
    }

    public bool IsVmdk()
    {
      return IsVmdk(_sourceFilename);
    }
    public static bool IsVmdk(String fileName)
    {
      return fileName.ToUpper().EndsWith(".VMDK");
    }
    public bool IsFlatVmdk()
    {
      return IsFlatVmdk(_sourceFilename);
    }
    public static bool IsFlatVmdk(String fileName)
    {
      return fileName.ToUpper().EndsWith("-FLAT.VMDK");
    }
    /// <summary>
    /// Any ".vmdk" name that does not end in "-flat.vmdk" counts here: "disk.vmdk" gives true and
    /// "disk-flat.vmdk" gives false.
    /// </summary>
    public bool IsConfigVmdk()
    {
      return IsVmdk() && !IsFlatVmdk();
    }
    public static bool IsConfigVmdk(String fileName)
    {
      return IsVmdk(fileName) && !IsFlatVmdk(fileName);
    }
    public bool IsNvram()
    {
      return IsNvram(_sourceFilename);
    }
    public static bool IsNvram(String fileName)
    {
      return fileName.ToUpper().EndsWith(".NVRAM");
    }
  }
}
