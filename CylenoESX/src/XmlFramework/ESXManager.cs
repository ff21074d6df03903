// ReSharper disable once CheckNamespace
namespace Cyleno.ESX.XmlFramework
{
    using System;

// ReSharper disable once CheckNamespace

    /// <summary>
    /// Provides common command for ESX server.
    /// </summary>
    public class ESXManager
    {
        #region Nested enumerations

        /// <summary>
        /// Represents firewall's operation list.
        /// </summary>
        public enum FirewallOperations
        {
            /// <summary>
            /// Determines that port is in use.
            /// </summary>
            IsPortInUse = 0,
            /// <summary>
            /// Opens port for outgoing connections.
            /// </summary>
            OpenPortOut = 1,
            /// <summary>
            /// Opens port for incoming connections.
            /// </summary>
            OpenPortIn = 2,
            /// <summary>
            /// The enum member names are used as scenario keys in CommandFirewall, so renaming one
            /// needs a scenario of the same name.
            /// </summary>
            ClosePortIn = 3,
            ClosePortOut = 4,
            IsPortOpenOut = 5,
            IsPortOpenIn = 6
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs a shell command through the shared "Esx RunCommand" scenario, putting the output in
        /// text and returning the code attribute of the result node.
        /// </summary>
        public static int RunCommand(
            ElviVia.PerlSoapProtocol parSoapProtocol,
            string command,
            out string text)
        {
            text = String.Empty;

            XmlCommandBuilder builder = XmlCommandBuilder.GetDefaultBuilder();

            Scenario sc = builder.Scenarios["Esx RunCommand"];

            // Changes the shared cached scenario; concurrent callers can overwrite each other's
            // command before it is sent.
            sc.Applications[0].Actions[0].Arguments.Clear();
            sc.Applications[0].Actions[0].Arguments.Add(new Argument(null, command));

            string response = XmlCommandBuilder.RunScenario(parSoapProtocol, sc);

            try
            {
                XmlCommandBuilder.ValidateFeedback(response);
            }
            catch (ErrorXmlException e)
            {
                throw new CommonTools.CommonException(e, @"Failed to validate command ""{0}"" feedback", command);
            }

            var document = new System.Xml.XmlDocument();
            document.XmlResolver = null;
            var reader = new System.IO.StringReader(response);

            document.Load(reader);

            // Reads only the first application, action and result; a missing element gives null
            // and a NullReferenceException.
            var resultNode = document["feedback"]["applications"]["application"]["actions"]["action"]["result"];
            if (resultNode.GetAttributeNode("exception") != null &&
                resultNode.GetAttributeNode("exception").Value == "1")
            {
                // Throws NullReferenceException if exception is "1" but exception_data is missing.
                var exception = resultNode.GetAttributeNode("exception_data").Value;
                throw new CommonTools.CommonException(@"Failed to run command ""{0}"": {1}", command, exception);
            }

            text = resultNode.InnerText;
            // A missing code attribute throws NullReferenceException; text that is not a number
            // throws FormatException.
            return Convert.ToInt32(resultNode.GetAttributeNode("code").Value);
        }

        /// <summary>
        /// Runs a scenario and return its result.
        /// </summary>
        /// <param name="parSoapProtocol">
        /// Configured <see cref="ElviVia.PerlSoapProtocol"/> instance.
        /// </param>
        /// <param name="sc">
        /// <see cref="Scenario"/> instance should be run.
        /// </param>
        /// <param name="runDescription">
        /// Descripktion of action to be logged.
        /// </param>
        /// <returns>
        /// 1: success, 0: fail
        /// </returns>
        protected static int RunScenario(ElviVia.PerlSoapProtocol parSoapProtocol, Scenario sc, string runDescription)
        {
            // Returns the action's result attribute as an int; without that attribute it returns
            // 0, or throws when the result node reports an exception.
            string response = XmlCommandBuilder.RunScenario(parSoapProtocol, sc);

            try
            {
                XmlCommandBuilder.ValidateFeedback(response);
            }
            catch (ErrorXmlException e)
            {
                throw new CommonTools.CommonException(e, @"Failed to validate command ""{0}"" feedback", runDescription);
            }

            var document = new System.Xml.XmlDocument();
            document.XmlResolver = null;
            var reader = new System.IO.StringReader(response);

            document.Load(reader);

            var actionNode = document["feedback"]["applications"]["application"]["actions"]["action"];

            // Replies either carry the result as an attribute on action or as a child result node;
            // only the attribute form gives a return value.
            if (actionNode.GetAttributeNode("result") == null)
            {
                actionNode = actionNode["result"];
                if (actionNode.GetAttributeNode("exception") != null &&
                    actionNode.GetAttributeNode("exception").Value == "1")
                {
                    var exception = actionNode.GetAttributeNode("exception_data").Value;
                    throw new CommonTools.CommonException(@"Failed to run command ""{0}"": {1}", runDescription, exception);
                }
            }
            else
            {
                return Convert.ToInt32(actionNode.GetAttributeNode("result").Value);
            }

            // The child-node form with no exception ends here and returns 0.
            return default(int);
        }

