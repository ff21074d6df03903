using AgentProvider;

namespace SyraVo
{
    /// <summary>
    /// Item of the browsed tree (local disk, datastore or SSH host) that the file-manager operations
    /// copy, move, rename and delete.
    /// </summary>
    public interface IFileSystemItem
    {
        string Name { get; }
        /// <summary>
        /// Path shown to the user.
        /// </summary>
        string DisplayPath { get; }
        /// <summary>
        /// Path the transfer channel (agent, SOAP, local disk) opens the item by.
        /// </summary>
        string FullPath { get; }
        /// <summary>
        /// A folder's size covers its contents.
        /// </summary>
        long GetSize();
        void DeleteItem();
        TransferOpts GetTransferOptions();
    }

    /// <summary>
    /// File node of the browsed tree.
    /// </summary>
    public interface IFileItem : IFileSystemItem
    {
    }
}
