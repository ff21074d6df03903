/*
 * Wraps either a lone client agent protocol, used as a connectivity test, or a server and client
 * agent pair behind file-level backup operations. Most operations turn backup, folder and file
 * names into target paths with BackupClientUtil and hand them to the client protocol. The static
 * Start methods pick a factory for each options type, and the two-factory constructor starts the
 * server agent first, then a client told the server's port, then connects the client to an address
 * chosen from where each agent runs. A pool thread waits for the server to close and records its
 * error, which ConstructException folds into the exceptions most wrapped calls throw. A cancel
 * from a progress handler, the catalog watcher's timeout and the caller may each run Dispose,
 * which a lock serializes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using CommonTools;

namespace AgentProvider
{
    public class BackupClient : IDisposable
    {
        private const string MIRROR_BACKUP_NAME = @"descript.veb";
        /// <summary>
        /// Total time in milliseconds that WaitForVCBCatalogThread polls for the catalog directory,
        /// checking once a second, so at most 60 checks are made.
        /// </summary>
        private const long CREATE_DIR_VCB_TIMEOUT = 60000; // 1 minute

        /// <summary>
        /// Passed to the BackupClientUtil.GetTargetName overloads that take it, so it shapes the
        /// target names of later calls; set through CompressionLevel and reset to 0 by both
        /// constructors.
        /// </summary>
        private int _compression = 0;

        private IAgentFactory _serverFactory;
        private AgentServerProtocol _server;
        private IAgentFactory _clientFactory;
        private AgentClientProtocol _client;

        /// <summary>
        /// Signaled once the server agent has closed; the client-only constructor creates it
        /// already signaled, so ConstructException never waits on it there.
        /// </summary>
        private ManualResetEvent _serverClosedEvent;

        // this means, that we want to use server-side connection to move backup files around,
        // but source (hottest) files are only accessible by client connection
        // we have to change usual sides
        // forced usage of server-side connection
        private bool _sidesChanged;

        /// <summary>
        /// Set when a progress handler cancels, so operations failing during the shutdown that
        /// follows throw TerminatedByUserException instead of a wrapped client error.
        /// </summary>
        private bool _terminated;
        /// <summary>
        /// Non-null once a cancel has started Dispose on its own thread; checked under lock(this)
        /// so a second cancel does not start another one.
        /// </summary>
        private Thread _stoppingThread;

        public AgentProvider.AgentClientProtocol.State WorkState
        {
            get { return _client.WorkState;}
        }
        public bool SidesChanged
        {
            get { return _sidesChanged; }
        }   

        #region Start/stop remote agents

        /// <summary>
        /// Builds a client-only instance; any failure, including an options type GetAgentFactory
        /// does not map, is rethrown as a CommonException naming the host.
        /// </summary>
        public static BackupClient StartClient(IAgentOptions clientOptions)
        {
            try
            {
                return new BackupClient(GetAgentFactory(clientOptions));
            }
            catch (Exception e)
            {
                throw new CommonTools.CommonException(e, "Failed to start client only on the host \"{0}\"", clientOptions.GetHostName());
            }
        }

        /// <summary>
        /// With detectServerSide set, the factories swap roles when only the client options force
        /// server side; otherwise the server options start the server agent.
        /// </summary>
        public static BackupClient StartClientServer(IAgentOptions serverOptions, IAgentOptions clientOptions, bool detectServerSide)
        {
            try
            {
                LogFile.AppendToLog(LogFile.Severity.SS_INFO, "Starting agents, server \"{0}\", client \"{1}\"", serverOptions.GetHostName(), clientOptions.GetHostName());

                IAgentFactory serverFactory = GetAgentFactory(serverOptions);
                IAgentFactory clientFactory = GetAgentFactory(clientOptions);

                // if client connection has 'force server side' mode enabled, and server connection hasn't - we have to change
                // 'usual' sides
                if (detectServerSide
                    
                    &&
                    
                    // force server-side
                    clientOptions.TransferOptions.ServerSide && !serverOptions.TransferOptions.ServerSide)
                {
                    // Example: client options have ServerSide true and server options false, so
                    // the client's factory starts the server agent, the server's factory starts
                    // the client agent, and SidesChanged reports true.
                    LogFile.AppendToLog(LogFile.Severity.SS_INFO, "Sides have been changed versa-versus");
                    return new BackupClient(clientFactory, serverFactory, true);
                }
                else
                    return new BackupClient(serverFactory, clientFactory, false);
            }
            catch (Exception e)
            {
                throw new CommonTools.CommonException(e, "Agents failed to start, server \"{0}\", client \"{1}\"", serverOptions.GetHostName(), clientOptions.GetHostName());
            }
        }

        /// <summary>
        /// Chooses the factory by the concrete options type, checking SSH, local, remote Windows
        /// and NFC options in that order.
        /// </summary>
        private static IAgentFactory GetAgentFactory(IAgentOptions options)
        {
            if (options is CSshAgentOptions)
            {
                return new CSshAgentFactory(options as CSshAgentOptions);
            }
            else if (options is CLocalAgentOptions)
            {
                return new CLocalAgentFactory(options as CLocalAgentOptions);
            }
            else if (options is CWinAgentOptions)
            {
                return new CRemoteWinAgentFactory(options as CWinAgentOptions);
            }
            // NFC agent:
            else if (options is CNfcAgentOptions)
                return new CNfcAgentFactory(options as CNfcAgentOptions);

            // Options of any other type end here; both Start methods wrap this in their own
            // CommonException.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Guards Dispose only, which can be entered from the caller, from the cancel thread and
        /// from the catalog watcher thread.
        /// </summary>
        private object m_disposeLock = new object();
        /// <summary>
        /// Client-only setup: no server agent is started, so ConstructException can never add a
        /// server error for this instance.
        /// </summary>
        public BackupClient(IAgentFactory clientFactory)
        {

            _compression = 0;

            try
            {
                // client only - connectivity test
                _serverFactory = null;
                _server = null;

                _clientFactory = clientFactory;

                // The client gets 0 as the server port because no server agent runs; the port it
                // reports back is not used.
                int port = 0;
                _client = _clientFactory.StartClient(out port, 0);
                _client.OnAgentErrorEvent += OnAgentClientProtocolFailure;
                _client.OnCopyProgressEvent += co_Client_OnCopyProgressEvent;
                _serverClosedEvent = new ManualResetEvent(true);
                // An NFC client gets its SOAP credentials here too.
                _clientFactory.Init(_client);
            }
            catch (Exception )
            {
                // Dispose copes with this half-built state because it checks each protocol field
                // for null before shutting it down.
                this.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Starts the server agent, begins waiting for its close, starts the client with the
        /// server's port, connects the client to the server and initializes both factories, in that
        /// order.
        /// </summary>
        public BackupClient(IAgentFactory serverFactory, IAgentFactory clientFactory, bool sidesChanged)
        {
            _sidesChanged = sidesChanged;

            _compression = 0;

            try
            {
                _serverFactory = serverFactory;

                _server = _serverFactory.StartServer();

                _serverClosedEvent = new ManualResetEvent(false);

                // The wait runs on a pool thread for the server's whole life and stores any error
                // in _serverError before signaling _serverClosedEvent.
                ThreadPool.QueueUserWorkItem(new WaitCallback(WaitingForServerCompleteThread), _server);

                _clientFactory = clientFactory;

                int clientPort = -1;
                // The client is told the server's listening port when started and returns its own
                // port, which Connect then passes along.
                _client = _clientFactory.StartClient(out clientPort, _server.ListeningPort);

                
                // remote machine may not have 2 interfaces.
                // but local machine may have n>2 interfaces, different (collisionless) subnets
                string serverIP;


                // A remote server reached over SSH is addressed by that connection's RemoteIP, any
                // other remote server by its HostName; a local server is addressed by the client's
                // SSH LocalIP when the client is a remote SSH agent, else by HostName.
                if (_server.IsAgentRemote)
                {
                    // if server factory is SSH: server is at remote side, connect to it's address
                    if (serverFactory is CSshAgentFactory)
                    {
                        CSshAgentFactory serverSsh = (serverFactory as CSshAgentFactory);
                        serverIP = serverSsh.Connection.RemoteIP.ToString();
                    }
                    else
                        serverIP = _server.HostName;
                }
                else
                {
                    // server runs localhost
                    if (_client.IsAgentRemote && clientFactory is CSshAgentFactory)
                    {
                        CSshAgentFactory clientSsh = (clientFactory as CSshAgentFactory);
                        // The local end of the client's SSH connection is an address the client
                        // host already reaches this machine through, which matters when this
                        // machine has several interfaces.
                        serverIP = clientSsh.Connection.LocalIP.ToString();
                    }
                    else
                        serverIP = _server.HostName;
                }
                // Connect uses the server's own credentials; a failure here falls to the catch,
                // which disposes both agents that were already started.
                _client.Connect(serverIP, _server.ListeningPort, _server.UserName, _server.Password, clientPort);

                _client.OnCopyProgressEvent += new EventHandler<CopyEventArgs>(co_Client_OnCopyProgressEvent);

                // Both factories are initialized with the client protocol, and only after Connect
                // has succeeded.
                clientFactory.Init(_client);
                serverFactory.Init(_client);
            }
            catch (Exception e)
            {
                CCatcher.Write(e);
                this.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Relays client progress to OnCopyProgress; a handler that sets Cancel triggers one
        /// asynchronous Dispose, and nothing happens on cancel when no handler is attached.
        /// </summary>
        void co_Client_OnCopyProgressEvent(object sender, CopyEventArgs args)
        {
            if (OnCopyProgress != null)
            {
                OnCopyProgress(this, args);
                if (args.Cancel)
                {
                    lock (this)
                    {
                        if (_stoppingThread == null)
                        {
                            _terminated = true;

                            // Dispose runs on a new thread, so this callback returns without
                            // waiting for the client to quit and the server to close.
                            _stoppingThread = new Thread(new ThreadStart(Dispose));
                            _stoppingThread.Start();
                        }
                    }
                }
            }
        }

        public event EventHandler<CopyEventArgs> OnCopyProgress;
        #endregion

        /// <summary>
        /// Gets file from remote machine
        /// </summary>
        public void Get(string remoteFile, string localFile)
        {
            try
            {
                _client.Get(remoteFile, localFile);
            }
            catch (Exception e)
            {
                // A failure after a cancel is reported as a user termination rather than as the
                // client's own error; Put, BackupFile, BackupDisk, Replicate and Policy follow the
                // same rule.
                if (_terminated)
                {
                    throw new CommonTools.TerminatedByUserException();
                }
                else
                {
                    throw ConstructException(e, "Failed to get file '" + remoteFile + "'");
                }
            }
        }

        /// <summary>
        /// Copies local file to remote machine.
        /// </summary>
        public void Put(string localFile, string remoteFile)
        {
            try
            {
                _client.Put(localFile, remoteFile);
            }
            catch (Exception e)
            {
                if (_terminated)
                {
                    throw new CommonTools.TerminatedByUserException();
                }
                else
                {
                    throw ConstructException(e, "Failed to copy file '" + localFile + "'");
                }
            }
        }



        public void DeleteLocal(string localPath)
        {
            try
            {
                _client.DeleteLocal(localPath);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Failed to delete local file '" + localPath + "'");
            }
        }

        public void DeleteRemote(string remotePath)
        {
            try
            {
                _client.DeleteRemote(remotePath);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Failed to delete remote file '" + remotePath + "'");
            }
        }

        #region Backup/restore/Delete events
        public void PutLocalFile(string localFile, string backupFilename, string folderInsideBackup, string filenameInsideBackup)
        {
            try
            {
                 // Only the target inside the backup is built from backup, folder and file names
                 // with the current compression level; the local source path goes to the client
                 // unchanged.
                 _client.PutLocalFile(localFile, BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup, _compression));
            }
            catch (Exception e)
            {
                throw ConstructException(e, "PutLocalFile failed");
            }
        }

        /// <summary>
        /// copy "backup/file" into "backup/file" using client-side functions
        /// </summary>
        public void CopyLocal(string fromBackup, string fromDir, string fromFile, bool fromIsReplica, string toBackup, string toDir, string toFile, bool toIsReplica)
        {
            try
            {
                string from;
                // A replica endpoint is named by GetTargetForMirror from its backup and file names
                // only, so its directory argument and the compression level play no part.
                if (fromIsReplica)
                    from = BackupClientUtil.GetTargetForMirror(fromBackup, fromFile);
                else
                    from = BackupClientUtil.GetTargetName(fromBackup, fromDir, fromFile, _compression);

                string to;
                if (toIsReplica)
                    to = BackupClientUtil.GetTargetForMirror(toBackup, toFile);
                else
                    to = BackupClientUtil.GetTargetName(toBackup, toDir, toFile, _compression);

                _client.CopyLocal(from, to);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "CopyLocal failed");
            }
        }

        /// <summary>
        /// Parses the client's directory listing into entries, one per line of the form size,
        /// space, name.
        /// </summary>
        public List<BackupFileInfo> GetFileDirectory(string backupFilename)
        {
            List<BackupFileInfo> list = new List<BackupFileInfo>();

            try
            {
                string backupDir = _client.Dir(backupFilename);

                string[] lines = backupDir.Split('\n');

                foreach (string line in lines)
                {
                    // parse line to model
                    int sep = line.IndexOf(' ', 0);
                    if (sep != -1)
                    {
                        // Example: the line "1024 disk.vmdk" gives size 1024 and the name from the
                        // space onward, " disk.vmdk"; lines without a space, such as an empty
                        // trailing line, are skipped.
                        long size = Convert.ToInt64(line.Substring(0, sep));

                        list.Add(new BackupFileInfo(line.Substring(sep), size));
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a size that does not parse, is reported as an unknown
                // format without going through ConstructException, so no server error is added.
                throw new CommonException(e, "Reading backup directory failed: Unknown backup format");
            }

            return list;
        }

        /// <summary>
        /// remove the "backup/file"
        /// </summary>
        public void DeleteFromBackup(string backupFilename, string folderInsideBackup, string filenameInsideBackup)
        {
            try
            {
                // An empty rollback name tells the client there is no rollback file.
                _client.DeleteFromBackup(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup, _compression), "");
            }
            catch (Exception e)
            {
                throw ConstructException(e, "DeleteFromBackup failed");
            }
        }

        /// <summary>
        /// remove the "backup/file" with rollback file
        /// </summary>
        public void DeleteFromBackup(string backupFilename, string folderInsideBackup, string filenameInsideBackup, string rollbackFileName)
        {
            try
            {
                // The rollback target reuses the same folder and file names inside the rollback
                // backup.
                _client.DeleteFromBackup(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup, _compression),
                                          BackupClientUtil.GetTargetName(rollbackFileName, folderInsideBackup, filenameInsideBackup, _compression));
            }
            catch (Exception e)
            {
                throw ConstructException(e, "DeleteFromBackup failed");
            }
        }

        public void Restore(string filename, string backupFilename, string folderInsideBackup, string filenameInsideBackup, string[] rollbackFiles)
        {
            try
            {
                string[] rollbackPath = null;

                if (rollbackFiles != null)
                {
                    rollbackPath = new string[rollbackFiles.Length];

                    for (int i = 0; i < rollbackFiles.Length; ++i)
                    {
                        // Each rollback backup is mapped to the same folder and file inside it;
                        // these names, and the backup target below, use the GetTargetName overload
                        // without a compression level.
                        rollbackPath[i] =
                            BackupClientUtil.GetTargetName(rollbackFiles[i], folderInsideBackup, filenameInsideBackup);
                    }
                }

                _client.Restore(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup),
                                rollbackPath,
                                filename);
            }
            catch (AgentClosedException)
            {
                // An agent shutdown propagates unwrapped, so callers can catch
                // AgentClosedException itself rather than a CommonException.
                throw;
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Restore failed");
            }
        }

        public void Patch(string backupFilename, string folderInsideBackup, string filenameInsideBackup, string[] rollbackFiles, string appliedRollbackFilename)
        {
            try
            {
                string[] rollbackPath = null;
                int i;

                if (rollbackFiles != null)
                {
                    rollbackPath = new string[rollbackFiles.Length];

                    for (i = 0; i < rollbackFiles.Length; ++i)
                    {
                        rollbackPath[i] = BackupClientUtil.GetTargetName(rollbackFiles[i], folderInsideBackup, filenameInsideBackup);
                    }
                }

                // Stays empty when no rollback was applied; only this name is built with the
                // compression level, unlike the backup and rollback targets.
                string appliedRollbackTg = string.Empty;
                if (!string.IsNullOrEmpty(appliedRollbackFilename))
                {
                    appliedRollbackTg = BackupClientUtil.GetTargetName(appliedRollbackFilename, folderInsideBackup, filenameInsideBackup, _compression);
                }

                _client.Patch(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup),
                              rollbackPath,
                              appliedRollbackTg
                    );
            }
            catch (Exception e)
            {
                throw ConstructException(e, "MirrorPatch failed");
            }
        }

        public void Undir(string filename, string directory, string rollback)
        {
            try
            {
                // The target is built from file and directory names only; the rollback name passes
                // through as given.
                _client.Undir(BackupClientUtil.GetTargetName(filename, directory), rollback);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Undir failed");
            }
        }
        #endregion



        public int CompressionLevel
        {
            get { return _compression; }
            set { _compression = value; }
        }



        /********************* BACKUP ************************/


        /// <summary>
        /// backs up the file at pathToBackup into the backup file
        /// </summary>
        /// <param name="backupFilename">name of backup file, without full path</param>
        public void BackupFile(string pathToBackup, string backupFilename, string folderInsideBackup, string filenameInsideBackup, string rollbackFileName)
        {
            try
            {
                _client.BackupFile(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup, _compression), 
                                   BackupClientUtil.GetTargetName(rollbackFileName, folderInsideBackup, filenameInsideBackup, _compression), 
                                    pathToBackup);
            }
            catch (Exception e)
            {
                if (_terminated)
                {
                    throw new CommonTools.TerminatedByUserException();
                }
                else
                {
                    throw ConstructException(e, "Backup failed");
                }
            }
        }

        public void BackupDisk(string pathToFlat, string pathToDesc, string backupFilename, string folderInsideBackup, string filenameInsideBackup, string rollbackFileName)
        {
            try
            {
                // An NFC server factory backs up from the descriptor path with BackupDisk; any
                // other factory, and a client-only instance whose server factory is null, copies
                // the flat file with BackupFile.
                if ((_serverFactory is CNfcAgentFactory))
                {
                    _client.BackupDisk(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup, _compression), 
                                       BackupClientUtil.GetTargetName(rollbackFileName, folderInsideBackup, filenameInsideBackup, _compression),
                                       pathToDesc); // NFC path
                }
                else
                {
                    _client.BackupFile(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup, _compression), 
                                       BackupClientUtil.GetTargetName(rollbackFileName, folderInsideBackup, filenameInsideBackup, _compression),
                                       pathToFlat); // regular path
                }
            }
            catch (Exception e)
            {
                if (_terminated)
                {
                    throw new CommonTools.TerminatedByUserException();
                }
                else
                {
                    throw ConstructException(e, "Backup failed");
                }
            }

        }

        public void Replicate(string pathToBackup, string backupFilename, string filenameInsideBackup, string rollbackFileName)
        {
            try
            {
                // The data goes to the mirror target from GetTargetForMirror, while the rollback
                // target is built with an empty folder name and the compression level.
                _client.BackupFile(BackupClientUtil.GetTargetForMirror(backupFilename, filenameInsideBackup), 
                                   BackupClientUtil.GetTargetName(rollbackFileName, "", filenameInsideBackup, _compression),
                                   pathToBackup);
            }
            catch (Exception e)
            {
                if (_terminated)
                {
                    throw new CommonTools.TerminatedByUserException();
                }
                else
                {
                    throw ConstructException(e, "Replicate failed");
                }
            }
        }

        #region new file functions - Local Copy
        public void Text2Tar(string textOfFile, string backupFilename, string directory ,string filename)
        {
            try
            {
                _client.Text2Tar(BackupClientUtil.GetTargetName(backupFilename, directory, filename, _compression), textOfFile);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "TextToTar failed");
            }
        }

        public string Tar2Text(string backupFilename, string directory, string filename)
        {
            try
            {
                string _text = _client.Tar2Text(BackupClientUtil.GetTargetName(backupFilename, directory, filename));
                // Trims CR, LF and dots from both ends, so stored text "abc\r\n." comes back as
                // "abc".
                return _text.Trim('\r', '\n', '.');
            }
            catch (Exception e)
            {
                throw ConstructException(e, "TextFromTar failed");
            }
        }

        public string File2Text(string filename, long size)
        {
            try
            {
                return _client.File2Text(filename, size);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "GetLocalText failed");
            }
        }

        public void Text2File(string file, string text)
        {
            try
            {
                _client.Text2File(file, text);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Text2File failed");
            }
        }

        public void RestoreLocalFile(String backupFilename, string folderInsideBackup, string filenameInsideBackup, String filename, String mode)
        {
            try
            {
                _client.RestoreLocalFile(BackupClientUtil.GetTargetName(backupFilename, folderInsideBackup, filenameInsideBackup, _compression), filename, mode);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "RestoreLocalFile failed");
            }
        }

        #endregion

        #region Local Copy
        public void HookBegin(string dir)
        {
            try
            {
                _client.HookBegin(dir);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "HookBegin failed");
            }

        }

        /// <summary>
        /// Polls the caller's check once a second; if the directory never appears within
        /// CREATE_DIR_VCB_TIMEOUT it logs and disposes this client.
        /// </summary>
        private void WaitForVCBCatalogThread(object thParam)
        {
            try
            {
                long timeout = CREATE_DIR_VCB_TIMEOUT;
                WaitVCBCatalogThreadParam param = (WaitVCBCatalogThreadParam)thParam;

                // Separators are trimmed from both ends before every check, so on Windows
                // "\catalog\" is checked as "catalog".
                string path = param.dir.Trim(Path.DirectorySeparatorChar);
                while (timeout > 0)
                {
                    if (param.checkFunc(path))
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                    timeout -= 1000;
                }
                // Timeout reaches zero only when no check succeeded: the 60th check happens at
                // 1000 remaining, and the sleep after it brings timeout to 0.
                if (timeout <= 0)
                {
                    LogFile.AppendToLog(String.Format("VCB didn't manage to start for {0} seconds", CREATE_DIR_VCB_TIMEOUT / 1000), LogFile.Severity.SS_ERR);
                    this.Dispose();
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, since nothing waits on this pool thread.
                CCatcher.Write(e);
                return;
            }
        }

        /// <summary>
        /// Supplied by the caller; returns true once the given directory exists.
        /// </summary>
        public delegate bool CheckDirExists(string dir);
        /// <summary>
        /// Bundles the check and directory into one object, since a pool work item takes a single
        /// state argument.
        /// </summary>
        private struct WaitVCBCatalogThreadParam
        {
            public CheckDirExists checkFunc;
            public string dir;
        }

        /// <summary>
        /// Starts the watcher first, then blocks in QueryCatalog for the process VCBpid and returns
        /// its result; the watcher may dispose this client while that call is waiting.
        /// </summary>
        public string WaitForVCBCatalog(int VCBpid, string dir, CheckDirExists checkFunc)
        {
            try
            {
                WaitVCBCatalogThreadParam param;
                param.checkFunc = checkFunc;
                param.dir = dir;

                ThreadPool.QueueUserWorkItem(new WaitCallback(WaitForVCBCatalogThread), param);

                string res = _client.QueryCatalog(VCBpid);
                return res;
            }
            catch (Exception e)
            {
                throw ConstructException(e, "WaitForVCBCatalog failed");
            }
        }

        #endregion

        /// <summary>
        /// Runs some actions at remote side according to list of items. Useful for operations made on remote files
        /// </summary>
        public void Policy(List<HookPolicy> policyItems, string rollbackFileName, string directory)
        {
            try
            {
                // A null or empty rollback name is sent as an empty string; otherwise it is built
                // from the rollback and directory names.
                _client.Policy(policyItems, string.IsNullOrEmpty(rollbackFileName) ? "" : BackupClientUtil.GetTargetName(rollbackFileName, directory));
            }
            catch (Exception e)
            {
                if (_terminated)
                {
                    throw new CommonTools.TerminatedByUserException();
                }
                else
                {
                    throw ConstructException(e, "RunPolicy failed");
                }
            }
        }

        #region Local Copy
        public void HookEnd()
        {
            try
            {
                LogFile.AppendToLog(LogFile.Severity.SS_INFO, "Stopping file redirection");
                _client.HookEnd();
            }
            catch (Exception e)
            {
                throw ConstructException(e, "HookEnd failed");
            }
        }

        public List<MountInfo> Mount(string vbk, string [] rbks, string [] vmdksInside)
        {
            List<MountInfo> list = null;

            try
            {
                list = _client.Mount(vbk, rbks, vmdksInside);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Mount failed");
            }
            return list;
        }
        #endregion

        public AgentClientProtocol.StatInfo Stat(string backupFilename)
        {
            try
            {
                return _client.Stat(backupFilename);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Stat failed");
            }
        }

        public Int64 FreeSpace(string backupFilename)
        {
            try
            {
                return _client.FreeSpace(backupFilename);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "FreeSpace failed");
            }
        }

        public int Version(string backupFilename)
        {
            try
            {
                return _client.Version(backupFilename);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "Version failed");
            }
        }

        #region Cert related
        public void SetSoapCreds(string connName, string host, int port, string user, string password)
        {
            try
            {
                _client.SetSoapCreds(connName, host, port, user, password);
            }
            catch (Exception e)
            {
                throw ConstructException(e, "SetSoapCreds failed");
            }
        }
        #endregion

        /// <summary>
        /// Shuts the client down first, with Quit then Dispose, then waits up to 2000 ms for the
        /// server to close before disposing it.
        /// </summary>
        public void Dispose()
        {
            lock (m_disposeLock)
            {
                // Nulling each field after its shutdown makes repeated calls do nothing, and each
                // step has its own try so one failure does not skip the rest.
                if (_client != null)
                {
                    LogFile.AppendToLog(LogFile.Severity.SS_INFO, "Disposing client from thread {0}", Thread.CurrentThread.ManagedThreadId.ToString());
                    try
                    {
                        _client.Quit();
                    }
                    catch (Exception e) { CCatcher.Write(e); }
                    try
                    {
                        _client.Dispose();
                    }
                    catch (Exception e) { CCatcher.Write(e); }
                    _client = null;
                }
                if (_server != null)
                {

                    try
                    {
                        _server.WaitUntilClosed(2000);
                    }
                    catch (Exception e) { CCatcher.Write(e); }
                    try
                    {
                        _server.Dispose();
                    }
                    catch (Exception e) { CCatcher.Write(e); }
                    _server = null;
                }
            }
        }

        /// <summary>
        /// Blocks until the server agent closes, keeps any error message for ConstructException,
        /// and always signals _serverClosedEvent afterward.
        /// </summary>
        private void WaitingForServerCompleteThread(object param)
        {
            try
            {
                (param as AgentServerProtocol).WaitUntilClosed();
            }
            catch (Exception e)
            {
                _serverError = e.Message;
            }

            // Set only after _serverError is written, so a caller that sees the event signaled
            // reads the final message.
            _serverClosedEvent.Set();
        }

        private string _serverError = string.Empty;
        public delegate void OnBackupClientFailureEventHandler(object sender, string errDescr);
        public event OnBackupClientFailureEventHandler OnBackupClientFailureEvent;

        /// <summary>
        /// Forwards the client protocol's error text to OnBackupClientFailureEvent subscribers;
        /// only the client-only constructor subscribes this handler.
        /// </summary>
        private void OnAgentClientProtocolFailure(object sender, AgentErrorEventArgs errEvtArgs)
        {
            if (OnBackupClientFailureEvent != null)
            {
                OnBackupClientFailureEvent(sender, errEvtArgs.Error);
            }
        }

        /// <summary>
        /// Waits up to 2000 ms for the server to close; if it closed with an error, that error
        /// becomes the innermost exception.
        /// </summary>
        private Exception ConstructException(Exception ex, string error)
        {
            Exception serverEx = null;

            if (_serverClosedEvent.WaitOne(2000, false) && _serverError.Length != 0)
            {
                serverEx = new CommonException(serverEx, "Server error: {0}", _serverError);
            }

            // Example: client message "timeout", context "Backup failed", server error "disk full"
            // gives "Backup failed" wrapping "Client error: timeout" wrapping "Server error: disk
            // full".
            ex = new CommonException(serverEx, "Client error: {0}", ex.Message);

            return new CommonException(ex, error);
        }
    }
}
