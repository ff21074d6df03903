/*
 * Internal contract for an operation applied to source items and a target folder; progress comes
 * out as CopyEventArgs events, and IsCancelable goes with Cancel.
 */
using System.Collections.Generic;
using AgentProvider;

namespace SyraVo
{
    internal delegate void ItemProgressHandler(CopyEventArgs e);

    interface IItemOperation
    {
        bool IsCancelable { get; }
        void Before  (List<IFileSystemItem> sourceItems, IFolderItem targetContainer);
        void Do      (IFileItem sourceFile, IFolderItem targetFolder, string newName);
        /// <summary>
        /// Takes any file system item, not only files as Do does.
        /// </summary>
        void Cleanup (IFileSystemItem sourceItem, IFolderItem targetContainer, string newName);
        void After   (List<IFileSystemItem> sourceItems, IFolderItem targetContainer);
        void Cancel();
        event ItemProgressHandler ProgressEvent;
    }
}
