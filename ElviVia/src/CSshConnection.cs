using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using ElviVia.SSHC;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace ElviVia
{
	/// <summary>
	/// SSH connection to a host's console, logged in with a user and password. Protocols run on it
	/// through OpenEXEC. Sessions are cached: Dispose hands the session back for the next connection
	/// with the same credentials, and ClearCache closes every session.
	/// </summary>
	public class CSshConnection : IDisposable
	{
		private const int DEFAULT_PORT = 22;

		private static readonly List<CachedSession> s_sessions = new List<CachedSession>();

		private readonly string _host;
		private readonly int _port;
		private readonly string _user;
		private readonly string _password;
		private readonly bool _elevateToRoot;
		private readonly string _rootPassword;
		private readonly bool _autoSudo;

		private CachedSession _session;
		private IPAddress _remoteIP;
		private IPAddress _localIP;

		public event TransportErrorDelegate TransportErrorEvent;

		/// <summary>
		/// Connects at once. Port 0 means the default SSH port.
		/// </summary>
		/// <exception cref="SSHException">The login is refused.</exception>
		/// <exception cref="SSHHostException">The host does not complete the SSH handshake.</exception>
		/// <exception cref="SocketException">The host cannot be reached.</exception>
		public CSshConnection(string host, int port, string user, string password, bool elevateToRoot, string rootPassword, bool autoSudo)
		{
			_host = host;
			_port = port == 0 ? DEFAULT_PORT : port;
			_user = user;
			_password = password;
			_elevateToRoot = elevateToRoot;
			_rootPassword = rootPassword;
			_autoSudo = autoSudo;

			_session = Acquire(_host, _port, _user, _password);
			_session.Connection.TransportError += Connection_TransportError;
		}

		public string HostName
		{
			get { return _host; }
		}

		/// <summary>
		/// Commands that need root are run through sudo: root rights are asked for and the login is
		/// not root.
		/// </summary>
		public bool NeedToElevate
		{
			get { return _elevateToRoot && _user != "root"; }
		}

		/// <summary>
		/// sudo is enabled for the user (with the root password) only while it is needed.
		/// </summary>
		public bool AutoSudo
		{
			get { return _autoSudo; }
		}

		internal string User
		{
			get { return _user; }
		}

		internal string RootPassword
		{
			get { return _rootPassword; }
		}

		internal SSHConnection Connection
		{
			get { return _session.Connection; }
		}

		/// <summary>
		/// Address of the host on this session's link.
		/// </summary>
		public IPAddress RemoteIP
		{
			get
			{
				ReadEndpoints();
				return _remoteIP;
			}
		}

		/// <summary>
		/// Address of this machine as the host sees it.
		/// </summary>
		public IPAddress LocalIP
		{
			get
			{
				ReadEndpoints();
				return _localIP;
			}
		}

		/// <summary>
		/// Runs the protocol's command on a new exec channel and returns once the channel is open;
		/// the protocol receives the channel's events.
		/// </summary>
		public void OpenEXEC(IExecProtocol protocol)
		{
			SSHChannel channel = new SSHChannel(_session.Connection, protocol.Command, protocol.EventReceiver);
			channel.Start();
			protocol.SshChannel = channel;
			channel.Run();
		}

		/// <summary>
		/// The server tells both ends of the session in SSH_CONNECTION: "client_ip client_port
		/// server_ip server_port".
		/// </summary>
		private void ReadEndpoints()
		{
			if (_remoteIP != null)
			{
				return;
			}
			LibFactory.FullAnswer fa = LibFactory.RunCommand(this, "echo $SSH_CONNECTION");
			string[] parts = fa.Answer.Trim().Split(' ');
			if (parts.Length != 4)
			{
				throw new SSHException(String.Format("Cannot read the session addresses from \"{0}\"", fa.Answer + fa.StdError));
			}
			_localIP = IPAddress.Parse(parts[0]);
			_remoteIP = IPAddress.Parse(parts[2]);
		}

		private void Connection_TransportError(string error)
		{
			TransportErrorDelegate handler = TransportErrorEvent;
			if (handler != null)
			{
				handler(error);
			}
		}

		public void Dispose()
		{
			if (_session == null)
			{
				return;
			}
			_session.Connection.TransportError -= Connection_TransportError;
			lock (s_sessions)
			{
				_session.InUse = false;
			}
			_session = null;
		}

		/// <summary>
		/// Closes all cached sessions, the ones in use included.
		/// </summary>
		public static void ClearCache()
		{
			List<CachedSession> sessions;
			lock (s_sessions)
			{
				sessions = new List<CachedSession>(s_sessions);
				s_sessions.Clear();
			}
			foreach (CachedSession s in sessions)
			{
				s.Connection.Close();
			}
		}

		/// <summary>
		/// An idle cached session with these credentials, or a new one.
		/// </summary>
		private static CachedSession Acquire(string host, int port, string user, string password)
		{
			string key = String.Join("\0", new string[] { host, port.ToString(), user, password });
			lock (s_sessions)
			{
				s_sessions.RemoveAll(delegate(CachedSession s) { return !s.InUse && s.Connection.IsClosed; });
				foreach (CachedSession s in s_sessions)
				{
					if (!s.InUse && s.Key == key)
					{
						s.InUse = true;
						return s;
					}
				}
			}

			CachedSession session = new CachedSession();
			session.Key = key;
			session.Connection = Connect(host, port, user, password);
			session.InUse = true;
			lock (s_sessions)
			{
				s_sessions.Add(session);
			}
			return session;
		}

		private static SSHConnection Connect(string host, int port, string user, string password)
		{
			// The password answers both password and keyboard-interactive logins.
			KeyboardInteractiveAuthenticationMethod kbi = new KeyboardInteractiveAuthenticationMethod(user);
			kbi.AuthenticationPrompt += delegate(object sender, AuthenticationPromptEventArgs e)
			{
				foreach (AuthenticationPrompt prompt in e.Prompts)
				{
					prompt.Response = password;
				}
			};
			ConnectionInfo info = new ConnectionInfo(host, port, user, new PasswordAuthenticationMethod(user, password ?? ""), kbi);

			SshClient client = new SshClient(info);
			try
			{
				client.Connect();
			}
			catch (SshAuthenticationException e)
			{
				client.Dispose();
				throw new SSHException(String.Format("Authentication failed for user \"{0}\" on \"{1}\": {2}", user, host, e.Message), e);
			}
			catch (SocketException)
			{
				client.Dispose();
				throw;
			}
			catch (Exception e)
			{
				client.Dispose();
				throw new SSHHostException(String.Format("Cannot connect to \"{0}:{1}\": {2}", host, port, e.Message), e);
			}
			return new SSHConnection(client);
		}

		private class CachedSession
		{
			public string Key;
			public SSHConnection Connection;
			public bool InUse;
		}
	}
}
