/*
 * Exposes the CSoapDatastoreItem held by a SOAP file system view item.
 */
namespace SyraVo
{
    using IxreRex;

    public interface ISoapFileSystemViewItem
    {
        CSoapDatastoreItem FsItem { get; }
    }
}
