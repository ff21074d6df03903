/*
 * Holds the settings for an agent tied to a SOAP connection: the connection, the transfer options
 * and a log name. GetLogName passes the name through StringEx.Substring with a limit of 50.
 */
namespace AgentProvider 
{
    using IxreRex;
    using CommonTools;

    public class CNfcAgentOptions : IAgentOptions
    {
        public IxreRex.CSoapConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// The host is always 'localhost', whatever the connection points at.
        /// </summary>
        public string GetHostName()
        {
            return "localhost";
        }

        public string GetLogName()
        {
            return StringEx.Substring(_logName, 50);
        }

        public TransferOpts TransferOptions
        {
            get
            {
                return _transferOptions;
            }
        }

        private string _logName = "CylenoAgent";

        public CNfcAgentOptions(IxreRex.CSoapConnection connection, TransferOpts options, string logName)
        {
            _connection = connection;
            _transferOptions = options;
            _logName = logName;
        }

        private IxreRex.CSoapConnection _connection;
        private TransferOpts _transferOptions;
    }
}
