using CommonTools;

namespace AgentProvider
{
	/// <summary>
	/// Options for an agent that runs on this machine.
	/// </summary>
	public class CLocalAgentOptions : IAgentOptions
	{
		TransferOpts _options;

		public TransferOpts TransferOptions
		{
			get { return _options; }
		}

		public string GetLogName()
		{
			// Cut to 50 characters, the same as the other options.
			return StringEx.Substring(_logName, 50);
		}

		private string _logName = "CylenoAgent";

		public CLocalAgentOptions(TransferOpts options, string logName)
		{
			_options = options;
			_logName = logName;
		}

		public string GetHostName()
		{
			return "localhost";
		}
	}
}
