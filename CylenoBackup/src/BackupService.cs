using System;
using System.ComponentModel;
using System.ServiceProcess;
using Cyleno.Common;

using Cyleno_Backup;

namespace Cyleno.Backup
{
	/// <summary>
	/// Back Up Service program basis.
	/// </summary>
	public class BackupService : System.ServiceProcess.ServiceBase
	{
		#region Private properties
		private System.ComponentModel.IContainer components = null;

		private Scheduler m_scheduler = null;
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.ServiceName = "Service1";
		}

		/// <summary>
		/// Initialization and create components of service.
		/// </summary>
		public BackupService()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Start processing on service.
		/// </summary>
		/// <param name="args">Args to launch.</param>
		protected override void OnStart(string[] args)
		{
			// Exceptions are logged and not rethrown, so a failure here still lets the service
			// report that it started.
			try
			{
				// For debug purpose
				Log.Message("Starting service");

				// Runs before the scheduler is created, so a failure reading the configuration
				// skips starting it.
				Log.Message("Config file:" + DBManager.MainDs.UserConfigFile );

				// If scheduler doesn't exist create it
				if(m_scheduler == null)
				{
					m_scheduler = new Scheduler();
				}
				// Start scheduler
				m_scheduler.Start();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Stop processing on service.
		/// </summary>
		protected override void OnStop()
		{
			try
			{
				// For debug purpose
				Log.Message("Stopping service");

				m_scheduler.Stop();
			}
			catch (Exception e)
			{
				Log.Exception(e);
			}
			finally
			{
				// Cleared in finally, even when Stop throws, so the next OnStart builds a new
				// Scheduler instead of reusing the stopped one.
				m_scheduler = null;
			}
		}

		/// <summary>
		/// Pause processing on service.
		/// </summary>
		protected override void OnPause()
		{
			try
			{
				// For debug purpose
				Log.Message("Pausing service");

				// Pause keeps the instance, so OnContinue restarts the same scheduler.
				m_scheduler.Stop();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Restart processing on service.
		/// </summary> 
		protected override void OnContinue()
		{
			try
			{
				// For debug purpose
				Log.Message("Resuming service");

				m_scheduler.Start();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
	}
}
