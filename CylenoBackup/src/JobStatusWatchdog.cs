/*
 * Finds jobs whose database session still reads as running although CJobStarter reports no running
 * job, and records those jobs as failed. The check takes two passes. First it collects the ids of
 * such jobs. Then it refreshes the data set and reads the running sessions again before writing,
 * so the marks land on freshly loaded rows. Each matching session is closed with an error result,
 * and its tasks that are still in progress are closed as failed.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using CommonTools;
using DBManager;
using SyraVo;

namespace Cyleno.Backup
{
    /// <summary>
    /// Checks for unexpected job failure
    /// </summary>
    public class JobStatusWatchdog
    {
        /// <summary>
        /// For each running session checks if its job is really running (via CJobStarter.IsRunning)
        /// and marks the session and its pending tasks as failed if it is not
        /// </summary>
        public static void CheckForFailedJobs(CDBManager dbManager)
        {
            // Without SQL there are no stored sessions to inspect, so the check is skipped.
            if (SOptions.Instance.WorkWithoutSQL)
                return;

            List<Guid> failedJobs = new List<Guid>();

            foreach (CDBSession runningJobs in CDBSessions.GetRunning(dbManager))
                if ( !CJobStarter.IsRunning(runningJobs.JobId) )
                    failedJobs.Add(runningJobs.JobId);

            if (failedJobs.Count > 0)
            {
                dbManager.MainDS.UpdateAll();

                CDBSessions reRunningJobs = CDBSessions.GetRunning(dbManager);
                foreach (Guid failedJobID in failedJobs)
                {
                    // Each failed job has its own try block, so an error while closing one job's
                    // session is logged and the other jobs are still handled.
                    try
                    {
                        foreach (CDBSession storedJobSession in reRunningJobs)
                            if (storedJobSession.JobId == failedJobID)
                            {
                                storedJobSession.SetResult(CDBSession.EResultType.Error, "Job has failed unexpectedly");
                                storedJobSession.Complete();
                                CDBSessionInfos taskSessions = storedJobSession.GetTaskSessions();
                                foreach (CDBSessionInfo taskSession in taskSessions)
                                {
                                    // Only tasks still in progress are closed as failed; tasks
                                    // that already finished keep their status.
                                    if (taskSession.Status == CDBSessionInfo.EStatus.InProgress)
                                    {
                                        taskSession.Complete(CDBSessionInfo.EStatus.Failed);
                                    }
                                }
                            }
                    }
                    catch (Exception ex)
                    {
                        CCatcher.Write(ex);
                    }
                }
            }
        }
    }
}
