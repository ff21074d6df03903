/*
 * Drives an SCP file transfer over an SSH exec channel as a callback-driven state machine. The
 * constructor opens the local file and builds the remote scp command; the channel owner reads
 * Command and EventReceiver through IExecProtocol and assigns SshChannel. OnChannelReady arms the
 * handshake, each zero acknowledgment in OnData moves an upload from the C header to file data,
 * and OnWindowAdjust keeps sending when a chunk filled the server window. The remote status after
 * the terminating zero byte closes the channel, and WaitUntilDone polls until then and throws if
 * any error text was collected.
 */
using System;
using System.Text;
using ElviVia.SSHC;
using System.IO;
using System.Threading;

namespace ElviVia
{
    public class SCPProtocol : IExecProtocol, ISSHChannelEventReceiver
    {
        /// <summary>
        /// Used only as the polling interval in milliseconds for WaitUntilDone.
        /// </summary>
        private const int FILE_PACKET_SIZE = 10;

        /// <summary>
        /// Built once in Init and handed to the server through IExecProtocol.Command.
        /// </summary>
        private string str_Command;
        private SSHChannel co_Channel;
        private FileStream co_LocalFile;
        private SCPDirection eo_Direction;
        /// <summary>
        /// Cleared by OnChannelClosed or by an exception in OnData; WaitUntilDone spins on it.
        /// </summary>
        private bool b_Open;
        private bool b_Sending;
        private String str_Mode;
        /// <summary>
        /// Collects wrong acknowledgments, remote status text, stderr and channel errors; any
        /// content makes WaitUntilDone throw.
        /// </summary>
        private String str_Error;
        /// <summary>
        /// Set once the terminating zero byte is sent or a wrong acknowledgment arrives, so later
        /// data is read as the remote's final status.
        /// </summary>
        private bool b_WaitForEnd;
        /// <summary>
        /// True only for the first status chunk, whose first byte is the status code; later chunks
        /// are plain message text.
        /// </summary>
        private bool b_WaitEndResult;
        /// <summary>
        /// Set by OnChannelReady together with b_SendCreate, so the first zero acknowledgment sends
        /// the C header and later ones send data.
        /// </summary>
        private bool b_WaitForAck;
        private bool b_SendCreate;

        public SCPProtocol(SCPDirection direction, string localFileName, string remoteFileName)
        {
            Init(direction, localFileName, remoteFileName, "0666");
        }

        public SCPProtocol(SCPDirection direction, string localFileName, string remoteFileName, string mode)
        {
            Init(direction, localFileName, remoteFileName, mode);
        }

        private void Init(SCPDirection direction, string localFileName, string remoteFileName, string mode)
        {
            str_Error = String.Empty;
            eo_Direction = direction;
            str_Mode = mode;

            // An upload opens the file for reading and runs the remote scp with -t to receive;
            // otherwise the file is opened for writing and the remote runs with -f to send. Open
            // failures throw from the constructor.
            if (direction == SCPDirection.Put) 
            {
                co_LocalFile = File.OpenRead(localFileName);
                str_Command = "scp -p -t " + QuoteRemotePath(remoteFileName);
            }
            else 
            {
                co_LocalFile = File.OpenWrite(localFileName);
                str_Command = "scp -f " + QuoteRemotePath(remoteFileName);
            }

            b_Open = true;
            b_Sending = false;
            b_WaitForEnd = false;
            b_WaitEndResult = true;
        }

        /// <summary>
        /// Uses POSIX single-quote escaping, so a'b becomes 'a'\''b'; null or empty input is
        /// returned as an empty, unquoted string.
        /// </summary>
        private static string QuoteRemotePath(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return path ?? String.Empty;
            }
            return "'" + path.Replace("'", "'\\''") + "'";
        }


        public void WaitUntilDone()
        {
            while (b_Open)
            {
                Thread.Sleep(FILE_PACKET_SIZE);
            }

            if ( ! String.IsNullOrEmpty(str_Error))
            {
                throw new SCPException(str_Error);
            }
        }        
      
        #region IExecProtocol Members

        ISSHChannelEventReceiver IExecProtocol.EventReceiver
        {
            get { return this; }
        }

        string IExecProtocol.Command
        {
            get { return str_Command; }
        }

        SSHChannel IExecProtocol.SshChannel
        {
            get
            {
                return co_Channel;
            }
            set
            {
                co_Channel = value;
            }
        }

        #endregion

        /// <summary>
        /// Skips the channel close when the connection is already closed; the field is nulled
        /// either way, so a repeated call does nothing.
        /// </summary>
        public void Close() 
        {
            if (co_Channel != null && !co_Channel.Connection.IsClosed) 
            {
                co_Channel.Close();
            }
            co_Channel = null;
        }

        #region ISSHChannelEventReceiver Members

