/*
 * Freezes a guest VM's file systems through the VSS guest agent. The constructor connects to the
 * guest, checks that the guest OS is supported, and installs the agent or starts an installed one
 * before taking its control interface. Freeze requests a freeze and polls until the agent reports
 * completion, failure or a timeout; Unfreeze releases it. Dispose uninstalls the agent and
 * disconnects, logging failures instead of throwing.
 */
using System;
using System.Threading;
using CylenoGuestAgentCtrlLib;
using IxreRex;
using CommonTools;

namespace AgentProvider
{
	public class CVssFreezer : IDisposable
	{
		private CylenoVssGAConnection _connection;
		private ICylenoGAInstaller    _installer;
		private ICylenoVssGACtrl      _control;
		/// <summary>
		/// Set once Freeze completes and cleared once Unfreeze succeeds; Unfreeze uses it to detect
		/// a freeze that has gone.
		/// </summary>
		private bool                 _frozen;

		public CVssFreezer(CGuestOs guestOs, string vmUser, string vmPassword)
		{
			LogFile.AppendToLog(1, "VSSFreezer: Initializing VSS guest agent connection");
			_connection = new CylenoVssGAConnectionClass();
			_connection.InitLogging(ECylenoGuestAgentLogLevel.eLogLevelDebug, LogFile.Info.FullName);

			Connect(_connection, guestOs, vmUser, vmPassword);

			_installer = _connection.Installer;

			LogFile.AppendToLog(1, "VSSFreezer: Collecting guest metrics");
			ICylenoGuestMetrics metrics = _installer.CollectGuestMetrics();
			ushort major, minor;
			metrics.GetOsBuild(out major, out minor);

			LogFile.AppendToLog(1, "VSSFreezer: Guest operation system: type {0}, platform {1}, version {2}.{3} ", metrics.OsType, metrics.OsPlatform, major, minor);

			if (!metrics.Supported)
			{
				throw new CommonTools.CommonException("VSSFreezer: Guest operation system is not supported, type {0}, platform {1}, version {2}.{3} ", metrics.OsType, metrics.OsPlatform, major, minor);
			}

			// Any state other than uninstalled or installed is used as found, with no install or
			// run step.
			ECylenoGuestAgentState state = _installer.GetGateState();

			if (state == ECylenoGuestAgentState.eUninstalled)
			{
				LogFile.AppendToLog(1, "VSSFreezer: Installing agent");
				_installer.Install();
			}
			else if (state == ECylenoGuestAgentState.eInstalled)
			{
				LogFile.AppendToLog(1, "VSSFreezer: Running agent");
				_installer.RunGate();
			}

			_control = (ICylenoVssGACtrl)_connection.Ctrl;
		}

		private static void Connect(CylenoVssGAConnection connection, CGuestOs guestOs, string vmUser, string vmPassword)
		{
			CExceptionContainer exc = new CExceptionContainer();
			try
			{
				if (guestOs.IpAddress.Length != 0 && guestOs.IpAddress != "0.0.0.0")
				{
					LogFile.AppendToLog(1, "VSSFreezer: Connecting to \"{0}\", user \"{1}\"", guestOs.IpAddress, vmUser);
					connection.Connect(guestOs.IpAddress, vmUser, vmPassword);
					return;
				}
			}
			catch (Exception e)
			{
				CommonTools.CCatcher.Write(e);
				exc.Add(e);
			}

			System.Collections.Generic.List<CNicInfo> nics = guestOs.NicInfos;
			foreach (CNicInfo i in nics)
			{
				//skip disconnected nics
				if (!i.Connected)
				{
					LogFile.AppendToLog(1, "VSSFreezer: Skipping NIC \"{0}\" (Network \"{1}\") since it is disconnected", i.MacAddress, i.Network);
					continue;
				}

				System.Collections.Generic.List<string> addresses = i.IpAddresses;
				foreach (string s in addresses)
				{
					try
					{
						if (s.Length != 0 && s != "0.0.0.0")
						{
							LogFile.AppendToLog(1, "VSSFreezer: Connecting to \"{0}\", user \"{1}\"", s, vmUser);
							connection.Connect(s, vmUser, vmPassword);
							return;
						}
					}
					catch (Exception e)
					{
						CommonTools.CCatcher.Write(e);
						exc.Add(e);
					}
				}
			}

			if (!exc.Empty)
			{
				throw new CommonTools.CommonException("VSSFreezer: Failed to connect. Errors:{0}\"{1}\"", Environment.NewLine, exc.ToString());
			}

			// Reached only when no usable address was tried at all.
			throw new CommonTools.CommonException("VSSFreezer: Failed to connect. IP address not found.");
		}

		public void Freeze()
		{
			LogFile.AppendToLog(1, "VSSFreezer: Freezing");
			_control.Freeze();

			// Milliseconds waited so far, compared directly with VssPreparationTimeout and shown
			// in whole seconds.
			int timeout = 0;
			while (true)
			{
				ECylenoVssFreezeState freezeState = _control.FreezeState;
				switch (freezeState)
				{
					case ECylenoVssFreezeState.eMacVssFreeze_None:
						throw new CommonTools.CommonException("VSSFreezer: State is none");

					case ECylenoVssFreezeState.eMacVssFreeze_Failure:
						{
							int code;
							string msg;
							_control.GetFreezeError(out code, out msg);
							throw new CommonTools.CommonException("VSSFreezer: {0} {1}", code, msg);
						}

					case ECylenoVssFreezeState.eMacVssFreeze_Completed:
						_frozen = true;
						LogFile.AppendToLog(1, "VSSFreezer: Frozen in {0}sec", timeout/1000);
						return;
				}

				// Example: with a limit of 5000, the state is polled at 0, 1000, ... and 5000 ms,
				// and the sixth poll throws if the freeze is still pending.
				if (timeout >= SOptions.Instance.VssPreparationTimeout)
					throw new CommonTools.CommonException("VSSFreezer: Failed to prepare guest, wait timeout {0} sec", timeout/1000);

				Thread.Sleep(1000);
				timeout += 1000;
			}
		}

		public ECylenoVssFreezeState FreezeState
		{
			get { return _control.FreezeState; }
		}

		public void Unfreeze()
		{
			LogFile.AppendToLog(1, "VSSFreezer: Unfreezing");
			// A freeze that had completed and now reads None has been lost, so this throws instead
			// of unfreezing; without a prior freeze, Unfreeze is still sent.
			if (_frozen && _control.FreezeState == ECylenoVssFreezeState.eMacVssFreeze_None)
				throw new CommonTools.CommonException("VSSFreezer: Failed to freeze guest, wait timeout");

			_control.Unfreeze();
			_frozen = false;
		}

		/// <summary>
		/// Each field is nulled after its step, so a second Dispose does nothing; Uninstall runs
		/// whether this instance installed the agent or found it already installed.
		/// </summary>
		public void Dispose()
		{
			_control = null;
			if (null != _installer)
			{
				try
				{
					LogFile.AppendToLog(1, "VSSFreezer: Uninstalling agent");
					_installer.Uninstall();
				}
				catch (Exception e)
				{
					CommonTools.CCatcher.Write(e);
				}
				_installer = null;
			}

			if (null != _connection)
			{
				try
				{
					LogFile.AppendToLog(1, "VSSFreezer: Disconnecting");
					_connection.Disconnect();
				}
				catch (Exception e)
				{
					CommonTools.CCatcher.Write(e);
				}
				_connection = null;
			}
		}

	}
}
