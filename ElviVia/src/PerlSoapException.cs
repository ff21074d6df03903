using System;

namespace ElviVia
{
	/// <summary>
	/// Exception, thrown by PerlSoapProtocol
	/// </summary>
	public class PerlSoapException : Exception
	{
		public PerlSoapException(string msg) : base(msg)
		{
		}

		/// <summary>
		/// Argument order is reversed compared with Exception(message, inner).
		/// </summary>
		public PerlSoapException(Exception innerException, string message) : base(message, innerException)
		{
		}
	}
}
