using System;
using System.Collections.Generic;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace ElviVia.SSHC
{
	/// <summary>
	/// One authenticated SSH session, the transport that channels are opened on.
	/// </summary>
	public class SSHConnection
	{
		private readonly SshClient _client;
		private bool _closed;
		private readonly List<SSHChannel> _channels = new List<SSHChannel>();

		/// <summary>Transport failure of the session (the text of the error).</summary>
		internal event TransportErrorDelegate TransportError;

		internal SSHConnection(SshClient client)
		{
			_client = client;
			_client.ErrorOccurred += Client_ErrorOccurred;
		}

		internal SshClient Client
		{
			get { return _client; }
		}

		public bool IsClosed
		{
			get { return _closed || !_client.IsConnected; }
		}

		private void Client_ErrorOccurred(object sender, ExceptionEventArgs e)
		{
			TransportErrorDelegate handler = TransportError;
			if (handler != null)
			{
				handler(e.Exception.Message);
			}
		}

		/// <summary>
		/// Ends the session; its open channels see their streams end and close.
		/// </summary>
		internal void Close()
		{
			if (_closed)
			{
				return;
			}
			_closed = true;
			try
			{
				_client.Disconnect();
			}
			catch (Exception)
			{
			}
			_client.Dispose();

			List<SSHChannel> channels;
			lock (_channels)
			{
				channels = new List<SSHChannel>(_channels);
			}
			foreach (SSHChannel channel in channels)
			{
				channel.Abort();
			}
		}

		internal void Add(SSHChannel channel)
		{
			lock (_channels)
			{
				_channels.Add(channel);
			}
		}

		internal void Remove(SSHChannel channel)
		{
			lock (_channels)
			{
				_channels.Remove(channel);
			}
		}
	}
}
