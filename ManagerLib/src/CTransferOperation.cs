/*
 * Runs a copy or move of a list of source items into one target folder; each file goes to an
 * IItemOperation, while this class walks the folders itself. Do checks free space, calls Before
 * and decides whether name clashes need prompting. For each source item, Do then checks it against
 * the target, gets the target name from CheckParentEvent, confirms clashes through
 * ConfirmationEvent and transfers recursively; a move deletes the source unless a child was
 * skipped. Cancel sets a flag that surfaces as TerminatedByUserException, which Do absorbs. After
 * and CompleteEvent run in Do's finally block, and item progress is folded into one CProgressInfo.
 */
using System;
using System.Collections.Generic;
using CommonTools;
using Cyleno.ESX.IO;
using IxreRex;
using Cyleno.ESX;
using AgentProvider;
using System.IO;

namespace SyraVo
{
    internal class CTransferOperation : IOperation
    {
        private List<IFileSystemItem> _sourceItems;
        private IFolderItem _targetFolder;
        /// <summary>
        /// Does the per-file work; its progress is subscribed in the constructor, and its Before
        /// and After bracket each Do.
        /// </summary>
        private IItemOperation _operation;
        /// <summary>
        /// Created at the start of Do; while it is null, progress events from the item operation
        /// are ignored.
        /// </summary>
        private CProgressInfo _progress;
        /// <summary>
        /// Set only by Cancel and never cleared in this class.
        /// </summary>
        private bool _cancel;
        private bool _move;
        /// <summary>
        /// Set when any item beneath the current top-level folder was not transferred.
        /// </summary>
        private bool _skipped;
        /// <summary>
        /// Source folders the user chose to replace. While a folder's path is listed, items beneath
        /// it are transferred without prompting; DoContainer removes the folder once its contents
        /// are done.
        /// </summary>
        private List<IFolderItem> _foldersToReplace = new List<IFolderItem>();
        /// <summary>
        /// Yes-to-all for folders also suppresses file prompts, because both the file check in
        /// ConfirmOperation and DoContainer test this flag.
        /// </summary>
        private bool _isYesToAllFolder;
        /// <summary>
        /// Yes-to-all for files suppresses only the file-prompt loop in ConfirmOperation and the
        /// target listing in DoContainer.
        /// </summary>
        private bool _isYesToAllFile;
        /// <summary>
        /// Turned on by CheckConfirmationEnable only when a top-level source name equals a name
        /// directly in the target; while it is false, ConfirmOperation never prompts at any depth.
        /// </summary>
        private bool _isConfirmationEnabled;

        public List<IFileSystemItem> GetSource()
        {
            return _sourceItems;
        }

        public IFolderItem GetTarget()
        {
            return _targetFolder;
        }

        /// <summary>
        /// The progress subscription is made here, so every progress event from the item operation
        /// reaches this transfer from construction on.
        /// </summary>
        public CTransferOperation(List<IFileSystemItem> sourceItems, IFolderItem targetContainer, IItemOperation operation, bool move)
        {
            _sourceItems = sourceItems;
            _targetFolder = targetContainer;
            _operation = operation;
            _operation.ProgressEvent += new ItemProgressHandler(_operation_OnProgress);
            _move = move;
        }

        /// <summary>
        /// Проверяет ItemToTransfer - он не должен быть самим Target'ом или обратьным путем самого target'а
        /// </summary>
        /// <param name="sourceItem">Текущий исходный файл</param>
        private void CheckSourceTarget(IFileSystemItem sourceItem, IFolderItem targetFolder)
        {
            // A source whose path, up to a separator, is a prefix of the target path is the target
            // itself or one of its ancestors.
            string sourcePath = sourceItem.DisplayPath.TrimEnd('/', '\\');
            // Adding the separator to both sides keeps a sibling with a longer name from matching.
            // Example: source '/a/b' matches target '/a/b/c', but does not match target '/a/bc'.
            if ((targetFolder.DisplayPath + "/").StartsWith(sourcePath + "/") || (targetFolder.DisplayPath + "\\").StartsWith(sourcePath + "\\"))
            {
                // Equal display paths mean the source folder is the target folder itself.
                if (targetFolder.DisplayPath.Equals(sourceItem.DisplayPath))
                {
                    throw new CommonException(
                        "Cannot {0} '{1}': The destination folder is the same as the source folder.",
                        (_move ? "move" : "copy"),
                        sourceItem.Name);
                }
            
                // For a target strictly under the source, such as source '/a/b' with target
                // '/a/b/c', the two parent directories differ, so this also throws with the same
                // message.
                if (Path.GetDirectoryName(targetFolder.DisplayPath) != Path.GetDirectoryName(sourceItem.DisplayPath))
                {
                    throw new CommonException(
                        "Cannot {0} '{1}': The destination folder is the same as the source folder.",
                        (_move ? "move" : "copy"),
                        sourceItem.Name);
                }
            }
        }

