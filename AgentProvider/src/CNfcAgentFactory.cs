/*
 * Agent factory that starts server and client agents locally, through a CLocalAgentFactory built
 * from the same transfer options and log name. Its only extra step is Init, which gives the client
 * the connection's host (passed twice), port, user and password as SOAP credentials.
 */
using CommonTools;

namespace AgentProvider
{
	public class CNfcAgentFactory : IAgentFactory
	{
		private CNfcAgentOptions _options;
		IAgentFactory _localFactory;

		public CNfcAgentFactory(CNfcAgentOptions options)
		{
			_options = options;
			_localFactory = new CLocalAgentFactory(new CLocalAgentOptions(options.TransferOptions, options.GetLogName()));
		}


		#region IAgentFactory Members

		AgentServerProtocol IAgentFactory.StartServer()
		{
			return _localFactory.StartServer();
		}

		AgentClientProtocol IAgentFactory.StartClient(out int outgoingPort, int serverPort)
		{
			return _localFactory.StartClient(out outgoingPort, serverPort);
		}

		void IAgentFactory.Init(AgentClientProtocol client)
		{
			client.SetSoapCreds(
				_options.Connection.Host,
				_options.Connection.Host,
				_options.Connection.Port,
				_options.Connection.User,
				_options.Connection.Password);
		}
		#endregion
	}
}
