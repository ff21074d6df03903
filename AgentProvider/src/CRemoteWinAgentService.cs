using System;
using System.Collections.Generic;
using CommonTools;

namespace AgentProvider
{
    /// <summary>
    /// Service that copies components to a remote Windows host, runs the executable there and
    /// relays its console events.
    /// </summary>
    public class CRemoteWinAgentService : CAgentServiceBase
    {
        private string Server;
        private CRemoteStarter.Creds Credentials;
        private List<CRemoteStarter.CompInfo> Components;
        private string ExeName;
        private string Args;
        private string ServiceName;
        private int PID;

        private CRemoteAgentConnection RemoteConsole;

        public CRemoteWinAgentService(string server,
            CRemoteStarter.Creds credentials,
            List<CRemoteStarter.CompInfo> components,
            string exeName,
            string args,
            string svcName)
        {
            Server = server;
            Credentials = credentials;
            Components = components;
            ExeName = exeName;
            Args = args;
            ServiceName = svcName;
        }

        public override void Start()
        {
            // Handlers are attached before RemoteConsole.Start, so output from the first moment of
            // the process is caught.
            RemoteConsole = CRemoteStarter.StartCompRemotely(Server, Credentials, Components, ExeName, Args, ServiceName);
            RemoteConsole.OnChannelStateChangedEvent += new ChannelStateChangedDelegate(RemoteConsole_OnChannelStateChangedEvent);
            RemoteConsole.OnProcessErrorEevnt       += new ProcessErrorDelegate(RemoteConsole_OnProcessErrorEevnt);
            RemoteConsole.OnProcessOutputEvent      += new ProcessOutputDelegate(RemoteConsole_OnProcessOutputEvent);
            PID = RemoteConsole.Start(Args);
        }

        private void RemoteConsole_OnProcessOutputEvent(string source, string output)
        {
            try
            {
                RaiseProcessOutputEvent(source, output);
            }
            catch (Exception ex)
            {
                CCatcher.Write(ex);
                // If a subscriber throws on output, the same text is re-raised as a process error
                // so it is not lost.
                RemoteConsole_OnProcessErrorEevnt("remote internal", output);
            }
       }

        private void RemoteConsole_OnProcessErrorEevnt(string source, string error)
        {
            try
            {
                RaiseProcessErrorEvent(source, error);
            }
            catch (Exception ex)
            {
                CCatcher.Write(ex);
            }
        }

        private void RemoteConsole_OnChannelStateChangedEvent(string source, EChannelState st, string opt)
        {
            try
            {
                RaiseChannelStateChangedEvent(source, st, opt);
            }
            catch (Exception ex)
            {
                CCatcher.Write(ex);
                // in case of failures there shuold be some state assignment
                RemoteConsole_OnProcessErrorEevnt("remote internal", string.Format("state: {0} opt:{1}", st.ToString(), opt));
            }
        }

		/// <summary>
		/// The remote server name passed in, not the local machine.
		/// </summary>
		public override string HostName 
		{
			get { return Server; }
		}

		public override bool IsHostRemote
		{
			get { return true; }
		}

        public override void Send(string cmd)
        {
            if (RemoteConsole == null)
                throw new CommonException("Start agent first");

            RemoteConsole.Send(cmd);
        }

        public override void Dispose()
        {
            // Base disposal runs only once, while a console exists; later calls, or calls before
            // Start, do nothing.
            if (RemoteConsole != null)
            {
                RemoteConsole.Dispose();
                RemoteConsole = null;
                base.Dispose();
            }
        }
    }
}
