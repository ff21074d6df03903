/*
 * Runs an agent as a hidden child process with all three standard streams redirected, and turns
 * its activity into base-class events. Each stdout line becomes output, each stderr line becomes
 * an error, and process exit becomes a Closed channel state. Start launches the process, begins
 * the asynchronous reads and queues a readiness check. Send converts line ends before writing, and
 * Dispose tries to stop the process before killing it.
 */
namespace AgentProvider
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using CommonTools;

    public class CLocalAgentService : CAgentServiceBase
    {
        private Process _process;
        private EAgentRole _role;

        public CLocalAgentService(string command, string args, EAgentRole role)
        {
            _role = role;
            _process = new Process();
            _process.StartInfo.FileName = command;
            _process.StartInfo.Arguments = args;
            // Redirecting the streams requires UseShellExecute to be false. EnableRaisingEvents is
            // needed for Exited to fire.
            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            _process.StartInfo.RedirectStandardInput = true;
            _process.StartInfo.RedirectStandardOutput = true;
            _process.StartInfo.RedirectStandardError = true;
            _process.EnableRaisingEvents = true;
           
           _process.OutputDataReceived += new DataReceivedEventHandler(_process_OutputDataReceived);
           _process.ErrorDataReceived += new DataReceivedEventHandler(_process_ErrorDataReceived);
           _process.Exited += new EventHandler(co_Process_Exited);
        }

        public override void Start()
        {
            bool res = _process.Start();
            if (!res)
            {
                throw new CommonException("Failed to start {0} process at localhost, args \"{1}\"",
                    _process.StartInfo.FileName, _process.StartInfo.Arguments);
            }
            // Asynchronous line reading can begin only after the process has started. Lines are
            // delivered on pool threads, not on the caller's thread.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            // Readiness is reported from a thread-pool callback so that Start does not block.
            ThreadPool.QueueUserWorkItem(WaitServerReady, this);

            LogFile.AppendToLog(2, "Win agent started, pid {0}, args {1}",
                _process.Id, _process.StartInfo.Arguments);
        }

        /// <summary>
        /// If the process is still running after a 1 ms wait it is reported Ready; if it has
        /// already exited, it is reported Error. This only confirms that the process did not die at
        /// once.
        /// </summary>
        private void WaitServerReady(object param)
        {
            CLocalAgentService z = (param as CLocalAgentService);
            if (!z._process.WaitForExit(1))
            {
                RaiseChannelStateChangedEvent(_role.ToString(), EChannelState.Ready, "");
                return;
            }
            RaiseChannelStateChangedEvent(_role.ToString(), EChannelState.Error, "Process didn't start");
        }

        public override string HostName
        {
            get
            {
                return Dns.GetHostName();
            }
        }

        public override bool IsHostRemote
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are passed to CCatcher.Write instead of escaping the
        /// event thread, as in both data handlers below.
        /// </summary>
        private void co_Process_Exited(object sender, EventArgs e)
        {
            try
            {
                RaiseChannelStateChangedEvent(_role.ToString(), EChannelState.Closed, "");
            }
            catch (Exception exc)
            {
                CCatcher.Write(exc);
            }
        }

        private void _process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (null != e.Data)
                {
                    RaiseProcessErrorEvent(_role.ToString(), e.Data);
                }
            }
            catch (Exception exc)
            {
                CCatcher.Write(exc);
            }
        }

        private void _process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                // Data is null once the stream ends, so that call raises nothing. The '\n'
                // restores the line end that line-by-line reading removes, which
                // AgentClientProtocol needs to split out prompt lines.
                if (null != e.Data)
                {
                    RaiseProcessOutputEvent(_role.ToString(), e.Data + '\n');
                }
            }
            catch (Exception exc)
            {
                CCatcher.Write(exc);
            }
        }

        public override void Send(string cmd)
        {
            // Converts LF to CRLF before writing, so 'quit\n' is written as 'quit\r\n'.
            cmd = cmd.Replace("\n", "\r\n");
            _process.StandardInput.Write(cmd);
        }

        /// <summary>
        /// Gives the process 1 ms to exit, then writes the interrupt character. After another 1 ms
        /// it kills the process, and the base cleanup runs last.
        /// </summary>
        public override void Dispose()
        {
            if (!_process.WaitForExit(1))
            {
                // try .. to interrupt without hangup
                _process.StandardInput.Write('\x0003');
            }
            if (!_process.WaitForExit(1))
            {
                _process.Kill();
            }
            base.Dispose();
        }
    }
}
