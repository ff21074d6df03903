/*
 * Holds a command line with a run frequency and an enabled flag as a serializable settings record;
 * each DefaultValue attribute matches its field initializer, so the declared defaults and the real
 * defaults agree.
 */
using System.ComponentModel;

namespace DBManager {
  [System.Serializable]
  public class CCustomCommand {
    private string commandLine = "";
    [DefaultValue("")]
    public string CommandLine {
      get { return commandLine; }
      set { commandLine = value; }
    }
    private uint frequency = 1;
    [DefaultValue(1)]
    public uint Frequency {
      get { return frequency; }
      set { frequency = value; }
    }
    private bool enabled = false;
    [DefaultValue(false)]
    public bool Enabled {
      get { return enabled; }
      set { enabled = value; }
    }
  }
}
