/*
 * Enforces a product license held in the registry: the constructor loads it and throws through
 * CLicenseException when its status is empty, corrupted, past evaluation, expired or unrecognized.
 * LicenseHost then assigns a host's hardware record to the free or the licensed CPU pool. It
 * fetches the hardware info over a SOAP connection while it holds a machine mutex for that host. A
 * host already recorded by UUID only has its edition updated. A new host goes into the first pool
 * whose CPU count plus the host's CPUs stays within the limit read from the license properties.
 */
using System;
using System.Collections.Generic;
using DBManager;
using IxreRex;
using CommonTools;

namespace SyraVo
{
	public class CLicenseValidator
	{
		private CDBManager _man;
		private veComLic.CLicClass _lic;


		public CLicenseValidator(CDBManager man)
		{
			_man = man;
			_lic = new veComLic.CLicClass();
			// Validate reads from _lic, so the registry load must come first, and a bad status
			// makes the constructor itself throw.
			_lic.InitFromRegistry();
			Validate();
		}

		private bool IsFreeHostEdition(CSoapConnection conn)
		{
			return (conn.GetLicenseEdition() == CSoapConnection.ELicenseEdition.LicenseEditionCylenoESXiFree);
		}

		public void LicenseHost(CDBHost host)
		{
			// Hosts of any other type return here and take no CPUs from either pool.
			if (!host.IsEsx() && !host.IsESXi())
				return;
			
			using (MachineMutex mmutex = new MachineMutex("LicenseValidator", host.Name, true, 60))
			using (CSoapConnection conn = SSoapConnection.Create(host.GetSoapConnHost()))
			{
				List<CHostHardwareInfo> hi = conn.GetHardwareInfo();

				// Through a connection host for which IsVc is true, the entry is picked by name
				// and is always counted as Licensed. A direct connection uses the first list entry
				// and the edition that connection reports.
				if (host.GetSoapConnHost().IsVc())
					LicenseHost(FindInfoByHostName(hi, host.Name), CDBLicensedHost.EEdition.Licensed);
				else
					LicenseHost(hi[0], IsFreeHostEdition(conn)? CDBLicensedHost.EEdition.Free: CDBLicensedHost.EEdition.Licensed);
			}
		}

		void LicenseHost(CHostHardwareInfo info, CDBLicensedHost.EEdition edition)
		{
			CDBLicensedHost.Load(_man);

			CDBLicensedHost licHost = CDBLicensedHost.FindByUUID(_man, info.Uuid);

			if (null == licHost)
			{
				// Example: with a free limit of 4 and 2 free CPUs already recorded, a 2-CPU free
				// host fits (2 + 2 <= 4), but a 4-CPU one falls through to the licensed pool
				// check.
				if (edition == CDBLicensedHost.EEdition.Free &&
				CDBLicensedHost.CalcCPU(_man, CDBLicensedHost.EEdition.Free) + info.Cpu <= GetIntProperty("Number of free ESXi CPUs"))
				{
					CDBLicensedHost.Create(_man, info.Uuid, info.Name, info.Cpu, CDBLicensedHost.EEdition.Free);
					return;
				}
				
				if (CDBLicensedHost.CalcCPU(_man, CDBLicensedHost.EEdition.Licensed) + info.Cpu <= GetIntProperty ("Number of CPUs"))
				{
					CDBLicensedHost.Create(_man, info.Uuid, info.Name, info.Cpu, CDBLicensedHost.EEdition.Licensed);
					return;
				}

				CLicenseException.GenerateNotEnoughLicenses();
				return;
			}

			// A known UUID never has its CPUs recounted; only a changed edition is written back.
			if (licHost.Edition != edition)
			{
				licHost.Edition = edition;
				_man.MainDS.UpdateData();
			}
		}

		CHostHardwareInfo FindInfoByHostName(List<CHostHardwareInfo> infos, string name)
		{
			foreach (CHostHardwareInfo i in infos)
			{
				// The match ignores case, and a name that is not found throws instead of returning
				// null.
				if (0 == string.Compare(name, i.Name, true))
					return i;
			}

			throw new CommonException("Can't find hardware info for the host \"{0}\"", name);
		}

		void Validate()
		{
			int days;
			veComLic.LicStatus licStatus = _lic.CheckProduct(out days);

			switch (licStatus)
			{
				case veComLic.LicStatus.LIC_Empty:
					CLicenseException.GenerateEmpty();
					break;
				case veComLic.LicStatus.LIC_Cheating:
					CLicenseException.GenerateCorupted();
					break;
				case veComLic.LicStatus.LIC_EvalFinished:
					CLicenseException.GenerateEvalFinished();
					break;
				case veComLic.LicStatus.LIC_ExpirationElapsed:
					CLicenseException.GenerateExpirationElapsed();
					break;
				case veComLic.LicStatus.LIC_Ok:
					break;
				case veComLic.LicStatus.LIC_EvalInProgress:
					break;
				case veComLic.LicStatus.LIC_ExpireAlarm:
					break;
				default:
					CLicenseException.GenerateUnknown();
					break;
			}
		}

		private int GetIntProperty (string name)
		{
			int result = 0;
			string v = _lic.get_Props (name);

			try
			{
				// Convert.ToInt32 turns a null string into 0; any conversion failure is rethrown
				// as a CommonException that wraps the original.
				result = Convert.ToInt32 (v);
			}
			catch (Exception exc)
			{
				throw new CommonException (exc, "Wrong format of license property");
			}
			return result;
		}

		int MaxLicensedCPU()
		{
			int ret = 0;
			string val = _lic.get_Props("Number of CPUs");
			try
			{
				ret = Convert.ToInt32(val);
			}
			catch (Exception exc)
			{
				throw new CommonException(exc, "Wrong format of license property");
			}

			return ret;
		}

		int MaxFreeESXiCPU()
		{
			int ret = 0;
			string val = _lic.get_Props("Number of free ESXi CPUs");
			try
			{
				ret = Convert.ToInt32(val);
			}
			catch (Exception exc)
			{
				throw new CommonException(exc, "Wrong format of license property");
			}

			return ret;
		}

	}
}
