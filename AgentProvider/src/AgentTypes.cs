namespace AgentProvider
{
	/// <summary>
	/// State of the channel to an agent process.
	/// </summary>
	public enum EChannelState
	{
		Ready,
		Closed,
		Error,
	}

	/// <summary>
	/// Why a wait on an agent ended.
	/// </summary>
	public enum CompletionReason
	{
		Closed,
		Error,
		Optional,
		Complete,
	}

	/// <summary>
	/// Role of an agent process; its name is the source of the events the process raises.
	/// </summary>
	public enum EAgentRole
	{
		Server,
		Client,
		Rcmd,
	}

	public delegate void ProcessOutputDelegate(string source, string output);
	public delegate void ProcessErrorDelegate(string source, string error);
	public delegate void ChannelStateChangedDelegate(string source, EChannelState st, string opt);
	public delegate void OnAgentErrorDelegate(object sender, AgentErrorEventArgs e);
	public delegate void OnAgentClosedDelegate(object sender, System.EventArgs e);

	/// <summary>
	/// Levels of SOptions.AgentLogging, which is an int; 0 turns agent logs off.
	/// </summary>
	public static class ELoggingLevel
	{
		public const int Brief = 0;
	}

	public static class EAgentLogLevel
	{
		public const int Disabled = 0;
	}
}
