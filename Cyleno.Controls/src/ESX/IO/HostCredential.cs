namespace Cyleno.ESX.IO
{
    /// <summary>
    /// Login and file-transfer settings of one host, handed to FileCopyManager by the
    /// OnGetHostCredential subscriber and turned into agent options by ConnectionPair.
    /// </summary>
    public class HostCredential
    {
        public string HostName;
        public int Port = 22;
        public string User;
        public string Password;
        public bool Elevatetoroot;
        public string RootPassword;
        public bool AutoSudo;
        public int StartFtPort = 2500;
        public int EndFtPort = 5000;
        public bool IsFtServer;
        public bool AdjustFirewall;
    }
}
