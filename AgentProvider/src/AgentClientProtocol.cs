/*
 * Drives an agent process through a line-based command channel. Each public operation writes a
 * command made of newline-separated fields, many of them ending with a line holding only '.', and
 * then blocks until the agent prints a prompt line. Agent output arrives in ProcessData, which
 * watches for that prompt and signals _workingEvent. While a text-returning operation has set
 * _gettingText, ProcessData also collects the text before the prompt into _gatheredText for the
 * caller to parse. _state orders the calls: WaitReadyState must succeed before Connect, commands
 * are refused while Working, and Disconnect or Quit end the session.
 */
namespace AgentProvider
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using System.Text.RegularExpressions;

    using CommonTools;


    public class AgentClientProtocol : AgentProtocolBase
    {
        /// <summary>
        /// Disconnected means the agent is ready but has no session. Connected means a session is
        /// open and idle. Working means a command has been written and output is being watched for
        /// the prompt, so new commands are refused.
        /// </summary>
        public enum State
        {
            Disconnected,
            Connected,
            Working,
        }

        public State WorkState
        {
            get
            {
                return _state;
            }
        }

        public string HostName
        {
            get
            {
                return _serviceImpl.HostName;
            }
        }

        /// <summary>
        /// Starts in Working so the agent's start-up output is watched for its first prompt, which
        /// WaitReadyState then waits on. The service is started last, after every field that
        /// ProcessData reads has been set.
        /// </summary>
        public AgentClientProtocol(CAgentServiceBase svc)
            : base(svc)
        {
            _workingEvent = new AutoResetEvent(false);
            _state = State.Working;
            _gettingText = false;
            _gatheredText = string.Empty;

            _serviceImpl.Start();
        }

        /// <summary>
        /// Raised only from TestForProgress, and only when at least one handler is attached.
        /// </summary>
        public event EventHandler<CopyEventArgs> OnCopyProgressEvent;

        /// <summary>
        /// Reads copy progress out of one chunk of output. A chunk that is exactly '&gt;' clears
        /// the total size, and a '--size: N' match stores N as the total. Otherwise every line made
        /// only of digits is reported as a percentage, together with the current total. For
        /// example, after '--size: 2048', a chunk '37' raises an event with 37 and 2048.
        /// </summary>
        protected void TestForProgress(string data)
        {
            if (OnCopyProgressEvent != null)
            {
                if (data == ">")
                {
                    _totalSize = 0;
                    return;
                }

                Match m = Regex.Match(data, "--size:\\s(\\d+)");
                if (m.Success)
                {
                    _totalSize = Convert.ToInt64(m.Groups[1].Value);
                    return;
                }
                for (m = Regex.Match(data, @"^(\d+)$", RegexOptions.Multiline); m.Success; m = m.NextMatch())
                {
                    try
                    {
                        int percent = Convert.ToInt32(m.Groups[1].Value);
                        // Values outside 0..100 take the same OverflowException path as numbers
                        // too large for int, so both are dropped silently without an event.
                        if ((percent < 0) || (percent > 100))
                        {
                            throw new OverflowException();
                        }
                        OnCopyProgressEvent(this, new CopyEventArgs(percent, _totalSize, true));
                    }
                    catch (OverflowException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Handles each chunk of agent output, and ignores any chunk that arrives outside Working.
        /// The prompt is looked for first so that, while text is being gathered, the prompt itself
        /// can be cut off. The working event is set last, after the text and progress are recorded,
        /// so a woken caller sees the complete _gatheredText.
        /// </summary>
        protected override void ProcessData(string data)
        {
            if (_state != State.Working)
            {
                return;
            }

            bool doesContainPrompt = FindPrompt(data);

            if (_gettingText)
            {
                if (doesContainPrompt)
                {
                    // Keeps only what comes before the last prompt. For '12\n>\n' the index of
                    // '>\n' is 3, so '12\n' is gathered. A chunk that is just '>' falls through to
                    // the EndsWith case, gives index 0 and adds nothing.
                    int lastPromptIndex = data.LastIndexOf(">\n");
                    if (lastPromptIndex == -1)
                    {
                        lastPromptIndex = data.LastIndexOf(">\r");
                    }
                    if (lastPromptIndex == -1 && data.EndsWith(">"))
                    {
                        lastPromptIndex = data.Length - 1;
                    }
                    if (lastPromptIndex != -1)
                    {
                        _gatheredText += data.Substring(0, lastPromptIndex);
                    }
                }
                else
                {
                    _gatheredText += data;
                }
            }

            _fullData += data;

            TestForProgress(data);

            if (doesContainPrompt)
            {
                _workingEvent.Set();
            }
        }

        /// <summary>
        /// A prompt is a line that is exactly '&gt;' or begins with '&gt;\r'; a line such as '&gt;
        /// text' does not count. For 'done\n&gt;\r\n' the split gives 'done', '&gt;\r' and '', and
        /// the second of these matches.
        /// </summary>
        private bool FindPrompt(string data)
        {
            string[] lines = data.Split('\n');
            bool doesContainPrompt = false;
            foreach (string s in lines)
            {
                if ((s.Length == 1 && s[0] == '>') || 
                    (s.Length > 1 && s[0] == '>' && s[1] == '\r'))
                {
                    doesContainPrompt = true;
                    break;
                }
            }
            return doesContainPrompt;
        }

        /// <summary>
        /// Waits for the service to be ready, then for the agent's first prompt within
        /// DEFAULT_TIMEOUT. Any result other than Optional throws: Error throws with the agent's
        /// error message, and any other result with the result's name. Success leaves the agent
        /// Disconnected and ready for Connect.
        /// </summary>
        public override void WaitReadyState()
        {
            base.WaitReadyState();
            int exitCode;
            CompletionReason res = WaitForCompletion(out exitCode, DEFAULT_TIMEOUT, _workingEvent);
            if (CompletionReason.Optional != res)
            {
                if (res == CompletionReason.Error)
                {
                    throw new CommonTools.CommonException(_errorMessage);
                }
                throw new CommonTools.CommonException(res.ToString());
            }
            _state = State.Disconnected;
        }

        protected void WaitUntilWorking()
        {
            WaitUntilWorking(DEFAULT_TIMEOUT);
        }

        /// <summary>
        /// Blocks until the working event, the timeout, an error or a channel close. On Error the
        /// state is set back to Connected before throwing, so it no longer reads Working. Closed
        /// becomes AgentClosedException, and any other result returns normally.
        /// </summary>
        protected void WaitUntilWorking(int timeout)
        {
            int exitCode;
            CompletionReason res = WaitForCompletion(out exitCode, timeout, _workingEvent);
            if (res == CompletionReason.Error)
            {
                _state = State.Connected;
                throw new CommonTools.CommonException(_errorMessage);
            }
            else if (res == CompletionReason.Closed)
            {
                throw new AgentClosedException();
            }
        }

        public void Connect(string serverName, int port, string username, string password, int outgoingPort)
        {
            // Ends any existing session first. Disconnect throws while the agent is still Working,
            // so WaitReadyState must have completed before this call.
            if (_state != State.Disconnected)
            {
                Disconnect();
            }

			// The password is left out of the log line.
			LogFile.AppendToLog(2, "Connecting to \"{0}\", port {1}, outgoingPort {2}, user\"{3}\"",
				serverName, port, outgoingPort, username);

			_state = State.Working;

            string connectCmd;
            // The fields go out as server, port, outgoing port, user, password. An outgoingPort of
            // -1 sends an empty line in its place, so ('srv', 5000, 'u', 'pw', -1) gives
            // 'connect\nsrv\n5000\n\nu\npw\n'.
            if (outgoingPort != -1)
            {
                connectCmd = string.Format(
					"connect\n{0}\n{1}\n{4}\n{2}\n{3}\n",
					serverName, port.ToString(), username, password, outgoingPort.ToString());
            }
            else
            {
				connectCmd = string.Format(
					"connect\n{0}\n{1}\n\n{2}\n{3}\n",
					serverName, port.ToString(), username, password);
            }

            Write(connectCmd);
            WaitUntilWorking();
            _state = State.Connected;
        }

	    protected void DoAgentCommand(string command)
	    {
		    DoAgentCommand(command, command);
	    }
	
	    /// <summary>
	    /// Runs one command synchronously: it refuses to start while Working, writes the command,
	    /// and then waits with no time limit for the prompt or a failure. Only logCommand is
	    /// logged, so callers can mask secrets, as SetSoapCreds does. The finally block returns the
	    /// state to Connected whether the wait succeeds, throws, or the agent closes.
	    /// </summary>
	    protected void DoAgentCommand(string command, string logCommand)
	    {
		    LogFile.AppendToLog(1, "Agent command: \"{0}\"", logCommand);
            if (_state == State.Working)
            {
                throw new CommonException("Can't run command because the state is {0}", _state.ToString());
            }

			try
			{
				_state = State.Working;
				
				Write(command);
				WaitUntilWorking(Timeout.Infinite);
			}
			finally
			{
				_state = State.Connected;
			}
        }

        public void Put(string localFile, string remoteFile)
        {
            // The remote path goes before the local one on the wire, which is the reverse of the
            // parameter order.
            DoAgentCommand(string.Format("put\n{0}\n{1}\n", remoteFile, localFile));
        }

        public void Get(string remoteFile, string localFile)
        {
            DoAgentCommand(string.Format("get\n{0}\n{1}\n", remoteFile, localFile));
        }

        public void DeleteLocal(string localPath)
        {
            DoAgentCommand(string.Format("delLocalFile\n{0}\n", localPath));
        }

        public void DeleteRemote(string remotePath)
        {
            DoAgentCommand(string.Format("delRemoteFile\n{0}\n", remotePath));
        }

        public void Text2Tar(string targetName, string text)
        {
            if (!BackupClientUtil.HasFilename(targetName))
            {
                throw new ArgumentOutOfRangeException("targetName has wrong format: filename expected");
            }
            // The agent's text ends at a line holding only '.'. One is appended unless the text
            // already contains such a line, so 'a\nb' becomes 'a\nb\n.\n'.
            if (!Regex.IsMatch(text, @"^\.$", RegexOptions.Multiline))
            {
                text += "\n.\n";
            }
            // The text is passed through CStringToStdioAdapter.Do; Tar2Text reverses this with
            // Undo.
            DoAgentCommand(string.Format("text2tar\n{0}\n{1}", targetName, CStringToStdioAdapter.Do(text)));
        }

        public string Tar2Text(string targetName)
        {
            if (!BackupClientUtil.HasFilename(targetName))
            {
                throw new ArgumentOutOfRangeException("targetName has wrong format: filename expected");
            }
            // Text-returning commands share one pattern. They set _gettingText and clear
            // _gatheredText before the command, so that ProcessData collects the reply. Once
            // DoAgentCommand returns, they clear the flag and read the buffer.
            _gettingText = true;
            _gatheredText = string.Empty;
            DoAgentCommand(string.Format("tar2text\n{0}\n", targetName));
            _gettingText = false;
            string undoGatheredText = CStringToStdioAdapter.Undo(_gatheredText);
            LogFile.AppendToLog(2, "Got text: {0}", undoGatheredText);
            return undoGatheredText;
        }

        public const long UNSPEC_FILE_LIMIT = -1;

        public string File2Text(string filename, long size)
        {
            if (!BackupClientUtil.HasFilename(filename))
            {
                throw new ArgumentOutOfRangeException("filename has wrong format: filename expected");
            }
            _gettingText = true;
            _gatheredText = string.Empty;
            // UNSPEC_FILE_LIMIT sends '.' on the size line instead of a number. The reply is
            // returned as gathered, without the Undo step that Tar2Text applies.
            if (size == UNSPEC_FILE_LIMIT)
            {
				DoAgentCommand(string.Format("file2text\n{0}\n.\n", filename));
			}
			else
			{
				DoAgentCommand(string.Format("file2text\n{0}\n{1}\n", filename, size));
			}
            _gettingText = false;
            LogFile.AppendToLog(2, "Got text: {0}", _gatheredText);
            return _gatheredText;
        }

        /// <summary>
        /// Uses the same terminator rule as Text2Tar, but the text is sent without the adapter and
        /// with an extra newline after it.
        /// </summary>
        public void Text2File(string filename, string text)
        {
            if (!Regex.IsMatch(text, @"^\.$", RegexOptions.Multiline))
            {
                text += "\n.\n";
            }
			DoAgentCommand(string.Format("text2file\n{0}\n{1}\n", filename, text));
        }

        public void Disconnect()
        {
            // Does nothing when already Disconnected, and throws while Working.
            if (_state != State.Connected && _state != State.Disconnected)
            {
                throw new CommonException("Cannot disconnect during work");
            }

            if (_state == State.Connected)
            {
				LogFile.AppendToLog(2, "Disconnecting");
				_state = State.Working;
                // Clears any leftover signal from an earlier prompt, so the wait below returns
                // only for the reply to 'disconnect'.
                _workingEvent.Reset();
                Write("disconnect\n");
                WaitUntilWorking();
                _state = State.Disconnected;
            }
        }

        public void Quit()
        {
            // While a command is running, the agent is disposed instead of being asked to quit.
            if (_state != State.Connected && _state != State.Disconnected)
            {
                Dispose();
            }
            else
            {
                _state = State.Working;
                _workingEvent.Reset();
                Write("quit\n");
                try
                {
                    // The agent closing its channel is the expected end of 'quit', so
                    // AgentClosedException is swallowed here.
                    WaitUntilWorking();
                }
                catch (AgentClosedException)
                {
                }
            }
        }

        public void PutLocalFile(string filename, string veeamfsBackup)
        {
            DoAgentCommand(string.Format("putLocalFile\n{0}\n{1}\n", filename, veeamfsBackup));
        }

        public void CopyLocal(string from, string to)
        {
            DoAgentCommand(string.Format("copyLocal\n{0}\n{1}\n", from, to));
        }

        public void RestoreLocalFile(string veeamfsBackup, string filename, string mode)
        {
            DoAgentCommand(string.Format("restoreLocalFile\n{0}\n{1}\n{2}\n", veeamfsBackup, filename, mode));
        }

        public string Dir(string backupFile)
        {
            if (!BackupClientUtil.HasFilename(backupFile))
            {
                throw new ArgumentOutOfRangeException("targetName has wrong format: filename expected");
            }
            _gettingText = true;
            _gatheredText = string.Empty;
            DoAgentCommand(string.Format("dir\n{0}\n", backupFile));
            _gettingText = false;
            LogFile.AppendToLog(2, "Got text: {0}", _gatheredText);
            return _gatheredText;
        }

        public void BackupFile(string remoteTar, string patchFile, string pathToBackup)
        {
            DoAgentCommand(string.Format("backupFile\n{0}\n{1}\n{2}\n", remoteTar, patchFile, pathToBackup));
        }

        public void BackupDisk(string remoteTar, string patchFile, string pathToBackup)
        {
            DoAgentCommand(string.Format("backupDisk\n{0}\n{1}\n{2}\n", remoteTar, patchFile, pathToBackup));
        }

        public void BackupText(string remoteTar, string patchFile, string textToBackup)
        {
            // The text is followed by a '.' line. Unlike Text2File, nothing checks whether such a
            // line is already inside the text.
            DoAgentCommand(string.Format("backupText\n{0}\n{1}\n{2}\n.\n", remoteTar, patchFile, textToBackup));
        }

        public void DeleteFromBackup(string remoteTar, string patchFile)
        {
            // Without a patch file name, an empty line is sent in its place; Undir treats its
            // rollback argument the same way.
            if (!BackupClientUtil.HasFilename(patchFile))
            {
                DoAgentCommand(string.Format("delete\n{0}\n\n", remoteTar));
            }
            else
            {
                DoAgentCommand(string.Format("delete\n{0}\n{1}\n", remoteTar, patchFile));
            }
        }

        public void Patch(string remoteTar, string[] patches, string newPatchFilename)
        {
            // Lists the patch names one per line, closes the list with '.', and then names the new
            // patch. For patches {'p1','p2'} and 'n' this gives 'patch\nT\np1\np2\n.\nn\n'. A null
            // array sends an empty list.
            StringBuilder cmdBuild = new StringBuilder(string.Format("patch\n{0}\n", remoteTar));
            if (null != patches)
            {
                foreach (string s in patches)
                {
                    cmdBuild.Append(s + "\n");
                }
            }
            cmdBuild.Append(".\n");
            cmdBuild.Append(newPatchFilename + "\n");
            DoAgentCommand(cmdBuild.ToString());
        }

        public void Restore(string remoteTar, string[] patches, string toFile)
        {
            // Here the target file precedes the archive name on the wire.
            StringBuilder cmdBuild = new StringBuilder(string.Format("restore\n{0}\n{1}\n", toFile, remoteTar));
            if (null != patches)
            {
                foreach (string s in patches)
                {
                    cmdBuild.Append(s + "\n");
                }
            }
            cmdBuild.Append(".\n");
            DoAgentCommand(cmdBuild.ToString());
        }

        public void Undir(string backupFile, string rollback)
        {
            if (!BackupClientUtil.HasFilename(rollback))
            {
                DoAgentCommand(string.Format("undir\n{0}\n\n", backupFile));
                return;
            }
            DoAgentCommand(string.Format("undir\n{0}\n{1}\n", backupFile, rollback));
        }

        public void HookBegin(string directory)
        {
            DoAgentCommand(string.Format("hookBegin\n{0}\n", directory));
        }

        public string QueryCatalog(int VcbPID)
        {
            // The reply is returned as gathered and is not logged.
            _gettingText = true;
            _gatheredText = string.Empty;
            DoAgentCommand(string.Format("queryCatalog\n{0}\n", VcbPID));
            _gettingText = false;
            return _gatheredText;
        }

        /// <summary>
        /// Builds one line per item: for example, Add with size 10, 'a' and 'b' gives 'add 10|a|b'.
        /// Any action other than Add or Pass is sent as skip. The '.' follows the last line
        /// directly, so with no items it comes right after the rollback line.
        /// </summary>
        public void Policy(List<HookPolicy> items, string rollback)
        {
            string policyText = string.Empty;
            items.ForEach(
                delegate(HookPolicy policy)
                {
                    if (policy.Action == HookPolicy.EAction.Add)
                    {
                        policyText += string.Format("add {0}|{1}|{2}\n", policy.Size, 
                            policy.SourceFilename, policy.TargetFilename);
                    }
                    else if (policy.Action == HookPolicy.EAction.Pass)
                    {
                        policyText += string.Format("pass {0}|{1}\n", policy.Size,
                            policy.SourceFilename);
                    }
                    else
                    {
                        policyText += string.Format("skip {0}\n", policy.SourceFilename);
                    }
                });

            DoAgentCommand(string.Format("policy\n{0}\n{1}.\n", rollback, policyText));
        }

        public void HookEnd()
        {
            DoAgentCommand("hookEnd\n");
        }

        private const char MOUNT_RESULT_SEPARATOR = ':';

        /// <summary>
        /// Sends the archive, then the extra archives if there are any, then '.', then the disk
        /// names and a closing '.'. For 'f', no rbks and {'d1'} this gives 'mount\nf\n.\nd1\n.\n'.
        /// Each non-empty reply line becomes a MountInfo holding that line as its first field and
        /// an empty mount point.
        /// </summary>
        public List<MountInfo> Mount(string vbk, string[] rbks, string[] vmdksInside)
        {
            string cmd = "mount\n" + vbk + "\n";
            if (rbks.Length > 0)
            {
                cmd += string.Join("\n", rbks) + "\n";
            }
            cmd += ".\n";
            cmd += string.Join("\n", vmdksInside) + "\n.\n";

            _gettingText = true;
            _gatheredText = string.Empty;
            DoAgentCommand(cmd.ToString());
            _gettingText = false;

            string[] result = _gatheredText.Split('\n');
            List<MountInfo> list = new List<MountInfo>();
            foreach (string item in result)
            {
                if (item.Length > 0)
                {
                    list.Add(new MountInfo(item, string.Empty));
                }
            }
            return list;
        }

        /// <summary>
        /// Holds the numbers from the first four reply lines of Stat, in the order they arrive.
        /// </summary>
        public struct StatInfo
        {
            public readonly long FileSize;
            public readonly long DataSize;
            public readonly int  DedupRatio;
            public readonly int  CompressRatio;

            public StatInfo(long fileSize, long dataSize, int dedupFactor, int compressRatio)
            {
                FileSize = fileSize;
                DataSize = dataSize;
                DedupRatio = dedupFactor;
                CompressRatio = compressRatio;
            }
        }

        public StatInfo Stat(string fileName)
        {
            _gettingText = true;
            _gatheredText = string.Empty;
            DoAgentCommand(string.Format("stat\n{0}\n", fileName));
            _gettingText = false;
            LogFile.AppendToLog(2, "Got text: {0}", _gatheredText);
            string[] lines = _gatheredText.Split('\n');
            // Four lines that each end in '\n' split into five parts, the last one empty. For
            // '100\n80\n2\n3\n' the values are 100, 80, 2 and 3. Any other count throws, and a
            // non-numeric line throws from Parse.
            if (lines.Length != 5)
            {
                throw new CommonException("Invalid result");
            }
            return new StatInfo(long.Parse(lines[0]), long.Parse(lines[1]), int.Parse(lines[2]), int.Parse(lines[3]));
        }

        public long FreeSpace(string fileName)
        {
            _gettingText = true;
            _gatheredText = string.Empty;
            DoAgentCommand(string.Format("freeSpace\n{0}\n", fileName));
            _gettingText = false;
            LogFile.AppendToLog(2, "Got text: {0}", _gatheredText);
            // long.Parse accepts surrounding whitespace, so the reply's trailing newline does not
            // make it fail; Version relies on the same behaviour of int.Parse.
            return long.Parse(_gatheredText);
        }

        public int Version(string fileName)
        {
            _gettingText = true;
            _gatheredText = string.Empty;
            DoAgentCommand(string.Format("version\n{0}\n", fileName));
            _gettingText = false;
            LogFile.AppendToLog(2, "Got text: {0}", _gatheredText);
            return int.Parse(_gatheredText);
        }

        public void SetSoapCreds(string connName, string host, int port, string user, string password)
        {
            _gettingText = true;
            _gatheredText = string.Empty;
            string command = string.Format("viSoapCreds\n{0}\n{1}\n{2}\n{3}\n{4}\n",
                connName, host, port, user, password);
            // The logged copy of the command shows '******' instead of the password. The reply is
            // logged but not returned.
            string logCommand = string.Format("viSoapCreds\n{0}\n{1}\n{2}\n{3}\n******\n",
                connName, host, port, user);
            DoAgentCommand(command, logCommand);
            _gettingText = false;
            LogFile.AppendToLog(2, "Got text: {0}", _gatheredText);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Auto-reset, so one prompt releases exactly one wait and then clears itself.
        /// </summary>
        private AutoResetEvent _workingEvent;
        private State _state;

        /// <summary>
        /// While _gettingText is true, ProcessData appends the reply text of the current command to
        /// _gatheredText.
        /// </summary>
        private bool _gettingText;
        private string _gatheredText;
        /// <summary>
        /// Holds the last '--size' value, which is sent with each progress percentage; a chunk that
        /// is exactly '&gt;' resets it to 0.
        /// </summary>
        protected long _totalSize;
        private string _fullData;
    }
}
