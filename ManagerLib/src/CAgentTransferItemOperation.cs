/*
 * Copies files between two agents as an IItemOperation. Before starts a client/server pair from
 * the two option sets and hooks its copy progress. Do checks that each side viewed through a SOAP
 * datastore supports file operations, then has the client fetch the source path into the target
 * path. After disposes the client, and Cleanup removes a partly written target file after a
 * failure. Before must run before Do, because Do uses the client that Before creates.
 */
using System;
using System.Collections.Generic;
using AgentProvider;
using CommonTools;
using IxreRex;

namespace SyraVo
{
    internal class CAgentTransferItemOperation : IItemOperation
    {
        /// <summary>
        /// Created in Before and disposed in After; it stays null until Before succeeds, which is
        /// why After checks it for null.
        /// </summary>
        private BackupClient _client;
        private IAgentOptions _clientOptions;
        private IAgentOptions _serverOptions;

        /// <summary>
        /// Always true here, because _isCancelable starts as true and nothing in this class changes
        /// it.
        /// </summary>
        public bool IsCancelable
        {
            get { return _isCancelable; }
        }

        private bool _isCancelable = true;

        /// <summary>
        /// Only stores the two option sets; no connection is opened until Before.
        /// </summary>
        public CAgentTransferItemOperation(IAgentOptions clientOptions, IAgentOptions serverOptions)
        {
            _clientOptions = clientOptions;
            _serverOptions = serverOptions;
        }

        #region IItemOperation Members

        /// <summary>
        /// One client/server pair serves the whole batch, so every later Do call goes through the
        /// same client.
        /// </summary>
        public void Before(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
        {
            // создаем клиент-сервер
            _client = BackupClient.StartClientServer(this._clientOptions, this._serverOptions, false);
            // Each copy-progress callback from the client is forwarded to ProgressEvent by
            // client_OnCopyProgress.
            _client.OnCopyProgress += client_OnCopyProgress;
        }

        /// <summary>
        /// Refuses the transfer before any data moves when a SOAP-viewed source file or target
        /// folder sits on a connection without file operations; non-SOAP items skip both checks.
        /// </summary>
        public virtual void Do(IFileItem sourceFile, IFolderItem targetFolder, string newName)
        {
            if (sourceFile is ISoapFileSystemViewItem)
            {
                CSoapDatastoreFile dsFile = (sourceFile as ISoapFileSystemViewItem).FsItem as CSoapDatastoreFile;
                if (!dsFile.Datastore.Connection.ExistFileOperations())
                {
                    throw new CommonException("API version on the source server does not allow transfer operation");                   
                }
            }

            if (targetFolder is ISoapFileSystemViewItem)
            {
                CSoapDatastoreDirectory dsFolder = (targetFolder as ISoapFileSystemViewItem).FsItem as CSoapDatastoreDirectory;
                if (!dsFolder.Datastore.Connection.ExistFileOperations())
                {
                    throw new CommonException("API version on the target server does not allow transfer operation");
                }
            }

            // The target path is built from newName rather than the source's name, so a caller can
            // rename the copy on the way.
            _client.Get(sourceFile.FullPath, targetFolder.CombinePath(newName));
        }

        /// <summary>
        /// Returns the first name not taken in targetFolder. Example for 'a.txt' when 'a.txt' and
        /// 'Copy of a.txt' exist: pass 1 tries 'Copy of a.txt' (counter still 1, so no number);
        /// pass 2 tries 'Copy of (2) a.txt', which is then returned.
        /// </summary>
        private string GenerateName(IFileItem sourceFile, IFolderItem targetFolder)
        {
            string name = sourceFile.Name;
            int counter = 1;
            string counterString = "";

            List<IFileItem> subItems = new List<IFileItem>();
            List<IFolderItem> subContainers = new List<IFolderItem>();
            targetFolder.GetContent(subContainers, subItems);

            while (IsNameExists(subContainers, subItems, name))
            {
                if (counter > 1)
                {
                    counterString = "(" + counter.ToString() + ") ";
                }
                name = String.Format("Copy of {0}{1}", counterString, sourceFile.Name);
                counter++;
            }

            return name;
        }

        /// <summary>
        /// Exact, case-sensitive comparison against both subfolders and files, so a name held by
        /// either counts as taken.
        /// </summary>
        private bool IsNameExists(List<IFolderItem> subContainers, List<IFileItem> subItems, string name)
        {
            foreach (IFolderItem subContainer in subContainers)
            {
                if (subContainer.Name == name)
                    return true;
            }

            foreach (IFileItem subItem in subItems)
            {
                if (subItem.Name == name)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Lists the target folder and deletes the first file whose full path equals the intended
        /// target path, ignoring case. Folders are not examined, and at most one item is deleted.
        /// </summary>
        public void Cleanup(IFileSystemItem sourceItem, IFolderItem targetContainer, string newName)
        {
            List<IFolderItem> subContainers = new List<IFolderItem>();
            List<IFileItem> subItems = new List<IFileItem>();
            targetContainer.GetContent(subContainers, subItems);
            string targetPath = targetContainer.CombinePath(newName);
            foreach (IFileSystemItem item in subItems)
            {
                if (String.Compare(item.FullPath, targetPath, true) == 0)
                {
                    item.DeleteItem();
                    break;
                }
            }
        }

        /// <summary>
        /// The null check covers a Before that threw before the client was assigned; After is still
        /// called in that case.
        /// </summary>
        public void After(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
        {
            if (_client != null)
                _client.Dispose();
        }

        public event ItemProgressHandler ProgressEvent;

        public void Cancel()
        {
            //nothing to do
        }

        /// <summary>
        /// Passes the client's CopyEventArgs to ProgressEvent unchanged; if there is no subscriber,
        /// the event is dropped.
        /// </summary>
        private void client_OnCopyProgress(object sender, CopyEventArgs e)
        {
            if (this.ProgressEvent != null)
                ProgressEvent(e);
        }
        #endregion
    }
}
