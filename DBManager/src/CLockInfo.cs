/*
 * Records who holds a lock (an id, the computer, the time and the user name) and converts it to
 * and from an XML string with XmlSerializer. Empty is the XML of an element with no children,
 * which deserializes to an instance with every property at its initializer value.
 */
using System;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using CommonTools;

namespace DBManager {
  [Serializable] public class CLockInfo {
    private Guid _id = Guid.Empty;
    [DefaultValue("00000000-0000-0000-0000-000000000000")]
    public Guid Id { get { return _id; } set { _id = value; } }
    private string _computer = "";
    [DefaultValue("")] public string Computer { get { return _computer; } set { _computer = value; } }
    private DateTime _time = DateTime.MinValue;
    /// <summary>
    /// Time has no DefaultValue, so XmlSerializer always writes it, while the string properties are
    /// left out when they equal their defaults.
    /// </summary>
    public DateTime Time { get { return _time; } set { _time = value; } }
    private string _userName = "";
    [DefaultValue("")] public string UserName { get { return _userName; } set { _userName = value; } }

    public static string Serialize(CLockInfo obj) {
      StringBuilder sb = new StringBuilder();
      XmlSerializer xS = new XmlSerializer(typeof(CLockInfo));
      System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb);
      xS.Serialize(writer, obj);
      return sb.ToString();
    }

    public static CLockInfo Deserialize(string s) {
      XmlSerializer xS = new XmlSerializer(typeof(CLockInfo));
      TextReader reader = new StringReader(s);
      return xS.Deserialize(reader) as CLockInfo;
    }
    static public readonly string Empty = @"<CLockInfo/>";
  }
}
