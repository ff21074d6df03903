// Stand-in for the licence engine COM library "veComLic" that the job engine (005 CLicenseValidator,
// CLicenseManager) calls. The real engine, its licence files and its registry data are not in the
// tree. This stand-in holds no licence and never grants one: every check reports an empty licence,
// it has no licence properties, and installing a licence fails. The licence checks of the program
// therefore stop every licensed job, as they would on a machine without a licence.
using System;

namespace veComLic
{
	/// <summary>
	/// Licence states the engine reports. The LIC_ names are those CLicenseValidator checks; the
	/// others those CLicenseManager checks.
	/// </summary>
	public enum LicStatus
	{
		LIC_Empty,
		LIC_Cheating,
		LIC_EvalFinished,
		LIC_ExpirationElapsed,
		LIC_Ok,
		LIC_EvalInProgress,
		LIC_ExpireAlarm,
		NoError,
		TempLicenseCorrupted,
		EvaluationPeriodElapsed,
		ExpirationPeriodElapsed,
		EvaluationLicense,
		RentalLicense,
		PermanentLicense
	}

	/// <summary>
	/// Kind of the loaded licence; without a licence there is none.
	/// </summary>
	public enum LicType
	{
		NoLicense
	}

	public class CLicClass
	{
		private string _source = string.Empty;

		/// <summary>
		/// Reads the installed licence; there is none.
		/// </summary>
		public void InitFromRegistry()
		{
			_source = "registry";
		}

		/// <summary>
		/// Notes the file offered; the stand-in reads no licence from it.
		/// </summary>
		public void InitFromFile(string fileName)
		{
			_source = fileName;
		}

		public void Install()
		{
			throw new InvalidOperationException(string.Format("No licence can be installed from \"{0}\"", _source));
		}

		/// <summary>
		/// Always an empty licence with no days left.
		/// </summary>
		public LicStatus CheckProduct(out int daysLeft)
		{
			daysLeft = 0;
			return LicStatus.LIC_Empty;
		}

		/// <summary>
		/// An empty licence has no properties.
		/// </summary>
		public string get_Props(string name)
		{
			return string.Empty;
		}

		public LicType Type
		{
			get { return LicType.NoLicense; }
		}
	}
}