        /// <summary>
        /// Chngs the file's mode bits.
        /// </summary>
        /// <param name="parSoapProtocol">
        /// <see cref="ElviVia.PerlSoapProtocol"/> instance.
        /// </param>
        /// <param name="mode">
        /// Permission mode in octal.
        /// </param>
        /// <param name="path">
        /// Path to file.
        /// </param>
        /// <returns>
        /// 1: success, 0: fail
        /// </returns>
        public static int Chmod(
                                ElviVia.PerlSoapProtocol parSoapProtocol,
                                string mode,
                                string path)
        {
            XmlCommandBuilder builder = 
                XmlCommandBuilder.GetDefaultBuilder();

            // Commands set
            Scenario sc = builder.Scenarios["Chmod"];
            
            // Assumes the stored Chmod action already has at least two arguments; the indexer
            // throws otherwise. This changes the shared scenario.
            sc.Applications[0].Actions[0].Arguments[0] = new Argument(null, mode);
            sc.Applications[0].Actions[0].Arguments[1] = new Argument(null, path);

            return RunScenario(parSoapProtocol, sc, string.Format("Running command (chmod {0} for {1})", mode, path));
        }

        /// <summary>
        /// Changes the owner and group of the file.
        /// </summary>
        /// <param name="parSoapProtocol">
        /// <see cref="ElviVia.PerlSoapProtocol"/> instance.
        /// </param>
        /// <param name="owner">
        /// Owner of file.
        /// </param>
        /// <param name="group">
        /// Group of file.
        /// </param>
        /// <param name="path">
        /// Path to file.
        /// </param>
        /// <returns>
        /// 1: success, 0: fail
        /// </returns>
        public static int Chown(
                                ElviVia.PerlSoapProtocol parSoapProtocol,
                                string owner,
                                string group,
                                string path)
        {
            XmlCommandBuilder builder = 
                XmlCommandBuilder.GetDefaultBuilder();

            // Commands set
            Scenario sc = builder.Scenarios["Chown"];

            // Needs three existing arguments in the stored Chown action, in the order owner,
            // group, path.
            sc.Applications[0].Actions[0].Arguments[0] = new Argument(null, owner);
            sc.Applications[0].Actions[0].Arguments[1] = new Argument(null, group);
            sc.Applications[0].Actions[0].Arguments[2] = new Argument(null, path);

            return RunScenario(parSoapProtocol, sc,
                string.Format("Running command (chown {0} for {1})", owner, path));
        }

        /// <summary>
        /// Controls a firewall operations.
        /// </summary>
        /// <param name="protocol">
        /// <see cref="ElviVia.PerlSoapProtocol"/> instance.
        /// </param>
        /// <param name="operation">
        /// Operation to be performed.
        /// </param>
        /// <param name="port">
        /// Target port number.
        /// </param>
        /// <exception cref="Exception">
        /// Thrown when error occured in performing process.
        /// </exception>
        /// <returns>
        /// True if succeed.
        /// </returns>
        public static bool CommandFirewall(
                ElviVia.PerlSoapProtocol protocol,
                FirewallOperations operation,
                int port)
        {
            Exception exception = null;
            int status = 0;

            // Up to three attempts, 15 seconds apart, so a failing call blocks for about 45
            // seconds before the last exception is rethrown.
            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    CommonTools.LogFile.AppendToLog(CommonTools.LogFile.Severity.Info, @"Executing firewall command ""{0}"", port {1}", operation.ToString(), port);

                    var builder = XmlCommandBuilder.GetDefaultBuilder();
                    var scenario = builder.Scenarios[operation.ToString()];
                    scenario.Applications[0].Actions[0].Arguments[0] = new Argument(null, Convert.ToString(port));

                    status =
                        RunScenario(
                            protocol,
                            scenario,
                            string.Format(
                                "{0} for firewall port {1}",
                                operation.ToString(),
                                port));

                    // A reply processed without error still returns false unless the status is
                    // exactly 1; false is not retried.
                    return status == 1;
                } catch (Exception ex)
                {
                    exception = ex;
                    CommonTools.CCatcher.Write(ex);
                }

                // Also sleeps after the final failed attempt, before the throw.
                System.Threading.Thread.Sleep(15000);
            }

            // Rethrowing resets the stack trace of the captured exception to this line.
            throw exception;
        }

        #endregion
    }
}
