// Stand-in for the COM library CylenoGuestAgentCtrlLib, which installs and drives a service on a
// remote Windows host (remote console) and freezes a Windows guest with VSS. Neither remote Windows
// hosts nor guests nor COM can be had here, so this plain stand-in carries only the members that
// AgentProvider calls: connecting (for the remote console, already creating the connection)
// fails the way the library fails for a host it cannot reach, and the code's own error paths take
// it from there.
using System;
using System.Runtime.InteropServices;

namespace CylenoGuestAgentCtrlLib
{
	public enum ECylenoGuestAgentLogLevel
	{
		eLogLevelDebug,
	}

	public enum ECylenoRemoteConsoleChannelState
	{
		cstClosed,
		cstError,
		cstReady,
	}

	public enum ECylenoGuestAgentState
	{
		eUninstalled,
		eInstalled,
		eRunning,
	}

	public enum ECylenoVssFreezeState
	{
		eMacVssFreeze_None,
		eMacVssFreeze_InProgress,
		eMacVssFreeze_Failure,
		eMacVssFreeze_Completed,
	}

	public interface ICylenoGuestMetrics
	{
		void GetOsBuild(out ushort major, out ushort minor);
		int OsType { get; }
		int OsPlatform { get; }
		bool Supported { get; }
	}

	public interface ICylenoGAInstaller
	{
		object PluginSpecificInfo { get; }
		ICylenoGuestMetrics CollectGuestMetrics();
		ECylenoGuestAgentState GetGateState();
		void Install();
		void RunGate();
		void Uninstall();
	}

	public interface ICylenoRemoteConsoleInstallInfo
	{
		void AddAgentPckgFile(string fullPath, string name);
		bool AgentAutoUninstall { get; set; }
		string AgentExecPath { get; set; }
		string AgentSvcName { get; set; }
		string AgentWorkingDir { get; set; }
	}

	public interface ICylenoRemoteConsoleCtrl
	{
		int Start(string args);
		void Send(string text);
	}

	public interface ICylenoVssGACtrl
	{
		void Freeze();
		void Unfreeze();
		ECylenoVssFreezeState FreezeState { get; }
		void GetFreezeError(out int code, out string message);
	}

	public delegate void ICylenoRemoteConsoleEvt_OnStdOutputEvtEventHandler(string bstrData);
	public delegate void ICylenoRemoteConsoleEvt_OnStdErrorEvtEventHandler(string bstrErrDescr);
	public delegate void ICylenoRemoteConsoleEvt_OnChannelStateChangedEvtEventHandler(ECylenoRemoteConsoleChannelState enChannelState, string bstrOptionalData);

	/// <summary>
	/// The console control object, which is also the source of the console's events.
	/// </summary>
	public class CylenoRemoteConsoleEvtClass : ICylenoRemoteConsoleCtrl
	{
		public event ICylenoRemoteConsoleEvt_OnStdOutputEvtEventHandler OnStdOutputEvt;
		public event ICylenoRemoteConsoleEvt_OnStdErrorEvtEventHandler OnStdErrorEvt;
		public event ICylenoRemoteConsoleEvt_OnChannelStateChangedEvtEventHandler OnChannelStateChangedEvt;

		public int Start(string args)
		{
			throw Unreachable();
		}

		public void Send(string text)
		{
			throw Unreachable();
		}

		internal static COMException Unreachable()
		{
			// RPC_S_SERVER_UNAVAILABLE, what the library reports for a host it cannot reach.
			return new COMException("The RPC server is unavailable: no remote Windows host can be reached from here", unchecked((int)0x800706BA));
		}
	}

	public interface CylenoRemoteConsoleConnection
	{
		void InitLogging(ECylenoGuestAgentLogLevel level, string path);
		void Connect(string server, string user, string password);
		ICylenoGAInstaller Installer { get; }
		object Ctrl { get; }
	}

	public class CylenoRemoteConsoleConnectionClass : CylenoRemoteConsoleConnection
	{
		// Fails already here: the caller hands any connection it got to Marshal.ReleaseComObject,
		// which refuses an object that is not COM and would hide this error.
		public CylenoRemoteConsoleConnectionClass()
		{
			throw CylenoRemoteConsoleEvtClass.Unreachable();
		}

		public void InitLogging(ECylenoGuestAgentLogLevel level, string path)
		{
		}

		public void Connect(string server, string user, string password)
		{
			throw CylenoRemoteConsoleEvtClass.Unreachable();
		}

		public ICylenoGAInstaller Installer
		{
			get { throw CylenoRemoteConsoleEvtClass.Unreachable(); }
		}

		public object Ctrl
		{
			get { throw CylenoRemoteConsoleEvtClass.Unreachable(); }
		}
	}

	public interface CylenoVssGAConnection
	{
		void InitLogging(ECylenoGuestAgentLogLevel level, string path);
		void Connect(string server, string user, string password);
		void Disconnect();
		ICylenoGAInstaller Installer { get; }
		object Ctrl { get; }
	}

	public class CylenoVssGAConnectionClass : CylenoVssGAConnection
	{
		public void InitLogging(ECylenoGuestAgentLogLevel level, string path)
		{
		}

		public void Connect(string server, string user, string password)
		{
			throw CylenoRemoteConsoleEvtClass.Unreachable();
		}

		public void Disconnect()
		{
		}

		public ICylenoGAInstaller Installer
		{
			get { throw CylenoRemoteConsoleEvtClass.Unreachable(); }
		}

		public object Ctrl
		{
			get { throw CylenoRemoteConsoleEvtClass.Unreachable(); }
		}
	}
}
