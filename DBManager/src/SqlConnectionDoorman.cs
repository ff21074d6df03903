/*
 * Opens a SqlConnection for the lifetime of a using block, and only when it is Closed or Broken.
 * Dispose closes it only in that case, so an already open connection stays open, which lets these
 * blocks nest. Both steps lock on the connection object.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DBManager
{
    public class SqlConnectionDoorman:IDisposable
    {
        ConnectionState _prevConnState;
        SqlConnection _sqlConn;

        public SqlConnectionDoorman(System.Data.SqlClient.SqlConnection conn)
        { 
            _sqlConn     =conn;
            lock (_sqlConn)
            {
                _prevConnState = _sqlConn.State;
                if((_prevConnState==ConnectionState.Closed) || 
                   (_prevConnState == ConnectionState.Broken))
                {
                    _sqlConn.Open();
                }
            }
        }

        public void Dispose ()
        {
            lock (_sqlConn)
            { 
                ConnectionState cs = _sqlConn.State;
                if((_prevConnState==ConnectionState.Closed) || 
                   (_prevConnState == ConnectionState.Broken))
                {
                    _sqlConn.Close();
                }
            }
        }

    }
}
