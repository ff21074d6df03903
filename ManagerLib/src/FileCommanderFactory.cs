/*
 * Chooses the IFileCommander implementation for a host from the protocol that GetActualProtocol
 * returns, and opens the SOAP or SSH connection that the chosen commander wraps.
 */
#region Usings
using System.IO;
using System.Net.NetworkInformation;

using CommonTools;
using DBManager;
using IxreRex;

#endregion Usings

namespace SyraVo
{
	public class FileCommanderFactory
	{
		public static IFileCommander GetCommander(CDBHost host)
		{
			// The one-argument overload always permits NFC.
			return GetCommander(host, true);
		}

		public static IFileCommander GetCommander(CDBHost host, bool allowNfc)
		{
			LogFile.AppendToLog(1, "Creating file commander for the host \"{0}\" (allowNfc: {1})", 
				host.Name,
				allowNfc);

			CDBHost.EProtocol proto = host.GetActualProtocol();

			switch (proto)
			{
				case CDBHost.EProtocol.Local:
					return new WinFileCommander();
					
				case CDBHost.EProtocol.Nfc:
					// When allowNfc is false, an NFC host gets an exception; there is no fallback
					// to another protocol.
					if (!allowNfc)
						throw new CommonException("Unable to establish service console connection with the host \"{0}\". NFC protocol is not allowed.", host.Name);

					return new NfcFileCommander(SSoapConnection.Create(host.GetSoapConnHost()));

				case CDBHost.EProtocol.Ssh:
					return new LinFileCommander(SSshConnection.Create(host));

				case CDBHost.EProtocol.RemoteWin:
					return new RemoteWinFileCommander(host);

				default:
					throw new CommonException("Can't create FileCommander, protocol \"{0}\" is not supported", proto.ToString());
			}
		}
	}
}
