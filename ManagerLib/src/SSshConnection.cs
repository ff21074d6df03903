using System;
using DBManager;
using CommonTools;
using ElviVia;

namespace SyraVo
{
	public static class SSshConnection
	{
		/// <summary>
		/// Opens the service console connection from the host's stored SSH credentials; like
		/// SSoapConnection.Create it refuses hosts without saved credentials.
		/// </summary>
		public static CSshConnection Create(CDBHost host)
		{
			CDBSshCreds creds = host.SshCreds;

			if (!creds.Enabled)
				throw new CommonException("Service console credentials are not set for the host \"{0}\"", host.Name);

			if (!creds.IsPasswordSet())
				throw new CommonException("Host service console credentials are not available. Please open \"{0}\" host properties, enter credentials and make sure that the \"Save password\" checkbox is selected.", host.Name);

			return new CSshConnection(host.Name, creds.Port, creds.User, creds.Password, creds.ElevateRoot, creds.RootPassword, creds.AutoSudo);
		}
	}
}
