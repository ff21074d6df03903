/*
 * Read-only holder for the SSH connection, transfer options and log name that CSshAgentFactory
 * uses when starting agents.
 */
using ElviVia;
using CommonTools;

namespace AgentProvider
{
	public class CSshAgentOptions : IAgentOptions
	{
		CSshConnection _ssh;
		TransferOpts _options;
		public CSshConnection SshConn
		{
			get { return _ssh; }
		}

		public TransferOpts TransferOptions
		{
			get { return _options; }
		}

		public string GetLogName()
		{
			return StringEx.Substring(_logName, 50);
		}

		/// <summary>
		/// The constructor always overwrites this initial value, even with null.
		/// </summary>
		private string _logName = "CylenoAgent";

		public CSshAgentOptions(CSshConnection conn, TransferOpts options, string logName)
		{
			_ssh = conn;
			_options = options;
			_logName = logName;
		}

		public string GetHostName()
		{
			return _ssh.HostName;
		}
	}
}
