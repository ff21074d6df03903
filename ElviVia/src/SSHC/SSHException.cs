using System;

namespace ElviVia.SSHC
{
	/// <summary>
	/// SSH protocol failure: authentication, a broken session or a channel that cannot be used.
	/// </summary>
	public class SSHException : Exception
	{
		public SSHException(string message) : base(message)
		{
		}

		public SSHException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
