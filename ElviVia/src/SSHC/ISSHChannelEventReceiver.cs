using System;

namespace ElviVia.SSHC
{
	/// <summary>
	/// Receives the events of one SSH channel. The channel calls these from one thread per channel, in
	/// order: OnChannelReady first, then data, then OnChannelEOF and OnChannelClosed. OnWindowAdjust
	/// follows each Transmit, once the data has been handed to the server.
	/// </summary>
	public interface ISSHChannelEventReceiver
	{
		void OnData(byte[] data, int offset, int length);
		void OnExtendedData(int type, byte[] data);
		void OnChannelClosed();
		void OnChannelEOF();
		void OnChannelError(Exception error, string msg);
		void OnChannelReady();
		void OnMiscPacket(byte packet_type, byte[] data, int offset, int length);
		void OnWindowAdjust(int windowSize);
	}
}
