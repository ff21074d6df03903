/*
 * Starts the server agent, the client agent and the remote-command helper on this machine, each as
 * a child process. Each process is wrapped in its protocol object, which waits for it to report
 * ready before being returned. The server gets the configured port range plus a freshly generated
 * user name and password. The client gets only logging and extra options and reports no outgoing
 * port. Init is empty for local agents.
 */
namespace AgentProvider 
{
    using System;
    using System.IO;
    using System.Reflection;
    using CommonTools;
    using IxreRex;

    public class CLocalAgentFactory : IAgentFactory, IWinRcmdFactory
    {
        private CLocalAgentOptions _agentOptions;

        public CLocalAgentFactory(CLocalAgentOptions agentOptions)
        {
            _agentOptions = agentOptions;
        }

        #region IAgentFactory Members

        AgentServerProtocol IAgentFactory.StartServer()
        {
            LogFile.AppendToLog(1, "Starting server agent on localhost, startPort {0}, endPort {1}",
                _agentOptions.TransferOptions.StartPort, _agentOptions.TransferOptions.EndPort);

            // Both values are new GUIDs on every start. The same pair goes onto the command line
            // and into AgentServerProtocol.
            string guid = Guid.NewGuid().ToString();
            string password = Guid.NewGuid().ToString();

            CommandLine commandLine = new CommandLine();
            commandLine.AddParam("-s", _agentOptions.TransferOptions.StartPort, _agentOptions.TransferOptions.EndPort);
            commandLine.AddParam("-u", guid);
            commandLine.AddParam("-p", password);
            // Agent logging is added only when the AgentLogging option is non-zero, using a
            // per-role log file: 'srv' here and 'cli' for the client.
            if (SOptions.Instance.AgentLogging != 0)
            {
                commandLine.AddParam("-l", AgentFactoryHelper.FormatAgentLogOptions(GetLogPath("srv")));
            }
            commandLine.AddParam(SOptions.Instance.AgentAdvOptions);
            CLocalAgentService svc = new CLocalAgentService(GetBinPath(), commandLine.Build(" ", "", "-"), 
                EAgentRole.Server);

            AgentServerProtocol pcl = new AgentServerProtocol(svc, guid, password);
            pcl.WaitReadyState();
            return pcl;
        }

        AgentClientProtocol IAgentFactory.StartClient(out int outgoingPort, int serverPort)
        {
            LogFile.AppendToLog(1, "Starting client agent on localhost, startPort {0}, endPort {1}, serverPort {2}",
                _agentOptions.TransferOptions.StartPort, _agentOptions.TransferOptions.EndPort, serverPort);

            // Local clients report no outgoing port, and Connect turns -1 into an empty line.
            outgoingPort = -1;

            CommandLine commandLine = new CommandLine();
            if (SOptions.Instance.AgentLogging != 0)
            {
                commandLine.AddParam("-l", AgentFactoryHelper.FormatAgentLogOptions(GetLogPath("cli")));
            }
            commandLine.AddParam(SOptions.Instance.AgentAdvOptions);
            CLocalAgentService svc = new CLocalAgentService(GetBinPath(), commandLine.Build(" ", "", "-"),
                EAgentRole.Client);

            AgentClientProtocol pcl = new AgentClientProtocol(svc);
            pcl.WaitReadyState();
            return pcl;
        }

        /// <summary>
        /// Local agents need no extra setup, so this method does nothing.
        /// </summary>
        void IAgentFactory.Init(AgentClientProtocol client)
        {
        }

        #endregion

        #region IRcmdFactory Members

        WinRcmdProtocol IWinRcmdFactory.StartRcmd(string service)
        {
            // Starts rcmd.exe from this assembly's directory with no arguments and waits for it to
            // be ready.
            string pathToProc = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) 
                + Path.DirectorySeparatorChar + "rcmd.exe";
            CLocalAgentService svc = new CLocalAgentService(pathToProc, "", EAgentRole.Rcmd);

            WinRcmdProtocol pcl = new WinRcmdProtocol(svc);
            pcl.WaitReadyState();
            return pcl;
        }

        #endregion

        /// <summary>
        /// Builds a per-job log file name such as
        /// "&lt;LocalAppData&gt;\Cyleno\Backup\&lt;name&gt;_srv.log". The suffix keeps the server
        /// and client logs of one job apart.
        /// </summary>
        private string GetLogPath(string cliSrvSuffix)
        {
            string logName = _agentOptions.GetLogName();
// invalid chars replacement is because log is being searched by location/vm names, and these names can
// contain invalid characters (|<>) which framework doesn't handle correctly in loades assembly name
            foreach (char vc in Path.GetInvalidFileNameChars())
                logName = logName.Replace(vc, ' ');
            // The path is wrapped in double quotes because it travels inside a command line and
            // may contain spaces. For a log name 'a|b' and suffix 'cli', the file part becomes 'a
            // b_cli.log'.
            return string.Format("\"{1}{0}Cyleno{0}Backup{0}{2}_{3}.log\"",
                Path.DirectorySeparatorChar,
 				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                logName,
                cliSrvSuffix);
        }

        /// <summary>
        /// The agent executable is expected in the same directory as this assembly.
        /// </summary>
        private string GetBinPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + 
                Path.DirectorySeparatorChar + "CylenoAgent.exe";
        }
    }
}
