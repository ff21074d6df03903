using System;
using CommonTools;

namespace SyraVo
{
  /// <summary>
  /// One backup file (.vbk/.vrb) on the host a CVbkManager works with; its VMs are read through
  /// the manager's agent and the file itself through the manager's file commander.
  /// </summary>
  public class CVbk
  {
    CVbkManager _manager;
    String _filePath;

    public CVbkManager Manager { get { return _manager; } }
    public String FilePath { get { return _filePath; } }
    /// <summary>
    /// The folder that holds the file, and with it the rest of its backup chain.
    /// </summary>
    public String FileDir { get { return _manager.FileCommander.GetDir(_filePath); } }

    public CVbk(CVbkManager manager, String fileName)
    {
      _manager = manager;
      _filePath = fileName;
    }

    public bool IsExists()
    {
      return _manager.FileCommander.IsExists(_filePath);
    }

    /// <summary>
    /// The VM stored under insideDir; its summary is read at once.
    /// </summary>
    public CVbkVm GetVm(String insideDir)
    {
      return new CVbkVm(this, insideDir);
    }
  }
}
