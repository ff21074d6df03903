/*
 * Runs one scheduled job on a BackgroundWorker thread. It starts the external backup-manager
 * executable, then polls until the job is seen running and later seen stopped. DoProcess drives
 * the sequence, and WaitForJobLaunched and WaitForEnd do the polling through
 * CJobStarter.IsRunning. When the job ends failed and attempts remain, DoProcessFailedTasks waits
 * the retry timeout and re-enters DoProcess in retry mode. Each step is published through State
 * and StateChanged, which the scheduler reads to prune finished workers or cancel one that is
 * waiting to retry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using DBManager;
using System.Threading;
using Cyleno.Common;
using SyraVo;

namespace Cyleno.Backup
{
    internal class JobWorker : BackgroundWorker
    {
        /// <summary>
        /// A run moves through Starting, WaitForProcess and Process, can pass through WaitForRetry
        /// before another pass, and ends in Complete, which OnDoWork's finally block sets however
        /// the work ends.
        /// </summary>
        public enum States
        {
            Unknown,
            Starting,
            WaitForProcess,
            Process,

            WaitForRetry,
            Retry,

            Complete
        }

        Guid m_jobId;

        DBManager.ScheduleOptions m_optSchedule;
        /// <summary>
        /// Remaining retry attempts: RetryTimes when retries are enabled, otherwise 0. It is
        /// decremented after each failed run.
        /// </summary>
        Int32 m_retryUnexpiredTimes;

        States m_state = States.Unknown;
        CDBManager m_dbManager;

        DateTime m_startTime;
        /// <summary>
        /// The first-run time passed in by the scheduler; DoProcess replaces it with the current
        /// time on each retry.
        /// </summary>
        public DateTime StartTime 
        { 
            get
            { 
                return m_startTime; 
            } 
        }

        public JobWorker(CDBManager dbManager, Guid jobId, DateTime startTime)
        {
            WorkerSupportsCancellation = true;

            m_dbManager = dbManager;
            m_startTime = startTime;

            m_jobId = jobId;
            CDBJob job = CDBJob.Get(dbManager, jobId);
            m_optSchedule = job.GetScheduleOptions();
            m_retryUnexpiredTimes = m_optSchedule.RetrySpecified ? m_optSchedule.RetryTimes : 0;
            m_state = States.Unknown;
        }

        public States State { get { return m_state; } }

        /// <summary>
        /// Reloads the job from the database on every read, so a deletion made while the worker
        /// runs is noticed. Callers must check for null or IsDeleted.
        /// </summary>
        public DBManager.CDBJob Job
        {
            get
            {
                CDBJob job = CDBJob.Find(m_dbManager, m_jobId);
                if (job == null || job.IsDeleted)
                {
                    Log.Message("Job has been deleted");
                }
                return job;
            }
        }

        public event EventHandler StateChanged;
        protected virtual void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Exceptions are logged, not passed on, and the finally block always reaches Complete so
        /// that the scheduler's CheckLaunchedJobs can remove and dispose this worker.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            try
            {
                Log.FormatMessage("Starting job asynchronously");
                DoProcess(false);
            }
            catch (Exception exc)
            {
                Log.Exception(exc, "Failed to process");
            }
            finally
            {
                Log.FormatMessage("asynchronous job finished");
                ChangeState(States.Complete);
            }
        }

        /// <summary>
        /// StateChanged fires only on a real change, and it runs on the thread that made the
        /// change, usually the worker thread.
        /// </summary>
        private void ChangeState(States state)
        {
            if (m_state != state)
            {
                m_state = state;
                OnStateChanged();
            }
        }

        /// <summary>
        /// Each early return below ends the work without launching anything, and OnDoWork still
        /// marks the worker Complete.
        /// </summary>
        private void DoProcess(bool retry)
        {
            CDBJob job = Job;
            if (job == null || job.IsDeleted)
            {
                return;
            }
            if (CancellationPending)
            {
                Log.Message("Cancel work");
                return;
            }

            if (job.GetOptions().RunManually)
            {
                Log.Message("Scheduling canceled");
                return;
            }

            ChangeState(States.Starting);

            if (retry)
            {
                m_startTime = DateTime.Now;
                // Example with RetryTimes 3: the first failure takes the counter from 3 to 2
                // before this call, so the log reads 1 of 3, then 2 of 3, then 3 of 3.
                Log.FormatMessage("Retry failed tasks in job ({0} of {1} attempt(s))",
                    (m_optSchedule.RetryTimes - m_retryUnexpiredTimes), m_optSchedule.RetryTimes);
            }
            else
            {
                Log.FormatMessage("Launching job '{0}'... ({1})", job.Name, m_startTime.ToString("G"));
                Log.FormatMessage("Main Options: {0}", job.GetOptions());
                Log.FormatMessage("Schedule options: {0}", m_optSchedule);
            }

            Process process = new Process();
            process.StartInfo.FileName = Path.Combine(Program.CurrentDirectory, Const.FileName_BackupManager);
            // The executable receives a mode word, retry or backup, followed by the job GUID.
            process.StartInfo.Arguments = (retry ? "retry " : "backup ") + m_jobId;
            process.StartInfo.CreateNoWindow = false;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Log.FormatMessage("CommandLine: {0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments);
            process.Start();

            // If the launch is never confirmed, there is no wait for the end and no retry.
            if (WaitForJobLaunched())
            {
                WaitForEnd();
                // The data set is refreshed so that IsFailed reads the outcome stored by the
                // external process.
                m_dbManager.MainDS.UpdateAll();

                job = Job;
                if (job != null && job.IsFailed()) // process quit with error or job failed for some reason
                {
                    // Post-decrement: with 1 attempt left the test passes and the counter becomes
                    // 0; at 0 the test fails and retrying stops.
                    if (m_retryUnexpiredTimes-- > 0)
                    {
                        // Retries run as nested calls on this same worker thread, so the nesting
                        // depth is bounded by RetryTimes.
                        DoProcessFailedTasks();
                    }
                }
            }
        }

        private bool WaitForJobLaunched()
        {
            try
            {
                ChangeState(States.WaitForProcess);

                // Polls every 200 ms. With the 3-minute timeout that is at most 900 checks.
                Int32 timeoutMs = (Int32)Scheduler.Timeout_WaitJobLaunched.TotalMilliseconds;
                const Int32 delay = 200;

                while (timeoutMs > 0)
                {
                    Thread.Sleep(delay);
                    timeoutMs -= delay;

                    if (CJobStarter.IsRunning(m_jobId))
                    {
                        Log.Message("Job launched");
                        return true;
                    }
                }

                Log.FormatError("Job status is undefined. Launch timeout '{0} sec' expected", Scheduler.Timeout_WaitJobLaunched.TotalSeconds);
            }
            catch (Exception exc)
            {
                Log.Exception(exc, "Failed to wait till job launched");
            }
            return false;
        }

        private void WaitForEnd()
        {
            try
            {
                ChangeState(States.Process);

                // Seven days is 604,800,000 ms, which fits in Int32. With a 1-second delay the
                // loop polls at most 604,800 times.
                Int32 timeoutMs = (Int32)Scheduler.Timeout_WaitJobFinished.TotalMilliseconds;
                const Int32 delay = 1000;

                while (timeoutMs > 0)
                {
                    Thread.Sleep(delay);
                    timeoutMs -= delay;

                    // A deleted job ends the wait before the running check.
                    CDBJob job = Job;
                    if (job == null || job.IsDeleted)
                    {
                        Log.Warning("Job has been removed during waiting for end");
                        return;
                    }

                    if (!CJobStarter.IsRunning(m_jobId))
                    {
                        Log.Message("Job has been finished");
                        return;
                    }
                }
                Log.FormatError("Wow! Failed to wait till job finished. Timeout '{0} sec' expected", Scheduler.Timeout_WaitJobFinished.TotalSeconds);
            }
            catch (Exception exc)
            {
                Log.Exception(exc, "Failed to wait till job finished");
            }
        }

        private void DoProcessFailedTasks()
        {
            try
            {
                // RetryTimeout is in minutes, and 0 or less retries at once. A CancelAsync during
                // this sleep takes effect when DoProcess checks CancellationPending after it.
                if (m_optSchedule.RetryTimeout > 0)
                {
                    Log.FormatMessage("Waiting for start retry {0} min", m_optSchedule.RetryTimeout);
                    ChangeState(States.WaitForRetry);
                    Thread.Sleep(TimeSpan.FromMinutes(m_optSchedule.RetryTimeout));
                }

                DoProcess(true);
            }
            catch (Exception exc)
            {
                Log.Exception(exc, "Failed to process failed tasks");
            }
        }

        #region public async control functions
        private delegate void ProcessDelegate(CDBManager man, bool retry);

        #endregion
    }
}
