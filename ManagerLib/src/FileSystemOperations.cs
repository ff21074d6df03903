using System;
using System.Collections.Generic;
using System.IO;
using AgentProvider;
using CommonTools;
using Cyleno.ESX.IO;
using IxreRex;
using SyraVo;

namespace ESXFileSystemControls
{
    /// <summary>
    /// Copies one file on the local disk in blocks, reporting progress after each block; a progress
    /// listener that sets Cancel stops the copy.
    /// </summary>
    internal class CLocalTransferItemOperation : IItemOperation
    {
        private const int BUFFER_SIZE = 1024 * 1024;
        private bool _cancel;

        public bool IsCancelable
        {
            get { return true; }
        }

        public void Before(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
        {
            _cancel = false;
        }

        /// <summary>
        /// The target is overwritten: the caller has already asked about it.
        /// </summary>
        public void Do(IFileItem sourceFile, IFolderItem targetFolder, string newName)
        {
            string target = targetFolder.CombinePath(newName);
            using (FileStream src = new FileStream(sourceFile.FullPath, FileMode.Open, FileAccess.Read))
            using (FileStream dst = new FileStream(target, FileMode.Create, FileAccess.Write))
            {
                long size = src.Length;
                long done = 0;
                byte[] buffer = new byte[BUFFER_SIZE];
                int read;
                while ((read = src.Read(buffer, 0, buffer.Length)) > 0)
                {
                    dst.Write(buffer, 0, read);
                    done += read;
                    CopyEventArgs e = new CopyEventArgs(size == 0 ? 100 : (int)(done * 100 / size), size, true);
                    if (ProgressEvent != null)
                        ProgressEvent(e);
                    if (e.Cancel || _cancel)
                        throw new TerminatedByUserException();
                }
            }
            File.SetLastWriteTime(target, File.GetLastWriteTime(sourceFile.FullPath));
        }

        /// <summary>
        /// Removes the partly written target.
        /// </summary>
        public void Cleanup(IFileSystemItem sourceItem, IFolderItem targetContainer, string newName)
        {
            string target = targetContainer.CombinePath(newName);
            if (File.Exists(target))
                File.Delete(target);
        }

        public void After(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
        {
        }

        public void Cancel()
        {
            _cancel = true;
        }

        public event ItemProgressHandler ProgressEvent;
    }

    /// <summary>
    /// Copies one file between folders of datastores on one host through the host's file manager
    /// (API 2.5 and later).
    /// </summary>
    internal class CSoapTransferItemOperation : IItemOperation
    {
        private CSoapDatastore25 _datastore;

        /// <summary>
        /// The host's file manager copies without a way to stop it.
        /// </summary>
        public bool IsCancelable
        {
            get { return false; }
        }

        public void Before(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
        {
            _datastore = (CSoapDatastore25)((ISoapFileSystemViewItem)targetContainer).FsItem.Datastore;
            _datastore.OnProgress += _datastore_OnProgress;
        }

        /// <summary>
        /// The file manager refuses to copy onto an existing file, so a target the user agreed to
        /// replace is deleted first.
        /// </summary>
        public void Do(IFileItem sourceFile, IFolderItem targetFolder, string newName)
        {
            CSoapDatastoreItem source = ((ISoapFileSystemViewItem)sourceFile).FsItem;
            CSoapDatastoreItem target = ((ISoapFileSystemViewItem)targetFolder).FsItem;

            CSoapDatastoreFile existing = CSoapDatastoreFile.Find(target.Datastore, target.Path.Combine(newName).FullName);
            if (existing != null)
                existing.Delete();

            uint opId;
            bool isCancelable;
            _datastore.Copy(source, target, newName, out opId, out isCancelable);
        }

        public void Cleanup(IFileSystemItem sourceItem, IFolderItem targetContainer, string newName)
        {
            CSoapDatastoreItem target = ((ISoapFileSystemViewItem)targetContainer).FsItem;
            CSoapDatastoreFile partial = CSoapDatastoreFile.Find(target.Datastore, target.Path.Combine(newName).FullName);
            if (partial != null)
                partial.Delete();
        }

        public void After(List<IFileSystemItem> sourceItems, IFolderItem targetContainer)
        {
            if (_datastore != null)
                _datastore.OnProgress -= _datastore_OnProgress;
        }

        public void Cancel()
        {
            //nothing to do
        }

        public event ItemProgressHandler ProgressEvent;

        private int _datastore_OnProgress(object sender, CSoapDatastore25.SoapProgressEventArgs e)
        {
            CopyEventArgs args = new CopyEventArgs(e.Percent, 0, e.IsCancelable);
            if (ProgressEvent != null)
                ProgressEvent(args);
            return args.Cancel ? 1 : 0;
        }
    }

    /// <summary>
    /// Rename or delete of one item: runs in Do, raises CompleteEvent when done (also on failure);
    /// neither asks questions nor reports progress.
    /// </summary>
    internal abstract class CSingleItemOperation : IOperation
    {
        public void Do()
        {
            try
            {
                LogFile.AppendToLog(1, "{0}", GetInfo().Descripotion);
                DoOperation();
            }
            catch (Exception e)
            {
                CCatcher.Write(e);
                throw;
            }
            finally
            {
                if (CompleteEvent != null)
                    CompleteEvent(new CCompleteInfo());
            }
        }

        protected abstract void DoOperation();

        public void Cancel()
        {
            //nothing to do
        }

        public abstract COperationInfo GetInfo();

        public List<IFileSystemItem> GetSource()
        {
            return null;
        }

        public IFolderItem GetTarget()
        {
            return null;
        }

        public event CompleteHandler CompleteEvent;
        public event ProgressHandler ProgressEvent { add { } remove { } }
        public event ConfirmationHandler ConfirmationEvent { add { } remove { } }
        public event CheckParentHandler CheckParentEvent { add { } remove { } }
    }

    internal class CLocalRenameOperation : CSingleItemOperation
    {
        private FileSystemInfo _item;
        private string _newName;

        public CLocalRenameOperation(FileSystemInfo item, string newName)
        {
            _item = item;
            _newName = newName;
        }

        protected override void DoOperation()
        {
            if (_item is DirectoryInfo)
            {
                DirectoryInfo dir = (DirectoryInfo)_item;
                dir.MoveTo(Path.Combine(dir.Parent.FullName, _newName));
            }
            else
            {
                FileInfo file = (FileInfo)_item;
                file.MoveTo(Path.Combine(file.DirectoryName, _newName));
            }
        }

        public override COperationInfo GetInfo()
        {
            return new COperationInfo("Renaming", String.Format("Renaming \"{0}\" to \"{1}\"", _item.FullName, _newName));
        }
    }

    internal class CLocalDeleteOperation : CSingleItemOperation
    {
        private FileSystemInfo _item;

        public CLocalDeleteOperation(FileSystemInfo item)
        {
            _item = item;
        }

        /// <summary>
        /// A folder goes with all it holds.
        /// </summary>
        protected override void DoOperation()
        {
            if (_item is DirectoryInfo)
                ((DirectoryInfo)_item).Delete(true);
            else
                _item.Delete();
        }

        public override COperationInfo GetInfo()
        {
            return new COperationInfo("Deleting", String.Format("Deleting \"{0}\"", _item.FullName));
        }
    }

    /// <summary>
    /// Renames in place through the host's file manager (API 2.5 and later).
    /// </summary>
    internal class CSoapRenameOperation : CSingleItemOperation
    {
        private CSoapDatastoreItem _item;
        private string _newName;

        public CSoapRenameOperation(CSoapDatastoreItem item, string newName)
        {
            _item = item;
            _newName = newName;
        }

        protected override void DoOperation()
        {
            ((CSoapDatastore25)_item.Datastore).Rename(_item, _newName);
        }

        public override COperationInfo GetInfo()
        {
            return new COperationInfo("Renaming", String.Format("Renaming \"{0}\" to \"{1}\"", _item.FullName, _newName));
        }
    }

    internal class CSoapDeleteOperation : CSingleItemOperation
    {
        private CSoapDatastoreItem _item;

        public CSoapDeleteOperation(CSoapDatastoreItem item)
        {
            _item = item;
        }

        protected override void DoOperation()
        {
            _item.Delete();
        }

        public override COperationInfo GetInfo()
        {
            return new COperationInfo("Deleting", String.Format("Deleting \"{0}\"", _item.FullName));
        }
    }

    /// <summary>
    /// Renames in place on the host's service console.
    /// </summary>
    internal class CSshRenameOperation : CSingleItemOperation
    {
        private ESXFileSystemInfo _item;
        private string _newName;

        public CSshRenameOperation(ESXFileSystemInfo item, string newName)
        {
            _item = item;
            _newName = newName;
        }

        protected override void DoOperation()
        {
            string fullName = _item.FullName.TrimEnd('/');
            _item.Rename(fullName.Substring(0, fullName.LastIndexOf('/') + 1) + _newName);
        }

        public override COperationInfo GetInfo()
        {
            return new COperationInfo("Renaming", String.Format("Renaming \"{0}\" to \"{1}\"", _item.FullName, _newName));
        }
    }

    internal class CSshDeleteOperation : CSingleItemOperation
    {
        private ESXFileSystemInfo _item;

        public CSshDeleteOperation(ESXFileSystemInfo item)
        {
            _item = item;
        }

        protected override void DoOperation()
        {
            FileManager.Delete(_item.GetParentConnection(), _item.FullName);
        }

        public override COperationInfo GetInfo()
        {
            return new COperationInfo("Deleting", String.Format("Deleting \"{0}\"", _item.FullName));
        }
    }
}
