namespace Cyleno.ESX.XmlFramework
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;

// ReSharper disable once CheckNamespace
    using CommonTools;

#pragma warning disable 1587

    /// <summary>
    /// Represents Cyleno's ESX XML command builder.
    /// </summary>
    public class XmlCommandBuilder
    {
        #region Fields

        /// <summary>
        /// Cached by GetDefaultBuilder on first use, so every caller shares the same Scenario
        /// objects and sees argument changes made by others.
        /// </summary>
        private static XmlCommandBuilder _defaultBuilder;

        /// <summary>
        /// Keyed by scenario name; SortedList throws on a duplicate key, so two data set rows with
        /// the same name make SetScenarios fail.
        /// </summary>
        private readonly SortedList<string, Scenario> _scenarios =
            new SortedList<string, Scenario>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets scenarios of current <see cref="XmlCommandBuilder"/>.
        /// </summary>
        public SortedList<string, Scenario> Scenarios
        {
            get
            {
                return _scenarios;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears scenarios of current <see cref="XmlCommandBuilder"/>.
        /// </summary>
        public void Clear()
        {
            _scenarios.Clear();
        }

        /// <summary>
        /// Builds xml data for scenario 
        /// by applications and actions in <see cref="Scenarios"/>.
        /// </summary>
        /// <param name="parScenarioName">
        /// Name of scenario to be built.
        /// </param>
        /// <returns>
        /// Xml data for scenario.
        /// </returns>
        public string BuildXml(string parScenarioName)
        {
            // An empty builder or empty name gives an empty string, but a non-empty name that is
            // not present throws KeyNotFoundException from the indexer.
            if (_scenarios.Count == 0 || string.IsNullOrEmpty(parScenarioName))
            {
                return string.Empty;
            }

            return BuildXml(_scenarios[parScenarioName]);
        }

        /// <summary>
        /// Builds xml data for scenario 
        /// by applications and actions in <see cref="Scenarios"/>.
        /// </summary>
        /// <param name="parScenario">
        /// Scenario to be built.
        /// </param>
        /// <returns>
        /// Xml data for scenario.
        /// </returns>
        public static string BuildXml(Scenario parScenario)
        {
            string response = string.Empty;

            var memStream = new MemoryStream();
            // The writer is created with UTF8 and adds a byte order mark at the start of the
            // stream; StreamReader detects and drops it when reading back.
            var textWriter = new XmlTextWriter(memStream, Encoding.UTF8)
            {
                Formatting = Formatting.Indented
            };

            textWriter.WriteStartDocument();

            parScenario.Build(textWriter);

            textWriter.WriteEndDocument();

            textWriter.Flush();

            // Rewinds after Flush so the reader starts at the XML declaration; without it
            // ReadToEnd returns an empty string.
            memStream.Position = 0;
            var stream = new StreamReader(memStream);
            response = stream.ReadToEnd();

            // Closing the writer also closes memStream, so the text must be read before this line.
            textWriter.Close();

            return response;
        }

        /// <summary>
        /// Returns perl script that performs the specified scenario.
        /// </summary>
        /// <param name="parScenarioName">
        /// Scenario Name.
        /// </param>
        /// <returns>
        /// Perl script.
        /// </returns>
        public string BuildScenarioPerlScript(string parScenarioName)
        {
            // Same guards as BuildXml: empty input gives an empty script, an unknown name throws.
            if (_scenarios.Count == 0 || string.IsNullOrEmpty(parScenarioName))
            {
                return string.Empty;
            }

            return BuildScenarioPerlScript(_scenarios[parScenarioName]);
        }

        /// <summary>
        /// Returns perl script that performs the specified scenario.
        /// </summary>
        /// <param name="parScenario">
        /// The scenario.
        /// </param>
        /// <returns>
        /// Perl script.
        /// </returns>
        public static string BuildScenarioPerlScript(Scenario parScenario)
        {
            string xml = BuildXml(parScenario);

            // The script template holds the literal token XML_DATA, and every occurrence is
            // replaced with the built document.
            return Properties.Resources.run.Replace(
                    "XML_DATA",
                    xml);
        }

        /// <summary>
        /// Performs scenario by name.
        /// </summary>
        /// <param name="parSoapProtocol">
        /// PerlSoapProtocol connection to ESX host.
        /// </param>
        /// <param name="parScenarioName">
        /// Scenario name which should be performed.
        /// </param>
        /// <returns>
        /// Xml command execution feedback.
        /// </returns>
        public string RunScenario(
                    ElviVia.PerlSoapProtocol parSoapProtocol,
                    string parScenarioName)
        {
            // An unknown name throws KeyNotFoundException before any request is sent.
            return RunScenario(parSoapProtocol, _scenarios[parScenarioName]);
        }

        /// <summary>
        /// Runs a scenario and returns output.
        /// </summary>
        /// <param name="parSoapProtocol">
        /// PerlSoapProtocol connection to ESX host.
        /// </param>
        /// <param name="parScenario">
        /// Scenario should performed.
        /// </param>
        /// <returns>
        /// Xml command execution feedback.
        /// </returns>
        public static string RunScenario(
                    ElviVia.PerlSoapProtocol parSoapProtocol,
                    Scenario parScenario)
        {
            return parSoapProtocol.ExecuteRequest(BuildXml(parScenario));
        }

        /// <summary>
        /// Validates feedback, not throw <see cref="ErrorXmlException"/>.
        /// </summary>
        /// <param name="parData"></param>
        /// <exception cref="XmlFrameworkException">
        /// Thrown when <paramref name="parData"/> contains incorrect xml data.
        /// </exception>
        public static void ValidateFeedbackNoErrorXmlException(string parData)
        {
            try
            {
                // Only ErrorXmlException is logged and swallowed here; invalid XML and structure
                // exceptions still propagate.
                ValidateFeedback(parData);
            }
            catch (ErrorXmlException e)
            {
                CCatcher.Write(e);
            }
        }

        /// <summary>
        /// Validates feedback.
        /// </summary>
        /// <param name="parData"></param>
        /// <exception cref="ErrorXmlException">
        /// Thrown when command result contain error.
        /// </exception>
        /// <exception cref="XmlFrameworkException">
        /// Thrown when <paramref name="parData"/> contains incorrect xml data.
        /// </exception>
        public static void ValidateFeedback(string parData)
        {
            XmlDocument xml;
            try
            {
                xml = new XmlDocument();
                // A null resolver stops the document from loading external DTDs or entities named
                // in the reply.
                xml.XmlResolver = null;
                var reader = new StringReader(parData);
                xml.Load(reader);
            }
            catch (XmlException ex)
            {
                LogFile.AppendToLog(string.Format("XmlException: {0}", parData), LogFile.Severity.Error);
                throw new InvalidXmlException("Invalid XML:\n" + ex.Message);
            }
            catch (Exception ex)
            {
                LogFile.AppendToLog(string.Format("[Unexpected] Error during validate xml {0} : {1}", parData, ex.Message), LogFile.Severity.Error);
                throw;
            }

            try
            {
                // The declaration counts as a child node, so a reply that carries an XML
                // declaration fails this check too.
                if (xml.ChildNodes.Count != 1 || xml.ChildNodes[0].Name != "feedback")
                {
                    string msg = string.Format("Wrong child node: {0}", parData);
                    LogFile.AppendToLog(msg, LogFile.Severity.Error);
                    throw new ErrorXmlException(msg);
                }

                // Exception attributes anywhere in the tree are gathered before the structure is
                // checked, so they are reported even when the structure is wrong.
                string exceptionText = ValidateExceptions(xml.ChildNodes[0]);
                // The message includes the root's InnerText, which holds all text in the reply.
                if (exceptionText != string.Empty)
                {
                    throw new ErrorXmlException(exceptionText + " - " + xml.ChildNodes[0].InnerText);
                }

                ParseFeedback(xml.ChildNodes[0]);
            }
            catch (XmlFrameworkException ex)
            {
                LogFile.AppendToLog(string.Format("XmlFrameworkException: {0} : {1} ", parData, ex.Message), LogFile.Severity.Error);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.AppendToLog(string.Format("[Unexpected] Error during validate xml2 {0} : {1}", parData, ex.Message), LogFile.Severity.Fatal);
                throw;
            }
        }

        /// <summary>
        /// Validates feedback, check that exception attribute not equals 1, else
        /// concat exception_data value to string value and returns that string.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <returns>
        /// </returns>
        private static string ValidateExceptions(XmlNode xmlNode)
        {
            string exceptionText = string.Empty;

            // Only the exact value "1" marks an exception; other values and a missing attribute
            // are ignored.
            if (xmlNode.Attributes != null &&
                xmlNode.Attributes["exception"] != null &&
                xmlNode.Attributes["exception"].Value == "1")
            {
                if (xmlNode.Attributes["exception_data"] == null)
                {
                    exceptionText =
                        "Exception occured, no additional info was found - exception_data is missing\n";
                } else
                {
                    exceptionText = xmlNode.Attributes["exception_data"].Value + "\n";
                }
            }

            // Recurses over the whole subtree, so text from nested nodes is appended in document
            // order, one line per flagged node.
            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                exceptionText = exceptionText + ValidateExceptions(childNode);
            }

            return exceptionText;
        }

        /// <summary>
        /// Parses the feedback and throws the errors it contains.
        /// </summary>
        /// <param name="parRootNode">
        /// Here must be root node of xml data.
        /// </param>
        private static void ParseFeedback(
                                        XmlNode parRootNode)
        {
            var errors = new List<ErrorXmlException>();

            // The expected shape is feedback/applications/application/actions/(action|error); any
            // other shape throws before errors are collected.
            if (parRootNode.ChildNodes.Count != 1 ||
                parRootNode.ChildNodes[0].Name != "applications")
            {
                throw new InvalidFeedbackXmlStructureException(
                                    "Invalid Feedback Xml Structure:\nApplications Node");
            }
            XmlNode applications = parRootNode.ChildNodes[0];

            // An applications node with no children counts as invalid, not as an empty success.
            if (applications.ChildNodes.Count == 0)
            {
                throw new InvalidFeedbackXmlStructureException(
                                    "Invalid Feedback Xml Structure:\nApplications Node");
            }

            for (int i = 0; i < applications.ChildNodes.Count; i++)
            {
                XmlNode application = applications.ChildNodes[i];
                if (application.ChildNodes.Count != 1 ||
                    application.ChildNodes[0].Name != "actions")
                {
                    throw new InvalidFeedbackXmlStructureException(
                                        "Invalid Feedback Xml Structure:\nActions Node");
                }
                XmlNode actions = application.ChildNodes[0];
                for (int j = 0; j < actions.ChildNodes.Count; j++)
                {
                    XmlNode actionNode = actions.ChildNodes[j];
                    if (actionNode.Name == "error")
                    {
                        // A direct error node throws at once, dropping any errors gathered from
                        // earlier action nodes.
                        ParseError(actionNode);
                    } 
                    else if (actionNode.Name == "action")
                    {
                        // Each error element inside an action, at any depth, adds one exception,
                        // and parsing continues so all of them are reported together.
                        XmlReader unknownReader = actionNode.CreateNavigator().ReadSubtree();
                        while (unknownReader.ReadToFollowing("error"))
                        {
                            errors.Add(new ErrorXmlException(unknownReader.ReadString()));
                        }
                    } 
                    else
                    {
                        throw new InvalidFeedbackXmlStructureException(
                                                "Invalid Feedback Xml Structure:\nAction Node");
                    }
                }
            }

            // A single error is thrown as is; several are wrapped in a group, and none means
            // success.
            if (errors.Count == 1)
            {
                throw errors[0];
            }

            if (errors.Count > 1)
            {
                throw new GroupErrorXmlException(errors);
            }
        }

        /// <summary>
        /// Parses the error.
        /// </summary>
        /// <param name="parErrorNode">
        /// The xml node.
        /// </param>
        /// <exception cref="XmlFrameworkException">
        /// Thrown when there is no text child node.
        /// </exception>
        private static void ParseError(
                                XmlNode parErrorNode)
        {
            ErrorXmlException e = null;

            try
            {
                // Reads only the first child's text; an error node with no children throws
                // ArgumentOutOfRangeException, which is not caught here.
                var reader = new StringReader(parErrorNode.ChildNodes[0].InnerText);
                e = new ErrorXmlException(reader.ReadToEnd());
            }
            catch (XmlException ex)
            {
                throw new XmlFrameworkException(ex.Message);
            }

            if (e != null)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets the scenarios.
        /// </summary>
        /// <param name="parXmlDs">
        /// The XML data set.
        /// </param>
        public void SetScenarios(xmlFrameworkDs parXmlDs)
        {
            // Replaces rather than merges, so scenarios left from a previous data set are removed.
            Clear();

            for (int i = 0; i < parXmlDs.Scenarios.Rows.Count; i++)
            {
                // The constructor gets the row index, so this value depends on the row order in
                // the data set.
                var scenario = new Scenario(i);
                xmlFrameworkDs.ApplicationsRow[] appRows =
                    parXmlDs.Scenarios[i].GetApplicationsRows();
                for (int j = 0; j < appRows.Length; j++)
                {
                    var application =
                        new Application(appRows[j].application_name);
                    xmlFrameworkDs.ActionsRow[] actionRows =
                        appRows[j].GetActionsRows();
                    for (int k = 0; k < actionRows.Length; k++)
                    {
                        var action = new Action(actionRows[k].action_name);
                        xmlFrameworkDs.ArgumentsRow[] argumentRows =
                            actionRows[k].GetArgumentsRows();
                        for (int l = 0; l < argumentRows.Length; l++)
                        {
                            var arg = new Argument(argumentRows[l].name,
                                argumentRows[l].value);
                            action.Arguments.Add(arg);
                        }
                        application.Actions.Add(action);
                    }
                    scenario.Applications.Add(application);
                }
                // Scenarios are keyed by the name column; rows are added after all their children
                // are built.
                _scenarios.Add(parXmlDs.Scenarios[i].name, scenario);
            }
        }

        /// <summary>
        /// Gets default instance of <see cref="XmlCommandBuilder"/>.
        /// </summary>
        /// <returns>
        /// Default instance of <see cref="XmlCommandBuilder"/>.
        /// </returns>
        public static XmlCommandBuilder GetDefaultBuilder()
        {
            // Not thread-safe: two first calls at the same time can each build and assign a
            // builder.
            if (_defaultBuilder != null)
            {
                return _defaultBuilder;
            }

            var ds = new xmlFrameworkDs();

            // Loads from the DefaultScenariosOld resource, not DefaultScenarios.
            var reader = new StringReader(Properties.Resources.DefaultScenariosOld);

            ds.ReadXml(reader);

            _defaultBuilder = new XmlCommandBuilder();
            _defaultBuilder.SetScenarios(ds);

            return _defaultBuilder;
        }

        #endregion
    }
}
