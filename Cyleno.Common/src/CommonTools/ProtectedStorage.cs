using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonTools
{
	/// <summary>
	/// Keeps secrets such as stored host passwords encrypted with this machine's key (DPAPI, local
	/// machine scope, so the service and the user's programs read the same values), as base64 text.
	/// </summary>
	public static class ProtectedStorage
	{
		public static string PutLocalString(string value)
		{
			byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.LocalMachine);
			return Convert.ToBase64String(data);
		}

		public static string GetLocalString(string protectedValue)
		{
			byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(protectedValue), null, DataProtectionScope.LocalMachine);
			return Encoding.UTF8.GetString(data);
		}

		/// <summary>
		/// An empty string where the stored value cannot be read (never set, or from another machine).
		/// </summary>
		public static string GetLocalStringNoThrow(string protectedValue)
		{
			try
			{
				return GetLocalString(protectedValue);
			}
			catch (Exception ex)
			{
				LogFile.AppendToLog(LogFile.LEVEL_DEBUG, "Failed to read protected string: {0}", ex.Message);
				return string.Empty;
			}
		}
	}
}
