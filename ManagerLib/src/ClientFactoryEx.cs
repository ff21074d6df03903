/*
 * Builds agent options for a database host and starts a backup client, or a client and server
 * pair, with them. The host's actual protocol chooses the option type: local, NFC, SSH or remote
 * Windows. Each type gets transfer options drawn from the host's SSH credentials. Overloads
 * without an NFC flag allow NFC.
 */
using System.Linq;

using CommonTools;
using AgentProvider;
using DBManager;

namespace SyraVo
{
  public class ClientFactoryEx
  {
    public static BackupClient StartClient(CDBHost clientHost, bool useNfc, string name)
    {
      return BackupClient.StartClient( GetAgentOptions(clientHost, useNfc, name));
    }
    public static BackupClient StartClient(CDBHost clientHost, string name)
    {
      return BackupClient.StartClient(GetAgentOptions(clientHost, true, name));
    }
    public static BackupClient StartClientServer(CDBHost serverHost, bool serverUseNfc, CDBHost clientHost, bool clientUseNfc, bool detectServerSide, string name)
    {
        return BackupClient.StartClientServer(GetAgentOptions(serverHost, serverUseNfc, name), GetAgentOptions(clientHost, clientUseNfc, name), detectServerSide);
    }
    public static BackupClient StartClientServer(CDBHost serverHost, CDBHost clientHost, bool detectServerSide, string name)
    {
      return BackupClient.StartClientServer(GetAgentOptions(serverHost, true, name), GetAgentOptions(clientHost, true, name), detectServerSide);
    }
    public static IAgentOptions GetAgentOptions(CDBHost host, string name)
    {
      return GetAgentOptions(host, true, name);
    }
    public static IAgentOptions GetAgentOptions(CDBHost host, bool allowNfc, string name)
    {
      CDBHost.EProtocol hostProtocol = host.GetActualProtocol();
      switch (hostProtocol)
      {
        case CDBHost.EProtocol.Local:
          return new CLocalAgentOptions(GetTransferOptions(host), name);
        case CDBHost.EProtocol.Nfc:
          if(allowNfc == false)
            throw new CommonException("Can't create NfcAgentOptions because NFC protocol is not allowed");
          // For NFC, both the SOAP connection and the transfer options come from the host returned
          // by GetSoapConnHost, not from the host passed in.
          return new CNfcAgentOptions(SSoapConnection.Create(host.GetSoapConnHost()), GetTransferOptions(host.GetSoapConnHost()), name);
        case CDBHost.EProtocol.Ssh:
          return new CSshAgentOptions(SSshConnection.Create(host), GetTransferOptions(host), name);
        case CDBHost.EProtocol.RemoteWin:
          // Remote Windows uses the user and password stored in the host's SSH credentials.
          return new CWinAgentOptions(host.Name, host.SshCreds.User, host.SshCreds.Password, GetTransferOptions(host), name);

        default:
          throw new CommonException("Can't create AgentOptions, protocol \"{0}\" is not supported", hostProtocol.ToString());
      }
    }
    public static TransferOpts GetTransferOptions(CDBHost dbHost)
    {
      //TransferOpts for remote host 
      //get them from db host info
      CDBSshCreds sshCreds = dbHost.SshCreds;
      // When the credentials are enabled, the transfer port range, timeout, server role, buffer
      // size and firewall flag come from them. Otherwise a default TransferOpts is returned.
      if (sshCreds.Enabled)
      {
        return new TransferOpts(
          sshCreds.StartFtPort,
          sshCreds.EndFtPort,
          sshCreds.Timeout,
          sshCreds.IsFtServer,
          sshCreds.BufferSize,
          sshCreds.AdjustFirewall);
      }
      else
      {
          return new TransferOpts(); //empty option for local host
      }
    }
  }
}
