/*
 * Wraps the single Soap_creds row allowed per host, holding port, user, password, proxy settings
 * and an enabled flag. Find and Get return the host's row, and Create adds one that starts
 * disabled and is not yet persisted. Properties read and write the row's columns, with fixed
 * fallbacks where the port columns are null. The password passes through
 * CommonTools.ProtectedStorage in both directions, so the column holds what PutLocalString returns
 * rather than the value callers pass in.
 */
using System;

namespace DBManager
{
    public class CDBSoapCreds
    {
        private MainDs.Soap_credsRow _row;
        private CDBManager _man;

        public static Int32 DEFAULT_PORT = 443;
        public static Int32 DEFAULT_PROXY_PORT = 80;

        /// <summary>
        /// A null port column reads as DEFAULT_PORT (443). Setting a value writes the column, after
        /// which the default no longer applies.
        /// </summary>
        public Int32 Port
        {
            get
            {
                if (!_row.IsportNull())
                    return _row.port;
                return DEFAULT_PORT;
            }
            set
            {
                _row.port = value;
            }
        }

        public string User
        {
            get
            {
                return _row.user;
            }
            set
            {
                _row.user = value;
            }
        }

        public string Password
        {
            get
            {
                return CommonTools.ProtectedStorage.GetLocalStringNoThrow(_row.Password);
            }
            set
            {
                _row.Password = CommonTools.ProtectedStorage.PutLocalString(value);
            }
        }

        public bool SavePassword
        {
            get
            {
                return _row.savepassword;
            }
            set
            {
                _row.savepassword = value;
            }
        }

        public bool IsPasswordSet()
        {
            return _row.IsPasswordSet();
        }

        public bool UseProxy
        {
            get
            {
                return _row.useproxy;
            }
            set
            {
                 _row.useproxy = value;
            }
        }

        public string ProxyIP
        {
            get
            {
                return _row.proxyip;
            }
            set
            {
                _row.proxyip = value;
            }
        }

        /// <summary>
        /// A null proxyport column reads as 0.
        /// </summary>
        public Int32 ProxyPort
        {
            get
            {
                if (!_row.IsproxyportNull())
                    return _row.proxyport;
                return 0;
            }

            set
            {
                _row.proxyport = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return _row.enabled;
            }
            set
            {
                _row.enabled = value;
            }
        }

        /// <summary>
        /// Returns null when the host has no credentials row. It throws CommonException when the
        /// host has more than one.
        /// </summary>
        public static CDBSoapCreds Find(CDBHost host)
        {
            MainDs.Soap_credsRow row = host.Row.GetSoap_credsRows().Length > 0 ? host.Row.GetSoap_credsRows()[0] : null;
            if (row != null)
            {
                if (host.Row.GetSoap_credsRows().Length > 1)
                    throw new CommonTools.CommonException("Too many SOAP credentials are specified for the host \"{0}\"", host.Name);
                return new CDBSoapCreds(host.DbManager, row);
            }
            return null;
        }

        public static CDBSoapCreds Get(CDBHost host)
        {
            CDBSoapCreds creds = Find(host);
            if (creds == null)
                throw new CommonTools.CommonException("SOAP credentials for the host are \"{0}\" not found", host.Name);
            return creds;
        }

        /// <summary>
        /// Throws only when exactly one row already exists. The new row starts disabled and is
        /// added to the table without UpdateData, so persisting it is left to the caller.
        /// </summary>
        public static CDBSoapCreds Create(CDBHost host)
        {
            if (host.Row.GetSoap_credsRows().Length == 1)
                throw new CommonTools.CommonException("SOAP credentials for the host \"{0}\" are already specified", host.Name);
            MainDs.Soap_credsRow row = host.DbManager.MainDS.Soap_creds.NewSoap_credsRow();
            row.id = Guid.NewGuid();
            row.host_id = host.Id;
            row.enabled = false;
            host.DbManager.MainDS.Soap_creds.AddSoap_credsRow(row);
            return new CDBSoapCreds(host.DbManager, row);
        }

        internal CDBSoapCreds(CDBManager man, MainDs.Soap_credsRow row)
        {
            _man = man;
            _row = row;
        }

        /// <summary>
        /// True when User is null or empty; no other column is checked.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return String.IsNullOrEmpty(User);
            }
        }
    }
}
