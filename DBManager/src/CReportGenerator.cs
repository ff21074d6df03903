/*
 * Builds an HTML report for one or more job sessions in two stages. First it writes an XML
 * document with a Document root that holds a CreationTime element and one JobSession element per
 * session; each JobSession lists the session's fields and counts and has one TaskSession child per
 * task. Then it loads sessionreport.xslt from the entry assembly's folder, applies it, and returns
 * the output as a string. SaveSessionReportToTemp writes such a string to a uniquely named file in
 * a temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using IxreRex;
using CommonTools;
using DBManager;

namespace DBManager
{
    public class CReportGenerator
    {
        /// <summary>
        /// Generate session report using jobSession
        /// </summary>
        public static string GenerateSessionReport(CDBSession jobSession)
        {
            // The stylesheet is read and compiled again on every call, and nothing is cached.
            return TransformReport(GenerateXmlReport(jobSession), LoadTransform(GetSessionReportXsltFilePath()));
        }

        public static string GenerateSessionReport(List<CDBSession> jobSessions)
        {
            return TransformReport(GenerateXmlReport(jobSessions), LoadTransform(GetSessionReportXsltFilePath()));
        }

        /// <summary>
        /// Save report to temp directory
        /// </summary>
        /// <param name="htmlReport">The report to save</param>
        /// <returns>The path to the saved report </returns>
        public static string SaveSessionReportToTemp(string htmlReport)
        {
            // Prefers the folder named by the TEMP environment variable when it exists, and
            // otherwise uses the current user's Internet cache folder.
            string sTempDirectoryPath = Directory.Exists(Environment.GetEnvironmentVariable("TEMP"))?Environment.GetEnvironmentVariable("TEMP"):
                Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);

            // A new Guid in the file name keeps repeated reports from overwriting each other.
            string sReportFilePath = sTempDirectoryPath + Path.DirectorySeparatorChar + @"Cyleno Backup Session Report " + Guid.NewGuid().ToString() + ".html";
            File.WriteAllText(sReportFilePath, htmlReport);

            return sReportFilePath;
        }

        /// <summary>
        /// Transforms the report defined by xmlDoc to html format
        /// </summary>
        private static string TransformReport(XmlDocument xmlReport, XslCompiledTransform xslTransform)
        {
            LogFile.AppendToLog("Transforming xml report to html report");

            string sHtmlReport = null;
            using (MemoryStream htmlStream = new MemoryStream())
            {
                // Output goes to memory first, and the stream must be rewound to 0 before reading,
                // or ReadToEnd would return an empty string.
                xslTransform.Transform(xmlReport, null, htmlStream);
                htmlStream.Position = 0;
                using (StreamReader htmlReader = new StreamReader(htmlStream))
                {
                    sHtmlReport = htmlReader.ReadToEnd();
                }
            }

            return sHtmlReport;
        }

        /// <summary>
        /// Generates xml report that describes session for a job(job session report)
        /// </summary>
        private static XmlDocument GenerateXmlReport(CDBSession jobSession)
        {
            LogFile.AppendToLog(LogFile.Severity.Information, "Generating xml report for session {{{0}}}", jobSession.Id);

            XmlDocument xmlDoc = new XmlDocument();

            XmlNode docNode = xmlDoc.AppendChild(xmlDoc.CreateElement("Document"));
            // Times are written with DateTime.ToString(), so their text follows the current
            // culture.
            GenerateTextNode("CreationTime", DateTime.Now.ToString(), docNode);

            GenarateSessionNode(jobSession, xmlDoc, docNode);

            return xmlDoc;
        }

        private static XmlDocument GenerateXmlReport(List<CDBSession> jobSessions)
        {
            LogFile.AppendToLog(LogFile.Severity.Information, "Generating xml report for {0} sessions", jobSessions.Count);

            XmlDocument xmlDoc = new XmlDocument();

            XmlNode docNode = xmlDoc.AppendChild(xmlDoc.CreateElement("Document"));
            GenerateTextNode("CreationTime", DateTime.Now.ToString(), docNode);

            // An empty list still produces a Document that holds only CreationTime.
            foreach (CDBSession jobSess in jobSessions)
            {
                GenarateSessionNode(jobSess, xmlDoc, docNode);
            }

            return xmlDoc;
        }
        //*******************
        private static void GenarateSessionNode(CDBSession jobSess, XmlDocument xmlDoc, XmlNode docNode)
        {
            XmlNode sessNode = docNode.AppendChild(xmlDoc.CreateElement("JobSession"));
            GenerateTextNode("JobId", jobSess.JobId.ToString(), sessNode);
            GenerateTextNode("JobName", jobSess.Name.ToString(), sessNode);
            GenerateTextNode("JobType", jobSess.JobType.ToString(), sessNode);
            // CDBManager.EmptyDateTime marks an unset time and is written as an empty element.
            GenerateTextNode("StartTime", (jobSess.CreationTime != CDBManager.EmptyDateTime) ? jobSess.CreationTime.ToString() : "", sessNode);
            GenerateTextNode("EndTime", (jobSess.EndTime != CDBManager.EmptyDateTime) ? jobSess.EndTime.ToString() : "", sessNode);
            GenerateTextNode("Status", jobSess.Status.ToString(), sessNode);
            GenerateTextNode("Operation", jobSess.Operation.ToString(), sessNode);
            GenerateTextNode("TotalObjects", jobSess.TotalObjects.ToString(), sessNode);
            GenerateTextNode("CurrentObject", jobSess.CurrentObject.ToString(), sessNode);
            // Sizes and rates are preformatted as human-readable text, so the stylesheet receives
            // strings, not numbers.
            GenerateTextNode("TotalSize", CHumanReadable.FormatSize(jobSess.TotalSize), sessNode);
            GenerateTextNode("ProcessedSize", CHumanReadable.FormatSize(jobSess.ProcessedSize), sessNode);
            GenerateTextNode("PerformanceRate", CHumanReadable.FormatRate(jobSess.PerformanceRate), sessNode);

            CDBSessionInfos objSessions = jobSess.GetTaskSessions();
            // Counts come from the task sessions; tasks with Warning status appear only in the
            // per-task list, not in these totals.
            GenerateTextNode("SuccessfulObjects", objSessions.CountByStatus(CDBSessionInfo.EStatus.Success).ToString(), sessNode);
            GenerateTextNode("FailedObjects", objSessions.CountByStatus(CDBSessionInfo.EStatus.Failed).ToString(), sessNode);
            GenerateTextNode("InProgressObjects", objSessions.CountByStatus(CDBSessionInfo.EStatus.InProgress).ToString(), sessNode);
            GenerateTextNode("Details", jobSess.Description.ToString(), sessNode);
            
            // Task sessions are appended after the summary elements, in the order the collection
            // returns them.
            foreach(CDBSessionInfo objSess in objSessions)
            {
                GenarateTaskSessionNode(objSess, xmlDoc, sessNode);
            }
        }

        private static XmlNode GenarateTaskSessionNode(CDBSessionInfo objSess, XmlDocument doc, XmlNode jobSessNode)
        {
            XmlNode sessNode = jobSessNode.AppendChild(doc.CreateElement("TaskSession"));

            string objName = objSess.ObjectName;
            // When CSoapPath judges the stored name to be a link, the report shows the FullName of
            // the path built from it instead.
            if (CSoapPath.IsLink(objName))
            {
                objName = CSoapPath.CreateFromLink(objName).FullName;
            }

            GenerateTextNode("ObjectName", objName, sessNode);
            GenerateTextNode("StartTime", (objSess.CreationTime != CDBManager.EmptyDateTime) ? objSess.CreationTime.ToString() : "", sessNode);
            GenerateTextNode("EndTime", (objSess.EndTime != CDBManager.EmptyDateTime) ? objSess.EndTime.ToString() : "", sessNode);
            GenerateTextNode("Status", objSess.Status.ToString(), sessNode);
            GenerateTextNode("Operation", objSess.Operation.ToString(), sessNode);
            GenerateTextNode("TotalObjects", objSess.TotalObjects.ToString(), sessNode);
            GenerateTextNode("CurrentObject", objSess.CurrentObject.ToString(), sessNode);
            GenerateTextNode("TotalSize", CHumanReadable.FormatSize(objSess.TotalSize), sessNode);
            GenerateTextNode("ProcessedSize", CHumanReadable.FormatSize(objSess.ProcessedSize), sessNode);
            GenerateTextNode("PerformanceRate", CHumanReadable.FormatRate(objSess.PerformanceRate), sessNode);
            GenerateTextNode("Details", objSess.Reason.ToString(), sessNode);

            return sessNode;
        }

        private static XmlNode GenerateTextNode(string name, string value, XmlNode parentNode)
        {
            // Uses the parent's OwnerDocument, so the parent must already belong to a document.
            // The value goes in as a text node, so the DOM escapes XML special characters.
            XmlNode textNode = parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(name));
            textNode.AppendChild(parentNode.OwnerDocument.CreateTextNode(value));

            return textNode;
        }

        private static string GetSessionReportXsltFilePath()
        {
            // The path is resolved against the entry assembly's location, not the working
            // directory, so the stylesheet must sit next to the executable.
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + Path.DirectorySeparatorChar + "sessionreport.xslt";
        }

        private static XslCompiledTransform LoadTransform(string xsltFilePath)
        {
            XslCompiledTransform xslTransform = new XslCompiledTransform();
            // Load reads and compiles the file, so a missing or invalid stylesheet throws here
            // before any transform runs.
            xslTransform.Load(xsltFilePath);

            return xslTransform;
        }
    }
}
