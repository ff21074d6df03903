using System;
using System.Threading;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using CommonTools;


namespace AgentProvider
{
	/// <summary>
	/// Base for the agent conversation: turns service output, error and channel-state callbacks
	/// into wait handles that callers block on.
	/// </summary>
	public abstract class AgentProtocolBase : IDisposable
	{
        /// <summary>
        /// Event handling error from Agent
        /// </summary>
        public event OnAgentErrorDelegate OnAgentErrorEvent;

        /// <summary>
        /// Event handling Agent finishing
        /// </summary>
        public event OnAgentClosedDelegate OnAgentClosedEvent;
		
		/// <summary>
		/// Five minutes, in milliseconds (5 * 60 * 1000 = 300000), used for readiness waits.
		/// </summary>
		protected const int DEFAULT_TIMEOUT = 5 * 60 * 1000;

		protected ManualResetEvent _readyEvent;
		
		protected ManualResetEvent _closedEvent;

		protected ManualResetEvent _errorEvent;
		
		protected string _errorMessage;

		protected CAgentServiceBase _serviceImpl;

		public bool IsAgentRemote 
		{
			get { return _serviceImpl.IsHostRemote; }
		}

		/// <summary>
		/// Subscribes to the service before any derived constructor can start it, so no early
		/// output or state change is missed.
		/// </summary>
		public AgentProtocolBase(CAgentServiceBase serviceImpl)
		{				
			_serviceImpl = serviceImpl;
			_serviceImpl.ProcessOutputEvent += new ProcessOutputDelegate(co_Service_ProcessOutputEvent);
			_serviceImpl.ProcessErrorEvent  += new ProcessErrorDelegate(co_Service_ProcessErrorEvent);
			_serviceImpl.ChannelStateChangedEvent += new ChannelStateChangedDelegate(co_Service_ChannelStateChangedEvent);
			
			_readyEvent  = new ManualResetEvent(false);
			_closedEvent = new ManualResetEvent(false);
			_errorEvent  = new ManualResetEvent(false);
		}


		#region Event handling

		void co_Service_ChannelStateChangedEvent(string source, EChannelState st, string opt)
		{
			switch(st)
			{
				case EChannelState.Ready:
                    LogFile.AppendToLog(2, "({0}) Service: ready state", source);
					_readyEvent.Set();
					break;
				case EChannelState.Closed:
                    LogFile.AppendToLog(2, "({0}) Service: closed", source);
					// A close after error text was gathered also signals the error handle, so a
					// waiter sees the failure even if it only checked for close.
					if (!String.IsNullOrEmpty(_errorMessage))
					{
						_errorEvent.Set();
					}
					_closedEvent.Set();
                    if (OnAgentClosedEvent != null)
                        OnAgentClosedEvent(this, null);
					break;
				case EChannelState.Error:
					// Appends rather than replaces, so channel and process errors accumulate into
					// one message for later exceptions.
					_errorMessage += String.Format("ChannelError: {0}", opt);
                    LogFile.AppendToLog(2, "({0}) Service error: {1}", source, _errorMessage);
                    if (OnAgentErrorEvent != null)
                        OnAgentErrorEvent(this, new AgentErrorEventArgs(
                            string.Format("Channel error: {0}", opt)));
					
					_errorEvent.Set();
					break;
				default:
					// Any state outside Ready, Closed and Error throws inside the callback of the
					// service.
					throw new CommonException ("Unknown channel state {0}", st.ToString());
			}
		}
		
		
		void co_Service_ProcessOutputEvent (string source, string output)
		{
            LogFile.AppendToLog(2, "({0}) Service output: {1}", source, output);
			ProcessData(output);
		}

        void co_Service_ProcessErrorEvent(string source, string error)
        {
            LogFile.AppendToLog(2, "({0}) Service error: {1}", source, error);
		    // Only the filtered text is kept for exceptions; subscribers still get the full error
		    // including "--tr:" lines.
		    _errorMessage += RemoveTracesFromError(error);
            if (OnAgentErrorEvent != null)
                OnAgentErrorEvent(this, new AgentErrorEventArgs(error));
        }

	    /// <summary>
	    /// Removes all lines that starts with --tr:
	    /// --tr: lines contains info about too long path lengths that doesn't provide critical info
	    /// </summary>
	    private string RemoveTracesFromError(string multiLineError)
	    {
	        // Splits on "\n" only, so a trailing "\r" stays on each line; a "--tr:" line is still
	        // dropped because the check is on the start.
	        var errors = multiLineError.Split(new[] {"\n"}, StringSplitOptions.RemoveEmptyEntries);
            var newError = new StringBuilder();
            foreach(var error in errors)
            {
                if (error.StartsWith("--tr:")) {
                    continue;
                }
                newError.Append(error + Environment.NewLine);
            }
	        return newError.ToString();
	    }

		abstract protected void ProcessData (string data);
		
		#endregion
		
		
		protected void Write(string data)
		{
			_serviceImpl.Send(data);
		}
		
		public virtual void WaitReadyState()
		{
			int res = WaitHandle.WaitAny(new WaitHandle[] { _readyEvent, _errorEvent, _closedEvent }, DEFAULT_TIMEOUT, false);
			if(res == WaitHandle.WaitTimeout)
			{
				throw new CommonException("Timeout to start agent");
			}
			if(res != 0)
			{
				throw new CommonException("Agent failed to start: {0}", _errorMessage);
			}
		}
		
		protected virtual CompletionReason WaitForCompletion(out int eventNumber, params EventWaitHandle[] optionalEvents)
		{
			return WaitForCompletion(out eventNumber, System.Threading.Timeout.Infinite, optionalEvents);
		}
		
		/// <summary>
		/// Handles 0 and 1 are always the closed and error events; optional events start at 2 and
		/// eventNumber is reported without that offset, so the first optional event gives 0.
		/// </summary>
		protected virtual CompletionReason WaitForCompletion(out int eventNumber, int timeout, params EventWaitHandle[] optionalEvents)
		{
			WaitHandle[] hArray;
			if(optionalEvents != null)
			{
				hArray = new WaitHandle[2 + optionalEvents.Length];
				optionalEvents.CopyTo(hArray, 2);
			}
			else
			{
				hArray = new WaitHandle[2];
			}

			// Corrent numbering of optional events 0 and 1 are _closed and _error events
			// number of _optional_ event is returned in eventNumber. So the rest of logic
			// downstream should not take care of shifting
			eventNumber = 0;
			hArray[0] = _closedEvent;
			hArray[1] = _errorEvent;
	
			// WaitAny returns the lowest signalled index, so a close wins over an error set at the
			// same time, and both win over optional events.
			int res = WaitHandle.WaitAny(hArray, timeout, false);
			switch (res)
			{
				case 0:
					return CompletionReason.Closed;
				case 1:
                    return CompletionReason.Error;
				case WaitHandle.WaitTimeout:
					// A timeout throws instead of returning a reason.
					throw new TimeoutException("Completion timeout occured");
			}	
			eventNumber = res - 2;
			return CompletionReason.Optional;
		}

		public virtual void Dispose()
		{
			try
			{
				// Exceptions from disposing the service are logged and swallowed so disposal never
				// throws.
				_serviceImpl.Dispose();
			}
			catch (Exception ex) 
			{
				CCatcher.Write(ex);
			}
		}
	}
}
