/*
 * Starts the CylenoAgent binary on an SSH host, either as a server agent or as a client agent.
 * Each start copies the binary to a per-factory path under /tmp and builds the command line,
 * prefixed with sudo when the connection must elevate. It then creates a CSshAgentService wrapped
 * by the matching protocol, waits until the agent reports ready, and deletes the binary. If
 * startup throws, CleanupFailedStart disposes the service or the firewall and removes the binary
 * before the original exception is rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using CommonTools;
using ElviVia;

namespace AgentProvider
{
	public class CSshAgentFactory : IAgentFactory
	{
		private CSshAgentOptions _options;

		public CSshConnection Connection
		{
			get { return _options.SshConn; }
		}

		public CSshAgentFactory(CSshAgentOptions options)
		{
			_options = options;
			// One id per factory, so every install, start and uninstall of this factory targets
			// the same /tmp file.
			_agentId = Guid.NewGuid();
		}

#region IAgentFactory Members

		AgentServerProtocol IAgentFactory.StartServer()
		{
			CommonTools.LogFile.AppendToLog(1, "Starting server agent on \"{0}\", startPort {1}, endPort {2}", _options.SshConn.HostName, _options.TransferOptions.StartPort, _options.TransferOptions.EndPort);

			Install(GetBinPath());

			// A random user and password are given both to the agent through -u and -p and to
			// AgentServerProtocol.
			string guid = Guid.NewGuid().ToString();
			string pass = Guid.NewGuid().ToString();

			CommonTools.CommandLine cmdLine = new CommonTools.CommandLine();

			if (_options.SshConn.NeedToElevate)
			{
				cmdLine.AddParam("sudo");
			}

			cmdLine.AddParam(GetBinPath());
			cmdLine.AddParam("-s", _options.TransferOptions.StartPort, _options.TransferOptions.EndPort);
			cmdLine.AddParam("-u", guid);
			cmdLine.AddParam("-p", pass);
			if (CommonTools.SOptions.Instance.AgentLogging != EAgentLogLevel.Disabled)
			{
				cmdLine.AddParam("-l", AgentFactoryHelper.FormatAgentLogOptions(GetLogPath("srv")));
			}

			cmdLine.AddParam(CommonTools.SOptions.Instance.AgentAdvOptions);

			SudoEnabler sudoEnabler = null;
			if (_options.SshConn.NeedToElevate && _options.SshConn.AutoSudo)
			{
				sudoEnabler = new SudoEnabler(_options.SshConn);
			}

			CEsxFirewall firewall = new CEsxFirewall(_options.SshConn);

			AgentServerProtocol proto = null;
			CSshAgentService service = null;
			try
			{
				// A using block on a null SudoEnabler is legal and does nothing; otherwise the
				// sudo helper stays active until the agent reports ready.
				using (sudoEnabler)
				{
					service = new CSshAgentService(cmdLine.Build(), _options.SshConn, firewall, EAgentRole.Server);
					proto = new AgentServerProtocol(service, guid, pass);
					proto.WaitReadyState();
				}
			}
			catch
			{
				CleanupFailedStart(service, firewall);
				// Cleanup logs its own errors instead of throwing, so this rethrows the original
				// startup exception.
				throw;
			}

			// The listening port is known only once the server is ready, so the firewall is
			// adjusted after startup; the client opens its port before starting.
			if (_options.TransferOptions.AdjustFirewall)
			{
				firewall.OpenServerPort(proto.ListeningPort);
			}

			Uninstall(GetBinPath());

			return proto;
		}


		AgentClientProtocol IAgentFactory.StartClient(out int outgoingPort, int serverPort)
		{
			// This factory never learns an outgoing port, so callers always receive -1.
			outgoingPort = -1;

			CommonTools.LogFile.AppendToLog(1, "Starting client agent on \"{0}\"", _options.SshConn.HostName);

			Install(GetBinPath());

			CEsxFirewall firewall = new CEsxFirewall(_options.SshConn);

			if (_options.TransferOptions.AdjustFirewall)
			{
				firewall.OpenClientPort(serverPort);
			}

			CommonTools.CommandLine cmdLine = new CommonTools.CommandLine();
			if (_options.SshConn.NeedToElevate)
			{
				cmdLine.AddParam("sudo");
			}
			cmdLine.AddParam(GetBinPath());
			if (CommonTools.SOptions.Instance.AgentLogging != EAgentLogLevel.Disabled)
			{
				cmdLine.AddParam("-l", AgentFactoryHelper.FormatAgentLogOptions(GetLogPath("cli")));
			}
			cmdLine.AddParam(CommonTools.SOptions.Instance.AgentAdvOptions);


			SudoEnabler sudoEnabler = null;
			if (_options.SshConn.NeedToElevate && _options.SshConn.AutoSudo)
			{
				sudoEnabler = new SudoEnabler(_options.SshConn);
			}

			AgentClientProtocol proto = null;
			CSshAgentService service = null;
			try
			{
				using (sudoEnabler)
				{
					// The firewall is handed to the service, and disposing the service later
					// closes the opened client port.
					service = new CSshAgentService(cmdLine.Build(), _options.SshConn, firewall, EAgentRole.Client);
					proto = new AgentClientProtocol(service);
					proto.WaitReadyState();
				}
			}
			catch
			{
				CleanupFailedStart(service, firewall);
				throw;
			}

			Uninstall(GetBinPath());

			return proto;
		}

		void IAgentFactory.Init(AgentClientProtocol client)
		{
			//nothing
		}
#endregion

		void CleanupFailedStart(CSshAgentService service, CEsxFirewall firewall)
		{
			try
			{
				// The service owns the firewall once created; otherwise dispose the firewall alone.
				if (service != null)
					service.Dispose();
				else
					firewall.Dispose();
			}
			catch (Exception e)
			{
				CommonTools.LogFile.AppendToLog(1, "Failed to release agent after failed start: {0}", e.Message);
			}

			try
			{
				Uninstall(GetBinPath());
			}
			catch (Exception e)
			{
				CommonTools.LogFile.AppendToLog(1, "Failed to remove agent after failed start: {0}", e.Message);
			}
		}

		void Uninstall(string targetPath)
		{
			CommonTools.LogFile.AppendToLog(1, "Uninstalling agent");

			// Any text on stderr makes the removal throw, even though rm -f ignores a file that is
			// missing.
			using (ExecCommand uninstall = new ExecCommand("rm -f " + targetPath))
			{
				_options.SshConn.OpenEXEC(uninstall);
				uninstall.WaitUntilDone();

				if (uninstall.StdError.Length != 0)
					throw new CommonTools.CommonException(uninstall.StdError);
			}
		}

		void Install(string targetPath)
		{
			string sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "CylenoAgent";
			try
			{
				CommonTools.LogFile.AppendToLog(1, "Installing agent, source \"{0}\", target \"{1}\"", sourcePath, targetPath);

				// Copies the CylenoAgent file from the assembly directory with mode 0755 so it can
				// be executed remotely.
				SCPProtocol agent = new SCPProtocol(SCPDirection.ToRemote, sourcePath, targetPath, "0755");
				_options.SshConn.OpenEXEC(agent);
				agent.WaitUntilDone();
			}
			catch (Exception e)
			{
				throw new CommonTools.CommonException(e, "Failed to install agent, sourcePath \"{0}\", targetPath \"{1}\"", sourcePath, targetPath);
			}
		}

		readonly Guid _agentId;
		string GetBinPath()
		{
			return string.Format("/tmp/CylenoAgent{0}", _agentId.ToString());
		}

		/// <summary>
		/// Example: log name "job1" and suffix "srv" give /var/log/CylenoBackup/job1_srv.log.
		/// </summary>
		string GetLogPath(string cliSrvSuffix)
		{
			return string.Format("/var/log/CylenoBackup/{0}_{1}.log", _options.GetLogName(), cliSrvSuffix);
		}
	}
}
