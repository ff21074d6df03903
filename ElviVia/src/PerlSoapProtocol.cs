using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using CommonTools;
using ElviVia.SSHC;

namespace ElviVia
{
    /// <summary>
    /// Protocol for communication between C# and Perl SOAP library
    /// </summary>
    public class PerlSoapProtocol : IExecProtocol, ISSHChannelEventReceiver, IDisposable
    {
        private const string NEWLINE_DELIMITER = "\n";
        private const string XML_DELIMITER = "__XML__END__";
        /// <summary>
        /// Used both as the WaitReady timeout and as the default request timeout, in milliseconds
        /// (100 seconds).
        /// </summary>
        private const int MAX_CALL_DURATION = 100000;
        private const string PROTOCOL_UNINITIALIZED = "PERL_SOAP_RESPONSE_UNINITIALIZED";

        public PerlSoapProtocol(String runningString)
        {
            str_Command = runningString;
            co_ExecComplete = new EventWaitHandle(false, EventResetMode.ManualReset);
            co_Ready = new EventWaitHandle(false, EventResetMode.ManualReset);
            b_Closed = false;

            b_Starting = true;
            // Starts in the start-marker phase: the first XML_DELIMITER seen means the Perl side
            // is ready, not a reply.
            sb_Data = new StringBuilder(102400);

            // Serializes requests; a second caller waits at most one second before being refused.
            mu_Working = new Mutex(false);
        }

        /// <summary>
        /// Waits for Perl library to start filling output channel with XMLs for soap call.
        /// If error is detected in stderr, throws exception
        /// </summary>
        public void WaitReady()
        {
            bool b_OK = co_Ready.WaitOne(MAX_CALL_DURATION, false);

            if (!b_OK)
            {
                throw new PerlSoapException(String.Format("Timed out waiting for operation \"{0}\"", str_Command));
            }

            // Bare CR/LF on stderr is tolerated here but not in ExecuteRequest, which fails on any
            // stderr text.
            if (str_StdError.Trim(new char[] { '\r', '\n' }).Length != 0)
            {
                throw new PerlSoapException(String.Format("Error stream: {0}", str_StdError));
            }

            if (b_Closed && b_Starting)
            {
                throw new PerlSoapException(String.Format("Channel has been closed: {0}", sb_Data));
            }
        }

		/// <summary>
		/// Sends xml SOAP call with the default timeout of 100000 milliseconds
		/// </summary>
		/// <param name="xmlCall">SOAP call</param>
		/// <returns>Result XML</returns>
		public string ExecuteRequest(string xmlCall)
        {
			return ExecuteRequest(xmlCall, MAX_CALL_DURATION);
        }

		/// <summary>
		/// Sends xml SOAP call to the channel and waits for result string in case of success
		/// If error is detected in stderr, throws exception
		/// </summary>
		/// <param name="xmlCall">SOAP call</param>
		/// <param name="timeout">Timeout in milliseconds; use a longer one for long-duration tasks</param>
		/// <returns>Result XML</returns>
		public string ExecuteRequest(string xmlCall, int timeout)
        {
            LogFile.AppendToLog(LogFile.Severity.Debug, "Request: {0}", xmlCall);

            if (b_Closed)
            {
                throw new PerlSoapException("Channel has been closed"); 
            }

            if (!mu_Working.WaitOne(1000, false))
            {
                throw new PerlSoapException("Overlapped request is trying to start.");
            }

            try
            {
                // Reset before transmitting so a signal left from the previous call cannot end
                // this wait early.
                co_ExecComplete.Reset();

                // Sentinel left in place if the wait ends through stderr or channel close instead
                // of a delimited reply.
                str_ResultXML = PROTOCOL_UNINITIALIZED;
                // Each request is terminated by a newline, the delimiter, then another newline;
                // the Perl side's reply is cut at the same delimiter.
                co_Channel.Transmit(Encoding.UTF8.GetBytes(xmlCall + NEWLINE_DELIMITER + XML_DELIMITER + NEWLINE_DELIMITER));
                bool b_Success = co_ExecComplete.WaitOne(timeout, false);

                if (!b_Success)
                {
                    // Example: timeout 100000 gives "(100 sec)"; integer division truncates 1500
                    // to 1.
                    throw new PerlSoapException(String.Format("Call execution timeout ({0} sec)", timeout / 1000));
                }

                // str_StdError is never cleared, so once stderr has produced text every later
                // request fails too.
                if (str_StdError.Length != 0)
                {
                    throw new PerlSoapException(String.Format( "Error stream: {0}", str_StdError));
                }
                if (b_Closed)
                {
                    throw new PerlSoapException(String.Format("Channel has been closed unexpectedly"));
                }

                LogFile.AppendToLog(LogFile.Severity.Debug, "Request result: {0}", str_ResultXML);
                return str_ResultXML;
            }
            catch (SSHException e)
            {
                throw new PerlSoapException(String.Format( "Failed to execute request: {0}", e.Message));
            }
            finally
            {
                mu_Working.ReleaseMutex();
            }
        }

