/*
 * Runs an agent command over an SSH exec channel and turns the channel callbacks into the
 * base-class events, using the role name as the source. Start hands the service itself to the
 * connection as the exec protocol; the connection then sets SshChannel and delivers data and state
 * callbacks here. Stdout is split into whole lines, and the first line carrying a PID is
 * remembered so that Dispose can send SIGTERM to the remote process. Dispose also disposes the
 * firewall passed in, which closes the ports it opened.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using ElviVia;

namespace AgentProvider
{
	public class CSshAgentService : CAgentServiceBase, IExecProtocol, ElviVia.SSHC.ISSHChannelEventReceiver
	{
		protected ElviVia.SSHC.SSHChannel _channel;
		protected CSshConnection _connection;
		protected string _command;
		/// <summary>
		/// Stays 0 until a stdout line matches "PID: &lt;digits&gt;"; after that, no later line is
		/// parsed for a PID.
		/// </summary>
		protected int _pid;
		private CEsxFirewall _firewall;
		/// <summary>
		/// Holds the text received after the last newline until the rest of that line arrives.
		/// </summary>
		private string _accumStdoutLineContent;
		private EAgentRole _role;

		public CSshAgentService(string command, CSshConnection conn, CEsxFirewall firewall, EAgentRole role)
		{
			_command = command;
			_connection = conn;
			_pid = 0;
			_firewall = firewall;
			_accumStdoutLineContent = String.Empty;
			_role = role;

			// Transport errors on the shared connection are reported as Error state; Dispose
			// removes this handler.
			_connection.TransportErrorEvent += connection_TransportErrorEvent;
		}
		private void connection_TransportErrorEvent(string error)
		{
			this.RaiseChannelStateChangedEvent("SSH Transport", EChannelState.Error, error);
		}

		public override void Start()
		{
			CommonTools.LogFile.AppendToLog(1, "Starting ESX {0} agent, command \"{1}\"", (_role).ToString(), ((IExecProtocol)this).Command);

			_connection.OpenEXEC(this);
		}

		/// <summary>
		/// Sends each line with its newline as its own transmit call, for example "a\nb" as "a\n"
		/// and then "b". With no channel, nothing is sent.
		/// </summary>
		public override void Send(string cmd)
		{
			if (_channel != null)
			{
				int offset = 0;
				while (offset < cmd.Length)
				{
					int i = cmd.IndexOf('\n', offset);
					if (-1 == i)
					{
						_channel.Transmit(Encoding.UTF8.GetBytes(cmd.Substring(offset)));
						break;
					}
					else
					{
						_channel.Transmit(Encoding.UTF8.GetBytes(cmd.Substring(offset, i + 1 - offset)));
						offset = i + 1;
					}
				}
			}
		}

		public override string HostName
		{
			get
			{
				return _connection.HostName;
			}
		}

		public override bool IsHostRemote
		{
			get
			{
				return true;
			}
		}

		#region ISSHChannelEventReceiver Members

		/// <summary>
		/// Example: chunk "PID: 42\nfoo" raises "PID: 42\n", sets _pid to 42 and keeps "foo" until
		/// a later chunk ends the line.
		/// </summary>
		void ElviVia.SSHC.ISSHChannelEventReceiver.OnData(byte[] data, int offset, int length)
		{
			string sData = System.Text.Encoding.UTF8.GetString(data, offset, length);

			_accumStdoutLineContent += sData;
			while (true)
			{
				int i = _accumStdoutLineContent.IndexOf('\n');
				if (-1 == i)
				{
					break;
				}

				string line = _accumStdoutLineContent.Substring(0, i + 1);

				if (_pid == 0)
				{
					Match m = Regex.Match(line, @"PID:\s(\d+)");
					if (m.Success)
					{
						_pid = Convert.ToInt32(m.Groups[1].Value);
					}
				}

				RaiseProcessOutputEvent((_role).ToString(), line);
				if (i + 1 == _accumStdoutLineContent.Length)
				{
					_accumStdoutLineContent = String.Empty;
				}
				else
				{
					_accumStdoutLineContent = _accumStdoutLineContent.Substring(i + 1);
				}
			}
		}

		/// <summary>
		/// Stderr chunks are raised as received, without line splitting.
		/// </summary>
		void ElviVia.SSHC.ISSHChannelEventReceiver.OnExtendedData(int type, byte[] data)
		{
			string sData = System.Text.Encoding.UTF8.GetString(data);
			RaiseProcessErrorEvent((_role).ToString(), sData);
		}

		void ElviVia.SSHC.ISSHChannelEventReceiver.OnChannelClosed()
		{
			// Close nulls _channel, so after this Dispose no longer sends the kill.
			RaiseChannelStateChangedEvent((_role).ToString(), EChannelState.Closed, "");
			((IExecProtocol)this).Close();
		}

		void ElviVia.SSHC.ISSHChannelEventReceiver.OnChannelError(Exception error, string msg)
		{
			RaiseChannelStateChangedEvent((_role).ToString(), EChannelState.Error, msg);
		}

		void ElviVia.SSHC.ISSHChannelEventReceiver.OnChannelReady()
		{
			RaiseChannelStateChangedEvent((_role).ToString(), EChannelState.Ready, "");
		}

		void ElviVia.SSHC.ISSHChannelEventReceiver.OnChannelEOF()
		{
		}

		void ElviVia.SSHC.ISSHChannelEventReceiver.OnMiscPacket(byte packet_type, byte[] data, int offset, int length)
		{
		}

		void ElviVia.SSHC.ISSHChannelEventReceiver.OnWindowAdjust(int windowSize)
		{
		}

		#endregion
		#region ISSHProtocol Members

		ElviVia.SSHC.ISSHChannelEventReceiver IExecProtocol.EventReceiver
		{
			get { return this; }
		}

		string IExecProtocol.Command
		{
			get
			{
				return _command;
			}
		}

		ElviVia.SSHC.SSHChannel IExecProtocol.SshChannel
		{
			get
			{
				return _channel;
			}
			set
			{
				_channel = value;
			}
		}

		void IExecProtocol.Close()
		{
			// The channel is closed only while its connection is still open, but the reference is
			// dropped in every case.
			if (_channel != null && _channel.Connection != null && !_channel.Connection.IsClosed)
			{
				_channel.Close();
			}
			_channel = null;
		}

		#endregion

		public override void Dispose()
		{
			if (_channel != null)
			{
				try
				{
					// Failure to kill is ignored so that the firewall cleanup and unsubscription
					// still run.
					ExecUtils.RunSU(_connection, "kill -s SIGTERM " + _pid);
				}
				catch (Exception) { }
			}

			if (_firewall != null)
			{
				try
				{
					_firewall.Dispose();
					// Nulled only after a successful dispose; if it throws, a later Dispose tries
					// again.
					_firewall = null;
				}
				catch (Exception e)
				{
					CommonTools.CCatcher.Write(e);
				}
			}

			_connection.TransportErrorEvent -= connection_TransportErrorEvent;
		}
	}
}
