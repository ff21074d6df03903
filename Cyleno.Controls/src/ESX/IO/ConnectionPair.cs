/*
 * Builds a backup client that links two agents, one per side, from an optional server credential
 * and an optional client credential. The constructor copies each side's port range, firewall flag
 * and server role into fields and creates an SSH connection for each credential given.
 * GetCopyClient then turns each side into agent options and starts the client across them.
 */
using AgentProvider;
using ElviVia;

namespace Cyleno.ESX.IO
{
    public class ConnectionPair
    {
        public int StartPort
        {
            get
            {
                return _startPort;
            }
            set
            {
                _startPort = value;
            }
        }

        /// <summary>
        /// EtartPort reads and writes _endPort, the upper end of the server-side port range.
        /// </summary>
        public int EtartPort
        {
            get
            {
                return _endPort;
            }
            set
            {
                _endPort = value;
            }
        }

        public ConnectionPair(HostCredential parServerConnection, HostCredential parClientConnection)
        {
            b_IsServerAdjustFirewall = false;
            b_IsClientAdjustFirewall = false;

            // A null server credential leaves _serverConnection null, so that side later runs as a
            // local agent.
            if (parServerConnection != null)
            {
                b_IsServerAdjustFirewall = parServerConnection.AdjustFirewall;
                _startPort = parServerConnection.StartFtPort;
                _endPort = parServerConnection.EndFtPort;
                _startServerOnServer = parServerConnection.IsFtServer;
                _serverConnection = new CSshConnection(parServerConnection.HostName, parServerConnection.Port, parServerConnection.User, parServerConnection.Password,parServerConnection.Elevatetoroot, parServerConnection.RootPassword, parServerConnection.AutoSudo);
            }
            if (parClientConnection != null)
            {
                b_IsClientAdjustFirewall = parClientConnection.AdjustFirewall;
                // With no server credential, the client's range also becomes the server-side
                // range. For example, a client range of 3000–3100 replaces the 2500–5000 defaults
                // on both sides.
                if (parServerConnection == null)
                {
                    _startPort = parClientConnection.StartFtPort;
                    _endPort = parClientConnection.EndFtPort;

                }
                _startCliPort = parClientConnection.StartFtPort;
                _endCliPort = parClientConnection.EndFtPort;
                _startServerOnClient = parClientConnection.IsFtServer;
                 _clientConnection = new CSshConnection(parClientConnection.HostName, parClientConnection.Port, parClientConnection.User, parClientConnection.Password, parClientConnection.Elevatetoroot, parClientConnection.RootPassword, parClientConnection.AutoSudo);
            }
        }

        public BackupClient GetCopyClient()
        {
            // The first options use the server-side range and flags and the second use the
            // client's. Each side keeps its own firewall and server-role setting.
            TransferOpts parOptions = new TransferOpts(_startPort, _endPort, 30000, _startServerOnServer, 65536, b_IsServerAdjustFirewall);
            TransferOpts parOptions1 = new TransferOpts(_startCliPort, _endCliPort, 30000, _startServerOnClient, 65536, b_IsClientAdjustFirewall);
            return BackupClient.StartClientServer(CreateAgentOptions(_serverConnection, parOptions), CreateAgentOptions(_clientConnection, parOptions1), true);
            
        }
        private static IAgentOptions CreateAgentOptions(CSshConnection conn, TransferOpts opt)
        {
            // A null connection means no credential was given for that side, so the agent runs
            // locally with the same transfer options.
            if (conn == null)
                return new CLocalAgentOptions(opt, "CylenoAgent");

            return new CSshAgentOptions(conn, opt, "CylenoAgent");
        }

        private CSshConnection _serverConnection;
        private CSshConnection _clientConnection;

        private bool _startServerOnServer;
        private bool _startServerOnClient;


        /// <summary>
        /// These defaults hold only when no client credential is passed.
        /// </summary>
        private int _startCliPort=2500;
        private int _endCliPort=5000;

        private int _startPort = 2500;
        private int _endPort = 5000;

        bool b_IsServerAdjustFirewall;
        bool b_IsClientAdjustFirewall;
    }
}
