/*
 * Runs one job from start to end inside its constructor. It loads the job, holds a CJobLocker for
 * the whole run and switches logging to a per-job file. It then creates a session and dispatches
 * to the file-copy or backup executor. Whatever happens, the session is completed and a mail
 * report is attempted. In no-SQL mode, data updates are switched off during the run, and at the
 * end the run's changes are merged into a fresh manager and saved in one call. IsRunning checks a
 * machine-wide mutex named after the job id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonTools;
using DBManager;

namespace SyraVo
{
    public class CJobStarter
    {
        private const string VM_JOB_MUTEX_NAME = "vmjob";

        #region fields
        private CDBManager _dbManager;
        #endregion

        #region construct/destruct
        /// <summary>
        /// The constructor does not return until the job has finished or thrown.
        /// </summary>
        public CJobStarter(CDBManager dbManager, Guid jobId, bool isRetryMode)
        {
            _dbManager = dbManager;

            Run(jobId, isRetryMode);
        }
        #endregion
        /// <summary>
        /// Reports whether a machine-wide mutex named from "vmjob" and the job id exists.
        /// </summary>
        public static bool IsRunning(Guid jobId)
        {
            return MachineMutex.IsMutexExist(VM_JOB_MUTEX_NAME, String.Format("{0}", jobId.ToString()));
        }

        private void Run(Guid jobId, bool isRetryMode)
        {
            try
            {
                // If loading the job or taking the lock throws, only the outer finally runs. In
                // that case no session is created or completed.
                CDBJob job = CDBJob.Get(_dbManager, jobId);
                using (CJobLocker locker = new CJobLocker(job))
                {
                    string logFile = GetLogFilePath(job.Name);
                    LogFile.AppendToLog(1, "Starting job \"{0}\". See log file at \"{1}\"", job.Name, logFile);
                    LogFile.NewLog(logFile);
                    LogFile.AppendToLog(1, "--------------------------------------------------");

                    // In no-SQL mode, data updates stay off while the job runs and are turned back
                    // on in the finally below, just before the merge.
                    if (SOptions.Instance.WorkWithoutSQL)
                    {
                        _dbManager.MainDS.UpdateEnabled = false;
                    }

                    CDBSession session = CDBSession.Create(_dbManager, job, isRetryMode);                   
                    LogFile.AppendToLog(1, "Options: {0}", job.Options);
                    LogFile.AppendToLog(1, "VSS options: {0}", job.VssOptions);
                    LogFile.AppendToLog(1, "Retry mode: {0}", session.IsRetryMode.ToString());

                    // Errors from the run are recorded on the session as an Error result rather
                    // than rethrown, so completion, the mail report and the no-SQL save still take
                    // place.
                    try
                    {
                        RunSession(job, session);
                    }
                    catch (Exception e)
                    {
                        CCatcher.Write(e);
                        session.SetResult(CDBSession.EResultType.Error, CCatcher.FormatMessage(e));
                    }
                    finally
                    {
                        session.Complete();

                        SendSessionReportNoThrow(job, session);

                        if (SOptions.Instance.WorkWithoutSQL)
                        {
                            _dbManager.MainDS.UpdateEnabled = true;
                            UpdateWithoutSQL(session, job);
                        }
                    }
                }
            }
            finally
            {
                LogFile.AppendToLog(1, "Job has been stopped");
            }
        }

        /// <summary>
        /// A mail failure becomes a Warning on the session under the operation "Sending e-mail
        /// notification". The session is completed again so that the warning is included.
        /// </summary>
        private void SendSessionReportNoThrow(CDBJob job, CDBSession jobSess)
        {
            try
            {
                if (job.GetOptions().EmailNotification)
                {
                    CReportMailer sessionReport = new CReportMailer(CDBMailOptions.Get(_dbManager).MailOptions);

                    if (sessionReport.IsNeedSendSessionReport(jobSess))
                    {
                        sessionReport.SendSessionReport(jobSess);
                    }
                }
            }
            catch (Exception e)
            {
                CCatcher.Write(e);
                jobSess.SetOperation("Sending e-mail notification");
                jobSess.SetResult(CDBSession.EResultType.Warning, CCatcher.FormatMessage(e));
                jobSess.Complete();
            }
        }

        /// <summary>
        /// Copies the session, its task sessions and the job into a new manager and saves them in
        /// one UpdateData call. The run's other unsaved rows (backups, objects in backups,
        /// objects, licensed hosts, retention deletions) are merged in first, so the backup chain
        /// is kept for the next run.
        /// </summary>
        public static void UpdateWithoutSQL(CDBSession session, CDBJob dbJob)
        {
            // Two jobs ending together would each read the file and write it back whole, and the
            // later write would drop the other's rows: reading and writing are one step here.
            using (MachineMutex mutex = new MachineMutex("nosql", "merge", true, 60))
            {
                CDBManager dbManager = new CDBManager();
                // DataSet.GetChanges returns null when nothing has changed, hence the check before
                // Merge.
                System.Data.DataSet changes = session.DBManager.MainDS.GetChanges();
                if (changes != null)
                {
                    dbManager.MainDS.Merge(changes);
                }
                CDBSession.CopyFrom(dbManager, session);

                foreach (CDBSessionInfo taskSess in session.GetTaskSessions())
                {
                    CDBSessionInfo.CopyFrom(dbManager, taskSess);
                }
                CDBJob.UpdateFrom(dbManager, dbJob);

                dbManager.MainDS.UpdateData();
            }
        }

        /// <summary>
        /// File-copy jobs and backup jobs receive the same tasks, built from the job, but their
        /// executors take the arguments in a different order.
        /// </summary>
        private void RunSession(CDBJob job, CDBSession session)
        {    
            List<CJobTask> tasks = CJobTask.CreateTasksFromJob(job);
            if (job.IsFileCopy())
            {
                CFileCopyJob.Execute(job, session, tasks );
            }
            else
            {
                CBackupJob.Execute( job, tasks, session);
            }
        }

        /// <summary>
        /// Invalid characters become spaces, then all spaces become underscores; the name part is
        /// cut to 50 characters. Example: "a/b c" gives "Job_a_b_c.log" under
        /// LocalApplicationData\Cyleno\Backup.
        /// </summary>
        private static string GetLogFilePath(string jobName)
        {
            string logName = jobName;
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char c in invalidChars)
            {
                logName = logName.Replace(c, ' ');
            }

            string jobNamePart = StringEx.Substring(logName, 50);
            logName = string.Format("Job_{0}.log", jobNamePart);
            logName = logName.Replace(' ', '_');
            // The whole file name is limited to PathEx.MAX_PATH characters. The folder path added
            // below is not included in that limit.
            logName = StringEx.Substring(logName, PathEx.MAX_PATH);

            return string.Format(@"{1}{0}{2}{0}{3}{0}{4}", Path.DirectorySeparatorChar, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cyleno", "Backup", logName);
        }
    }
}
