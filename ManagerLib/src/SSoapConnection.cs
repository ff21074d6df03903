/*
 * Opens SOAP connections from a host's stored credentials and copies what the connection reports
 * back into host records. For a VC host it also finds or creates a child record for each
 * HostSystem entity and links it to the VC host. UpdateHostIfNeeded does this only for a
 * SOAP-compatible connection host whose API version is still Unknown. The NoThrow variant logs any
 * failure instead of propagating it.
 */
using System;
using DBManager;
using CommonTools;
using IxreRex;

namespace SyraVo
{
	public static class SSoapConnection
	{
		public static CSoapConnection Create(CDBHost host)
		{
			CDBSoapCreds creds = host.SoapCreds;

			// Disabled credentials and a missing password fail with separate messages before any
			// connection is attempted.
			if (!creds.Enabled)
				throw new CommonException("Web Service credentials are not set for the host \"{0}\"", host.Name);

			if (!creds.IsPasswordSet())
				throw new CommonException("Host SOAP credentials are not available. Please open \"{0}\" host properties, enter credentials and make sure that the \"Save password\" checkbox is selected.", host.Name);

			return new CSoapConnection(host.Name, creds.Port, creds.User, creds.Password, creds.UseProxy, creds.ProxyIP, creds.ProxyPort);
		}

		public static void UpdateHost(CDBHost host, CSoapConnection conn)
		{
			LogFile.AppendToLog(1, "Updating information for the host\"{0}\"", host.Name);

			// Host types other than these are left unchanged.
			switch (host.Type)
			{
				case CDBHost.EType.VC:
					UpdateVc(host, conn, conn.ViewHost());
					break;
				case CDBHost.EType.ESX:
				case CDBHost.EType.ESXi:
					UpdateEsx(host, conn);
					break;
			}
		}
		
		public static void UpdateVc(CDBHost vcHost, CSoapConnection conn, EntityCollection ec)
		{
			vcHost.Info = conn.About.fullName;
			vcHost.SetApiVersionFromString(conn.About.apiVersion);
			SetHostType(vcHost, conn.HostType);
			AddVcEsxs(vcHost, ec);
			vcHost.Save();
		}

		public static void UpdateEsx(CDBHost esxHost, CSoapConnection conn)
		{
			esxHost.Info = conn.About.fullName;
			esxHost.SetApiVersionFromString(conn.About.apiVersion);
			// A directly connected host gets the fixed reference "ha-host" instead of one taken
			// from an entity list.
			esxHost.Reference = "ha-host";
			SetHostType(esxHost, conn.HostType);
			esxHost.Save();
		}

		static void AddVcEsxs(CDBHost vcHost, EntityCollection ec)
		{
			foreach (SoapEntity e in ec)
			{
				if (e.Type != "HostSystem")
					continue;

				CDBHost h = CDBHost.Find(vcHost.DbManager, e.Name);

				// A new host is created with the type taken from ProductLineId: "esx" gives ESX
				// and any other value gives ESXi. Existing hosts get the same type and fresh info
				// reassigned below.
				if (null == h)
					h = CDBHost.Create (vcHost.DbManager, e.Name, e.Ref, e.ProductLineId == "esx"? CDBHost.EType.ESX: CDBHost.EType.ESXi);

				h.SetParent(vcHost);
				h.Type = e.ProductLineId == "esx" ? CDBHost.EType.ESX : CDBHost.EType.ESXi;
				h.Info = e.FullName;
				h.Reference = e.Ref;
				h.SetApiVersionFromString(e.ApiVersion);
			}
		}
		
		public static void SetHostType(CDBHost host, CSoapConnection.EHostType type)
		{
			switch (type)
			{
				case CSoapConnection.EHostType.Esx:
					host.Type = CDBHost.EType.ESX;
					break;
				case CSoapConnection.EHostType.ESXi:
				// Both ESXi variants are stored as the same type.
				case CSoapConnection.EHostType.ESXiEmbeded:
					host.Type = CDBHost.EType.ESXi;
					break;
				case CSoapConnection.EHostType.Vc:
					host.Type = CDBHost.EType.VC;
					break;
				default:
					throw new CommonException("Unknown host type {0}", type.ToString());
			}
		}

		public static void UpdateHostIfNeeded(CDBHost host)
		{
			CDBHost connHost = host.GetSoapConnHost();

			if (connHost.IsSoapCompatible() && connHost.ApiVersion == CDBHost.EApiVersion.Unknown)
			{
				using (CSoapConnection conn = Create(connHost))
				{
					UpdateHost(connHost, conn);
					connHost.Save();
				}
			}
		}

		public static void UpdateHostIfNeededNoThrow(CDBHost host)
		{
			try
			{
				UpdateHostIfNeeded(host);
			}
			catch (Exception exc)
			{
				CCatcher.Write(exc);
			}
		}
	}
}
