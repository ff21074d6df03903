/*
 * Holds the settings for a Windows agent reached by host name and credentials: host, user,
 * password, transfer options and a log name. LogPath always returns an empty string, and
 * GetHostName returns the HostName field. GetLogName passes the name through StringEx.Substring
 * with a limit of 50.
 */
namespace AgentProvider 
{
    using CommonTools;

    public class CWinAgentOptions : IAgentOptions
    {
        public readonly string  HostName;
        public readonly string  UserName;
        public readonly string  Password;

        private TransferOpts    _options;

        public TransferOpts TransferOptions
        {
            get
            {
                return _options;
            }
        }

        public string LogPath
        {
            get
            {
                return "";
            }
        }

        public string GetLogName()
        {
            return StringEx.Substring(_logName, 50);
        }

        private string _logName = "CylenoAgent";

        public CWinAgentOptions(string hostName, string userName, string password,
            TransferOpts options, string name)
        {
            HostName = hostName;
            UserName = userName;
            Password = password;
            _options = options;
            _logName = name;
        }

        public string GetHostName()
        {
            return HostName;
        }
    }
}
