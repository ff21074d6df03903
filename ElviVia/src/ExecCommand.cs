using System;
using System.IO;
using System.Text;
using System.Threading;
using ElviVia.SSHC;

namespace ElviVia
{
	/// <summary>
	/// Runs one command with no input and gathers its stdout (Answer) and stderr (StdError).
	/// </summary>
	public class ExecCommand : IExecProtocol, ISSHChannelEventReceiver, IDisposable
	{
		private readonly string _command;
		private SSHChannel _channel;
		private readonly MemoryStream _answer = new MemoryStream();
		private readonly MemoryStream _stdError = new MemoryStream();
		private readonly ManualResetEvent _done = new ManualResetEvent(false);

		public ExecCommand(string command)
		{
			_command = command;
		}

		/// <summary>
		/// Waits until the command has ended and its channel is closed.
		/// </summary>
		public void WaitUntilDone()
		{
			_done.WaitOne();
		}

		public string Answer
		{
			get { return Encoding.UTF8.GetString(_answer.ToArray()); }
		}

		public string StdError
		{
			get { return Encoding.UTF8.GetString(_stdError.ToArray()); }
		}

		#region IExecProtocol Members

		public ISSHChannelEventReceiver EventReceiver
		{
			get { return this; }
		}

		public string Command
		{
			get { return _command; }
		}

		public SSHChannel SshChannel
		{
			get { return _channel; }
			set { _channel = value; }
		}

		public void Close()
		{
			SSHChannel channel = _channel;
			if (channel != null && !channel.Connection.IsClosed)
			{
				channel.Close();
			}
			_channel = null;
		}

		#endregion

		#region ISSHChannelEventReceiver Members

		public void OnData(byte[] data, int offset, int length)
		{
			_answer.Write(data, offset, length);
		}

		public void OnExtendedData(int type, byte[] data)
		{
			_stdError.Write(data, 0, data.Length);
		}

		public void OnChannelClosed()
		{
			_channel = null;
			_done.Set();
		}

		public void OnChannelEOF()
		{
		}

		public void OnChannelError(Exception error, string msg)
		{
			byte[] text = Encoding.UTF8.GetBytes(msg);
			_stdError.Write(text, 0, text.Length);
		}

		public void OnChannelReady()
		{
			// The command gets no input.
			_channel.SendEOF();
		}

		public void OnMiscPacket(byte packet_type, byte[] data, int offset, int length)
		{
		}

		public void OnWindowAdjust(int windowSize)
		{
		}

		#endregion

		public void Dispose()
		{
			Close();
		}
	}
}
