namespace AgentProvider
{
	/// <summary>
	/// Where and how an agent runs: the host, the name of its logs and the transfer options.
	/// </summary>
	public interface IAgentOptions
	{
		string GetHostName();
		string GetLogName();
		TransferOpts TransferOptions { get; }
	}
}
