// Stand-in for the native CylenoVimLib library, whose FileManager25 copies, moves and makes folders on a
// host's datastores (VI API 2.5 FileManager). The library itself cannot be had, so this small managed
// replacement does the same work over the host's SOAP service (urn:vim25): Connect logs in, CopyAsync /
// MoveAsync start CopyDatastoreFile_Task / MoveDatastoreFile_Task, MakeDir calls MakeDirectory, and Wait
// polls the task and raises Progress and Done. Only the members IxreRex calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace CylenoVimLib
{
    public enum OperationResult
    {
        orSuccess,
        orFault,
        orCancelled
    }

    public delegate void DoneEventHandler(uint operationId, OperationResult result, string errorDescription);
    public delegate int ProgressEventHandler(uint operationId, byte progress, bool cancelable);

    public class FileManager25
    {
        public event DoneEventHandler Done;
        public event ProgressEventHandler Progress;

        class Connection
        {
            public string Url;
            public CookieContainer Cookies = new CookieContainer();
            public string FileManager;
            public string PropertyCollector;
        }

        readonly Dictionary<uint, Connection> _connections = new Dictionary<uint, Connection>();
        readonly Dictionary<uint, KeyValuePair<Connection, string>> _operations = new Dictionary<uint, KeyValuePair<Connection, string>>();
        uint _nextId = 1;

        /// <summary>Logs in to https://host:port/sdk; returns the connection id.</summary>
        public uint Connect(string host, int port, string user, string password)
        {
            Connection c = new Connection { Url = "https://" + host + ":" + port + "/sdk" };
            XmlElement content = Call(c, "RetrieveServiceContent", Mor("_this", "ServiceInstance", "ServiceInstance"));
            c.FileManager = Text(content, "fileManager");
            c.PropertyCollector = Text(content, "propertyCollector");
            Call(c, "Login", Mor("_this", "SessionManager", Text(content, "sessionManager")) + El("userName", user) + El("password", password));
            lock (_connections)
            {
                _connections[_nextId] = c;
                return _nextId++;
            }
        }

        public uint CopyAsync(uint connection, string source, string sourceDatacenter, string target, string targetDatacenter, out bool cancelable)
        {
            return Start(connection, "CopyDatastoreFile_Task", source, sourceDatacenter, target, targetDatacenter, out cancelable);
        }

        public uint MoveAsync(uint connection, string source, string sourceDatacenter, string target, string targetDatacenter, out bool cancelable)
        {
            return Start(connection, "MoveDatastoreFile_Task", source, sourceDatacenter, target, targetDatacenter, out cancelable);
        }

        public void MakeDir(uint connection, string path, string datacenter)
        {
            Connection c = _connections[connection];
            Call(c, "MakeDirectory", Mor("_this", "FileManager", c.FileManager) + El("name", path) + Mor("datacenter", "Datacenter", datacenter));
        }

        /// <summary>Blocks until the operation ends, raising Progress while it runs and Done at the end.</summary>
        public void Wait(uint operationId)
        {
            KeyValuePair<Connection, string> op = _operations[operationId];
            string spec = Mor("_this", "PropertyCollector", op.Key.PropertyCollector) +
                "<specSet><propSet><type>Task</type><pathSet>info</pathSet></propSet><objectSet>" + Mor("obj", "Task", op.Value) + "</objectSet></specSet>";
            while (true)
            {
                XmlElement info = Find(Call(op.Key, "RetrieveProperties", spec), "val");
                string state = Text(info, "state");
                int progress;
                Int32.TryParse(Text(info, "progress"), out progress);
                if (state == "success" || state == "error")
                {
                    if (Progress != null) Progress(operationId, 100, false);
                    _operations.Remove(operationId);
                    if (Done != null)
                        Done(operationId, state == "success" ? OperationResult.orSuccess : OperationResult.orFault, state == "success" ? "" : Text(info, "localizedMessage"));
                    return;
                }
                if (Progress != null) Progress(operationId, (byte)progress, false);
                Thread.Sleep(500);
            }
        }

        uint Start(uint connection, string method, string source, string sourceDatacenter, string target, string targetDatacenter, out bool cancelable)
        {
            Connection c = _connections[connection];
            XmlElement task = Call(c, method, Mor("_this", "FileManager", c.FileManager) + El("sourceName", source) + Mor("sourceDatacenter", "Datacenter", sourceDatacenter) +
                El("destinationName", target) + Mor("destinationDatacenter", "Datacenter", targetDatacenter) + El("force", "false"));
            cancelable = false;
            lock (_operations)
            {
                _operations[_nextId] = new KeyValuePair<Connection, string>(c, task.InnerText);
                return _nextId++;
            }
        }

        static string El(string name, string value) { return "<" + name + ">" + SecurityElement.Escape(value ?? "") + "</" + name + ">"; }
        static string Mor(string name, string type, string value) { return "<" + name + " type=\"" + type + "\">" + SecurityElement.Escape(value ?? "") + "</" + name + ">"; }

        /// <summary>One SOAP call; returns the first returnval (or the response element); a fault throws.</summary>
        static XmlElement Call(Connection c, string method, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(c.Url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"\"");
            request.CookieContainer = c.Cookies;
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><soap:Body><" +
                method + " xmlns=\"urn:vim25\">" + body + "</" + method + "></soap:Body></soap:Envelope>");
            using (Stream s = request.GetRequestStream())
                s.Write(data, 0, data.Length);
            string text;
            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    text = reader.ReadToEnd();
            }
            catch (WebException e)
            {
                if (e.Response == null) throw;
                using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                    text = reader.ReadToEnd();
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            XmlElement fault = Find(doc.DocumentElement, "Fault");
            if (fault != null)
                throw new IOException(method + " failed: " + Text(fault, "faultstring"));
            XmlElement ret = Find(doc.DocumentElement, "returnval");
            return ret ?? Find(doc.DocumentElement, method + "Response");
        }

        static XmlElement Find(XmlElement e, string localName)
        {
            if (e == null) return null;
            foreach (XmlNode n in e.GetElementsByTagName("*"))
                if (n.LocalName == localName) return (XmlElement)n;
            return null;
        }

        static string Text(XmlElement e, string localName)
        {
            XmlElement f = Find(e, localName);
            return f == null ? null : f.InnerText;
        }
    }
}