        /// <summary>
        /// Проверяет достаточно ли места для копирования/перемещения
        /// </summary>
        private void CheckFreeSpace()
        {
            // Sums GetSize over the top-level source items only.
            long sourceSize = 0;
            foreach (IFileSystemItem item in _sourceItems)
            {
                sourceSize += item.GetSize();
            }

            // Free space starts at Int64.MaxValue, so if GetFreeSpace fails with anything other
            // than IOException, the error is logged and the check passes. An IOException is
            // rethrown.
            Int64 freeSpace = Int64.MaxValue;
            try
            {
                freeSpace = _targetFolder.GetFreeSpace();
            }
            catch(System.IO.IOException) {
                throw;
            }catch(Exception ex)
            {
                CCatcher.Write(ex);
            }

            CCommonValidator.CheckFreeSpace(sourceSize, freeSpace);
        }

        /// <summary>
        /// Производит подтверждение операции, если существует объект в целевой папке.
        /// </summary>
        /// <param name="sourceItem">Source File Obkject</param>
        /// <param name="targetStorage">Target Storage.</param>
        /// <param name="targetPathBase">Target Path.</param>
        private bool ConfirmOperation(
            IFileSystemItem sourceItem, 
            List<IFolderItem> targetSubfolderList, 
            List<IFileItem> targetSubfileList,
            string newName)
        {
            // Prompts only when the target keeps the source's name; a target renamed through
            // CheckParentEvent returns true without any check. The result is false to skip the
            // item and true to transfer it.
            if (newName == sourceItem.Name)
            {
                if (_isConfirmationEnabled && !_isYesToAllFolder)
                {
                    // Folder clash: Replace records the folder so its contents skip prompts and
                    // proceeds; YesToAll sets the folder flag, which then bypasses the file loop;
                    // Skip and Cancel return false. Any other answer falls through to the file
                    // check.
                    foreach (IFileSystemItem existItem in targetSubfolderList)
                    {
                        if (existItem is IFolderItem && sourceItem is IFolderItem && existItem.Name == sourceItem.Name)
                        {
                            EConfirmFileReplace rec = OnConfirmation(new CConfirmationInfo(EConfirmationDisplayType.Folder, sourceItem, existItem));
                            if (rec == EConfirmFileReplace.EConfirmFileReplaceSkip)
                            {
                                return false;
                            }
                            if (rec == EConfirmFileReplace.EConfirmFileReplace)
                            {
                                _foldersToReplace.Add(sourceItem as IFolderItem);
                                return true;
                            }
                            if (rec == EConfirmFileReplace.Cancel)
                            {
                                OnComplete(new CCompleteInfo());
                                Cancel();
                                return false;
                            }
                            if (rec == EConfirmFileReplace.EConfirmFileReplaceYesToAll)
                            {
                                _isYesToAllFolder = true;
                            }
                            break;
                        }
                        else
                        {
                            // A clash between different item kinds with the same name, such as a
                            // source file against an existing folder, cannot be confirmed and
                            // throws.
                            if (existItem.GetType().FullName != sourceItem.GetType().FullName && existItem.Name == sourceItem.Name)
                            {
                                throw new CommonException(String.Format("Folder with name \'{0}\' alredy exists", existItem.Name));
                            }
                        }
                    }
                }
                if (_isConfirmationEnabled && !_isYesToAllFile && !_isYesToAllFolder)
                {
                    foreach (IFileSystemItem existItem in targetSubfileList)
                    {
                        // File clash: there is no Replace branch, so any answer other than Skip or
                        // Cancel ends with true and the file is transferred. Cancel also raises
                        // CompleteEvent here, before Do's finally raises it again.
                        if (existItem is IFileItem && sourceItem is IFileItem && existItem.Name == sourceItem.Name)
                        {
                            EConfirmFileReplace rec = OnConfirmation(new CConfirmationInfo(EConfirmationDisplayType.File, sourceItem, existItem));
                            if (rec == EConfirmFileReplace.EConfirmFileReplaceSkip)
                            {
                                return false;
                            }
                            if (rec == EConfirmFileReplace.Cancel)
                            {
                                OnComplete(new CCompleteInfo());
                                Cancel();
                                return false;
                            }
                            if (rec == EConfirmFileReplace.EConfirmFileReplaceYesToAll)
                            {
                                _isYesToAllFile = true;
                            }
                            break;
                        }
                        else
                        {
                            if (existItem.GetType().FullName != sourceItem.GetType().FullName && existItem.Name == sourceItem.Name)
                            {
                                throw new CommonException(String.Format("File with name \'{0}\' alredy exists", existItem.Name));
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Осуществляет копирование или перемещение объектов, используя ранее
        /// заданную операцию.
        /// </summary>
        public void Do()
        {
            try
            {
                // Progress is created before anything can fail, so GetInfo and progress events
                // have totals for the whole run.
                _progress = new CProgressInfo(_sourceItems);

                CheckFreeSpace();
                LogFile.AppendToLog(1, "Preparing operation \"{0}\".", GetOpName());

                _progress.SetStart();
                // Before runs after the free-space check; if that check throws, the finally block
                // still calls After without Before having run.
                _operation.Before(_sourceItems, _targetFolder);

                List<IFolderItem> folders = new List<IFolderItem>();
                List<IFileItem> fileItems = new List<IFileItem>();
                // The target is listed only when ConfirmationEvent has a handler; otherwise both
                // lists stay empty, no clash is found and prompting stays off.
                if (ConfirmationEvent != null)
                {
                    _targetFolder.GetContent(folders, fileItems);
                }
                CheckConfirmationEnable(folders, fileItems);

                foreach (IFileSystemItem sourceItem in _sourceItems)
                {
                    LogFile.AppendToLog(
                        1, 
                        "{0} item \"{1}\" (path \"{2}\") to \"{3}\" (path \"{4}\"), size {5}",
                        GetOpName(),
                        sourceItem.DisplayPath,
                        sourceItem.FullPath,
                        _targetFolder.DisplayPath,
                        _targetFolder.FullPath,
                        sourceItem.GetSize());
                    CheckSourceTarget(sourceItem, _targetFolder);
                    // Reset for each top-level item; a declined nested item sets it, which keeps a
                    // move from deleting a partly copied source.
                    _skipped = false;
                    // Uses the name returned by CheckParentEvent, or the source's own name when
                    // there is no handler or the run was canceled.
                    string newName = OnCheckParent(new CCheckParentInfo(sourceItem, _targetFolder));
                    if (ConfirmOperation(sourceItem, folders, fileItems, newName))
                    {
                        if (sourceItem is IFolderItem)
                        {
                            DoContainer(sourceItem as IFolderItem, _targetFolder, newName);
                        }
                        else
                        {
                            DoItem(sourceItem as IFileItem, _targetFolder, newName);
                        }

                        // A move deletes the source only after its whole transfer finished with
                        // nothing skipped; a failure throws earlier, so the source stays.
                        if (_move && !_skipped)
                        {
                            sourceItem.DeleteItem();
                        }
                    }

                    // A Cancel answered in a prompt makes ConfirmOperation return false, and this
                    // check then ends the loop.
                    if (_cancel)
                    {
                        throw new TerminatedByUserException();
                    }
                }
            }
            catch(TerminatedByUserException)
            {
                //nothing to do. all is ok.
            }
            catch (Exception e)
            {
                // Any other error is logged and rethrown; the finally block still runs After and
                // raises CompleteEvent first.
                CCatcher.Write(e);
                throw;
            }
            finally
            {
                try
                {
                    LogFile.AppendToLog(1, "Finalizing operation \"{0}\".", GetOpName());
                    // Errors from After are logged and absorbed, so CompleteEvent is still raised.
                    _operation.After(_sourceItems, _targetFolder);
                }
                catch (Exception e)
                {
                    CCatcher.Write(e);
                }
                OnComplete(new CCompleteInfo());
            }
        }

        /// <summary>
        /// Check Confirmation enable 
        /// </summary>
        /// <param name="subContainers"></param>
        /// <param name="subItems"></param>
        private void CheckConfirmationEnable(List<IFolderItem> targetSubfolderList, List<IFileItem> targetSubfileList)
        {
            // Compares only the top-level source names with the target's direct children,
            // case-sensitively; a single match turns prompting on for the whole run, nested
            // folders included.
            foreach (IFileSystemItem sourceItem in _sourceItems)
            {
                foreach (IFileSystemItem existItem in targetSubfolderList)
                {
                    if (sourceItem.Name == existItem.Name)
                    {
                        _isConfirmationEnabled = true;
                    }
                }
                foreach (IFileSystemItem existItem in targetSubfileList)
                {
                    if (sourceItem.Name == existItem.Name)
                    {
                        _isConfirmationEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reuses an existing subfolder with exactly this name, so a folder copy merges into it;
        /// otherwise a new folder is created.
        /// </summary>
        private IFolderItem CreateFolderIfNotExist(IFolderItem parent, string name)
        {
            List<IFileItem> files = new List<IFileItem>();
            List<IFolderItem> folders = new List<IFolderItem>();
            parent.GetContent(folders, files);
            foreach (IFolderItem item in folders)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }

            return parent.MakeFolder(name);
        }

        /// <summary>
        /// перемещает/копирует папку со всем содержимым
        /// </summary>
        /// <param name="storageItemFolder">Папка с содержимым</param>
        /// <param name="targetStorage">Целевая папка</param>
        /// <param name="selectedStorage"></param>
        private void DoContainer(IFolderItem sourceFolder, IFolderItem targetFolder, string newName)
        {
            // Checked at each folder, so a Cancel stops the recursion before the next folder is
            // created.
            if (_cancel)
            {
                throw new TerminatedByUserException();
            }
            IFolderItem newTargetFolder = CreateFolderIfNotExist(targetFolder, newName);

            List<IFileItem> subFiles = new List<IFileItem>();
            List<IFolderItem> subFolders = new List<IFolderItem>();
            sourceFolder.GetContent(subFolders, subFiles);

            List<IFolderItem> subsFolders = new List<IFolderItem>();
            List<IFileItem> subsFiles = new List<IFileItem>();

            // The new folder is listed only when prompting can happen; otherwise the lists stay
            // empty and ConfirmOperation finds nothing to ask about.
            if (_isConfirmationEnabled && ConfirmationEvent != null && !_isYesToAllFile && !_isYesToAllFolder)
            {
                newTargetFolder.GetContent(subsFolders, subsFiles);
            }

            foreach (IFolderItem folder in subFolders)
            {
                // A folder marked for replacement, or one under it, has its children transferred
                // without asking. Otherwise each child is confirmed against the new target
                // folder's contents, and a declined child sets _skipped.
                if (!CheckFolderReplace(sourceFolder))
                {
                    if (ConfirmOperation(folder, subsFolders, subsFiles, folder.Name))
                        DoContainer(folder, newTargetFolder, folder.Name);
                    else
                        _skipped = true;
                }
                else
                    DoContainer(folder, newTargetFolder, folder.Name);
            }

            foreach (IFileItem file in subFiles)
            {
                if (!CheckFolderReplace(sourceFolder))
                {
                    if (ConfirmOperation(file, subsFolders, subsFiles, file.Name))
                        DoItem(file, newTargetFolder, file.Name);
                    else
                        _skipped = true;
                }
                else
                    DoItem(file, newTargetFolder, file.Name);
            }
            // Removing the folder once its contents are done ends its no-prompt rule for the items
            // that follow.
            if (_foldersToReplace.Contains(sourceFolder))
            {
                _foldersToReplace.Remove(sourceFolder);
            }
        }

        /// <summary>
        /// Matches by substring: returns true when sourceFolder's FullPath contains the FullPath of
        /// any marked folder. For example, marked '/a/b' matches '/a/b/c'.
        /// </summary>
        private bool CheckFolderReplace(IFolderItem sourceFolder)
        {
            foreach (IFolderItem toReplace in _foldersToReplace)
            {
                if (sourceFolder.FullPath.Contains(toReplace.FullPath))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive match against subfolders first, then files.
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
        /// перемещает/копирует файл
        /// </summary>
        /// <param name="sourceFile">Файл источника</param> 
        /// <param name="targetFolder">Целевая папка</param>
        /// <param name="selectedStorage"></param>
        private void DoItem(IFileItem sourceFile, IFolderItem targetFolder, string newName)
        {
            if (_cancel)
            {
                throw new TerminatedByUserException();
            }

            try
            {
                // Marks this file as current before the copy, so progress events raised during Do
                // are counted against it.
                _progress.SetCurrent(sourceFile, targetFolder);
                _operation.Do(sourceFile, targetFolder, newName);

                // Sends a final 100% event after Do returns, so the item shows as complete even if
                // the item operation reported no progress.
                _operation_OnProgress(new CopyEventArgs(100, sourceFile.GetSize(), true));

                _progress.SetComplete();
            }
            catch (Exception ex)
            {
                CCatcher.Write(ex);
                LogFile.AppendToLog(1, "Operation failed. Performing cleanup...");
                _operation.Cleanup(sourceFile, targetFolder, newName);
                throw;
            }
        }

        /// <summary>
        /// Прерывает операцию.
        /// </summary>
        public void Cancel()
        {
            // Only sets the flag and tells the item operation. The run stops at the next check in
            // DoItem, DoContainer or Do, and every later progress event carries Cancel back to its
            // sender.
            _cancel = true;
            _operation.Cancel();
        }

        /// <summary>
        /// Событие подтверждения операции(при установке).
        /// </summary>
        public event ConfirmationHandler ConfirmationEvent;
        /// <summary>
        /// Without a handler, or once the run is canceled, every clash is treated as YesToAll.
        /// </summary>
        private EConfirmFileReplace OnConfirmation(CConfirmationInfo info)
        {
            if (!_cancel && ConfirmationEvent != null)
            {
                return ConfirmationEvent(info);
            }
            else
            {
                return EConfirmFileReplace.EConfirmFileReplaceYesToAll;
            }
        }

        /// <summary>
        /// Событие подтверждения операции(при установке).
        /// </summary>
        public event CheckParentHandler CheckParentEvent;
        /// <summary>
        /// Without a handler, or once the run is canceled, the item keeps its own name.
        /// </summary>
        private string OnCheckParent(CCheckParentInfo info)
        {
            if (!_cancel && CheckParentEvent != null)
            {
                return CheckParentEvent(info);
            }
            else
            {
                return info.Item.Name;
            }
        }

        /// <summary>
        /// Событие завершения операции.
        /// </summary>
        public event CompleteHandler CompleteEvent;
        private void OnComplete(CCompleteInfo info)
        {
            if (CompleteEvent != null)
            {
                CompleteEvent(info);
            }
        }

        /// <summary>
        /// Событие, сообщающее о прогрессе операции.
        /// </summary>
        public event ProgressHandler ProgressEvent;
        private void OnProgress(CProgressInfo info)
        {
            if (ProgressEvent != null)
            {
                ProgressEvent(info);
            }
        }

        /// <summary>
        /// Writes the cancel flag into the event args for the sender to read. Once the run is
        /// canceled, progress is no longer raised.
        /// </summary>
        private void _operation_OnProgress(AgentProvider.CopyEventArgs e)
        {
            e.Cancel = _cancel;

            if (!_cancel && _progress != null)
            {
                _progress.SetProgress(e.Progress, e.IsCancelable);
                OnProgress(_progress);
            }
        }

        /// <summary>
        /// Before Do creates the progress object, both the count and the size are reported as zero.
        /// </summary>
        public COperationInfo GetInfo()
        {
            if (_progress != null)
            {
                return new COperationInfo(
                    GetOpName(),
                    String.Format("{0} {1} items ({2})",
                        GetOpName(),
                        _progress.TotalCount,
                        CHumanReadable.FormatSize((double)_progress.TotalSize)));
            }

            return new COperationInfo(
                GetOpName(),
                String.Format("{0} {1} items ({2})",
                    GetOpName(),
                    0,
                    CHumanReadable.FormatSize(0)));
        }

        private string GetOpName()
        {
            if (_move)
            {
                return "Moving";
            }
            else
            {
                return "Copying";
            }
        }
    }
}
