using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.ComponentModel;

namespace DBManager
{
    /// <summary>
    /// E-mail notification settings, kept as XML in the Options row "email_notification"
    /// </summary>
    [Serializable()]
    public class CMailOptions
    {
        /// <summary>
        /// Send session reports at all
        /// </summary>
        [DefaultValue(false)]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [DefaultValue(false)]
        public bool OnSuccess
        {
            get { return _onSuccess; }
            set { _onSuccess = value; }
        }

        [DefaultValue(false)]
        public bool OnFailure
        {
            get { return _onFailure; }
            set { _onFailure = value; }
        }

        [DefaultValue(false)]
        public bool OnWarning
        {
            get { return _onWarning; }
            set { _onWarning = value; }
        }

        [DefaultValue("")]
        public string From
        {
            get { return _from; }
            set { _from = value; }
        }

        /// <summary>
        /// Recipients, separated by commas or semicolons
        /// </summary>
        [DefaultValue("")]
        public string To
        {
            get { return _to; }
            set { _to = value; }
        }

        [DefaultValue("")]
        public string Cc
        {
            get { return _cc; }
            set { _cc = value; }
        }

        [DefaultValue("")]
        public string Bcc
        {
            get { return _bcc; }
            set { _bcc = value; }
        }

        /// <summary>
        /// Subject; %JobName% and %JobResult% are replaced
        /// </summary>
        [DefaultValue("[%JobResult%] %JobName%")]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        /// <summary>
        /// SMTP server
        /// </summary>
        [DefaultValue("")]
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        [DefaultValue(25)]
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// Send timeout in milliseconds
        /// </summary>
        [DefaultValue(100000)]
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// SMTP login; null or CurrentUser sends none
        /// </summary>
        [DefaultValue(null)]
        public CCredentials Credentials
        {
            get { return _credentials; }
            set { _credentials = value; }
        }

        bool _enabled = false;
        bool _onSuccess = false;
        bool _onFailure = false;
        bool _onWarning = false;
        string _from = "";
        string _to = "";
        string _cc = "";
        string _bcc = "";
        string _subject = "[%JobResult%] %JobName%";
        string _server = "";
        int _port = 25;
        int _timeout = 100000;
        CCredentials _credentials = null;

        public static string Serialize(CMailOptions mailOptions)
        {
            StringBuilder sb = new StringBuilder();
            XmlSerializer s = new XmlSerializer(typeof(CMailOptions));
            XmlWriter w = XmlWriter.Create(sb);
            s.Serialize(w, mailOptions);
            return sb.ToString();
        }

        public static CMailOptions Deserialize(string s)
        {
            XmlSerializer f = new XmlSerializer(typeof(CMailOptions));
            TextReader r = new StringReader(s);
            return f.Deserialize(r) as CMailOptions;
        }
    }
}
