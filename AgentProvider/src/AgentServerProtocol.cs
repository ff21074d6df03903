using System;
using System.Threading;
using System.Text.RegularExpressions;
using CommonTools;


namespace AgentProvider
{
    /// <summary>
    /// Server-side agent: starts the remote process at once and reports the port it announces it is
    /// listening on.
    /// </summary>
    public class AgentServerProtocol : AgentProtocolBase
    {
        private ManualResetEvent _listeningEvent;
        public readonly string UserName;
        public readonly string Password;
        private int _listeningPort;
        private string _data = String.Empty;

        public string HostName
        {
            get { return _serviceImpl.HostName; }
        }

        public int ListeningPort
        {
            get { return _listeningPort; }
        }

        public AgentServerProtocol(CAgentServiceBase serviceImpl, string userName, string password)
            : base(serviceImpl)
        {
            UserName = userName;
            Password = password;
            _listeningEvent = new ManualResetEvent(false);

            // Started only after the base constructor has hooked the events and the listening
            // handle exists, so the port line cannot arrive unhandled.
            _serviceImpl.Start();
        }

        public override void WaitReadyState()
        {
            base.WaitReadyState();

            // Being ready is not enough: also waits for the port announcement, and treats a close
            // or error before it as a failure.
            var eventNumber = 0;
            var reason = WaitForCompletion(out eventNumber, DEFAULT_TIMEOUT,
                                           new EventWaitHandle[] { _listeningEvent });

            if (reason != CompletionReason.Optional)
            {
                throw new CommonException(_errorMessage);
            }
        }

		public void WaitUntilClosed ()
		{
			WaitUntilClosed (Timeout.Infinite);
		}
		
		public void WaitUntilClosed (int timeout)
		{ 
			int evNumber;
			// A plain close returns normally; only the error handle makes this throw.
			CompletionReason cr = WaitForCompletion(out evNumber, timeout);
			if(cr == CompletionReason.Error)
				throw new CommonException(_errorMessage);
		}

        protected override void ProcessData(string data)
        {
            // The regex runs on the accumulated _data, so a port line split across chunks is still
            // matched.
            _data += data;
            Match m = Regex.Match(_data, @"Listening port:\s?(\d+)", RegexOptions.RightToLeft);

            if (m.Success)
            {
                // The last matching line wins if the port is announced more than once.
                _listeningPort = Convert.ToInt32(m.Groups[1].Value);
                _listeningEvent.Set();
            }
        }

        public override void Dispose()
        {
            base.Dispose();            
        }
    }
}
