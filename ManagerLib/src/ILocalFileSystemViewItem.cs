/*
 * Exposes the System.IO FileSystemInfo held by a local file system view item.
 */
namespace SyraVo
{
    using System.IO;

    public interface ILocalFileSystemViewItem
    {
        FileSystemInfo FsItem { get; }
    }
}
