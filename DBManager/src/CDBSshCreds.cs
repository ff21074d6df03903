/*
 * Wraps one Ssh_creds row of a host as typed SSH connection settings, reading and writing the
 * row's columns directly, so changes live in the manager's dataset. Static helpers look up,
 * require or create the row that belongs to a CDBHost, and both Find and Create treat exactly one
 * child row as the configured state. Passwords pass through ProtectedStorage in both directions,
 * so the row holds what PutLocalString returns rather than the value given to the setter.
 */
using System;
using CommonTools;

namespace DBManager
{
    /// <summary>
    /// Host ssh connection credentials
    /// </summary>
    public class CDBSshCreds
    {
        /// <summary>
        /// Port written into rows made by Create; it is a mutable static, so changing it affects
        /// every later creation.
        /// </summary>
        public static int DEFAULT_PORT = 22;


        /// <summary>
        /// TCP/IP port for connection 
        /// </summary>
        public int Port
        {
            // A null port column reads as 0 instead of throwing; the setter always writes a value,
            // so the column is no longer null afterwards.
            get { return _row.IsportNull() ? 0 : _row.port; }
            set { _row.port = value; }
        }

        /// <summary>
        /// User name for connection
        /// </summary>
        public string User
        {
            get { return _row.user; }
            set { _row.user = value; }
        }

        /// <summary>
        /// Password for connection
        /// </summary>
        public string Password
        {
            // Decoded through ProtectedStorage on every read; the setter stores the protected form
            // produced by PutLocalString.
            get { return ProtectedStorage.GetLocalStringNoThrow(_row.Password); }
            set { _row.Password = ProtectedStorage.PutLocalString(value); }
        }

        public bool ElevateRoot
        {
            get { return _row.elevatetoroot; }
            set { _row.elevatetoroot = value; }
        }

        public string RootPassword
        {
            // Handled the same way as Password, in its own column.
            get { return ProtectedStorage.GetLocalStringNoThrow(_row.RootPassword); }
            set { _row.RootPassword = ProtectedStorage.PutLocalString(value); }
        }

        /// <summary>
        /// Save password to database
        /// </summary>
        public bool SavePassword
        {
            get { return _row.savepassword; }
            set { _row.savepassword = value; }
        }

        /// <summary>
        /// True if password is set;
        /// </summary>
        /// <returns></returns>
        public bool IsPasswordSet()
        {
            return _row.IsPasswordSet();
        }

        /// <summary>
        /// First port to use for file transfer
        /// </summary>
        public int StartFtPort
        {
            // As with Port, an unset start port reads as 0; the end port, timeout and buffer size
            // below follow the same rule.
            get { return _row.IsstartftportNull() ? 0 : _row.startftport; }
            set { _row.startftport = value; }
        }

        /// <summary>
        /// Last port to use for file transfer
        /// </summary>
        public int EndFtPort
        {
            get { return _row.IsendftportNull() ? 0 : _row.endftport; }
            set { _row.endftport = value; }
        }

        /// <summary>
        /// Ssh key exchange timeout in milliseconds
        /// </summary>
        public int Timeout
        {
            get { return _row.IstimeoutNull() ? 0 : _row.timeout; }
            set { _row.timeout = value; }
        }

        /// <summary>
        /// Transfer data TCP/IP buffer size
        /// </summary>
        public int BufferSize
        {
            get { return _row.IsbuffersizeNull() ? 0 : _row.buffersize; }
            set { _row.buffersize = value; }
        }

        /// <summary>
        /// Use ssh.exe for clinet-server communications instead of registering ssh server
        /// </summary>
        public bool IsFtServer
        {
            get { return _row.isftserver; }
            set { _row.isftserver = value; }
        }


        public bool AdjustFirewall
        {
            get { return _row.adjust_firewall; }
            set { _row.adjust_firewall = value; }
        }

        public bool AutoSudo
        {
            get { return _row.auto_sudo; }
            set { _row.auto_sudo = value; }
        }

        public bool Enabled
        {
            get { return _row.enabled; }
            set { _row.enabled = value; }
        }
     
        public static CDBSshCreds Find(CDBHost host)
        {
            // Exactly one child row counts as found; none or several return null.
            if (host.Row.GetSsh_credsRows().Length == 1)
            {
                MainDs.Ssh_credsRow row = host.Row.GetSsh_credsRows()[0];
                return new CDBSshCreds(host.DbManager, row);
            }
            return null;
        }

        public static CDBSshCreds Get(CDBHost host)
        {
            CDBSshCreds credentials = Find(host);
            if (credentials == null)
            {
                // Get is the throwing form of Find, for callers that need the credentials to
                // exist.
                throw new CommonException("SSH credentials for host \"{0}\" not found", host.Name);
            }
            return credentials;
        }


        public static CDBSshCreds Create(CDBHost host)
        {
            // Only a host with exactly one existing row is refused here.
            if (host.Row.GetSsh_credsRows().Length == 1)
            {
                throw new CommonException("SOAP credentials for the host \"{0}\" are already specified", host.Name);
            }
            MainDs.Ssh_credsRow row = host.DbManager.MainDS.Ssh_creds.NewSsh_credsRow();
            row.id = Guid.NewGuid();
            row.host_id = host.Id;
            // New rows adjust the firewall only for ESX hosts, use DEFAULT_PORT and start
            // disabled; the row is only added to the in-memory table, with no save call in this
            // method.
            row.adjust_firewall = host.IsEsx();
            row.port = DEFAULT_PORT;
            row.enabled = false;

            host.DbManager.MainDS.Ssh_creds.AddSsh_credsRow(row);

            return new CDBSshCreds(host.DbManager, row);
        }

        internal CDBSshCreds(CDBManager man, MainDs.Ssh_credsRow row)
        {
            _man = man;
            _row = row;
        }

        public bool IsEmpty
        {
            get
            {
                // Credentials count as empty when the user name is null or empty, whatever the
                // password holds.
                return string.IsNullOrEmpty(this.User);
            }            
        }

        public static void ValidateProxyServer(string proxyServer, bool useProxyServer)
        {
            // With a proxy in use, the address must be 1 to 50 characters long; without one, an
            // empty address is also accepted, but the 50-character upper limit still applies.
            if (useProxyServer)
            {
                CCommonValidator.ValidateLength("Proxy server address", proxyServer, 1, 50);
            }
            else
            {
                CCommonValidator.ValidateLength("Proxy server address", proxyServer, 0, 50);
            }
        }

        private CDBManager _man;
        private MainDs.Ssh_credsRow _row;
    }
}
