namespace AgentProvider
{
	/// <summary>
	/// Transfer settings of a host: the port range the server agent listens in, the timeout, whether
	/// this side is forced to be the server, the TCP buffer size and whether the ESX firewall is
	/// opened for the agent's port.
	/// </summary>
	public class TransferOpts
	{
		public readonly int StartPort;
		public readonly int EndPort;
		public readonly int Timeout;
		public readonly bool ServerSide;
		public readonly int BufferSize;
		public readonly bool AdjustFirewall;

		/// <summary>
		/// Defaults for the local host: the port range 2500-5000 that ConnectionPair also starts
		/// with.
		/// </summary>
		public TransferOpts()
			: this(2500, 5000, 30000, false, 65536, false)
		{
		}

		public TransferOpts(int startPort, int endPort, int timeout, bool serverSide, int bufferSize, bool adjustFirewall)
		{
			StartPort = startPort;
			EndPort = endPort;
			Timeout = timeout;
			ServerSide = serverSide;
			BufferSize = bufferSize;
			AdjustFirewall = adjustFirewall;
		}
	}
}
