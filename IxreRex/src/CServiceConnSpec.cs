using System.Net;

namespace IxreRex
{
    /// <summary>
    /// Connection parameters to the service.
    /// </summary>
    internal class CServiceConnSpec
    {
        public static int DEFAULT_PORT = 443;

        private string _host;
        private int _port;
        private string _user;
        private string _password;
        private string _proxyHost;
        private int _proxyPort;

        /// <summary>
        /// Host name.
        /// </summary>
        public string Host
        {
            get { return _host; }
        }

        /// <summary>
        /// Port number.
        /// </summary>
        public int Port
        {
            get { return _port; }
        }

        /// <summary>
        /// User name.
        /// </summary>
        public string User
        {
            get { return _user; }
        }

        /// <summary>
        /// Password.
        /// </summary>
        public string Password
        {
            get { return _password; }
        }

        /// <summary>
        /// Url.
        /// </summary>
        public string Url
        {
            get
            {
                return "https://" + _host + ":" + _port.ToString() + "/sdk";
            }
        }

        /// <summary>
        /// Proxy address, null if proxy not configured.
        /// </summary>
        public string ProxyHost 
        { 
            get { return _proxyHost; }
        }

        /// <summary>
        /// Proxy port, -1 if proxy not configured.
        /// </summary>
        public int ProxyPort
        {
            get { return _proxyPort; }
        }

        /// <summary>
        /// Creates connection spec.
        /// </summary>
        public CServiceConnSpec(string host, int port, string user, string password, string proxyHost, int proxyPort)
        {
            _host = host;
            _port = port;
            _user = user;
            _password = password;
            _proxyHost = proxyHost;
            _proxyPort = proxyPort;
        }

        /// <summary>
        /// Creates webproxy for connection.
        /// </summary>
        public WebProxy CreateWebProxy()
        {
            // An empty proxy host or port 0 yields a WebProxy with no address, so requests go
            // direct.
            if (string.IsNullOrEmpty(_proxyHost) || _proxyPort == 0)
                return new WebProxy();

            WebProxy wp = new WebProxy(_proxyHost, _proxyPort); 
            // With no user, the proxy gets the process's default credentials. Otherwise the
            // service user name and password are also sent to the proxy.
            if (string.IsNullOrEmpty(_user))
            {
                wp.UseDefaultCredentials = true; 
            }
            else
            {
                wp.Credentials = new NetCredential(_user, _password);
                // When credentials are set, local addresses also go through the proxy.
                wp.BypassProxyOnLocal = false;
            }
            return wp;
        }
    }
}
