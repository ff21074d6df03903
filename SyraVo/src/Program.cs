/*
 * Command-line entry point that opens a log under the local application data folder, then
 * dispatches on the first argument to backup, retry, restore, replica start or stop, or a test
 * form. Arguments after the first are joined and re-split on spaces and semicolons into non-empty
 * tokens, which each branch reads by position. Argument errors in the restore and replica branches
 * are logged and return early, which skips both the connection cache clearing and the final
 * "stopped" log line. Other exceptions reach the outer handler, after which the "stopped" line is
 * still written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonTools;
using DBManager;
using SyraVo.TestForms;

namespace SyraVo
{
    static class Program
    {

        private const int MAX_LOGS_COUNT = 50;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // The handler cancels the Ctrl+C event, so a console break does not end the
                // process.
                Console.CancelKeyPress += Console_CancelKeyPress;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Builds "<LocalApplicationData>\Cyleno\Backup\" with a trailing separator, so the
                // log name can be appended directly.
                string dir = string.Format(@"{1}{0}{2}{0}{3}{0}", System.IO.Path.DirectorySeparatorChar, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cyleno", "Backup");
                LogFile.NewLog(dir + "CylenoShell.log");
                LogFile.AppendToLog(1, "------- Started new session of SyraVo -------");
                LogFile.AppendToLog(1, "Command line arguments: {0}", String.Join(" ", args));

                bool bNeedToUseDefaultCfg = false;

                // An empty command line throws here; the outer catch hands the exception to
                // CCatcher, and the "stopped" line is still logged.
                if (args.Length == 0)
                {
                    throw new CommonException("Wrong number argments of command line");
                }
                LogFile.AppendToLog(1, "User settings will be loaded from {0}", MainDs.UserConfigFile);

                // Drops the command word so that only its parameters are tokenized.
                string[] test = new string[args.Length - 1];
                Array.Copy(args, 1, test, 0, args.Length - 1);
                var separator = " ";
                string str = string.Join(separator, test);

                // For example, args ["/backup", "a;b c"] join to "a;b c", which splits into ["a",
                // "b", "c"].
                test = str.Split(new Char[] { ' ', ';' });
                List<string> testarr = new List<string>();

                foreach (string s in test)
                {
                    // Adjacent separators, as in "a;;b", produce empty entries, which are skipped
                    // so token positions stay stable.
                    if (!String.IsNullOrEmpty(s))
                    {
                        testarr.Add(s);
                    }
                }
 
                // Upper-casing and trimming slashes and dashes from both ends means "/backup",
                // "-Backup" and "--BACKUP" all match "BACKUP".
                string strFirstArg = args[0].ToUpper().Trim(new char[] { '/', '-' });

                switch (strFirstArg)
                {

                    // RETRY sets the flag and then shares the BACKUP body, where the flag selects
                    // the log text and is passed on to the job starter.
                    case "RETRY":
                        bNeedToUseDefaultCfg = true;
                        goto case "BACKUP";
                    case "BACKUP":
                        string strTimeOfBegin = "Backup session";
                        if (bNeedToUseDefaultCfg)
                        {
                            strTimeOfBegin = "Retry to backup failed VM session";
                        }

                        LogFile.AppendToLog(strTimeOfBegin);

                        // Exactly one token is read as the job Guid, and a malformed Guid throws
                        // to the outer catch. Zero or several tokens open the test jobs form
                        // instead. The starter is only constructed here, and nothing else is
                        // called on it.
                        if (testarr.Count == 1)
                        {
                            CJobStarter sheduleJobStarter = new CJobStarter(new CDBManager(), new Guid(testarr[0]), bNeedToUseDefaultCfg);
                        }
                        else
                        {
                            Application.Run(new frmTestDBJobs());
                        }
                        break;
                    case "RESTORE":
                        LogFile.AppendToLog("Restore session");
                        
                        // The required tokens, in order, are restore point, object, machine name,
                        // target host, datastore and resource pool, with an optional power-on flag
                        // as a seventh token.
                        if (testarr.Count< 6)
                        {
                            LogFile.AppendToLog("Wrong number of arguments");
                            return;
                        }

                        Guid restorePointId = new Guid();
                        Guid objectOriginalId = new Guid();
                        string strOriginalName = string.Empty;
                        Guid hostId = new Guid();
                        string resPoolName = string.Empty;
                        string strDatastoreName = string.Empty;
                        bool powerOn = false;

                        // cliArg records which field is being parsed, so a failure logs, for
                        // example, "Wrong format of target host: ..." when the fourth token is not
                        // a Guid.
                        string cliArg = string.Empty;
                        try
                        {
                            cliArg = "backupID";
                            restorePointId = new Guid(testarr[0]);
                            cliArg = "object";
                            objectOriginalId = new Guid(testarr[1]);
                            cliArg = "name of machine";
                            strOriginalName = testarr[2];
                            cliArg = "target host";
                            hostId = new Guid(testarr[3]);
                            cliArg = "storage";
                            strDatastoreName = testarr[4];
                            cliArg = "resource pool";
                            resPoolName = testarr[5];
                            if (testarr.Count > 6)
                            {
                                cliArg = "power on state";
                                // Convert.ToBoolean accepts "true" or "false" in any case, while a
                                // value such as "1" throws and is reported as the power on state.
                                powerOn = Convert.ToBoolean(testarr[6]);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogFile.AppendToLog(string.Format("Wrong format of {0}: {1}", cliArg, ex.Message));
                            return;
                        }

                        try
                        {
                            // The using block disposes the item once the restore returns or
                            // throws. The null progress and status views mean no progress is
                            // shown.
                            using (RestoreFactory.RestoreItem item = new RestoreFactory.RestoreItem(0, RestoreFactory.RestoreAction.Restore,
                                objectOriginalId, restorePointId, NullOperationProgressView.Instance, NullOperationStatusView.Instance,
                                strOriginalName, hostId, strDatastoreName, resPoolName, powerOn))
                            {
                                RestoreVMFilesOnly r = new RestoreFullVM();
                                r.Do(new CDBManager(), item);
                            }
                        }
                        catch (CommonException ex)
                        {
                            MessageBox.Show(null, "Failed to restore: " + ex.Message, "Restore failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;
                    case "START":
                    case "STOP":

                        LogFile.AppendToLog(string.Format("Replication session {0}", strFirstArg));


                        // With fewer than two tokens the interactive form opens and Main returns,
                        // so the caches are not cleared. Tokens after the second are ignored.
                        if (testarr.Count < 2)
                        {
                            Application.Run(new frmRunStopMirror());
                            return;
                        }
                        else
                        {

                            Guid startbackupTaskId = new Guid();
                            Guid startobjectId = new Guid();

                            string startcliArg = string.Empty;
                            // Both catch blocks log the field name and return, so neither start
                            // nor stop runs with partly parsed ids.
                            try
                            {
                                startcliArg = "backupID";
                                startbackupTaskId = new Guid(testarr[0]);
                                startcliArg = "object ID";
                                startobjectId = new Guid(testarr[1]);
                            }
                            catch (FormatException ex)
                            {
                                LogFile.AppendToLog(string.Format("Wrong format of {0}: {1}", startcliArg, ex.Message));
                                return;
                            }
                            catch (Exception ex)
                            {
                                LogFile.AppendToLog(string.Format("(Unexpected) Cannot initialize parameters {0}: {1}", startcliArg, ex.Message));
                                return;
                            }

                            // The same two ids go to either the start or the stop class, chosen by
                            // the command word.
                            if (strFirstArg == "START")
                            {
                                new CReplicaStart(new CDBManager()).Run(startbackupTaskId, startobjectId, NullOperationStatusView.Instance);
                            }
                            else
                            {
                                new CReplicaStop(new CDBManager()).Run(startbackupTaskId, startobjectId, NullOperationStatusView.Instance);
                            }

                        }
                        break;
                    case "FRMTESTAGENTS":
                        Application.Run(new frmTestAgents());
                        break;
                    // An unknown command is only logged, and execution still continues to the
                    // cache clearing below.
                    default:
                        LogFile.AppendToLog(string.Format("Unrecognized argment of command line: {0}", strFirstArg));
                        break;
                }

                // This runs only for branches that end with break and not for those that return
                // early.
                IxreRex.CSoapConnection.ClearCache();

                ElviVia.CSshConnection.ClearCache();
            }
 
            catch (Exception ex)
            {
                CCatcher.Write(ex);
            }

            // This line runs after normal completion or after the outer catch, but not after an
            // early return.
            LogFile.AppendToLog(1, "CylenoBackup Manager has been stopped");
        }

        /// <summary>
        /// Setting Cancel keeps the process running after a console interrupt.
        /// </summary>
        static void Console_CancelKeyPress(object sender, ConsoleCancelEventArgs e)
        {
            e.Cancel = true;
        }

    }
}
