/*
 * Holds a guest operating system's details and converts them to and from two forms. One factory
 * maps a VimApi GuestInfo, turning null strings into empty ones and loose id, family and state
 * strings into enum members. The other rebuilds an instance from the XML text that AsString
 * writes. Enum members are stored by name, so the XML depends on member names staying unchanged.
 * Network adapter details come only from GuestInfo; the XML carries none, so a round trip through
 * XML yields an empty list.
 */
namespace IxreRex
{
    using CommonTools;
	using System;
    using System.Collections.Generic;
	using System.Xml;
	using VimApi;


  public class CGuestOs
  {
    private EId _id;
    private string _name;
    private VirtualMachineToolsStatus _toolsStatus;
    private string _toolsVersion;
    private EState _state;
    private string _hostName;
    private string _ipAddress;
    private EFamily _family;
    /// <summary>
    /// Set from the caller's list without copying, so changes made through NicInfos or by the
    /// caller are shared.
    /// </summary>
    private List<CNicInfo> _nicInfos;
    
    /// <summary>
    /// Member names double as the guest id strings matched in ConvertId and as the text written to
    /// and parsed from XML, so renaming one changes both.
    /// </summary>
    public enum EId
    {
      notSet,
      unknownGuest,
      otherGuest,
      winNTGuest,
      netware5Guest,
      netware6Guest,
      solaris10Guest,
      otherLinuxGuest,
      win2000ServGuest,
      win2000AdvServGuest,
      winXPProGuest,
      winXPPro64Guest,
      winNetWebGuest,
      winNetStandardGuest,
      winNetEnterpriseGuest,
      winNetBusinessGuest,
      winNetStandard64Guest,
      winNetEnterprise64Guest,
      winVistaGuest,
      winVista64Guest,
      rhel2Guest,
      rhel3Guest,
      rhel4Guest,
      rhel5Guest,
      rhel3_64Guest,
      rhel4_64Guest,
      rhel5_64Guest,
      slesGuest,
      sles64Guest,
      oesGuest,
      ubuntuGuest,
      ubuntu64Guest,
      otherLinux64Guest,
      otherGuest64,
      winLonghornGuest,
      win2000ProGuest
    }

    public enum EFamily
    {
      WindowsGuest,
      LinuxGuest,
      NetwareGuest,
      SolarisGuest,
      OtherGuestFamily
    }

    public enum EState
    {
      Running,
      ShuttingDown,
      Resetting,
      StandBy,
      NotRunning,
      Unknown
    }

    public static CGuestOs Create(GuestInfo gi)
    {
      EId id = ConvertId(gi.guestId);
      // Nulls become empty strings so that AsString can call ToString on every string field.
      string name = (gi.guestFullName == null) ? "" : gi.guestFullName;
      EFamily family = ConvertFamily(gi.guestFamily);
      VirtualMachineToolsStatus toolsStatus = gi.toolsStatus;
      string toolsVersion = (gi.toolsVersion == null) ? "" : gi.toolsVersion;
      EState state = ConvertState(gi.guestState);
      string hostName = (gi.hostName == null) ? "" : gi.hostName;
      string ipAddress = (gi.ipAddress == null) ? "" : gi.ipAddress;
      return new CGuestOs(id, name, family, toolsStatus, toolsVersion, state, hostName, ipAddress, CNicInfo.Create(gi.net));
    }

    public static CGuestOs Create(string str)
    {
      // Null or empty input yields a placeholder with notSet id, Unknown state, OtherGuestFamily
      // and tools status 0 rather than an error.
      if (String.IsNullOrEmpty(str))
      {
        return new CGuestOs(EId.notSet, "", EFamily.OtherGuestFamily, 0, "", EState.Unknown, "", "", new List<CNicInfo>());
      }
      XmlNode doc = CXmlEx.FromString(str).DocumentElement;

      // Enum.Parse here is case-sensitive and throws on names that are not members, unlike the
      // lenient converters used for GuestInfo. Each third argument is the name of an existing
      // member, so that value itself parses.
      EId id = (EId) Enum.Parse(typeof(EId), CXmlEx.GetNodeValue(doc, "Id", EId.notSet.ToString()));
      string name = CXmlEx.GetNodeValue(doc, "Name", "");
      VirtualMachineToolsStatus toolsStatus = (VirtualMachineToolsStatus)Enum.Parse(typeof(VirtualMachineToolsStatus), CXmlEx.GetNodeValue(doc, "ToolsStatus", ((VirtualMachineToolsStatus)0).ToString()));
      string toolsVersion = CXmlEx.GetNodeValue(doc, "ToolsVersion", "");
      EState state = (EState)Enum.Parse(typeof(EState), CXmlEx.GetNodeValue(doc, "State", EState.Unknown.ToString()));
      string hostName = CXmlEx.GetNodeValue(doc, "HostName", "");
      string ipAddress = CXmlEx.GetNodeValue(doc, "IpAddress", "");
      EFamily family = (EFamily)Enum.Parse(typeof(EFamily), CXmlEx.GetNodeValue(doc, "Family", EFamily.OtherGuestFamily.ToString()));

      return new CGuestOs(id, name, family, toolsStatus, toolsVersion, state, hostName, ipAddress, new List<CNicInfo>());
    }

