/*
 * Copies a set of files and folders into a target folder, where either side may be local or on a
 * remote host, and settles name clashes through events. The constructor gets host credentials
 * through the static OnGetHostCredential event. It then decides which credential goes first in the
 * ConnectionPair and whether transfers use Put or Get, and it classifies the copy type. StartCopy
 * opens a BackupClient from that pair, routes its progress to OnCopyProcess and runs the recursive
 * Copy, which handles the files of each level before its folders. Per-item state is kept in the
 * _current* fields so the progress handler can report it. The Cancel flag, set by handlers or
 * callers, stops the walk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CommonTools;
using AgentProvider;
using System.Drawing;
using System.Windows.Forms;
using ElviVia;
using DBManager;
using System.Runtime.CompilerServices;

namespace Cyleno.ESX.IO
{
    /// <summary>
    /// Specifies type of operation of copying
    /// </summary>
    public enum TypeCopyOperation
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// Copying from Windows to Windows
        /// </summary>
        WinToWin,
        /// <summary>
        /// Copying from ESX to Windows
        /// </summary>
        EsxToWin,
        /// <summary>
        /// Copying from Windows to ESX
        /// </summary>
        WinToEsx,
        /// <summary>
        /// Copying from ESX to ESX on the same host
        /// </summary>
        Esx1ToEsx1,
        /// <summary>
        /// Copying from ESX to ESX on different hosts
        /// </summary>
        Esx1ToEsx2
    }

    /// <summary>
    /// Specifies estimated file system objects when copying
    /// </summary>
    public enum EConfirmFileReplace
    {
        /// <summary>
        /// Estimated
        /// </summary>
        Unknown,
        /// <summary>
        /// Not to copy
        /// </summary>
        No,
        /// <summary>
        /// Do copy
        /// </summary>
        Yes,
        /// <summary>
        /// Do copy with all objects
        /// </summary>
        YesToAll,
        /// <summary>
        /// Cancel copying
        /// </summary>
        Cancel
    }
    /// <summary>
    /// Managing of copying file system objects
    /// </summary>
    public class FileCopyManager : IDisposable
    {
        #region Members
        /// <summary>
        /// Contains a list of copied file system objects
        /// </summary>
        private IFileSystemInfo[] _sourceFileSystems;
        /// <summary>
        /// Specifies the target folder
        /// </summary>
        private IDirectoryInfo _targetDirectory;
        /// <summary>
        /// Specifies the type of operation of copying
        /// </summary>
        private TypeCopyOperation _typeCopyOperation = TypeCopyOperation.Unknown;
        /// <summary>
        /// Contains host credentials of what copy
        /// </summary>
        private HostCredential _serverConnection = null;
        /// <summary>
        /// Contains host credentials with whom interacting _serverConnection
        /// </summary>
        private HostCredential _clientConnection = null;

        /// <summary>
        /// Built once in the constructor. The order of its two credentials is chosen there together
        /// with _copyOperation, and it may hold null credentials when no handler supplied them.
        /// </summary>
        private ConnectionPair _connectionPair;

        /// <summary>
        /// Either "Put" or "Get". The constructor switches it to "Get" only when the source host is
        /// an FT server and the target host is not. Copy compares it as a string to pick the
        /// transfer call.
        /// </summary>
        private string _copyOperation = "Put";

        /// <summary>
        /// Copied into the running answer at the start of each StartCopy. With the default No, the
        /// first name clash raises OnConfirmFileReplace. A default of YesToAll, Cancel or Unknown
        /// skips that prompt.
        /// </summary>
        private EConfirmFileReplace _defaultConfirmFileReplace = EConfirmFileReplace.No;

        /// <summary>
        /// Static, so one subscriber serves every instance. Credential requests from both the
        /// constructor and GetHostCredential go through it.
        /// </summary>
        private static EventHandler<GetHostCredentialEventArgs> _onGetHostCredential;

        #endregion

        #region Other Members
        /// <summary>
        /// Contains a list of copied file system objects
        /// </summary>
        public IFileSystemInfo[] SourceFileSystems
        {
            get { return _sourceFileSystems; }
        }

        /// <summary>
        /// Specifies the target folder
        /// </summary>
        public IDirectoryInfo TargetDirectory
        {
            get { return _targetDirectory; }
        }

        /// <summary>
        /// Specifies the type of operation of copying
        /// </summary>
        public TypeCopyOperation TypeCopyOperation
        {
            get { return _typeCopyOperation; }
        }

        /// <summary>
        /// Estimated by default
        /// </summary>
        public EConfirmFileReplace DefaultConfirmFileReplace
        {
            get { return _defaultConfirmFileReplace; }
            set { _defaultConfirmFileReplace = value; }
        }

        /// <summary>
        /// EventHandler приемщика событий запроса кредитов
        /// </summary>
        public static event EventHandler<GetHostCredentialEventArgs> OnGetHostCredential
        {
            // Synchronized on a static accessor locks on the type, so concurrent subscribe and
            // unsubscribe calls don't race on the combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onGetHostCredential += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onGetHostCredential -= value; }
        }

        /// <summary>
        /// Событие, сообщающее о событии запроса кредитов
        /// </summary>
        public class GetHostCredentialEventArgs : CancelEventArgs
        {
            /// <summary>
            /// The host whose credentials are wanted. Handlers answer by calling SetHostCredential.
            /// The inherited Cancel flag is not read by any caller here.
            /// </summary>
            public readonly string HostName;
            internal HostCredential _hostCredential;
            public void SetHostCredential(HostCredential parHostCredential)
            {
                _hostCredential = parHostCredential;
            }

            public GetHostCredentialEventArgs(string parHostName)
            {
                this.HostName = parHostName;
            }
        }
        #endregion

        #region main
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parSourceFileSystems">Contains a list of copied file system objects</param>
        /// <param name="parTargetDirectory">Specifies the target folder</param>
        /// <summary>
        /// Asks the OnGetHostCredential subscribers for one host's credentials; null when none
        /// gives them.
        /// </summary>
        internal static HostCredential GetHostCredential(object sender, string parHostName)
        {
            // With no subscriber no args are built and null is returned, the same result as when
            // every handler leaves the credential unset.
            if (_onGetHostCredential == null)
                return null;
            GetHostCredentialEventArgs e = new GetHostCredentialEventArgs(parHostName);
            // Every subscriber runs in turn on the same args, so a later handler's
            // SetHostCredential overwrites an earlier one's.
            _onGetHostCredential(sender, e);
            return e._hostCredential;
        }

        /// <summary>
        /// Credentials are looked up only for the target's host and for the host of the first
        /// source. The other sources play no part in choosing credentials or the copy type. Element
        /// 0 is read unconditionally, so at least one source is needed.
        /// </summary>
        public FileCopyManager(IFileSystemInfo[] parSourceFileSystems, IDirectoryInfo parTargetDirectory)
        {
            // The target side becomes _serverConnection. A local target (null Connection) or a
            // missing subscriber leaves it null.
            if (parTargetDirectory.Connection != null && _onGetHostCredential != null)
            {
                GetHostCredentialEventArgs e = new GetHostCredentialEventArgs(parTargetDirectory.Connection.HostName);
                _onGetHostCredential(this, e);
                this._serverConnection = e._hostCredential;
            }
            // The source side becomes _clientConnection, looked up the same way from the first
            // source's host.
            if (parSourceFileSystems[0].Connection != null && _onGetHostCredential != null)
            {
                GetHostCredentialEventArgs e = new GetHostCredentialEventArgs(parSourceFileSystems[0].Connection.HostName);
                _onGetHostCredential(this, e);
                this._clientConnection = e._hostCredential;
            }
            // Example: the source host has IsFtServer set and the target host does not, so the
            // pair is built source-first and files are fetched with Get. Every other case keeps
            // target-first order and Put, including the case where either credential is missing.
            if (_clientConnection != null && _serverConnection != null && _clientConnection.IsFtServer && !_serverConnection.IsFtServer)
            {
                _connectionPair = new ConnectionPair(_clientConnection, _serverConnection);
                _copyOperation = "Get";
            }
            else
            {
                _connectionPair = new ConnectionPair(_serverConnection, _clientConnection);
            }

            this._sourceFileSystems = parSourceFileSystems;
            this._targetDirectory = parTargetDirectory;

            // The five branches cover every combination of null and non-null connections, so the
            // type never stays Unknown after construction. Host names are compared with ==, an
            // ordinal case-sensitive match, so the same host spelled differently counts as
            // Esx1ToEsx2.
            if (parTargetDirectory.Connection == null && parSourceFileSystems[0].Connection == null)
            {
                _typeCopyOperation = TypeCopyOperation.WinToWin;
            }
            else if (parTargetDirectory.Connection != null && parSourceFileSystems[0].Connection != null && parTargetDirectory.Connection.HostName == parSourceFileSystems[0].Connection.HostName)
            {
                _typeCopyOperation = TypeCopyOperation.Esx1ToEsx1;
            }
            else if (parTargetDirectory.Connection != null && parSourceFileSystems[0].Connection != null && parTargetDirectory.Connection.HostName != parSourceFileSystems[0].Connection.HostName)
            {
                _typeCopyOperation = TypeCopyOperation.Esx1ToEsx2;
            }
            else if (parTargetDirectory.Connection != null && parSourceFileSystems[0].Connection == null)
            {
                _typeCopyOperation = TypeCopyOperation.WinToEsx;
            }
            else if (parTargetDirectory.Connection == null && parSourceFileSystems[0].Connection != null)
            {
                _typeCopyOperation = TypeCopyOperation.EsxToWin;
            }
        }
        #endregion

        #region Other members
        /// <summary>
        /// Diagnoses if copying is succeeding or not
        /// </summary>
        private bool _cancel = false;

        /// <summary>
        /// Specifies the client for copying
        /// </summary>
        private BackupClient _copyClient = null;

        /// <summary>
        /// Specifies if copying is succeeding or not
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            // Setting it to true from outside stops Copy at its next check between files or
            // folders. StartCopy resets it to false.
            set { _cancel = value; }
        }
        #endregion

        #region Events, project procedures

        /// <summary>
        /// Event happens in the case of copying
        /// </summary>
        public event EventHandler<CopyFileEventArgs> OnCopyProcess;

        /// <summary>
        /// Event happens before copying
        /// </summary>
        public event EventHandler OnBeforeStartCopy;
        /// <summary>
        /// Event happens after copying
        /// </summary>
        public event EventHandler OnAfterEndCopy;
        /// <summary>
        /// Event happens in the case of full copying of file system objects of exact type for current folder
        /// </summary>
        public static event EventHandler<CompleteFileCopyEventArgs> OnCompleteFileCopy;
        /// <summary>
        /// Event happens in the case of estimation of file system object by copying
        /// </summary>
        public event EventHandler<ConfirmFileReplaceEventArgs> OnConfirmFileReplace;
        /// <summary>
        /// Event happens in the case of estimation of folders by copying
        /// </summary>
        public event EventHandler<ConfirmFolderReplaceEventArgs> OnConfirmFolderReplace;

        /// <summary>
        /// Happens during the copy
        /// </summary>
        /// <param name="sender">Sourse of the event</param>
        /// <param name="e">Event argument</param>
        private void _copyClient_OnCopyProgress(object sender, CopyEventArgs e)
        {
            // Runs on the BackupClient's progress callbacks while a file transfers. With no
            // OnCopyProcess subscriber, the client's own Cancel is left untouched.
            if (OnCopyProcess != null)
            {
                CopyFileEventArgs args = new CopyFileEventArgs(
                            this._currentCopyFile,
                            this._currentTargetDir,
                            this._currentCopyFileSystemList,
                            this._currentTotalSize,
                            e.Progress,
                            this._currentNewFileName);
                OnCopyProcess(this, args);
                // The handler's answer goes to the client, so the running transfer can stop. It
                // also goes to _cancel, which makes Copy skip the completion work for this file
                // and leave its loops.
                _cancel = e.Cancel = args.Cancel;
            }
        }

        /// <summary>
        /// Event happens in the case of copying
        /// </summary>
        public class CopyFileEventArgs : CancelEventArgs
        {
            public readonly IFileInfo CurrentCopyFile;
            public readonly IDirectoryInfo CurrentTargetDir;
            public readonly string NewFileName;
            /// <summary>
            /// The same list object as _currentCopyFileSystemList, not a snapshot. It changes as
            /// Copy removes processed files, and it is cleared when the next Copy level starts.
            /// </summary>
            public readonly List<IFileSystemInfo> CopyFileSystemList;
            /// <summary>
            /// Sum of the sizes of the files at the current folder level, minus any files skipped
            /// by a No answer. Directories contribute nothing.
            /// </summary>
            public readonly long TotalSize;
            /// <summary>
            /// 0 before a transfer, 100 after it, and the client's reported value in between.
            /// </summary>
            public readonly int Progress;
            public CopyFileEventArgs(IFileInfo parCurrentCopyFile, IDirectoryInfo parCurrentTargetDir, List<IFileSystemInfo> parCopyFileSystemList, long parTotalSize, int parProgress, string parNewFileName)
                : base(false)
            {
                CurrentCopyFile = parCurrentCopyFile;
                CurrentTargetDir = parCurrentTargetDir;
                Progress = parProgress;
                CopyFileSystemList = parCopyFileSystemList;
                TotalSize = parTotalSize;
                NewFileName = parNewFileName;
            }
        }

        /// <summary>
        /// Event happens in the case of full copying of file system objects of exact type for current folder
        /// </summary>
        public class CompleteFileCopyEventArgs : EventArgs
        {
            public readonly IFileInfo CopyFile;
            public readonly IDirectoryInfo TargetDir;
            public readonly string NewFileName;
            public CompleteFileCopyEventArgs(IFileInfo parCopyFile, IDirectoryInfo parTargetDir, string parNewFileName)
                : base()
            {
                CopyFile = parCopyFile;
                TargetDir = parTargetDir;
                NewFileName = parNewFileName;
            }
        }

        /// <summary>
        /// Event happens in the case of estimation of file system object by copying
        /// </summary>
        public class ConfirmFileReplaceEventArgs : EventArgs
        {
            /// <summary>
            /// Defaults to No. Without a handler, or with one that doesn't set Replace, an existing
            /// target file is skipped.
            /// </summary>
            private EConfirmFileReplace _replace = EConfirmFileReplace.No;

            public readonly IFileInfo CopyFile;
            public readonly IFileInfo TargetFile;

            public EConfirmFileReplace Replace
            {
                set
                {
                    _replace = value;
                }
                get
                {
                    return _replace;
                }
            }
            public ConfirmFileReplaceEventArgs(IFileInfo parCopyFile, IFileInfo parTargetFile)
                : base()
            {
                CopyFile = parCopyFile;
                TargetFile = parTargetFile;
            }
        }

        /// <summary>
        /// Event happens in the case of estimation of folders by copying
        /// </summary>
        public class ConfirmFolderReplaceEventArgs : EventArgs
        {
            /// <summary>
            /// Defaults to No, but Copy reads it back only when an OnConfirmFolderReplace handler
            /// is attached. Without one, the running answer is used unchanged.
            /// </summary>
            private EConfirmFileReplace _replace = EConfirmFileReplace.No;
            private string folderName = "";

            public EConfirmFileReplace Replace
            {
                set
                {
                    _replace = value;
                }
                get
                {
                    return _replace;
                }
            }

            public string FolderName
            {
                get { return folderName; }
            }

            public ConfirmFolderReplaceEventArgs(string name)
            {
                folderName = name;
            }
        }


        #endregion

        #region Copying
        /// <summary>
        /// Activates copying
        /// </summary>
        public void StartCopy()
        {
            // Cleared first so that a cancel left over from an earlier run does not stop this one
            // at once.
            _cancel = false;

            // The client is disposed at the end of the using block. _copyClient mirrors it so Copy
            // and Dispose can reach it during the run.
            using (BackupClient parCopyClient = _connectionPair.GetCopyClient())
            {
                _copyClient = parCopyClient;
                if (OnBeforeStartCopy != null)
                    OnBeforeStartCopy(this, EventArgs.Empty);
                // The running answer starts from the default in every run, so a YesToAll given in
                // one run does not carry into the next.
                this._currentConfirmFileReplace = this._defaultConfirmFileReplace;
                // Subscribed only for the length of the copy. The later -= with a new delegate
                // works because delegates for the same instance and method compare equal. If Copy
                // throws, the unsubscription and OnAfterEndCopy are skipped, though the using
                // block still disposes the client.
                _copyClient.OnCopyProgress += new EventHandler<CopyEventArgs>(_copyClient_OnCopyProgress);

                LogFile.AppendToLog((int)LogFile.levelenum.Normal, "Starting data transfer");
                Copy(_sourceFileSystems, _targetDirectory);

                _copyClient.OnCopyProgress -= new EventHandler<CopyEventArgs>(_copyClient_OnCopyProgress);
                if (OnAfterEndCopy != null)
                    OnAfterEndCopy(this, EventArgs.Empty);
            }

            // Cleared after disposal so a later Dispose finds no client to dispose again.
            _copyClient = null;
        }
        #endregion

        #region Other methods
        /// <summary>
        /// Begins copying
        /// </summary>
        /// <param name="parSourceFileSystems">Contains a list of copied file system objects</param>
        /// <param name="parTargetDirectory">folder where will be copied</param>
        private void Copy(
            IFileSystemInfo[] parSourceFileSystems,
            IDirectoryInfo parTargetDirectory)
        {
            // Processes one folder level: every file in parSourceFileSystems first, then each
            // directory, recursing into it. Each call resets the shared progress state, so that
            // state always describes the level entered most recently.
            _currentTotalSize = 0;
            // The old list is cleared in place. This also empties any CopyFileSystemList a
            // subscriber still holds from earlier events.
            if (_currentCopyFileSystemList != null)
            {
                _currentCopyFileSystemList.Clear();
                _currentCopyFileSystemList = null;
            }
            // Starts as every entry at this level, and each file is removed when its turn comes,
            // so events show what is still pending. Example: sources [a.txt, b.txt, dir] give
            // [b.txt, dir] while a.txt is handled.
            _currentCopyFileSystemList = new List<IFileSystemInfo>(parSourceFileSystems);
            _currentTotalSize = 0;

            // Only files at this level are counted. Sizes inside subfolders are added to their own
            // level's total when Copy recurses.
            for (int i = 0;
                i < parSourceFileSystems.Length;
                i++)
            {
                if (_cancel) break;
                if (parSourceFileSystems[i] is IFileInfo)
                {
                    //кол-во байт которое будет обработано if copying starts from this file
                    _currentTotalSize += ((IFileInfo)parSourceFileSystems[i]).Size;
                }
            }

            // Files are handled before any directory at the same level.
            for (int i = 0;
                i < parSourceFileSystems.Length;
                i++)
            {
                if (_cancel) break;
                if (parSourceFileSystems[i] is IFileInfo)
                {
                    _currentCopyFile = (IFileInfo)parSourceFileSystems[i];
                    _currentTargetDir = parTargetDirectory;

                    _currentCopyFileSystemList.Remove(_currentCopyFile);

                    bool fileExist = false;

                    string fileName = _currentCopyFile.Name;

                    bool fileEqual = false;

                    // The target listing is fetched again for each file, so files copied earlier
                    // in this loop appear in it.
                    List<IFileSystemInfo> targetFileInfos = _currentTargetDir.GetFileSystemInfos();

                    foreach (IFileSystemInfo targetFileInfo in targetFileInfos)
                    {
                        IFileInfo targetFile = targetFileInfo as IFileInfo;

                        if (targetFile != null)
                        {
                            // A match on both Name and FullName means the source is being copied
                            // onto itself. This holds when both sides are local or both are on the
                            // same host, and it leads to a "Copy of" name instead of a replace
                            // prompt.
                            if (
                                (targetFile.Name == _currentCopyFile.Name) && (targetFile.FullName == _currentCopyFile.FullName)
                                )
                            {
                                //Windows-Windows
                                if (targetFile.Connection == null && _currentCopyFile.Connection == null)
                                {
                                    fileEqual = true;
                                }
                                //ESX-ESX
                                else if (targetFile.Connection != null && _currentCopyFile.Connection != null && targetFile.Connection.HostName == _currentCopyFile.Connection.HostName)
                                {
                                    fileEqual = true;
                                }
                            }
                        }
                        if (fileEqual)
                        {
                            break;
                        }
                    }
                    if (!fileEqual)
                    {
                        // The user is asked while the current answer is No or Yes. Any other kept
                        // answer lets later clashes overwrite without asking, and fileExist then
                        // stays false.
                        if (this._currentConfirmFileReplace == EConfirmFileReplace.No ||
                            this._currentConfirmFileReplace == EConfirmFileReplace.Yes)
                        {
                            foreach (IFileSystemInfo targetFileInfo in targetFileInfos)
                            {
                                IFileInfo targetFile = targetFileInfo as IFileInfo;
                                if (targetFile != null)
                                {
                                    if (targetFile.Name == _currentCopyFile.Name)
                                    {
                                        fileExist = true;
                                        ConfirmFileReplaceEventArgs eArg = new ConfirmFileReplaceEventArgs(_currentCopyFile, targetFile);
                                        if (OnConfirmFileReplace != null)
                                            OnConfirmFileReplace(this, eArg);
                                        // Only the first same-named file is used. With no
                                        // OnConfirmFileReplace handler, the default No in the args
                                        // skips the file.
                                        this._currentConfirmFileReplace = eArg.Replace;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Builds a free name from the original one. Example: copying "Copy of a.txt"
                    // onto itself in a folder that already holds "Copy of a.txt" strips the prefix
                    // to "a.txt". It finds "Copy of a.txt" taken and settles on "Copy (1) of
                    // a.txt".
                    if (fileEqual)
                    {
                        string originalName = string.Empty;
                        // Names shorter than 8 characters can't carry the "Copy of " prefix, and
                        // this check also keeps Substring(0, 8) within range.
                        if (fileName.Length >= 8)
                        {
                            if (fileName.Substring(0, 8) == "Copy of " ||
                                    System.Text.RegularExpressions.Regex.IsMatch(fileName, @"^Copy [(][0-9]*[)] of"))
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(fileName, @"^Copy [(][0-9]*[)] of"))
                                {
                                    // Removes a "Copy (n) of" prefix, where n may be any run of
                                    // digits including none. Trim drops the space that followed
                                    // "of".
                                    originalName = System.Text.RegularExpressions.Regex.Replace(fileName, @"^Copy [(][0-9]*[)] of", string.Empty).Trim();
                                }
                                else if (fileName.Substring(0, 8) == "Copy of " && fileName.Length > 8)
                                {
                                    originalName = fileName.Substring(8);
                                }
                            }
                            else
                            {
                                originalName = fileName;
                            }
                        }
                        else
                        {
                            originalName = fileName;
                        }
                        // Counter 0 gives "Copy of"; 1 and up give "Copy (n) of". The name list
                        // holds folders as well as files, and since each n yields a new name, the
                        // loop ends once one is free.
                        int i1 = 0;
                        List<string> targetFileNames = new List<string>();
                        foreach (IFileSystemInfo targetFileInfo in targetFileInfos)
                        {
                            targetFileNames.Add(targetFileInfo.Name);
                        }
                        while (true)
                        {
                            string s = string.Empty;
                            if (i1 == 0)
                            {
                                s = "Copy of " + originalName;
                            }
                            else
                            {
                                s = "Copy (" + i1.ToString() + ") of " + originalName;
                            }
                            if (!targetFileNames.Contains(s))
                            {
                                fileName = s;
                                break;
                            }
                            ++i1;
                        }
                    }
                    // Stored for progress and completion events. It equals the source name unless
                    // a "Copy of" name was built above.
                    this._currentNewFileName = fileName;

                    // fileExist is true only after a prompt in this same iteration, so the answer
                    // checked here is the one just given.
                    if (fileExist)
                    {
                        if (this._currentConfirmFileReplace == EConfirmFileReplace.Cancel)
                        {
                            //cancel copying
                            _cancel = true;
                            break;
                        }
                        else if (this._currentConfirmFileReplace == EConfirmFileReplace.No)
                        {
                            //skip this file
                            _currentTotalSize -= _currentCopyFile.Size;
                            continue;
                        }
                        else if (this._currentConfirmFileReplace == EConfirmFileReplace.Unknown)
                        {
                            // An Unknown answer copies over the existing file now and resets the
                            // running answer to No, so the next clash prompts again. Yes and
                            // YesToAll also fall through to the copy.
                            this._currentConfirmFileReplace = EConfirmFileReplace.No;
                        }
                    }

                    // Progress 0 announces the file before its transfer. A handler can set Cancel
                    // on these args to skip just this file, which neither sets _cancel nor lowers
                    // the total size.
                    CopyFileEventArgs args = new CopyFileEventArgs(
                            this._currentCopyFile,
                            this._currentTargetDir,
                            this._currentCopyFileSystemList,
                            this._currentTotalSize,
                            0,
                            this._currentNewFileName);

                    if (OnCopyProcess != null)
                        OnCopyProcess(this, args);

                    if (args.Cancel)
                    {
                        continue;
                    }

                    LogFile.AppendToLog((int)LogFile.levelenum.Normal, "From: " + _currentCopyFile.FullName + "\nTo:   " + _currentTargetDir.FullName + fileName);

                    System.DateTime dt = System.DateTime.Now;
                    // The four branches pair _copyOperation with the client's SidesChanged flag.
                    // The source path always comes first. The target path is the target folder's
                    // FullName with the file name appended directly, with no separator added.
                    if (this._copyOperation == "Put")
                    {
                        if (_copyClient.SidesChanged)
                        {
                            _copyClient.Get(_currentCopyFile.FullName, _currentTargetDir.FullName + fileName);
                        }
                        else
                        {
                            _copyClient.Put(_currentCopyFile.FullName, _currentTargetDir.FullName + fileName);
                        }
                    }
                    else
                    {
                        // In "Get" mode the source host is the server, so the source path is
                        // the remote one and goes first.
                        if (_copyClient.SidesChanged)
                        {
                            _copyClient.Put(_currentCopyFile.FullName, _currentTargetDir.FullName + fileName);
                        }
                        else
                        {
                            _copyClient.Get(_currentCopyFile.FullName, _currentTargetDir.FullName + fileName);
                        }
                    }
                    // _cancel set here means the progress handler asked to stop mid-transfer.
                    // Timing, the completion events and further files are skipped, and the loop
                    // exits at its next check.
                    if (_cancel)
                    {
                        continue;
                    }

                    TimeSpan ts = System.DateTime.Now - dt;
                    string time = ConvertTimeToString(ts);
                    // Bytes per second over wall-clock time. A zero elapsed time gives 0 instead
                    // of a division by zero.
                    double averageSpeed = ts.TotalSeconds != 0 ? _currentCopyFile.Size / ts.TotalSeconds : 0;
                    // The KB/s value is truncated to an integer before formatting, so the decimals
                    // always print as .00. The spaces in the pattern are literal group separators,
                    // and Trim removes any spaces left around the digits. Example: 2,097,152 bytes
                    // in 2 s gives 1024, printed as "1 024.00".
                    string averageSpeedString = ((int)(averageSpeed / 1024)).ToString("### ### ### ### ##0.00");

                    LogFile.AppendToLog((int)LogFile.levelenum.Normal, String.Format("Operation completed in {0}, {1} bytes copied (average transfer rate {2} KB/s)", time, _currentCopyFile.Size.ToString("### ### ### ### ##0").Trim(), averageSpeedString.Trim()));

                    args = new CopyFileEventArgs(
                        this._currentCopyFile,
                        this._currentTargetDir,
                        this._currentCopyFileSystemList,
                        this._currentTotalSize,
                        100, //percentage,
                        this._currentNewFileName);

                    if (OnCopyProcess != null)
                        OnCopyProcess(this, args);

                    // Static event, so subscribers hear completions from every FileCopyManager. It
                    // fires only for files that finished without a cancel.
                    if (OnCompleteFileCopy != null)
                    {
                        CompleteFileCopyEventArgs eArg = new CompleteFileCopyEventArgs(
                            this._currentCopyFile,
                            this._currentTargetDir,
                            this._currentNewFileName);
                        OnCompleteFileCopy(this, eArg);
                    }

                }
            }
            // Directories come after all files at this level. A cancel set during the file loop
            // returns here before any folder is touched.
            for (int i = 0;
                i < parSourceFileSystems.Length;
                i++)
            {
                if (_cancel) return;
                if (parSourceFileSystems[i] is IDirectoryInfo)
                {
                    IDirectoryInfo copyDir = (IDirectoryInfo)parSourceFileSystems[i];
                    IDirectoryInfo targetDir = null;

                    // Listed again for each directory, so a folder created for an earlier sibling
                    // is visible when naming the next one.
                    List<IFileSystemInfo> targetFileInfos = parTargetDirectory.GetFileSystemInfos();

                    bool dirEqual = false;

                    foreach (IFileSystemInfo targetDirInfo in targetFileInfos)
                    {
                        IDirectoryInfo targetDirFromServer = targetDirInfo as IDirectoryInfo;

                        if (targetDirFromServer != null)
                        {
                            if (
                                (targetDirFromServer.Name == copyDir.Name) && (targetDirFromServer.FullName == copyDir.FullName)
                                )
                            {
                                //Windows-Windows
                                if (targetDirFromServer.Connection == null && copyDir.Connection == null)
                                {
                                    dirEqual = true;
                                }
                                //ESX-ESX
                                else if (targetDirFromServer.Connection != null && copyDir.Connection != null && targetDirFromServer.Connection.HostName == copyDir.Connection.HostName)
                                {
                                    dirEqual = true;
                                }
                            }
                        }
                        if (dirEqual)
                        {
                            break;
                        }
                    }
                    bool renameDir = false;

                    // Not a self-copy. A same-named directory in the target raises
                    // OnConfirmFolderReplace, while a same-named file is passed over and the
                    // search continues.
                    if (!dirEqual)
                    {
                        foreach (IFileSystemInfo targetDirInfo in targetFileInfos)
                        {
                            if (targetDirInfo.Name == copyDir.Name)
                            {
                                if (targetDirInfo is IDirectoryInfo)
                                {
                                    ConfirmFolderReplaceEventArgs args = new ConfirmFolderReplaceEventArgs(copyDir.Name);
                                    // The folder answer also replaces the running file answer, so
                                    // it governs the file prompts inside the recursion. With no
                                    // handler, the running answer is kept as it is.
                                    if (OnConfirmFolderReplace != null)
                                    {
                                        OnConfirmFolderReplace(this, args);
                                        this._currentConfirmFileReplace = args.Replace;
                                    }

                                    // Outcomes: Unknown merges into the existing folder and resets
                                    // the answer to No. YesToAll merges. Cancel sets _cancel. No
                                    // keeps the existing folder but skips its contents through
                                    // renameDir. Yes reaches the bare break with targetDir still
                                    // null, so CreateSubdirectory below is called with the
                                    // existing name.
                                    if (this._currentConfirmFileReplace == EConfirmFileReplace.Unknown)
                                    {
                                        targetDir = (IDirectoryInfo)targetDirInfo;
                                        this._currentConfirmFileReplace = EConfirmFileReplace.No;
                                        break;
                                    }
                                    else if (this._currentConfirmFileReplace == EConfirmFileReplace.YesToAll)
                                    {
                                        targetDir = (IDirectoryInfo)targetDirInfo;
                                        break;
                                    }
                                    else if (this._currentConfirmFileReplace == EConfirmFileReplace.Cancel)
                                    {
                                        targetDir = (IDirectoryInfo)targetDirInfo;
                                        // The completion event below still fires, and the
                                        // recursive call ends at its first cancel check without
                                        // copying anything.
                                        this._cancel = true;
                                        break;
                                    }
                                    else if (this._currentConfirmFileReplace == EConfirmFileReplace.No)
                                    {
                                        targetDir = (IDirectoryInfo)targetDirInfo;
                                        renameDir = true;
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                        // Reached when no same-named folder exists or the answer was Yes. A
                        // subfolder with the source's name is requested.
                        if (targetDir == null)
                        {
                            targetDir = parTargetDirectory.CreateSubdirectory(copyDir.Name);
                        }
                    }
                    else
                    {
                        // Copying a folder onto itself builds a free "Copy of" name the same way
                        // as for files. It always creates a new subfolder, without any prompt.
                        string dirName = copyDir.Name;
                        string originalName = string.Empty;
                        if (dirName.Length >= 8)
                        {
                            if (dirName.Substring(0, 8) == "Copy of " ||
                                    System.Text.RegularExpressions.Regex.IsMatch(dirName, @"^Copy [(][0-9]*[)] of"))
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(dirName, @"^Copy [(][0-9]*[)] of"))
                                {
                                    originalName = System.Text.RegularExpressions.Regex.Replace(dirName, @"^Copy [(][0-9]*[)] of", string.Empty).Trim();
                                }
                                else if (dirName.Substring(0, 8) == "Copy of " && dirName.Length > 8)
                                {
                                    originalName = dirName.Substring(8);
                                }
                            }
                            else
                            {
                                originalName = dirName;
                            }
                        }
                        else
                        {
                            originalName = dirName;
                        }
                        int i1 = 0;
                        List<string> targetFileNames = new List<string>();
                        foreach (IFileSystemInfo targetFileInfo in targetFileInfos)
                        {
                            targetFileNames.Add(targetFileInfo.Name);
                        }
                        while (true)
                        {
                            string s = string.Empty;
                            if (i1 == 0)
                            {
                                s = "Copy of " + originalName;
                            }
                            else
                            {
                                s = "Copy (" + i1.ToString() + ") of " + originalName;
                            }
                            if (!targetFileNames.Contains(s))
                            {
                                dirName = s;
                                break;
                            }
                            ++i1;
                        }
                        targetDir = parTargetDirectory.CreateSubdirectory(dirName);
                    }

                    // Reports the folder with a null CopyFile, the parent target and the new
                    // folder's name, which tells subscribers it is not a file completion.
                    if (OnCompleteFileCopy != null)
                    {
                        //оповестит что полностью скопироватся объекты определенного типа для текущей папки
                        CompleteFileCopyEventArgs args = new CompleteFileCopyEventArgs(
                            null,
                            parTargetDirectory,
                            targetDir.Name);
                        OnCompleteFileCopy(this, args);
                    }

                    // A No answer leaves the existing folder alone: its completion is reported,
                    // but nothing is copied into it.
                    if (renameDir) continue;

                    // The recursion copies the folder's entries into targetDir, so its depth
                    // follows the source tree. The inner level overwrites the shared _current*
                    // state.
                    Copy(
                        copyDir.GetFileSystemInfos().ToArray(),
                        targetDir);
                }
            }

        }
        /// <summary>
        /// Converts data in the necessary format
        /// </summary>
        /// <param name="t">Contains data</param>
        /// <returns>converted data</returns>
        private string ConvertTimeToString(TimeSpan t)
        {
            string text;
            // Three ranges: under a minute shows fractional seconds, under an hour shows minutes
            // and whole seconds, and otherwise hours and minutes with the seconds dropped.
            // Examples: 3.5 s gives "3.50 seconds", 125 s gives "2 minutes and 5 seconds", and
            // 3725 s gives "1 hour and 2 minutes".
            double totalSeconds = t.TotalSeconds;
            if (totalSeconds < 60)
            {
                text = t.TotalSeconds.ToString("F") + " seconds";
            }
            else if (totalSeconds >= 60 && totalSeconds < 3600)
            {
                text = t.Minutes == 1 ? $"{t.Minutes} minute" : $"{t.Minutes} minutes";
                if (t.Seconds >= 1)
                {
                    text = t.Seconds == 1 ? text + " and " + t.Seconds + " second" : text + " and " + t.Seconds + " seconds";
                }

            }
            else
            {
                // t.Hours is the hours component of the span (0 to 23), not TotalHours, so whole
                // days do not appear in the text.
                text = t.Hours == 1 ? $"{t.Hours} hour" : $"{t.Hours} hours";
                if (t.Minutes >= 1)
                {
                    text = t.Minutes == 1 ? text + " and " + t.Minutes + " minute" : text + " and " + t.Minutes + " minutes";
                }
            }
            return text;
        }

        #endregion

        #region other functional messages, properties

        /// <summary>
        /// The running answer for replace prompts, shared by every file and folder in one StartCopy
        /// run, nested levels included.
        /// </summary>
        private EConfirmFileReplace _currentConfirmFileReplace = EConfirmFileReplace.No;
        /// <summary>
        /// These _current* fields describe the item in progress. _copyClient_OnCopyProgress
        /// receives only a percentage and uses them to build full CopyFileEventArgs.
        /// </summary>
        private IFileInfo _currentCopyFile = null;
        private IDirectoryInfo _currentTargetDir = null;
        private string _currentNewFileName = string.Empty;
        private List<IFileSystemInfo> _currentCopyFileSystemList = null;
        private long _currentTotalSize = 0;

        /// <summary>
        /// Tests the parameters: if one parameter is part of other one, then true
        /// </summary>
        /// <param name="parParentDir">Directory to check for containing the nested child </param>
        /// <param name="parChildDir">Directory to check for being contained in parParentDir</param>
        /// <returns>true if parChildDir is part of parParentDir</returns>
        public static bool ExistDir(
            ESXDirectoryInfo parParentDir,
            ESXDirectoryInfo parChildDir)
        {
            // True when both directories are on the same host and the parent's FullName is a
            // leading substring of the child's. Example: /data/a and /data/a/b give true. The test
            // is a plain string prefix, so /data/a and /data/ab give true as well. A null argument
            // gives false.
            bool ret = false;
            if (parParentDir != null && parChildDir != null)
            {
                CSshConnection server1 = parParentDir.GetParentConnection();
                CSshConnection server2 = parChildDir.GetParentConnection();
                // The length check keeps Substring within range before the prefix comparison.
                if (server1.HostName == server2.HostName
                    && parParentDir.FullName.Length <= parChildDir.FullName.Length
                    && parParentDir.FullName == parChildDir.FullName.Substring(0, parParentDir.FullName.Length))
                {
                    ret = true;
                }
            }
            return ret;
        }
        #endregion

        #region IDisposable Members

        private bool _isDisposed = false;
        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        /// <summary>
        /// Guarded by _isDisposed, so repeated calls do nothing. The client is disposed only while
        /// a copy runs, since StartCopy clears _copyClient afterwards.
        /// </summary>
        public void Dispose()
        {
            if (!this._isDisposed)
            {
                this._isDisposed = true;
                if (this._copyClient != null) this._copyClient.Dispose();
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~FileCopyManager()
        {
            Dispose();
        }
        #endregion

    }


}
