/*
 * Drives a line-based command shell on a remote Windows agent: each command is written as
 * newline-separated lines, and the output is gathered until a prompt line starting with '>' comes
 * back. ProcessData receives output chunks, collects text while a command runs and signals
 * _workingEvent on a prompt, which RunCmd waits for. Construction starts the service, and
 * WaitReadyState must see the first prompt before RunCmd accepts commands. The public methods
 * build one command each and check or parse its lines.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Net.NetworkInformation;
using CommonTools;
using Microsoft.Win32;

namespace AgentProvider
{
    /// <summary>
    /// Thrown for calls before initialization, unknown registry hives and command output of an
    /// unexpected shape.
    /// </summary>
    public class WinRcmdException : CommonException
    {
        public WinRcmdException(string desc) : base(desc)
        {
        }
    }

    public class WinRcmdProtocol : AgentProtocolBase
    {
        #region data structures

        /// <summary>
        /// One entry of a BrowseDirectory listing; the two constructors set the directory-only and
        /// file-only fields.
        /// </summary>
        public class FileOrDir
        {
            /// <summary>
            /// short name of the file or directory
            /// </summary>
            public readonly string Name;
            /// <summary>
            /// true if this entry is directory
            /// </summary>
            public readonly bool IsDir;
            /// <summary>
            /// for directories only
            /// </summary>
            public readonly bool HasSubDirs;
            /// <summary>
            /// for files only
            /// </summary>
            public readonly long FileSize;
            public FileOrDir(string name, bool hasSubdirs)
            {
                this.Name = name;
                IsDir = true;
                HasSubDirs = hasSubdirs;
                FileSize = 0;
            }
            public FileOrDir(string name, long size)
            {
                Name = name;
                IsDir = false;
                HasSubDirs = false;
                FileSize = size;
            }
        }

        #endregion

        /// <summary>
        /// Timeout passed to WaitUntilWorking for each command, in place of DEFAULT_TIMEOUT.
        /// </summary>
        private const int CMD_TIMEOUT = 10000;

        /// <summary>
        /// True from construction until WaitReadyState sees the first prompt; while set, output is
        /// not gathered and RunCmd refuses to run.
        /// </summary>
        private bool b_initialization;
        private bool _gettingText;
        /// <summary>
        /// Output text of the current command, without its closing prompt; cleared by RunCmd before
        /// each command.
        /// </summary>
        private string _gatheredText;
        /// <summary>
        /// Keeps every chunk received after initialization, whether or not a command is gathering
        /// text.
        /// </summary>
        private string _fullData;
        /// <summary>
        /// Signaled by ProcessData whenever a chunk contains a prompt line.
        /// </summary>
        private ManualResetEvent _workingEvent;
        public WinRcmdProtocol(CAgentServiceBase svc) : base(svc)
        {
            _serviceImpl = svc;
            _gettingText = false;
            _workingEvent = new ManualResetEvent(false);
            b_initialization = true;
            _serviceImpl.Start();
        }
        #region colback senders
        /// <summary>
        /// Called with each chunk of agent output; it appends text only while a command is
        /// gathering, stopping at the prompt.
        /// </summary>
        protected override void ProcessData(string data)
        {
            bool foundPrompt = FindPrompt(data);

            if (!b_initialization)
            {
                if (_gettingText)
                {
                    if (foundPrompt)
                    {
                        // Example: chunk "C:\\\r\n>\r\n" has no ">\n", but ">\r" is found at index
                        // 5, so "C:\\\r\n" is added; a chunk ending in ">" alone matches neither
                        // search and adds nothing.
                        int index = data.LastIndexOf(">\n");
                        if (index == -1)
                        {
                            index = data.LastIndexOf(">\r");
                        }

                        if (index != -1)
                        {
                            _gatheredText += data.Substring(0, index);
                        }
                    }
                    else
                    {
                        _gatheredText += data;
                    }
                }
                _fullData += data; 
            }
            if (foundPrompt)
            {
                _workingEvent.Set();
            }
        }
        /// <summary>
        /// True when any line is exactly "&gt;" or starts with "&gt;\r"; a line such as "C:\&gt;"
        /// does not count because it starts with a letter.
        /// </summary>
        private bool FindPrompt(string data)
        {
            string[] lines = data.Split('\n');
            bool foundPrompt = false;
            foreach (string line in lines)
            {
                if ((line.Length == 1 && line[0] == '>') ||
                    (line.Length > 1 && line[0] == '>' && line[1] == '\r'))
                {
                    foundPrompt = true;
                    break;
                }
            }
            return foundPrompt;
        }

        #endregion

        #region methods
        /// <summary>
        /// Only a completion of Optional, reached when _workingEvent is signaled by the first
        /// prompt, ends initialization; Error throws the stored message and any other reason throws
        /// its name.
        /// </summary>
        public override void WaitReadyState()
        {
            base.WaitReadyState();

            int reasonData = 0;
            // service process started then wait until service connected and server_ready
            CompletionReason rc = WaitForCompletion(out reasonData, DEFAULT_TIMEOUT, _workingEvent);

            if (rc != CompletionReason.Optional)
            {
                if (rc == CompletionReason.Error)
                {
                    throw new CommonException(_errorMessage);
                }
                else
                {
                    throw new CommonException(rc.ToString());
                }
            }
            b_initialization = false;
        }

        protected void WaitUntilWorking()
        {
            WaitUntilWorking(DEFAULT_TIMEOUT);
        }

        /// <summary>
        /// Error throws the stored message and Complete means the agent closed; any other
        /// completion returns normally.
        /// </summary>
        protected void WaitUntilWorking(int timeout)
        {
            int reasonData = 0;
            // wait until service connected and server_ready
            CompletionReason res = WaitForCompletion(out reasonData, timeout, _workingEvent);

            if (res == CompletionReason.Error)
            {
                throw new CommonException(_errorMessage);
            }
            else if (res == CompletionReason.Complete)
            {
                throw new AgentClosedException();
            }
        }

        /// <summary>
        /// Sends one command and returns its output lines, trimmed of surrounding blank space; one
        /// caller at a time, since the gathered text is a single field.
        /// </summary>
        private string[] RunCmd(string cmd, params string[] par)
        {
            if (b_initialization)
            {
                throw new WinRcmdException("Client is not initialized yet");
            }

            // Example: RunCmd("getenv", "PATH") writes "getenv\nPATH\n".
            string command = cmd;
            foreach (string p in par)
            {
                command += "\n" + p;
            }

            command += "\n";

            _gatheredText = string.Empty;
            _gettingText = true;
            
            // Reset before writing so a prompt from an earlier command cannot end the wait, while
            // this command's prompt, however soon it comes, still does.
            _workingEvent.Reset();
            Write(command);
            WaitUntilWorking(CMD_TIMEOUT);

            _gettingText = false;

            string result = _gatheredText;
            result = result.Trim('\n', '\t', '\r', ' ');
            // A CR LF pair is one line break. Single-value commands fail their length check
            // whenever their output spans more than one line.
            return result.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
        }

        public string GetEnv(string env)
        {
            string[] result = RunCmd("getenv", env);
            if (result.Length != 1)
            {
                throw new WinRcmdException("wrong result in getenv command");
            }
            // Empty output still passes the length check, since splitting an empty string gives
            // one empty line.
            return result[0];
        }

        public string GetRegValue(RegistryHive hive, string keyPath, string valName)
        {
            string nativeHive = string.Empty;

            // Hives are sent by their short names; any other hive throws before a command is sent.
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    nativeHive = "HKCR";
                    break;
                case RegistryHive.CurrentUser:
                    nativeHive = "HKCU";
                    break;
                case RegistryHive.LocalMachine:
                    nativeHive = "HKLM";
                    break;
                case RegistryHive.Users:
                    nativeHive = "HKU";
                    break;
                default:
                    throw new WinRcmdException("wrong registry hive requested");
            }
            string[] result = RunCmd("getRegValue", nativeHive, keyPath, valName);
            if (result.Length != 1)
            {
                throw new WinRcmdException("wrong result in getRegValue command");
            }
            // The agent reports a missing value as NOT_FOUND, which becomes null.
            if (result[0] == "NOT_FOUND")
            {
                return null;
            }
            return result[0];
        }

        public string ConvertPathToLong(string path)
        {
            string[] result = RunCmd("pathToLong", path);
            if (result.Length != 1)
            {
                throw new WinRcmdException("wrong result in getenv command");
            }
            return result[0];
        }

        public void CreateDirectory(string dir)
        {
            RunCmd("mkdir", dir);
        }

        public void RemoveDirectory(string dir)
        {
            RunCmd("rmdir", dir);
        }

        public void RemoveFile(string path)
        {
            RunCmd("rmfile", path);
        }

        public bool IsDirExists(string dirPath)
        {
            string[] result = RunCmd("isDirExists", dirPath);
            if (result.Length != 1)
            {
                throw new WinRcmdException("wrong result in isDirExists command");
            }
            // Only the exact reply "false" gives false; any other single line counts as true.
            if (result[0] == "false")
            {
                return false;
            }
            return true;
        }
    
        public bool IsFileExists(string filePath)
        {
            string[] result = RunCmd("isFileExists", filePath);
            if (result.Length != 1) 
            {
                throw new WinRcmdException("wrong result in isFileExists command");
            }
            if (result[0] == "false") 
            {
                return false;
            }
            return true;
        }

        public string GetFileVersion(string filePath)
        {
            string[] result = RunCmd("getFileVersion", filePath);
            if (result.Length != 1)
            {
                throw new WinRcmdException("wrong result in getFileVersion command");
            }
            return result[0];
        }

        public string ReadTextFile(string filename)
        {
            string[] result = RunCmd("readTextFile", filename);
            // Line breaks come back as "\n" whatever the agent sent, since RunCmd splits on CR LF,
            // LF and CR alike.
            return string.Join("\n", result);
        }

        /// <summary>
        /// Sends the file name, then each line of the text, then a lone "." line as the end marker.
        /// </summary>
        public void WriteTextFile(string filename, string text)
        {
            string[] lines = text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

            string[] data = new string[lines.Length + 2];

            // Example: filename "f" and text "a\r\nb" give data {"f", "a", "b", "."}, written as
            // "writeTextFile\nf\na\nb\n.\n".
            lines.CopyTo(data, 1);
            data[0] = filename;
            data[data.Length - 1] = ".";

            RunCmd("writeTextFile", data);
        }

        public void KillProcess(string pid)
        {
            RunCmd("killProcess", pid);
        }

        /// <summary>
        /// Each output line has three fields split on '|': "f|a.txt|120" is a 120-byte file, and
        /// "d|sub|1" or "d|sub|0" is a directory with or without subdirectories.
        /// </summary>
        public List<WinRcmdProtocol.FileOrDir> BrowseDirectory(string dir)
        {
            List<WinRcmdProtocol.FileOrDir> list = new List<WinRcmdProtocol.FileOrDir>();
            string[] result = RunCmd("browseFS", dir, "fd");
            foreach (string res in result)
            {
                string[] files = res.Split('|');
                if (files.Length == 0)
                {
                    continue;
                }
                // A line with any other field count throws, including a name that itself contains
                // '|'.
                if (files.Length != 3)
                {
                    throw new WinRcmdException("wrong output of BrowseDirectory");
                }
                if (files[0] == "f")
                {
                    try
                    {
                        list.Add(new WinRcmdProtocol.FileOrDir(files[1], Convert.ToInt64(files[2])));
                    }
                    catch (FormatException e)
                    {
                        throw new WinRcmdException(
                            string.Format("wrong output of BrowseDir: file size for {0} failed: {1}", res, e.Message));

                    }
                }
                else if (files[0] == "d")
                {
                    if (files[2] == "1")
                    {
                        list.Add(new WinRcmdProtocol.FileOrDir(files[1], true));
                    }
                    else if (files[2] == "0")
                    {
                        list.Add(new WinRcmdProtocol.FileOrDir(files[1], false));
                    }
                    else
                    {
                        throw new WinRcmdException("wrong output of BrowseDirectory: subdirs " + res);
                    }
                }
                else
                {
                    throw new WinRcmdException("wrong output of BrowseDirectory: type " + res);
                }
            }

            return list;
        }

        #endregion
    }
}