    /// <summary>
    /// Writes every scalar field as a child of a GuestOs element, using enum names, in the form
    /// Create(string) reads back.
    /// </summary>
    public string AsString()
    {
      XmlDocument doc = new XmlDocument();
      XmlNode root = doc.AppendChild(doc.CreateElement("GuestOs"));

      CXmlEx.GenerateNode(root, "Id", _id.ToString());
      CXmlEx.GenerateNode(root, "Name", _name.ToString());
      CXmlEx.GenerateNode(root, "ToolsStatus", _toolsStatus.ToString());
      CXmlEx.GenerateNode(root, "ToolsVersion", _toolsVersion.ToString());
      CXmlEx.GenerateNode(root, "State", _state.ToString());
      CXmlEx.GenerateNode(root, "HostName", _hostName.ToString());
      CXmlEx.GenerateNode(root, "IpAddress", _ipAddress);
      CXmlEx.GenerateNode(root, "Family", _family.ToString());

      return CXmlEx.ToString(doc);
    }

    public CGuestOs(EId id, string name, EFamily family, VirtualMachineToolsStatus toolsStatus, string toolsVersion, EState state, string hostName, string ipAddress, List<CNicInfo> nicInfos)
    {
      _id = id;
      _name = name;
      _family = family;
      _toolsStatus = toolsStatus;
      _toolsVersion = toolsVersion;
      _state = state;
      _hostName = hostName;
      _ipAddress = ipAddress;
      _nicInfos = nicInfos;
    }

    public EId Id
    {
      get { return _id; }
    }

    public string Name
    {
      get { return _name; }
    }

    public VirtualMachineToolsStatus ToolsStatus
    {
      get { return _toolsStatus; }
    }

    public string ToolsVersion
    {
      get { return _toolsVersion; }
    }

    public EState State
    {
      get { return _state; }
    }

    public string HostName
    {
      get { return _hostName; }
    }

    public string IpAddress
    {
      get { return _ipAddress; }
    }

    public EFamily Family
    {
      get { return _family; }
    }

    public List<CNicInfo> NicInfos
    {
      get { return _nicInfos; }
    }

    /// <summary>
    /// Maps a guest id string to EId. Null gives notSet, a name that matches no member exactly
    /// gives unknownGuest, and any exception is logged and also gives unknownGuest.
    /// </summary>
    private static EId ConvertId(string sId)
    {
      try
      {
        if (sId == null)
        {
          return EId.notSet;
        }

        // Enum.IsDefined compares names case-sensitively, so "WINNTGUEST" returns unknownGuest
        // even though the ignore-case Parse below would accept it.
        if (!Enum.IsDefined(typeof(EId), sId))
        {
          return EId.unknownGuest;
        }
        else
        {
          return (EId)Enum.Parse(typeof(EId), sId, true);
        }
      }
      catch
      {
        LogFile.AppendToLog(LogFile.Severity.Error, "Unknown guest id {0}", sId);
        return EId.unknownGuest;
      }

    }

    /// <summary>
    /// Matches case-insensitively by lowering the input; null or any unlisted value falls back to
    /// OtherGuestFamily.
    /// </summary>
    private static EFamily ConvertFamily(string sFamily)
    {
      if (sFamily == null)
      {
        return EFamily.OtherGuestFamily;
      }

      switch (sFamily.ToLower())
      {
        case "windowsguest":
          return EFamily.WindowsGuest;
        case "linuxguest":
          return EFamily.LinuxGuest;
        case "netwareguest":
          return EFamily.NetwareGuest;
        case "solarisguest":
          return EFamily.SolarisGuest;
        case "otherguestfamily":
          return EFamily.OtherGuestFamily;
      }

      return EFamily.OtherGuestFamily;
    }

    /// <summary>
    /// Same pattern as ConvertFamily: the input is lowered, and null or unmatched text gives
    /// Unknown. For example, "Running" gives Running and "paused" gives Unknown.
    /// </summary>
    private static EState ConvertState(string s)
    {
      if (s == null)
      {
        return EState.Unknown;
      }
      switch (s.ToLower())
      {
        case "running":
          return EState.Running;
        case "shuttingdown":
          return EState.ShuttingDown;
        case "resetting":
          return EState.Resetting;
        case "standby":
          return EState.StandBy;
        case "notrunning":
          return EState.NotRunning;
        case "unknown":
          return EState.Unknown;
        default:
          return EState.Unknown;
      }
    }

  }
}
