using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using CommonTools;
using System.ComponentModel;

namespace DBManager
{
    /// <summary>
    /// Volume snapshot creation options
    /// </summary>
    [Serializable()]
    public class CVssOptions
    {
        public CVssOptions()
        {
        }

        public CVssOptions(bool enabled, CCredentials credentians)
        {
            _enabled = enabled;
            _credentials = credentians;
        }

        [DefaultValue(false)]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [DefaultValue(null)]
        public CCredentials Credentials
        {
            get { return _credentials; }
            set { _credentials = value; }
        }

        /// <summary>
        /// Ignore Vss volume snapshot errors
        /// </summary>
        [DefaultValue(true)]
        public bool IgnoreErrors
        {
            get { return _ignoreErrors; }
            set { _ignoreErrors = value; }
        }

        /// <summary>
        /// True if job backs up a fs volume for the first time ever.
        /// </summary>
        [DefaultValue(false)]
        public bool IsFirstUsage
        {
            get { return m_isFirstUsage; }
            set { m_isFirstUsage = value; }
        }
              
        bool _enabled = false;
        CCredentials _credentials = null;
        bool m_isFirstUsage = false;

        bool _ignoreErrors = true;

        /// <summary>
        /// Serialized form of an object where every property equals its default, since
        /// XmlSerializer omits default-valued properties; usable as a stored placeholder that
        /// Deserialize accepts.
        /// </summary>
        static public readonly string Empty = "<CVssOptions/>";

        /// <summary>
        /// Serialize volume snapshot settings
        /// </summary>
        /// <param name="vssOptions"></param>
        /// <returns></returns>
        public static string Serialize(CVssOptions vssOptions)
        {
            StringBuilder sb = new StringBuilder();
            XmlSerializer s = new XmlSerializer(typeof(CVssOptions));
            XmlWriter w = XmlWriter.Create(sb);
            s.Serialize(w, vssOptions);
            return sb.ToString();
        }

        /// <summary>
        /// Restore vss options from serialized string
        /// </summary>
        /// <param name="s">Serialized options</param>
        /// <returns></returns>
        public static CVssOptions Deserialize(string s)
        {
            XmlSerializer f = new XmlSerializer(typeof(CVssOptions));
            TextReader r = new StringReader(s);
            // The cast uses "as", so a mismatched root type would yield null; in practice
            // XmlSerializer throws InvalidOperationException before that for unexpected XML.
            return f.Deserialize(r) as CVssOptions;
        }
    }
}
