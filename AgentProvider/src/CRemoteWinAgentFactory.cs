using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CommonTools;

namespace AgentProvider
{
    public class CRemoteWinAgentFactory : IAgentFactory, IWinRcmdFactory
    {
        private CWinAgentOptions _agentOptions;
        private const string CYLENO_AGENT = "veeamagent.exe";
        private const string CYLENO_FSR = "CylenoFSR.sys";

        /// <summary>
        /// Built fresh on every access from files next to the executing assembly; both are copied
        /// to the remote host.
        /// </summary>
        private static List<CRemoteStarter.CompInfo> AllAgentComponents
        {
            get
            {
                var list = new List<CRemoteStarter.CompInfo>();
                string prefixPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
                list.Add(new CRemoteStarter.CompInfo(prefixPath + CYLENO_AGENT, CYLENO_AGENT));
                list.Add(new CRemoteStarter.CompInfo(prefixPath + CYLENO_FSR, CYLENO_FSR));

                return list;
            }
        }

        public CRemoteWinAgentFactory(CWinAgentOptions agentOptions)
        {
            _agentOptions = agentOptions;
        }

        AgentClientProtocol IAgentFactory.StartClient(out int outgoingPort, 
                                                             int serverPort)
        {
            try
            {
                LogFile.AppendToLog(1, "Starting client agent on the host \"{0}\", StartPort {1}, EndPort {2}, ServerPort {3}",
                    _agentOptions.HostName, _agentOptions.TransferOptions.StartPort, _agentOptions.TransferOptions.EndPort, serverPort);

                var commandLine = new CommandLine();
                if (SOptions.Instance.AgentLogging != ELoggingLevel.Brief)
                {
                    // The ".log" suffix is appended after FormatAgentLogOptions here, while the
                    // server path appends it inside the call.
                    commandLine.AddParam("-l", AgentFactoryHelper.FormatAgentLogOptions(@"C:\" + _agentOptions.GetLogName()) + ".log");
                }

                commandLine.AddParam(SOptions.Instance.AgentAdvOptions);
               // The client never learns an outgoing port; callers always get -1.
               outgoingPort = -1;

                CAgentServiceBase serviceImpl = new CRemoteWinAgentService(
                    _agentOptions.HostName,
                    new CRemoteStarter.Creds(_agentOptions.UserName, _agentOptions.Password),
                    AllAgentComponents,
                    CYLENO_AGENT,
                    commandLine.Build(" ", "", "-"),
                    String.Empty);
                
                var agent = new AgentClientProtocol(serviceImpl);
                // Blocks up to the base readiness timeout; any failure is rewrapped as "Failed to
                // start agent client".
                agent.WaitReadyState();
                return agent;
            }
            catch (Exception ex)
            {
                throw new CommonException(ex, "Failed to start agent client");
            }
        }


        AgentServerProtocol IAgentFactory.StartServer()
        {
            try
            {
                LogFile.AppendToLog(1, "Starting server agent on the host \"{0}\", StartPort {1}, EndPort {2}",
                    _agentOptions.HostName, _agentOptions.TransferOptions.StartPort, _agentOptions.TransferOptions.EndPort);
            
                // Fresh random GUIDs per start act as one-time credentials for this server; they
                // are exposed so a client can log in.
                string login = Guid.NewGuid().ToString();
                string password = Guid.NewGuid().ToString();
                var commandLine = new CommandLine();
                // The agent is told to choose its listening port within this range; the chosen one
                // is read back from its output.
                commandLine.AddParam("-s", _agentOptions.TransferOptions.StartPort, _agentOptions.TransferOptions.EndPort);
                commandLine.AddParam("-u", login);
                commandLine.AddParam("-p", password);
                if (SOptions.Instance.AgentLogging != ELoggingLevel.Brief)
                {
                    commandLine.AddParam("-l", AgentFactoryHelper.FormatAgentLogOptions(@"C:\" + _agentOptions.GetLogName() + ".log"));
                }

                commandLine.AddParam(SOptions.Instance.AgentAdvOptions);

                CAgentServiceBase serviceImpl = new CRemoteWinAgentService(
                    _agentOptions.HostName,
                    new CRemoteStarter.Creds(_agentOptions.UserName, _agentOptions.Password),
                    AllAgentComponents,
                    CYLENO_AGENT,
                    commandLine.Build(" ", "", "-"),
                    String.Empty);
             
                // The constructor starts the remote agent, so it is running before WaitReadyState
                // is called.
                AgentServerProtocol agent = new AgentServerProtocol(serviceImpl, login, password);
                agent.WaitReadyState();
                return agent;
            }
            catch (Exception ex)
            {
                throw new CommonException(ex, "Failed to start agent server");
            }
        }

        /// <summary>
        /// Nothing to initialise for remote Windows agents.
        /// </summary>
        void IAgentFactory.Init(AgentClientProtocol client)
        {
        }

        WinRcmdProtocol IWinRcmdFactory.StartRcmd(string serviceName)
        {
            const string rcmdExeName = "rcmd.exe";
            var components = new List<CRemoteStarter.CompInfo>();
            string prefixPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
            components.Add(new CRemoteStarter.CompInfo(prefixPath + rcmdExeName, rcmdExeName));

            // Deploys only rcmd.exe and runs it without arguments, under the given service name.
            CAgentServiceBase serviceImpl = new CRemoteWinAgentService(
                _agentOptions.HostName,
                new CRemoteStarter.Creds(_agentOptions.UserName, _agentOptions.Password),
                components,
                rcmdExeName,
                "",
                serviceName);

            WinRcmdProtocol agent = new WinRcmdProtocol(serviceImpl);
            agent.WaitReadyState();
            return agent;
        }
    }
}
