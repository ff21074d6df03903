using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

/// <summary>
/// VBService installer namespace.
/// </summary>
namespace Cyleno.Backup
{
	/// <summary>
	/// CylenoBackup Server installer part.
	/// </summary>
	[RunInstaller(true)]
	public class VBSInstaller : System.Configuration.Install.Installer
	{
		#region Private properties
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ServiceInstaller m_vbsInstaller = null;
		private ServiceProcessInstaller m_vbsProcessInstaller = null;
		#endregion

		/// <summary>
		/// CylenoBackup service installator.
		/// </summary>
		public VBSInstaller()
		{
			// Adds one service installer and one process installer; RunInstaller(true) lets
			// InstallUtil run both, registering an automatically started service under
			// LocalSystem, which needs no user name or password.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_vbsInstaller = new ServiceInstaller();
			this.m_vbsProcessInstaller = new ServiceProcessInstaller();
			// serviceInstaller1
			this.m_vbsInstaller.ServiceName = "ValdeVio";
			this.m_vbsInstaller.StartType = ServiceStartMode.Automatic;
			// serviceProcessInstaller1
			this.m_vbsProcessInstaller.Account = ServiceAccount.LocalSystem;
			this.m_vbsProcessInstaller.Password = null;
			this.m_vbsProcessInstaller.Username = null;
			// ProjectInstaller
			this.Installers.AddRange(new System.Configuration.Install.Installer[] {m_vbsInstaller,
																	this.m_vbsProcessInstaller});
		}
		#endregion
	}
}
