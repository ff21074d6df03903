/*
 * Abstract agent service that a host-specific subclass implements: Start launches the agent, Send
 * passes it a command, and the subclass reports output, errors and channel state through the
 * protected Raise methods. With no subscribers, a Raise call does nothing. Dispose is empty here,
 * so subclasses that hold resources override it.
 */
using System;

namespace AgentProvider
{
	public abstract class CAgentServiceBase : IDisposable
	{
		public abstract void Start();
		public abstract void Send(string cmd);

		public abstract string HostName { get; }
		public abstract bool IsHostRemote { get; }

		public event ProcessOutputDelegate ProcessOutputEvent;
		public event ProcessErrorDelegate ProcessErrorEvent;
		public event ChannelStateChangedDelegate ChannelStateChangedEvent;

		protected void RaiseProcessOutputEvent(string source, string output)
		{
			if (ProcessOutputEvent != null)
				ProcessOutputEvent(source, output);
		}

		protected void RaiseProcessErrorEvent(string source, string error)
		{
			if (ProcessErrorEvent != null)
				ProcessErrorEvent(source, error);
		}

		protected void RaiseChannelStateChangedEvent(string source, EChannelState state, string opt)
		{
			if (ChannelStateChangedEvent != null)
				ChannelStateChangedEvent(source, state, opt);
		}

		public virtual void Dispose()
		{
		}
	}
}
