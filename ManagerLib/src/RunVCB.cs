/*
 * Starts an external backup tool process and reports its output lines and its exit through two
 * events, either on the local machine or through a remote console service. Start must set job.PID
 * and then signal job.Started, so a caller waiting on that signal can read the id. Both runners
 * report each output line through OnDataEvent and signal the end through OnExitEvent, which lets
 * callers handle either one the same way.
 */
using System.Diagnostics;
using System;
using CommonTools;

namespace SyraVo
{
      
	//--------------------------------------------------------------------------
	internal abstract class RunVCBBase : IDisposable
	{
        #region Events

        // delegate
        public delegate void OnDataDelegate(object sender, string data);

        // event OnExitEvent : void
        public event EventHandler OnExitEvent;
        /// <summary>
        /// The handler is copied to a local first, so a handler removed by another thread between
        /// the check and the call can't lead to a null call.
        /// </summary>
        protected void FireOnExitEvent()
        {
            EventHandler onExitEvent = this.OnExitEvent;
            if (onExitEvent != null)
                onExitEvent(this, new EventArgs());
        }

        // event OnDataEvent : string
        public event OnDataDelegate OnDataEvent;
        protected void FireOnDataEvent(string data)
        {
            OnDataDelegate onDataEvent = this.OnDataEvent;
            if (onDataEvent != null)
                onDataEvent(this, data);
        }

        #endregion

        //---------------------------------------------
        public RunVCBBase(string filename, string workDir, string args, int worktimeout)
        {
			this._Filename = filename;
			this._WorkDir = workDir;
            this._Args = args;
			this._Timeout = worktimeout;
        }

        //---------------------------------------------
        public abstract void Start(CSourceVcb.CVcbJob job);

        public virtual void Dispose()
        { }
        //---------------------------------------------

        //--------------------------------
        protected string _Filename;
        protected string _WorkDir;
        protected string _Args;
		protected int _Timeout;
    }
    //--------------------------------------------------------------------------
	internal class RunVCBLocal : RunVCBBase
	{
		/// <summary>
		/// One Process object per runner, so each instance can be started only once; Dispose closes
		/// its handle.
		/// </summary>
		private System.Diagnostics.Process vcb;

		//---------------------------------------------
		public RunVCBLocal(string filename, string workDir, string args, int timeout)
			: base(filename, workDir, args, timeout)
		{
			vcb = new System.Diagnostics.Process();
		}

		//---------------------------------------------
		public override void Start(CSourceVcb.CVcbJob job)
		{
			vcb.StartInfo.FileName = _Filename;
			vcb.StartInfo.WorkingDirectory = _WorkDir;
			vcb.StartInfo.Arguments = _Args;
			vcb.StartInfo.UseShellExecute = false;
			vcb.StartInfo.CreateNoWindow = false;
			vcb.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			
			//register event for process exit
			EventHandler proxy = delegate(object sender, EventArgs e) { FireOnExitEvent(); };
			DataReceivedEventHandler proxyOutput =
				delegate(object sender, DataReceivedEventArgs e)
				{
                    if (e != null && e.Data != null)
                        FireOnDataEvent(e.Data); 
				};
				
			// EnableRaisingEvents must be true for Exited to fire, and standard output has to be
			// redirected before Start so that output lines can be read.
			vcb.Exited += proxy;
			vcb.OutputDataReceived += proxyOutput;
			vcb.StartInfo.RedirectStandardOutput = true;

			vcb.EnableRaisingEvents = true;			
				
			//create process
			vcb.Start();

			//store pid
			job.PID = vcb.Id;
			// The PID is stored before Started is set, so whoever waits on the signal reads a
			// valid id.
			job.Started.Set();

			// Asynchronous reading of output starts only after the process is running; each line
			// then arrives through proxyOutput, and the null Data that marks the end of the stream
			// is dropped.
			vcb.BeginOutputReadLine();
		}

		public override void  Dispose()
		{
			// Close releases the process handle; it doesn't end the process.
			vcb.Close();
			
			base.Dispose();
		}
		
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Runs vcbMounter on a remote VCB proxy through the remote console service; its output and
	/// the closing of the console channel take the place of the local process events.
	/// </summary>
	internal class RunVCBRemote : RunVCBBase
	{
		private string _server;
		private AgentProvider.CRemoteStarter.Creds _creds;
		private AgentProvider.CRemoteAgentConnection _conn;

		//---------------------------------------------
		public RunVCBRemote(string filename, string workDir, string args, int timeout, string server, AgentProvider.CRemoteStarter.Creds creds)
			: base(filename, workDir, args, timeout)
		{
			_server = server;
			_creds = creds;
		}

		//---------------------------------------------
		public override void Start(CSourceVcb.CVcbJob job)
		{
			// The tool is started through the remote starter with the given credentials and
			// working directory, and the returned connection carries its output and state.
			_conn = AgentProvider.CRemoteStarter.StartCompRemotely(_server, _creds, null, _Filename, _Args, string.Empty, _WorkDir);

			_conn.OnProcessOutputEvent += delegate(string source, string output)
			{
				// Output may arrive in chunks holding several lines, so it is split on CR and LF
				// and empty pieces are dropped, which matches the one-line-per-event behaviour of
				// the local runner.
				foreach (string line in output.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
					FireOnDataEvent(line);
			};
			_conn.OnChannelStateChangedEvent += delegate(string source, AgentProvider.EChannelState state, string data)
			{
				// Any channel state other than Ready counts as the end of the run.
				if (state != AgentProvider.EChannelState.Ready)
					FireOnExitEvent();
			};

			//store pid
			job.PID = _conn.Start(_Args);
			job.Started.Set();
		}

		public override void Dispose()
		{
			if (_conn != null)
			{
				_conn.Dispose();
				_conn = null;
			}

			base.Dispose();
		}
	}
	//--------------------------------------------------------------------------
}
