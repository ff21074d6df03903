using System;

namespace ElviVia
{
	/// <summary>
	/// Exception, thrown by SCPProtocol when a transfer fails
	/// </summary>
	public class SCPException : Exception
	{
		public SCPException(string msg) : base(msg)
		{
		}
	}
}
