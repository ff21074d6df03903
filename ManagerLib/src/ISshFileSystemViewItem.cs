/*
 * Exposes the ESXFileSystemInfo held by an Ssh file system view item.
 */
namespace SyraVo
{
    using Cyleno.ESX.IO;

    public interface ISshFileSystemViewItem
    {
        ESXFileSystemInfo FsItem { get; }
    }
}