        void ISSHChannelEventReceiver.OnData(byte[] data, int offset, int length)
        {
            try
            {
                if (b_WaitForAck && eo_Direction == SCPDirection.Put) 
                {
                    // A zero status byte is the remote scp's acknowledgment.
                    if (data[offset] == 0) {
                        if (b_SendCreate) {
                            // send file information
                            string info = String.Format("C{0} {1} \r\n", str_Mode, co_LocalFile.Length);
                            co_Channel.Transmit(Encoding.UTF8.GetBytes(info));
                            // Clearing the flag sends the next acknowledgment to the data branch.
                            b_SendCreate = false;
                        }
                        else {
                            // send file
                            int packetSize = co_Channel.ServerWindow;
                            byte[] b = new byte[packetSize];
                            // Reads at most the server's current window so a single Transmit fits
                            // it.
                            int br = co_LocalFile.Read(b, 0, packetSize);

                            if (br != 0) 
                            {
                                // Send packet
                                co_Channel.Transmit(b, 0, br);

                                // With a 32768-byte window and 1000 bytes read, 1002 < 32768, so
                                // the file counts as finished and the zero terminator follows; a
                                // read that nearly fills the window sets b_Sending and
                                // OnWindowAdjust sends the rest.
                                if ((br + 2) < packetSize) 
                                {
                                    co_Channel.Transmit(new byte[] { 0 });
                                    b_WaitForAck = false;
                                    b_WaitForEnd = true;
                                }
                                else 
                                {
                                    b_Sending = true;
                                }
                            }
                            else 
                            {
                                co_Channel.Transmit(new byte[] { 0 });
                                b_WaitForAck = false;
                                b_WaitForEnd = true;
                            }
                        }
                    }
                    else 
                    {
                        // The same data then falls through to the status handling below.
                        str_Error += String.Format("SCP Wrong response: {0}", Convert.ToInt32(data[offset]));
                        // stop waiting end
                        b_WaitForEnd = true;
                    }
                }

                // Runs in the same call just after the acknowledgment branch sets b_WaitForEnd, so
                // this data is read as a status too.
                if (b_WaitForEnd) 
                {
                    if (b_WaitEndResult) 
                    {
                        b_WaitEndResult = false;

                        // For bytes 01 'x' '\n' the text "x\n" is appended and the newline closes
                        // the channel.
                        if (data[offset] == 0) 
                        {
                            b_WaitForEnd = false;
                            Close();
                        }
                        else if (length > 1) 
                        {
                            string s = Encoding.UTF8.GetString(data, offset + 1, length - 1);
                            str_Error += s;

                            if (s.LastIndexOf("\n") != -1) 
                            {
                                b_WaitForEnd = false;
                                Close();
                            }
                        }
                    }
                    else 
                    {
                        // Continuation chunks are appended whole until one contains a newline.
                        string s = Encoding.UTF8.GetString(data, offset, length);
                        str_Error += s;

                        if (s.LastIndexOf("\n") != -1) 
                        {
                            b_WaitForEnd = false;
                            Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Clearing b_Open releases WaitUntilDone, which then throws with this message.
                str_Error = "SCP error: " + e.Message;
                b_Open = false;
            }
        }

        void ISSHChannelEventReceiver.OnExtendedData(int type, byte[] data)
        {
            str_Error += "STDERR: SCP " + Encoding.UTF8.GetString(data);
        }

        void ISSHChannelEventReceiver.OnChannelClosed()
        {
            // Disposes the local file and releases any thread blocked in WaitUntilDone.
            co_LocalFile.Dispose();
            co_LocalFile = null;
            b_Open = false;
            Close();
        }

        void ISSHChannelEventReceiver.OnChannelEOF()
        {            
        }

        void ISSHChannelEventReceiver.OnChannelError(Exception error, String msg)
        {
            str_Error += "Channel error" + msg;
            Close();
        }

        void ISSHChannelEventReceiver.OnChannelReady()
        {
            // Arms the upload handshake; nothing is sent until the remote's first acknowledgment.
            b_WaitForAck = true;
            b_SendCreate = true;
        }

        void ISSHChannelEventReceiver.OnMiscPacket(byte packet_type, byte[] data, int offset, int length)
        {            
        }

        void ISSHChannelEventReceiver.OnWindowAdjust(int windowSize)
        {
            // Only continues an upload that OnData left in the sending state.
            if (b_Sending) 
            {
                int packetSize = windowSize;
                byte[] b = new byte[packetSize];
                int br = co_LocalFile.Read(b, 0, packetSize);

                if (br != 0) 
                {
                    // Send packet
                    co_Channel.Transmit(b, 0, br);
                }

                // if end of file send the end
                if (br != packetSize) 
                {
                    co_Channel.Transmit(new byte[] { 0 });
                    b_WaitForEnd = true;
                    b_WaitForAck = false;
                    b_Sending = false;
                }
            }
        }
        #endregion
    }
}
