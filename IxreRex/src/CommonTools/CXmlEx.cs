/*
 * Small XML helpers: append a text element, turn an XmlDocument into a string and back, and read a
 * direct child by name. FindNode and GetNodeValue search only immediate children, compare names
 * exactly and return the first match.
 */
using System.Xml;
using System.IO;

namespace CommonTools
{
  public class CXmlEx
  {
    public static XmlNode GenerateNode(XmlNode parentNode, string name, string value)
    {
      // parentNode must belong to a document; for an XmlDocument itself OwnerDocument is null.
      XmlNode node = parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(name));
      node.AppendChild(parentNode.OwnerDocument.CreateTextNode(value));
      return node;
    }

    public static string ToString(XmlDocument doc)
    {
      StringWriter theWriter = new StringWriter();
      doc.Save(theWriter);
      return theWriter.ToString();
    }

    public static XmlDocument FromString(string str)
    {
      StringReader theReader = new StringReader(str);
      XmlDocument theDoc = new XmlDocument();
      // With no resolver, external resources that the text refers to are not fetched during Load.
      theDoc.XmlResolver = null;
      theDoc.Load(theReader);
      return theDoc;
    }

    public static XmlNode FindNode(XmlNode node, string name)
    {
      foreach (XmlNode n in node.ChildNodes)
        if (n.Name == name)
          return n;
      return null;
    }

    public static string GetNodeValue(XmlNode node, string name, string defaultValue)
    {
      foreach (XmlNode n in node.ChildNodes)
        if (n.Name == name)
          return n.InnerText;
      return defaultValue;
    }

  }
}
