namespace AgentProvider
{
	/// <summary>
	/// Starts the server and client agents of one kind of host; BackupClient picks the factory from
	/// the type of the agent options.
	/// </summary>
	public interface IAgentFactory
	{
		AgentServerProtocol StartServer();
		AgentClientProtocol StartClient(out int outgoingPort, int serverPort);
		void Init(AgentClientProtocol client);
	}

	/// <summary>
	/// Starts the rcmd helper that browses a Windows machine.
	/// </summary>
	public interface IWinRcmdFactory
	{
		WinRcmdProtocol StartRcmd(string serviceName);
	}
}
