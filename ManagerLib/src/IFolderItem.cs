/*
 * Folder contract: lists children into caller-owned lists, finds or creates children by name,
 * combines a name into a path and reports free space.
 */
using System;
using System.Collections.Generic;

namespace SyraVo
{
    public interface IFolderItem : IFileSystemItem
    {
        void GetContent(List<IFolderItem> folders, List<IFileItem> files);
        IFileSystemItem GetFileSystemItem(String name);
        IFolderItem MakeFolder(String name);
        String CombinePath(String name);
        Int64 GetFreeSpace();
    }
}
