using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Renci.SshNet;

namespace ElviVia.SSHC
{
	/// <summary>
	/// An exec channel: the remote command's stdin is written by Transmit, its stdout and stderr come
	/// back as OnData and OnExtendedData. All events of a channel run one after another on the
	/// channel's own thread, OnChannelReady before any data.
	/// </summary>
	public class SSHChannel
	{
		/// <summary>
		/// Data handed out per OnWindowAdjust. The session does the real flow control inside the
		/// write, so the window a sender sees is this fixed size.
		/// </summary>
		private const int WINDOW_SIZE = 32768;
		private const int SSH_EXTENDED_DATA_STDERR = 1;
		/// <summary>How long Close lets the command end by itself after stdin EOF.</summary>
		private const int CLOSE_WAIT = 3000;

		private readonly SSHConnection _connection;
		private readonly ISSHChannelEventReceiver _receiver;
		private readonly SshCommand _command;
		private IAsyncResult _execution;
		private Stream _input;

		private readonly Queue<ThreadStart> _events = new Queue<ThreadStart>();
		private readonly ManualResetEvent _finished = new ManualResetEvent(false);
		private int _openStreams = 2;
		private bool _closeRequested;

		internal SSHChannel(SSHConnection connection, string command, ISSHChannelEventReceiver receiver)
		{
			_connection = connection;
			_receiver = receiver;
			try
			{
				_command = connection.Client.CreateCommand(command);
			}
			catch (Exception e)
			{
				throw new SSHException("Failed to open exec channel: " + e.Message, e);
			}
		}

		public SSHConnection Connection
		{
			get { return _connection; }
		}

		/// <summary>
		/// The size of the next chunk the server accepts.
		/// </summary>
		public int ServerWindow
		{
			get { return WINDOW_SIZE; }
		}

		/// <summary>
		/// Starts the remote command; its input can be written from here on.
		/// </summary>
		internal void Start()
		{
			try
			{
				_execution = _command.BeginExecute();
				_input = _command.CreateInputStream();
			}
			catch (InvalidOperationException) when (_execution != null)
			{
				// The command has already ended; its output is still delivered.
			}
			catch (Exception e)
			{
				_command.Dispose();
				throw new SSHException("Failed to start \"" + _command.CommandText + "\": " + e.Message, e);
			}
		}

		/// <summary>
		/// Raises OnChannelReady, then starts delivering the command's output.
		/// </summary>
		internal void Run()
		{
			_connection.Add(this);
			Post(_receiver.OnChannelReady);

			Thread dispatcher = new Thread(Dispatch);
			dispatcher.IsBackground = true;
			dispatcher.Name = "SSH channel";
			dispatcher.Start();

			StartReader(_command.OutputStream, false);
			StartReader(_command.ExtendedOutputStream, true);
		}

		public void Transmit(byte[] data)
		{
			Transmit(data, 0, data.Length);
		}

		public void Transmit(byte[] data, int offset, int length)
		{
			if (_input == null)
			{
				throw new SSHException("The channel is closed");
			}
			try
			{
				_input.Write(data, offset, length);
				_input.Flush();
			}
			catch (Exception e)
			{
				throw new SSHException("Failed to send data: " + e.Message, e);
			}
			Post(delegate { _receiver.OnWindowAdjust(WINDOW_SIZE); });
		}

		/// <summary>
		/// Ends the command's input; a command that does not end by itself then is terminated.
		/// OnChannelClosed follows.
		/// </summary>
		public void Close()
		{
			lock (_events)
			{
				if (_closeRequested)
				{
					return;
				}
				_closeRequested = true;
			}
			SendEOF();

			ThreadPool.QueueUserWorkItem(delegate
			{
				if (_finished.WaitOne(CLOSE_WAIT, false))
				{
					return;
				}
				try
				{
					_command.CancelAsync(false, 1000);
				}
				catch (Exception)
				{
				}
				if (!_finished.WaitOne(CLOSE_WAIT, false))
				{
					try
					{
						_command.Dispose();
					}
					catch (Exception)
					{
					}
				}
			});
		}

		/// <summary>
		/// Tells the command that no more input follows.
		/// </summary>
		internal void SendEOF()
		{
			try
			{
				if (_input != null)
				{
					_input.Dispose();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Ends the channel at once, as when its session is gone: its streams end and
		/// OnChannelClosed follows.
		/// </summary>
		internal void Abort()
		{
			try
			{
				_command.Dispose();
			}
			catch (Exception)
			{
			}
		}

		private void StartReader(Stream stream, bool extended)
		{
			Thread reader = new Thread(delegate() { Read(stream, extended); });
			reader.IsBackground = true;
			reader.Name = "SSH channel reader";
			reader.Start();
		}

		private void Read(Stream stream, bool extended)
		{
			byte[] buffer = new byte[WINDOW_SIZE];
			try
			{
				int n;
				while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					byte[] data = new byte[n];
					Buffer.BlockCopy(buffer, 0, data, 0, n);
					if (extended)
					{
						Post(delegate { _receiver.OnExtendedData(SSH_EXTENDED_DATA_STDERR, data); });
					}
					else
					{
						Post(delegate { _receiver.OnData(data, 0, data.Length); });
					}
				}
			}
			catch (Exception e)
			{
				if (!_closeRequested && !_connection.IsClosed)
				{
					Post(delegate { _receiver.OnChannelError(e, e.Message); });
				}
			}

			if (Interlocked.Decrement(ref _openStreams) == 0)
			{
				try
				{
					_command.EndExecute(_execution);
				}
				catch (Exception)
				{
				}
				Post(_receiver.OnChannelEOF);
				Post(_receiver.OnChannelClosed);
				Post(null);
			}
		}

		private void Post(ThreadStart e)
		{
			lock (_events)
			{
				_events.Enqueue(e);
				Monitor.Pulse(_events);
			}
		}

		private void Dispatch()
		{
			while (true)
			{
				ThreadStart e;
				lock (_events)
				{
					while (_events.Count == 0)
					{
						Monitor.Wait(_events);
					}
					e = _events.Dequeue();
				}
				if (e == null)
				{
					break;
				}
				try
				{
					e();
				}
				catch (Exception ex)
				{
					CommonTools.CCatcher.Write(ex);
				}
			}
			_command.Dispose();
			_connection.Remove(this);
			_finished.Set();
		}
	}
}
