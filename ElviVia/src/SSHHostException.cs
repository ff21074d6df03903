using System;

namespace ElviVia
{
	/// <summary>
	/// The SSH host cannot be reached or does not complete the SSH handshake.
	/// </summary>
	public class SSHHostException : Exception
	{
		public SSHHostException(string msg, Exception innerException) : base(msg, innerException)
		{
		}
	}
}