        #region IExecProtocol Members

        public ISSHChannelEventReceiver EventReceiver
        {
            get { return this; }
        }

        public string Command
        {
            get { return str_Command; }
        }

        public SSHChannel SshChannel
        {
            get { return co_Channel; }
            set { co_Channel = value; }
        }

        public void Close()
        {
            // Channel is closed only while its connection is still open; the reference is dropped
            // either way, so Close can be called twice.
            if (co_Channel != null && co_Channel.Connection != null && !co_Channel.Connection.IsClosed)
            {
                co_Channel.Close();
            }

            co_Channel = null;
        }
        #endregion

        #region ISSHChannelEventReceiver Members

        /// <summary>
        /// Accumulates incoming response string and "reads" it by portions of maximum XML lengths
        /// </summary>
        public void OnData(byte[] data, int offset, int length)
        {
            sb_Data.Append(Encoding.UTF8.GetString(data, offset, length));

            if (b_Starting)
            {
                // Whole-buffer search on every chunk, since the delimiter may be split across
                // chunks.
                int i_EndOfXml = sb_Data.ToString().IndexOf(XML_DELIMITER);

                if (i_EndOfXml != -1)
                {
                    // Only the marker is removed; any text before it stays in the buffer and
                    // becomes the start of the first reply.
                    sb_Data.Remove(i_EndOfXml, XML_DELIMITER.Length);
                    co_Ready.Set();
                    b_Starting = false;
                }
            }
            else
            {
                String SBContents = sb_Data.ToString();
                // LastIndexOf: if several replies arrive together, everything up to the last
                // delimiter is returned as one result.
                int i_EndOfXml = SBContents.LastIndexOf(XML_DELIMITER);

                if (i_EndOfXml != -1)
                {
                    str_ResultXML = sb_Data.ToString().Substring(0, i_EndOfXml);
                    sb_Data.Remove(0, i_EndOfXml + XML_DELIMITER.Length);

                    if (str_ResultXML.Length == 0)
                    {
                        // Encodes the whole array, not just offset..length, for the log.
                        String txt = Convert.ToBase64String(data);
                        LogFile.AppendToLog(LogFile.Severity.Error, "PERL SOAP: empty response. Incoming data: {0}, Full response: {1}", txt, sb_Data.ToString());
                    }

                    co_ExecComplete.Set();
                }
            }				
        }

        /// <summary>
        /// Calls when stderr for PerlSoap library is filled.
        /// </summary>
        public void OnExtendedData(int type, byte[] data)
        {
            // Each chunk replaces the previous stderr text rather than appending.
            str_StdError = Encoding.UTF8.GetString(data);
            LogFile.AppendToLog(LogFile.Severity.Debug, "PerlSoap Channel extended data: {0}:{1}", str_StdError, data.Length);

            if (!String.IsNullOrEmpty(str_StdError))
            {
                // Wakes both waiters so WaitReady and ExecuteRequest see the error at once instead
                // of timing out.
                co_ExecComplete.Set();
                co_Ready.Set();
            }
        }

        /// <summary>
        /// Triggered, when ssh channel is closed. Sets the flag and fires the exceptions in WaitReady and ExecuteRequest functions..
        /// </summary>
        public void OnChannelClosed()
        {
            b_Closed = true;
            LogFile.AppendToLog(LogFile.Severity.Debug,"PerlSoap Channel closed");
            Close();
            // Releases a pending ExecuteRequest or WaitReady, which then sees b_Closed and throws.
            co_ExecComplete.Set();
            co_Ready.Set();
        }

        public void OnChannelEOF()
        {
        }

        /// <summary>
        /// Receives any channel error and logs it
        /// </summary>
        public void OnChannelError(Exception error, string msg)
        {
			LogFile.AppendToLog(LogFile.Severity.Error, "PerlSoap::OnChannelError, {0}", msg);
			if (error != null)
			{
				LogFile.AppendToLog(LogFile.Severity.Warning, CCatcher.FormatMessage(error));
			}
        }

        /// <summary>
        /// Nobody will use that kind of packets in PerlSoap lib
        /// </summary>
        public void OnMiscPacket(byte packet_type, byte[] data, int offset, int length)
        {
        }

        /// <summary>
        /// Same as above
        /// </summary>
        public void OnWindowAdjust(int windowSize)
        {
        }

		/// <summary>
		/// Called when the channel is ready; waits for the start marker again
		/// </summary>
		public void OnChannelReady()
		{
			// Back to the start-marker phase, so the next delimiter is taken as the ready signal
			// and not as a reply.
			b_Starting = true;
		}

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Close();
        }

        #endregion

        private ElviVia.SSHC.SSHChannel co_Channel;

        private EventWaitHandle co_ExecComplete;
        private EventWaitHandle co_Ready;
        private StringBuilder sb_Data;
        private String str_Command = "";
        private String str_ResultXML = "";
        private String str_StdError = "";
        private bool b_Closed;
        private bool b_Starting;
        private Mutex mu_Working;
    }
}
