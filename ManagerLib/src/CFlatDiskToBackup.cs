/*
 * Describes a flat extent of a virtual disk together with the descriptor that names it. Create
 * resolves the extent name against the descriptor's folder, so descriptor "vm/disk.vmdk" with
 * extent "disk-flat.vmdk" yields "vm/disk-flat.vmdk". That extent's agent path becomes both source
 * and target, and the descriptor's own agent path is kept in DescriptorFileName.
 */
using System;

using IxreRex;
using CommonTools;

namespace SyraVo
{
  class CFlatDiskToBackup : CFileToBackup
  {
    String _descriptorFileName;

    public String DescriptorFileName { get { return _descriptorFileName; } }

    public static new CFlatDiskToBackup Create(IFileCommander fileComm, CSoapPath descriptorPath, String extentName, Int64 size, bool isToBackup)
    {
      CSoapPath flatFilePath = descriptorPath.Parent.Combine(extentName);

      String targetFilename = fileComm.LinkToAgentPath(fileComm.PathToLink(flatFilePath));
      string sourceFilename = fileComm.LinkToAgentPath(fileComm.PathToLink(descriptorPath));
      return new CFlatDiskToBackup(sourceFilename, targetFilename, targetFilename, size, isToBackup);

    }

    public CFlatDiskToBackup(String descriptorFileName, String sourceFileName, String targetFileName, Int64 size, bool isToBackup)
      : base(sourceFileName, targetFileName, size, isToBackup)
    {
      _descriptorFileName = descriptorFileName;
    }
  }
}
