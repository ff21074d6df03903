/*
 * Wraps a COM console control for an agent on a remote machine. It re-raises the control's stdout,
 * stderr and channel-state callbacks as .NET events tagged 'remote', and passes Start and Send
 * straight through. _control and _controlEvents refer to the same object cast to two types, and
 * Dispose releases both.
 */
namespace AgentProvider
{
    using System;
    using System.Runtime.InteropServices;

    public class CRemoteAgentConnection : IDisposable
    {
        /// <summary>
        /// Each event is raised only if it has subscribers, with 'remote' as the source name.
        /// </summary>
        public event ProcessOutputDelegate OnProcessOutputEvent;
        public event ProcessErrorDelegate OnProcessErrorEevnt;
        public event ChannelStateChangedDelegate OnChannelStateChangedEvent;

        /// <summary>
        /// The console control is also the source of the console's events; its three callbacks are
        /// hooked here.
        /// </summary>
        public CRemoteAgentConnection(CylenoGuestAgentCtrlLib.ICylenoRemoteConsoleCtrl control)
        {
            _control = control;
            _controlEvents = (CylenoGuestAgentCtrlLib.CylenoRemoteConsoleEvtClass)control;
            _controlEvents.OnStdOutputEvt += RemoteEvents_OnStdOutputEvt;
            _controlEvents.OnStdErrorEvt += RemoteEvents_OnStdErrorEvt;
            _controlEvents.OnChannelStateChangedEvt += RemoteEvents_OnChannelStateChangedEvt;
        }

        private void RemoteEvents_OnStdOutputEvt(string bstrData)
        {
            if (null != OnProcessOutputEvent)
            {
                OnProcessOutputEvent("remote", bstrData);
            }
        }
		
        private void RemoteEvents_OnStdErrorEvt(string bstrErrDescr)
        {
            if (null != OnProcessErrorEevnt)
            {
                OnProcessErrorEevnt("remote", bstrErrDescr);
            }
        }
		
        /// <summary>
        /// Maps the console's channel states onto EChannelState. An unknown value throws
        /// InvalidDataException from inside the callback, and no event is raised.
        /// </summary>
        private void RemoteEvents_OnChannelStateChangedEvt(CylenoGuestAgentCtrlLib.ECylenoRemoteConsoleChannelState enChannelState, string bstrOptionalData)
        {
            EChannelState s;
            switch (enChannelState)
            {
                case CylenoGuestAgentCtrlLib.ECylenoRemoteConsoleChannelState.cstClosed:
                    s = EChannelState.Closed;
                    break;
                case CylenoGuestAgentCtrlLib.ECylenoRemoteConsoleChannelState.cstError:
                    s = EChannelState.Error;
                    break;
                case CylenoGuestAgentCtrlLib.ECylenoRemoteConsoleChannelState.cstReady:
                    s = EChannelState.Ready;
                    break;
                default:
                    throw new System.IO.InvalidDataException("wrong channel state");
            }
            if (null != OnChannelStateChangedEvent)
            {
                OnChannelStateChangedEvent("remote", s, bstrOptionalData);
            }
        }

        public int Start(string args)
        {
            return _control.Start(args);
        }

		public void Send(string text)
		{
            _control.Send(text);
		}

        /// <summary>
        /// Releases each COM object through its IUnknown and nulls the field, so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (null != _controlEvents)
            {
                Marshal.Release(Marshal.GetIUnknownForObject(_controlEvents));
                _controlEvents = null;
            }
            if (null != _control)
            {
                Marshal.Release(Marshal.GetIUnknownForObject(_control));
                _control = null;
            }
        }

        private CylenoGuestAgentCtrlLib.ICylenoRemoteConsoleCtrl _control;
        private CylenoGuestAgentCtrlLib.CylenoRemoteConsoleEvtClass _controlEvents;
    }
}
