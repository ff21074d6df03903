using System;
using ElviVia.SSHC;

namespace ElviVia
{
	/// <summary>
	/// A protocol that runs over one exec channel: CSshConnection.OpenEXEC runs Command, hands the
	/// channel to SshChannel and sends the channel's events to EventReceiver.
	/// </summary>
	public interface IExecProtocol
	{
		ISSHChannelEventReceiver EventReceiver { get; }
		string Command { get; }
		SSHChannel SshChannel { get; set; }
		void Close();
	}

	/// <summary>
	/// Raised when the SSH transport under a connection fails.
	/// </summary>
	public delegate void TransportErrorDelegate(string error);
}
