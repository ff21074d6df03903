/*
 * Opens ESX firewall ports through a PerlSoap session over an SSH connection, and closes them
 * again on Dispose. Each open call starts its own SOAP session and checks whether the port is
 * already open in that direction. It opens the port only if it is not, and records the outcome in
 * _openedPorts. ClosePorts later closes only the ports this instance opened, so ports that were
 * already open stay as they were found.
 */
using System;
using System.Collections.Generic;
using ElviVia;
using Cyleno.ESX.XmlFramework;
using CommonTools;

namespace AgentProvider
{
	/// <summary>
	/// Opened is true only when this instance opened the port itself; a port that was already open
	/// is recorded with false so that ClosePorts leaves it alone.
	/// </summary>
	public struct CFirewallPort
	{
		public readonly int Port;
		public readonly bool IsOut;
		public readonly bool Opened;

		public CFirewallPort(int port, bool isOut, bool opened)
		{
			Port = port;
			IsOut = isOut;
			Opened = opened;
		}
	}

	public class CEsxFirewall : IDisposable
	{
		CSshConnection _conn;
		List<CFirewallPort> _openedPorts;

		public CEsxFirewall(CSshConnection conn)
		{
			_conn = conn;
			_openedPorts = new List<CFirewallPort>();
		}

		public void OpenServerPort(int port)
		{
			using (var soap = GetPerlSOAP(_conn))
			{
				LogFile.AppendToLog(1, "Opening incomming port {0}", port);
				_openedPorts.Add(CheckAndOpenPortIn(soap, port));
			}
		}

		public void OpenClientPort(int serverPort)
		{
			using (var soap = GetPerlSOAP(_conn))
			{
				LogFile.AppendToLog(1, "Opening outgoing port {0}", serverPort);
				_openedPorts.Add(CheckAndOpenPortOut(soap, serverPort));
			}
		}

		/// <summary>
		/// Example: if outgoing port 902 is already open, no open command is sent and (902, true,
		/// false) is returned.
		/// </summary>
		static CFirewallPort CheckAndOpenPortOut(PerlSoapProtocol prot, int port)
		{
			if (!ESXManager.CommandFirewall(prot, ESXManager.FirewallOperations.IsPortOpenOut, port))
			{
				ESXManager.CommandFirewall(prot, ESXManager.FirewallOperations.OpenPortOut, port);
				return new CFirewallPort(port, true, true);
			}

			return new CFirewallPort(port, true, false);
		}

		static CFirewallPort CheckAndOpenPortIn(PerlSoapProtocol prot, int port)
		{
			if (!ESXManager.CommandFirewall(prot, ESXManager.FirewallOperations.IsPortOpenIn, port))
			{
				ESXManager.CommandFirewall(prot, ESXManager.FirewallOperations.OpenPortIn, port);
				return new CFirewallPort(port, false, true);
			}

			return new CFirewallPort(port, false, false);
		}

		/// <summary>
		/// A new SOAP session is started just for closing; ports are closed per direction, and
		/// pre-opened entries are skipped.
		/// </summary>
		void ClosePorts()
		{
			using (var soap = GetPerlSOAP(_conn))
			{
				foreach (CFirewallPort port in _openedPorts)
				{
					if (port.Opened)
					{
						if (port.IsOut)
						{
							ESXManager.CommandFirewall(soap, ESXManager.FirewallOperations.ClosePortOut, port.Port);
						}
						else
						{
							ESXManager.CommandFirewall(soap, ESXManager.FirewallOperations.ClosePortIn, port.Port);
						}
					}
				}
			}

			// Emptying the list means a second Dispose sends no close commands.
			_openedPorts.Clear();
		}

		/// <summary>
		/// Only the session start runs inside the MachineMutex for this host; any failure on the
		/// way is wrapped in a CommonException.
		/// </summary>
		static PerlSoapProtocol GetPerlSOAP(CSshConnection conn)
		{
			try
			{
				var f = new LibFactory(conn);

				using (new MachineMutex("perlsoap", conn.HostName, true))
				{
					return f.StartSoapProtocol();
				}
			}
			catch (Exception e)
			{
				throw new CommonException(e, "Faied to start PerlSoap protocol");
			}

		}


		#region IDisposable Members

		public void Dispose()
		{
			ClosePorts();
		}
		#endregion
	}
}
