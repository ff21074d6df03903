/*
 * Runs remote file system operations over an SSH connection. Each operation fills a named scenario
 * from the default XmlCommandBuilder with paths, runs it through a PerlSoapProtocol, and parses
 * the returned feedback XML into results or exceptions. Most operations come in pairs: the
 * overload taking a CSshConnection opens a fresh protocol with GetPerlSoapProtocol, delegates, and
 * disposes it, while the overload taking a PerlSoapProtocol lets a caller run several operations
 * over one protocol. Single-path overloads wrap their argument in one-element arrays and call the
 * array versions. DfInfo wraps one disk usage row returned by the df scenario.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Cyleno.ESX.XmlFramework;
using Cyleno.ESX;
using CommonTools;
using ElviVia;

namespace Cyleno.ESX.IO
{
    /// <summary>
    /// Simple interface for File operations
    /// </summary>
    public static class FileManager
    {


        #region File Operations

        #region Read

        #region ReadAllText

        /// <summary>
        /// Opens a text file, reads all the text in the file, and then closes the file.
        /// </summary>
        /// <param name="parPath">The file to open for reading.</param>
        /// <returns>A string containing all text in the file.</returns>
        public static string ReadAllText(CSshConnection parConnection, string parPath)
        {
            // The protocol is disposed when the using block ends, which is after ReadAllText has
            // already produced its string result.
            using (PerlSoapProtocol aSoapProtocol = GetPerlSoapProtocol(parConnection)) { 
                return ReadAllText(aSoapProtocol, parPath);
            }
        }
        
        /// <summary>
        /// Opens a text file, reads all the text in the file, and then closes the file.
        /// </summary>
        /// <param name="parPath">The file to open for reading.</param>
        /// <returns>A string containing all text in the file.</returns>
        public static string ReadAllText(PerlSoapProtocol parSoapProtocol, string parPath)
        {
            // A path ending in '/' is treated as a directory path and rejected before any remote
            // call; for example '/etc/' throws while '/etc/hosts' goes ahead.
            if (parPath.EndsWith("/"))
            {
                throw new ESXIOExceptions("Could not find a part of the path '" + parPath + "'");
            }
            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            // This scenario carries two applications, and both receive the same path as the only
            // argument of their first action. The parsing below finds them by application_name,
            // Esx::File::Explorer and Esx::File::Reader, rather than by position.
            Scenario scn = aCmdBuilder.Scenarios["FileSystem ReadAllText"];
            scn.Applications[0].Actions[0].Arguments.Clear();
            scn.Applications[0].Actions[0].Arguments.Add(new Argument(null, parPath));

            scn.Applications[1].Actions[0].Arguments.Clear();
            scn.Applications[1].Actions[0].Arguments.Add(new Argument(null, parPath));
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol, scn);

            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            // The feedback arrives as a string, so it is loaded through a StringReader into a DOM
            // for element navigation.
            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            XmlElement feedbackItem;
            // The Explorer pass runs over all applications before the Reader pass, so a missing
            // path is reported as ESXFileOrDirectoryNotFoundExceptions even when the reader also
            // failed. Its exception flag sits on the lists element under the action's result.
            foreach (XmlElement feedbackApplication in aDoc["feedback"]["applications"])
            {
                if (feedbackApplication.GetAttributeNode("application_name").Value == "Esx::File::Explorer")
                {
                    feedbackItem = feedbackApplication["actions"]["action"]["result"]["lists"];
                    // The flag must be exactly '1'; any other value lets the read continue.
                    if (feedbackItem.GetAttributeNode("exception") != null && feedbackItem.GetAttributeNode("exception").Value == "1")
                    {
                        throw new ESXFileOrDirectoryNotFoundExceptions(feedbackItem.GetAttributeNode("exception_data").Value);
                    }
                }
            }

            // Stays empty when no Reader application reports a result attribute, so an empty
            // string is returned rather than an exception in that case. If more than one Reader
            // application appears, the last result attribute wins.
            string aReadResult = string.Empty;
            foreach (XmlElement feedbackApplication in aDoc["feedback"]["applications"])
            {
                if (feedbackApplication.GetAttributeNode("application_name").Value == "Esx::File::Reader")
                {
                    feedbackItem = feedbackApplication["actions"]["action"];
                    if (feedbackItem.GetAttributeNode("exception") != null && feedbackItem.GetAttributeNode("exception").Value == "1")
                    {
                        throw new ESXIOExceptions(feedbackItem.GetAttributeNode("exception_data").Value);
                    }
                    // The file's text comes back as the value of the action's result attribute,
                    // not as element content.
                    if (feedbackItem.GetAttributeNode("result") != null)
                    {
                        aReadResult = feedbackItem.GetAttributeNode("result").Value;
                    }
                }
            }
            return aReadResult;
        }


        #endregion			

        #endregion

        #region Copy

        public static void Copy(CSshConnection parConnection, string parSourceDirName, string parDestDirName)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                Copy(aProtocol, parSourceDirName, parDestDirName);
            }
        }

        /// <summary>
        /// Batch form: all pairs run in one scenario over one protocol, and the array overload does
        /// the validation and error collection.
        /// </summary>
        public static void Copy(CSshConnection parConnection, string[] parSourceDirName, string[] parDestDirName)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                Copy(aProtocol, parSourceDirName, parDestDirName);
            }
        }

        /// <summary>
        /// Copies an existing file to a new file.
        /// Overwriting an existing file is not allowed.
        /// </summary>
        public static void Copy(PerlSoapProtocol parSoapProtocol, string parSourceDirName, string parDestDirName)
        {
            // Wrapping each name in a one-element array makes single and batch copies share one
            // path through the array overload.
            Copy(parSoapProtocol, new string[] { parSourceDirName }, new string[] { parDestDirName });
        }

        /// <summary>
        /// Copies an existing file to a new file.
        /// Overwriting an existing file is not allowed.
        /// </summary>
        public static void Copy(PerlSoapProtocol parSoapProtocol, string[] parSourceDirName, string[] parDestDirName)
        {
            // Sources and destinations are paired by index, so the arrays must be the same length.
            // For example, sources {a, b} and destinations {c, d} become two cp actions, a to c
            // and b to d. Two empty arrays pass this check, and the scenario then runs with no
            // actions.
            if (parSourceDirName.Length != parDestDirName.Length)
            {
                throw new ESXIOExceptions("Invalid arguments");
            }

            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            Scenario scn = aCmdBuilder.Scenarios["FileSystem Copy"];
            // All existing actions of the first application are removed and replaced with one cp
            // action per pair, so the whole batch is sent in a single scenario run.
            scn.Applications[0].Actions.Clear();

            for (int i = 0; i < parSourceDirName.Length; i++)
            {
                Cyleno.ESX.XmlFramework.Action aAction = new Cyleno.ESX.XmlFramework.Action("cp");
                aAction.Arguments.Add(new Argument(null, parSourceDirName[i]));
                aAction.Arguments.Add(new Argument(null, parDestDirName[i]));
                scn.Applications[0].Actions.Add(aAction);
            }

            // A validation failure raised here stops the method before any per-pair errors are
            // gathered.
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol, scn);
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            string aConcatExceptionData = string.Empty;
            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            // Each child of actions is one action's feedback. An action counts as failed when its
            // own result attribute is missing or not '1'. In that case, if its result child
            // element flags exception='1', that element's exception_data is appended with a
            // newline. A failed action without that flag adds nothing to the message.
            foreach (XmlElement feedbackItem in aDoc["feedback"]["applications"]["application"]["actions"])
            {
                if (feedbackItem.GetAttributeNode("result") == null || feedbackItem.GetAttributeNode("result").Value != "1")
                {
                    if (feedbackItem["result"].GetAttributeNode("exception") != null && feedbackItem["result"].GetAttributeNode("exception").Value == "1")
                    {
                            aConcatExceptionData += feedbackItem["result"].GetAttributeNode("exception_data").Value + "\n";
                    }
                }
            }

            // Errors from every pair are collected before one exception is thrown, so the message
            // can list several failures; nothing here reverses the pairs that succeeded.
            if (aConcatExceptionData != string.Empty)
            {
                throw new ESXFileOrDirectoryCopyExceptions(aConcatExceptionData);
            }
        }


        #endregion

        #region Move

        public static void Move(CSshConnection parConnection, string parSourceName, string parDestName)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                Move(aProtocol, parSourceName, parDestName);
            }
        }

        public static void Move(CSshConnection parConnection, string[] parSourceName, string[] parDestName)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                Move(aProtocol, parSourceName, parDestName);
            }
        }

        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// Will overwrite destination
        /// </summary>
        /// <param name="parSourceName">The name of the file to move. Can include a relative or absolute path.</param>
        /// <param name="parDestName">The path to the new location for sourceFileName.</param>
        public static void Move(PerlSoapProtocol parSoapProtocol, string parSourceName, string parDestName)
        {
            // Same one-element wrapping as Copy, so single and batch moves share the array
            // overload.
            Move(parSoapProtocol, new string[] { parSourceName }, new string[] { parDestName });
        }

        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// Will overwrite destination
        /// </summary>
        /// <param name="parSourceName">The name of the file to move. Can include a relative or absolute path.</param>
        /// <param name="parDestName">The path to the new location for sourceFileName.</param>        
        public static void Move(PerlSoapProtocol parSoapProtocol, string[] parSourceName, string[] parDestName)
        {
            // Same index pairing as Copy, but each pair becomes an mv action.
            if (parSourceName.Length != parDestName.Length)
            {
                throw new ESXIOExceptions("Invalid arguments");
            }

            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            Scenario scn = aCmdBuilder.Scenarios["FileSystem Move"];
            // Existing actions are removed so that only the mv actions built below are sent.
            scn.Applications[0].Actions.Clear();
            for (int i = 0; i < parSourceName.Length; i++)
            {
                Cyleno.ESX.XmlFramework.Action aAction = new Cyleno.ESX.XmlFramework.Action("mv");
                aAction.Arguments.Add(new Argument(null, parSourceName[i]));
                aAction.Arguments.Add(new Argument(null, parDestName[i]));
                scn.Applications[0].Actions.Add(aAction);
            }
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol,scn);
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);
            
            string aFileOrDirectoryMoveException = string.Empty;
            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            // Failure detection matches Copy. The message first gathers the trimmed text content
            // of the result element, then its exception_data, which may be absent here. Each part
            // ends with a newline.
            foreach (XmlElement feedbackItem in aDoc["feedback"]["applications"]["application"]["actions"])
            {
                if (feedbackItem.GetAttributeNode("result") == null || feedbackItem.GetAttributeNode("result").Value != "1")
                {
                    if (feedbackItem["result"].GetAttributeNode("exception") != null && feedbackItem["result"].GetAttributeNode("exception").Value == "1")
                    {
                        aFileOrDirectoryMoveException += feedbackItem["result"].InnerText.Trim() + "\n";
                        
                        if (feedbackItem["result"].GetAttributeNode("exception_data") != null)
                        {
                            aFileOrDirectoryMoveException += feedbackItem["result"].GetAttributeNode("exception_data").Value.Trim() + "\n";
                        }
                    }
                }
            }

            // One ESXFileOrDirectoryMoveExceptions is raised after all actions are examined,
            // carrying every collected message.
            if (aFileOrDirectoryMoveException != string.Empty)
            {
                throw new ESXFileOrDirectoryMoveExceptions(aFileOrDirectoryMoveException);
            }
        }



        #endregion

        #region Delete

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="parPath">The name of the file to be deleted. Wildcard characters are not supported.</param>
        public static void Delete(CSshConnection parConnection, string parPath)
        {
            using (PerlSoapProtocol aSoapProtocol = GetPerlSoapProtocol(parConnection))
            {
                Delete(aSoapProtocol, parPath);
            }
        }

        public static void Delete(CSshConnection parConnection, string[] parPath)
        {
            using (PerlSoapProtocol aSoapProtocol = GetPerlSoapProtocol(parConnection))
            {
                Delete(aSoapProtocol, parPath);
            }
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="parPath">The name of the file to be deleted. Wildcard characters are not supported.</param>
        public static void Delete(PerlSoapProtocol parSoapProtocol, string parPath)
        {
            // Shares the array path, so the root filter and the empty-list shortcut apply to
            // single deletes too; deleting '/' alone returns without doing anything.
            Delete(parSoapProtocol, new string[] { parPath });
        }

        /// <summary>
        /// Unlike Copy and Move, all paths go into the argument list of a single action rather than
        /// one action each, and per-path errors come back on the argument elements of that action's
        /// feedback.
        /// </summary>
        public static void Delete(PerlSoapProtocol parSoapProtocol, string[] parPath)
        {
            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            Scenario scn = aCmdBuilder.Scenarios["FileSystem Delete"];

            scn.Applications[0].Actions[0].Arguments.Clear();


            foreach (string path in parPath)
            {
                // Only the exact string '/' is dropped, without any error; for example {'/',
                // '/tmp/x'} sends only '/tmp/x'.
                if (path != "/")
                {
                    // Each path is logged at level 1 as it is queued, before the remote call, so
                    // the log lists attempts even if the delete later fails.
                    LogFile.AppendToLog(1, "[Ssh] Deleting \"{0}\"", path);
                    scn.Applications[0].Actions[0].Arguments.Add(new Argument(null, path));
                }
            }

            // When no path is left, for example for an empty array or just '/', no scenario is run
            // and the method returns without error.
            if (scn.Applications[0].Actions[0].Arguments.Count == 0)
            {
                return;
            }



            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol,scn );
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            string aFileOrDirectoryDeleteException = string.Empty;
            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            // Each argument element in the feedback stands for one path; those marked
            // exception='1' add their trimmed text and a newline to the combined message.
            foreach (XmlElement feedbackItem in aDoc["feedback"]["applications"]["application"]["actions"]["action"]["arguments"])
            {
                if (feedbackItem.GetAttribute("exception") != null && feedbackItem.GetAttribute("exception") == "1")
                {
                    aFileOrDirectoryDeleteException += feedbackItem.InnerText.Trim() + "\n";
                }
            }

            if (aFileOrDirectoryDeleteException != string.Empty)
            {
                throw new ESXFileOrDirectoryDeleteExceptions(aFileOrDirectoryDeleteException);
            }
        }


        #endregion

        #endregion

        #region Directory Operations

        #region Create

        #region CreateDirectory


        /// <summary>
        /// Creates a directory.
        /// </summary>
        /// <param name="parPath">Directory to be created</param>
        /// <returns></returns>
        public static ESXDirectoryInfo CreateDirectory(CSshConnection parConnection, string parPath)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                // The connection is passed along as well as the protocol because the returned
                // ESXDirectoryInfo is built from both.
                return CreateDirectory(parConnection, aProtocol, parPath);
            }
        }


        /// <summary>
        /// Creates a directory.
        /// </summary>
        /// <param name="parPath">Directory to be created</param>
        /// <returns></returns>
        public static ESXDirectoryInfo CreateDirectory(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parPath)
        {
            // Only one trailing slash is removed: '/tmp/new/' becomes '/tmp/new', while
            // '/tmp/new//' becomes '/tmp/new/'. A path of '/' becomes the empty string.
            if (parPath.EndsWith("/")) parPath = parPath.Substring(0, parPath.Length - 1);
            LogFile.AppendToLog(1, "[Ssh] Creating dir \"{0}\"", parPath);
            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            // The first application holds two actions, and both receive the path. The loops below
            // find them by action_name, mkdir and getInfo.
            Scenario scn = aCmdBuilder.Scenarios["FileSystem mkdir"];
            scn.Applications[0].Actions[0].Arguments.Clear();
            scn.Applications[0].Actions[0].Arguments.Add(new Argument(null, parPath));

            scn.Applications[0].Actions[1].Arguments.Clear();
            scn.Applications[0].Actions[1].Arguments.Add(new Argument(null, parPath));
            // Both actions run in one scenario call, so the directory information comes back in
            // the same feedback as the mkdir outcome.
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol, scn);
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            // Only the first mkdir action is checked: a flagged exception throws with its
            // exception_data, and otherwise the loop stops there.
            foreach (XmlElement feedbackItem in aDoc["feedback"]["applications"]["application"]["actions"])
            {
                if (feedbackItem.GetAttributeNode("action_name") != null && feedbackItem.GetAttributeNode("action_name").Value == "mkdir")
                {
                    if (feedbackItem["result"] != null && feedbackItem["result"].GetAttributeNode("exception") != null && feedbackItem["result"].GetAttributeNode("exception").Value == "1")
                    {
                        throw new ESXIOExceptions(feedbackItem["result"].GetAttributeNode("exception_data").Value);
                    }
                    else
                    {
                        break;
                    }
                }
            }


            // Stays null unless the getInfo result describes the path with dir='1', so callers can
            // receive null, for instance when the path is reported as a file.
            ESXDirectoryInfo aResultDirectory = null;
            foreach (XmlElement feedbackItem in aDoc["feedback"]["applications"]["application"]["actions"])
            {
                if (feedbackItem.GetAttributeNode("action_name") != null && feedbackItem.GetAttributeNode("action_name").Value == "getInfo")
                {
                    // The getInfo lists element carries the item's attributes itself and becomes
                    // the XML source of the ESXDirectoryInfo.
                    XmlElement ListsElement = feedbackItem["result"]["lists"];
                    if (ESXFileSystemInfo.GetAttributeValue(ListsElement, "dir") != null && ESXFileSystemInfo.GetAttributeValue(ListsElement, "dir") == "1")
                    {
                        aResultDirectory = new ESXDirectoryInfo(parConnection,parSoapProtocol, ListsElement);
                    }
                }
            }
            return aResultDirectory;
        }

        #endregion		
            
        #endregion
        
        #region Get Directory Info

        #region GetDirectoryRoot

        public static ESXDirectoryInfo GetDirectoryRoot(CSshConnection parConnection)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetDirectoryRoot(parConnection, aProtocol);
            }
        }


        /// <summary>
        /// Returns a information about root directory.
        /// </summary>
        /// <returns>Returns dierctory info</returns>
        public static ESXDirectoryInfo GetDirectoryRoot(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol)
        {
            // Looks up '/' as a single item. The cast succeeds only when the feedback marks it
            // with dir='1', because that is what makes GetFileSystemItem build an
            // ESXDirectoryInfo.
            return (ESXDirectoryInfo)FileManager.GetFileSystemItem(parConnection, parSoapProtocol, "/");
        }

        #endregion
            

        #endregion

        #region Get File Info

        /// <summary>
        /// Returns the names of files (including their paths) in the specified directory.
        /// </summary>
        /// <param name="parPath">The directory to search.</param>
        public static List<ESXFileInfo> GetFiles(CSshConnection parConnection, string parPath)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetFiles(parConnection, aProtocol, parPath);
            }
        }

        /// <summary>
        /// Returns the names of files (including their paths) that match the specified search pattern in the specified directory.
        /// </summary>
        /// <param name="parPath">The relative or absolute path to the directory to search.</param>
        /// <param name="parSearchPattern">search pattern"</param>
        public static List<ESXFileInfo> GetFiles(CSshConnection parConnection, string parPath, string parSearchPattern)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetFiles(parConnection, aProtocol, parPath, parSearchPattern);
            }
        }

        /// <summary>
        /// Returns the names of files (including their paths) in the specified directory.
        /// </summary>
        /// <param name="parPath">The directory to search.</param>
        public static List<ESXFileInfo> GetFiles(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parPath)
        {
            // An empty pattern makes GetFileSystemItems append nothing to the directory path, so
            // the whole directory is listed.
            return FileManager.GetFiles(parConnection, parSoapProtocol, parPath, "");
        }

        /// <summary>
        /// Returns the names of files (including their paths) that match the specified search pattern in the specified directory.
        /// </summary>
        /// <param name="parPath">The relative or absolute path to the directory to search.</param>
        /// <param name="parSearchPattern">search pattern"</param>
        public static List<ESXFileInfo> GetFiles(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parPath, string parSearchPattern)
        {
            // The full listing is fetched and then filtered locally by Type. The cast relies on
            // File items being ESXFileInfo instances, which is how GetFileSystemItems builds them
            // from rows without dir='1'.
            List<ESXFileSystemInfo> aData = FileManager.GetFileSystemItems(parConnection, parSoapProtocol, parPath, parSearchPattern);
            List<ESXFileInfo> aResult = new List<ESXFileInfo>();
            foreach (ESXFileSystemInfo item in aData)
            {
                if (item.Type == FileSystemType.File)
                {
                    aResult.Add((ESXFileInfo)item);
                }
            }

            return aResult;
        }

        #endregion

        #region Get Directory Info

        /// <summary>
        /// Returns the names of subdirectories (including their paths) in the specified directory.
        /// </summary>
        /// <param name="parPath">The path to search.</param>
        public static List<ESXDirectoryInfo> GetDirectories(CSshConnection parConnection, string parPath)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetDirectories(parConnection, aProtocol, parPath);
            }
        }


        /// <summary>
        /// Returns the names of subdirectories (including their paths) that match the specified search 
        /// pattern in the specified directory.
        /// </summary>
        /// <param name="parPath">The path to search.</param>
        /// <param name="parSearchPattern">search pattern"</param>
        public static List<ESXDirectoryInfo> GetDirectories(CSshConnection parConnection, string parPath, string parSearchPattern)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetDirectories(parConnection, aProtocol, parPath, parSearchPattern);
            }
        }

        /// <summary>
        /// Returns the names of subdirectories (including their paths) in the specified directory.
        /// </summary>
        /// <param name="parPath">The path to search.</param>
        public static List<ESXDirectoryInfo> GetDirectories(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parPath)
        {
            return FileManager.GetDirectories(parConnection, parSoapProtocol, parPath, "");
        }

        /// <summary>
        /// Returns the names of subdirectories (including their paths) that match the specified search 
        /// pattern in the specified directory.
        /// </summary>
        /// <param name="parPath">The path to search.</param>
        /// <param name="parSearchPattern">search pattern"</param>
        public static List<ESXDirectoryInfo> GetDirectories(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parPath, string parSearchPattern)
        {
            // Same local filtering as GetFiles, this time keeping Folder items, which
            // GetFileSystemItems builds as ESXDirectoryInfo from rows marked dir='1'.
            List<ESXFileSystemInfo> aData = FileManager.GetFileSystemItems(parConnection, parSoapProtocol, parPath, parSearchPattern);
            List<ESXDirectoryInfo> aResult = new List<ESXDirectoryInfo>();
            foreach (ESXFileSystemInfo item in aData)
            {
                if (item.Type == FileSystemType.Folder)
                {
                    aResult.Add((ESXDirectoryInfo)item);
                }
            }
            return aResult;

        }

        #endregion

        #region Get File System Info

        public static List<ESXFileSystemInfo> GetFileSystemItems(CSshConnection parConnection, string parDirPath)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetFileSystemItems(parConnection, aProtocol, parDirPath);
            }
        }

        public static List<ESXFileSystemInfo> GetFileSystemItems(CSshConnection parConnection, string parDirPath, string parSearchPattern)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetFileSystemItems(parConnection, aProtocol, parDirPath, parSearchPattern);
            }
        }

        /// <summary>
        /// Returns all content of a directory
        /// </summary>
        /// <param name="parDirPath">Path to a directory</param>
        /// <returns>FileSystemInfo</returns>
        public static List<ESXFileSystemInfo> GetFileSystemItems(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parDirPath)
        {
            return FileManager.GetFileSystemItems(parConnection, parSoapProtocol, parDirPath, "");
        }

        /// <summary>
        /// Returns all content of a directory
        /// </summary>
        /// <param name="parDirPath">Path to a directory</param>
        /// <param name="parSearchPattern">Search mask)</param>
        /// <returns>FileSystemInfo</returns>
        public static List<ESXFileSystemInfo> GetFileSystemItems(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parDirPath, string parSearchPattern)
        {
            // Logged before normalization, so the path appears as the caller passed it.
            LogFile.AppendToLog(1, "Browsing folder: {0}{1}", parConnection.HostName, parDirPath);

            if (!parDirPath.EndsWith("/")) parDirPath += "/";
            string aDirPath2 = parDirPath;
            if (parSearchPattern.Length > 0) aDirPath2 += parSearchPattern;
            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            Scenario scn = aCmdBuilder.Scenarios["FileSystem Get ESXFileSystemInfo"];

            scn.Applications[0].Actions[0].Arguments.Clear();
            // Only one argument is sent: the normalized directory with the pattern appended.
            scn.Applications[0].Actions[0].Arguments.Add(new Argument(null, aDirPath2));
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol, scn);
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            // The lists element holds one child row per entry. An exception flag on it means the
            // directory itself could not be read, and that is reported as not found.
            XmlElement feedbackItem = aDoc["feedback"]["applications"]["application"]["actions"]["action"]["result"]["lists"];
            if (feedbackItem.GetAttributeNode("exception") != null && feedbackItem.GetAttributeNode("exception").Value == "1")
            {
                throw new ESXFileOrDirectoryNotFoundExceptions(feedbackItem.GetAttributeNode("exception_data").Value);
            }

            List<ESXFileSystemInfo> aResultCollection = new List<ESXFileSystemInfo>();
            int aFilesAndDirectoriesCount = 0;
            int aFilesCount = 0;
            int aDirectoriesCount = 0;
            // The file_dir comparison below is an exact string match, so a row that differs only
            // by a missing trailing slash or by letter case is also skipped. Each kept row becomes
            // an ESXFileInfo or ESXDirectoryInfo, and the counters feed only the summary log line.
            foreach (XmlElement aRow in feedbackItem)
            {
                // skip rows whose file_dir attribute points to a different folder
                if (parDirPath != ESXFileSystemInfo.GetAttributeValue(aRow, "file_dir"))
                    continue;

                // A row is a Folder only when its dir attribute is exactly '1'; a missing or
                // different value makes it a File.
                FileSystemType aFileSystemType = FileSystemType.File;
                if (ESXFileSystemInfo.GetAttributeValue(aRow,"dir") != null && ESXFileSystemInfo.GetAttributeValue(aRow, "dir") == "1")
                {
                    aFileSystemType = FileSystemType.Folder;
                }

                if (aFileSystemType == FileSystemType.File)
                {
                    // Each item receives the whole lists element as well as its own row, unlike
                    // GetFileSystemItem, where the lists element is the only XML passed.
                    aResultCollection.Add(new ESXFileInfo(parConnection, parSoapProtocol, aRow, feedbackItem));
                    aFilesCount++;
                }
                else if (aFileSystemType == FileSystemType.Folder)
                {
                    aResultCollection.Add(new ESXDirectoryInfo(parConnection, parSoapProtocol, aRow, feedbackItem));
                    aDirectoriesCount++;
                }
                else
                {
                    aFilesAndDirectoriesCount++;
                }
            }
            // The total is files plus folders. Placeholders {3}{4} join host and path, giving for
            // example 'Folder host/data/. Items total - 5: Folders (2), Files (3)'.
            LogFile.AppendToLog(1, "Folder {3}{4}. Items total - {0}: Folders ({1}), Files ({2})", aFilesCount + aDirectoriesCount, aDirectoriesCount, aFilesCount, parConnection.HostName, parDirPath);
            return aResultCollection;
        }

        /// <summary>
        /// Unlike GetFileSystemItems, the path is sent unchanged and the lists element itself
        /// describes the single item, so its attributes are read rather than child rows.
        /// </summary>
        public static ESXFileSystemInfo GetFileSystemItem(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol, string parPath)
        {
            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            Scenario scn = aCmdBuilder.Scenarios["FileSystem Get ESXFileSystemInfo"];

            scn.Applications[0].Actions[0].Arguments.Clear();
            scn.Applications[0].Actions[0].Arguments.Add(new Argument(null, parPath));
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol, scn);
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            XmlElement feedbackItem = aDoc["feedback"]["applications"]["application"]["actions"]["action"]["result"]["lists"];
            ESXFileSystemInfo aResultFileSystemItem = null;
            if (feedbackItem.GetAttributeNode("exception") != null && feedbackItem.GetAttributeNode("exception").Value == "1")
            {
                throw new ESXFileOrDirectoryNotFoundExceptions(feedbackItem.GetAttributeNode("exception_data").Value);
            }
            // A lists element without file_dir means no item was described. The first list child
            // may hold the reason in exception_data; otherwise the exception carries an empty
            // message.
            if(feedbackItem.GetAttributeNode("file_dir") == null)
            {
                string aException = string.Empty;
                if (feedbackItem["list"].GetAttributeNode("exception") != null && feedbackItem["list"].GetAttributeNode("exception").Value == "1")
                {
                    aException = feedbackItem["list"].GetAttributeNode("exception_data").Value;
                }
                throw new ESXFileOrDirectoryNotFoundExceptions(aException);
            }
            FileSystemType aFileSystemType = FileSystemType.File;
            // The same dir='1' rule as the directory listing decides which info type is built.
            if (ESXFileSystemInfo.GetAttributeValue(feedbackItem, "dir") != null && ESXFileSystemInfo.GetAttributeValue(feedbackItem, "dir") == "1")
            {
                aFileSystemType = FileSystemType.Folder;
            }

            if (aFileSystemType == FileSystemType.File)
            {
                // Built from the lists element alone, because here that element is the item's own
                // record.
                aResultFileSystemItem = new ESXFileInfo(parConnection, parSoapProtocol, feedbackItem);
            }
            else if (aFileSystemType == FileSystemType.Folder)
            {
                aResultFileSystemItem = new ESXDirectoryInfo(parConnection, parSoapProtocol, feedbackItem);
            }


            return aResultFileSystemItem;
        }

        #endregion

        #region Df ESXFileSystemInfo

        public static List<DfInfo> GetDfInfos(CSshConnection parConnection)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return FileManager.GetDfInfos(parConnection, aProtocol);
            }
        }

        /// <summary>
        /// The df scenario takes no arguments, so nothing is cleared or added before it runs.
        /// </summary>
        public static List<DfInfo> GetDfInfos(CSshConnection parConnection, PerlSoapProtocol parSoapProtocol)
        {
            List<DfInfo> aResultDfInfo = new List<DfInfo>();

            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            Scenario scn = aCmdBuilder.Scenarios["FileSystem df"];
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol, scn);
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            XmlElement feedbackItem = aDoc["feedback"]["applications"]["application"]["actions"]["action"];

            // A missing first action is reported as ErrorXmlException with an empty message.
            if (feedbackItem == null)
            {
                throw new ErrorXmlException("");
            }
            // Each child named result becomes one DfInfo, in feedback order; child elements with
            // other names are ignored.
            foreach (XmlElement aRow in feedbackItem)
            {
                if (aRow.Name == "result")
                {
                    aResultDfInfo.Add(new DfInfo(parConnection, parSoapProtocol, aRow));
                }
            }
            return aResultDfInfo;

        }



        #endregion

        #region Exists 

        /// <summary>
        /// Determines whether the given path refers to an existing file on the disk.
        /// </summary>
        /// <param name="parPath">The path to test.</param>
        /// <returns>true if path refers to an existing file; otherwise, false.</returns>
        public static bool ExistsFileSystem(CSshConnection parConnection, string parPath)
        {
            using (PerlSoapProtocol aProtocol = FileManager.GetPerlSoapProtocol(parConnection))
            {
                return ExistsFileSystem(aProtocol, parPath);
            }
        }



        /// <summary>
        /// Determines whether the given path refers to an existing file on the disk.
        /// </summary>
        /// <param name="parPath">The path to test.</param>
        /// <returns>true if path refers to an existing file; otherwise, false.</returns>
        public static bool ExistsFileSystem(PerlSoapProtocol parSoapProtocol, string parPath)
        {
            XmlCommandBuilder aCmdBuilder = XmlCommandBuilder.GetDefaultBuilder();
            Scenario aScn = aCmdBuilder.Scenarios["FileSystem Exist"];
            aScn.Applications[0].Actions[0].Arguments.Clear();
            aScn.Applications[0].Actions[0].Arguments.Add(new Argument(null, parPath));
            string aResult = XmlCommandBuilder.RunScenario(parSoapProtocol, aScn);
            XmlCommandBuilder.ValidateFeedbackNoErrorXmlException(aResult);

            XmlDocument aDoc = new XmlDocument();
            StringReader aStringReader = new StringReader(aResult);
            aDoc.Load(aStringReader);
            XmlElement aRowElement = aDoc["feedback"]["applications"]["application"]["actions"]["action"];
            // Returns true only when the action's result attribute is exactly '1'; a missing
            // attribute or any other value gives false rather than an exception.
            if (aRowElement.GetAttributeNode("result") != null && aRowElement.GetAttributeNode("result").Value == "1")
            {
                return true;
            }

            return false;
        }

        #endregion



        public static PerlSoapProtocol GetPerlSoapProtocol(CSshConnection parConnection)
        {
            // Each call builds a new LibFactory and starts a new protocol. The caller is
            // responsible for disposing it, as the connection overloads do with using blocks.
            return new LibFactory(parConnection).StartSoapProtocol();
        }
        #endregion
    }

    /// <summary>
    /// Wraps one result element from the df scenario and reads each value from its attributes on
    /// every property access, so nothing is parsed up front.
    /// </summary>
    public class DfInfo
    {
        private CSshConnection _parentConnection;
        private PerlSoapProtocol _sshApp;
        private XmlElement _xmlItem;

        /// <summary>
        /// protected internal limits construction to this assembly or to subclasses; GetDfInfos is
        /// the creator shown here. The stored connection supplies HostName.
        /// </summary>
        protected internal DfInfo(CSshConnection parConnection, PerlSoapProtocol parSshApp, XmlElement parXmlItem)
        {
            this._parentConnection = parConnection;
            this._sshApp = parSshApp;
            this._xmlItem = parXmlItem;
        }

        public string HostName
        {
            // Reads the host from the stored connection on each access.
            get { return this._parentConnection.HostName; }
        }

        public string FileSystem
        {
            get
            {
                // FileSystem, MountDevice and MountPoint return the raw attribute text without any
                // conversion.
                return ESXFileSystemInfo.GetAttributeValue(_xmlItem, "filesystem");
            }
        }

        public string MountDevice
        {
            get
            {
                return ESXFileSystemInfo.GetAttributeValue(_xmlItem, "mount_device");
            }
        }

        public string MountPoint
        {
            get
            {
                return ESXFileSystemInfo.GetAttributeValue(_xmlItem, "mount_point");
            }
        }

        /// <summary>
        /// Size, Used and Available are returned as parsed longs, in whatever unit the df feedback
        /// reports.
        /// </summary>
        public long Size
        {
            get
            {
                try
                {
                    // Text that is not a number reaches the FormatException handler and yields 0.
                    // A null value also ends as 0, because Convert.ToInt64 of a null string
                    // returns 0.
                    return Convert.ToInt64(ESXFileSystemInfo.GetAttributeValue(_xmlItem, "size"));
                }
                catch (FormatException)
                {
                    return 0;
                }
                catch (NullReferenceException)
                {
                    return 0;
                }
            }
        }

        public long Used
        {
            get
            {
                try
                {
                    // Same fallback to 0 as Size for text that is not a number.
                    return Convert.ToInt64(ESXFileSystemInfo.GetAttributeValue(_xmlItem, "used"));
                }
                catch (FormatException)
                {
                    return 0;
                }
                catch (NullReferenceException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns an int rather than a long and accepts the value with or without a percent sign.
        /// </summary>
        public int UsedPercents
        {
            get
            {
                try
                {
                    // The percent sign is stripped before parsing, so '42%' gives 42. If the
                    // attribute value is null, Replace throws NullReferenceException, and the
                    // second handler turns that into 0.
                    return Convert.ToInt32(ESXFileSystemInfo.GetAttributeValue(_xmlItem, "used_percents").Replace("%", ""));
                }
                catch (FormatException)
                {
                    return 0;
                }
                catch (NullReferenceException)
                {
                    return 0;
                }
            }
        }

        public long Available
        {
            get
            {
                try
                {
                    // Parsed like Size and Used, with 0 for unreadable text.
                    return Convert.ToInt64(ESXFileSystemInfo.GetAttributeValue(_xmlItem, "available"));
                }
                catch (FormatException)
                {
                    return 0;
                }
                catch (NullReferenceException)
                {
                    return 0;
                }
            }
        }
    }
}
