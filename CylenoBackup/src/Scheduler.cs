/*
 * Runs the service's polling loop on one background thread. Each pass prunes finished workers,
 * refreshes the data and marks vanished jobs as failed. It then starts a JobWorker for every job
 * the schedule says is due. Start creates and starts the thread. Stop wakes it through
 * Monitor.Pulse on m_syncLocker, joins it and disposes the database data set. An SqlException
 * escapes ProcessJobs and makes AsyncWork restart the scheduler, while other errors in a pass are
 * logged and the loop carries on. Job statuses are logged on the first pass and after that once
 * every 1380 passes.
 */
using System;
using System.Collections.Generic;
using DBManager;
using System.Threading;
using Cyleno.Common;
using System.Data.SqlClient;

namespace Cyleno.Backup
{
    internal class Scheduler
    {
        /// <summary>
        /// The loop thread holds this lock except while inside Monitor.Wait, so Stop's lock and
        /// Pulse only get in between passes, and the Pulse ends the wait.
        /// </summary>
        readonly object m_syncLocker = new object();
        public static readonly TimeSpan Timeout_CheckDB = TimeSpan.FromSeconds(23);
        public static readonly TimeSpan Timeout_Stop = TimeSpan.FromSeconds(15);
        public static readonly TimeSpan Timeout_WaitJobLaunched = TimeSpan.FromMinutes(3);
        public static readonly TimeSpan Timeout_WaitJobFinished = TimeSpan.FromDays(7);
        /// <summary>
        /// This limit counts passes, not seconds: 23 × 60 = 1380 passes. With a 23-second wait
        /// after each pass, statuses are logged about every 31,740 s, roughly 8.8 hours.
        /// </summary>
        private static readonly Int32 Timeout_LogJobStatuses = (Int32)(Scheduler.Timeout_CheckDB.TotalSeconds * 60.0);

        private CDBManager m_dbManager;
        private Thread m_thread;

        /// <summary>
        /// Печатается информация о всех заданиях, если этот счетчик = 0
        /// </summary>
        Int32 m_logJobsCounter = 0;
        /// <summary>
        /// Workers started and not yet pruned; ProcessJob looks a worker up by job id, and
        /// CheckLaunchedJobs removes those in Complete.
        /// </summary>
        readonly List<JobWorker> m_launchedJobs;


      //******   STOP SCHEDULER    *********

        public void Stop()
        {
            try 
            {
                if (m_thread != null)
                {
                    Log.Message("Stopping work");

                    lock (m_syncLocker)
                    {
                        // If a pass is in progress this lock blocks until the loop enters Wait;
                        // the Pulse then makes Wait return true, which ends the do-while.
                        Monitor.Pulse(m_syncLocker);
                    }

                    // Waits up to 15 seconds. On timeout the error is only logged and the thread
                    // reference is still dropped.
                    if (!m_thread.Join(Timeout_Stop))
                    {
                        Log.FormatError("Failed to stop work correctly. Timeout: {0}", Timeout_Stop);
                    }
                    m_thread = null;
                }

                m_launchedJobs.Clear();

                if (m_dbManager != null)
                {
                    m_dbManager.MainDS.Dispose();
                    m_dbManager = null;
                }
            }
            catch (Exception exc)
            {
                throw new SchedulerException("Failed to stop scheduler", exc);
            }
        }

    //******   START SCHEDULER    *****

        public void Start()
        {
            try
            {
                Log.Message("Starting work");

                // Stop sets m_thread to null, so each Start after a Stop creates a fresh thread; a
                // Thread object cannot be started twice.
                if (m_thread == null)
                {
                    m_thread = new Thread(AsyncWork);
                }
                
                // With the counter at 0, the pre-decrement in ProcessJobs gives -1, which is 0 or
                // less, so the first pass logs.
                m_logJobsCounter = 0; // log jobs immediately after start
                m_thread.Start();           
            }
            catch (Exception exc)
            {
                throw new SchedulerException("Failed to start scheduler", exc);
            }
        }

        public Scheduler()
        {
            m_launchedJobs = new List<JobWorker>();
        }

        private void ProcessJobs()
        {
            // Pre-decrement example: after a logging pass the counter is 1380, and the next pass
            // that logs is the one that brings it down to 0.
            Boolean printJobs = (--m_logJobsCounter) <= 0;
            DateTime now = DateTime.Now;

            try
            {
                CheckLaunchedJobs();

                m_dbManager.MainDS.UpdateAll();

                CDBUpdateVersion30.Results needsUpdate = CDBUpdateVersion30.Get(m_dbManager);

                // While the database needs an upgrade, the pass stops before the watchdog and
                // before any scheduling, and the message appears only on logging passes.
                if (needsUpdate != CDBUpdateVersion30.Results.Complete)
                {
                    if (printJobs)
                    {
                        Log.Message("Please run Cyleno Backup Management Console to upgrade the database");
                    }
                    return;
                }

                JobStatusWatchdog.CheckForFailedJobs(m_dbManager);

                if (printJobs)
                {
                    Log.Message("Current status of jobs");
                    Log.Message("-----------------------------");
                }

                CDBJobs jobList = CDBJobs.GetAll(m_dbManager);
                foreach (CDBJob job in jobList)
                {
                    if (printJobs)
                    {
                        Log.FormatMessage("Job name: {1}{0}Options:{0}{2}{0}Schedule options:{0}{3}",
                            Environment.NewLine,
                            job.Name,
                            job.GetOptions(),
                            job.GetScheduleOptions());
                    }
                    ProcessJob(job, now);
                }
            }
            catch (SqlException)
            {
                // Database errors are rethrown so AsyncWork restarts the scheduler; the finally
                // block still resets the counter.
                throw;
            }
            catch (Exception exc)
            {
                Log.Exception(exc, "Failed to process jobs");
            }
            finally 
            {
                if (printJobs)
                {
                    // The counter is reset on logging passes whether or not the pass succeeded.
                    m_logJobsCounter = Timeout_LogJobStatuses;
                }
            }
        }

        private bool ProcessJob(CDBJob job, DateTime now)
        {
            const Boolean cancelRetryIfNeeded = true;

            // Create a job processor if needed
            Boolean startJob = false;
            // A due job whose worker is still launching or running is skipped this pass.
            if (JobScheduleHelper.NeedToProcess(job, now))
            {
                JobWorker jobProcessor = m_launchedJobs.Find(
                    delegate(JobWorker jw)
                    {
                        // Workers are matched by reloading their job, so a worker whose job was
                        // deleted returns null and never matches.
                        CDBJob launchedJob = jw.Job;
                        return launchedJob != null && launchedJob.Id == job.Id;
                    }
                );
                if (jobProcessor == null)
                {
                    startJob = true;
                }
                else if (jobProcessor.State == JobWorker.States.WaitForRetry)
                {
                    // A new due time overrides a pending retry. CancelAsync only sets a flag, and
                    // the old worker stops once its sleep ends and DoProcess sees the flag.
                    if (cancelRetryIfNeeded)
                    {
                        jobProcessor.CancelAsync();
                        m_launchedJobs.Remove(jobProcessor);
                        startJob = true;
                    }
                }
                
                if (startJob)
                {
                    CDBManager dbManager = job.DBManager;
                    jobProcessor = new JobWorker(dbManager, job.Id, now);
                    m_launchedJobs.Add(jobProcessor);
                    // Control, LatestStatus and LatestRun, set to this pass's time, are written
                    // and saved under LOCK_DB before the worker starts.
                    lock (dbManager.MainDS.LOCK_DB)
                    {
                        job.Control = CDBJob.EControl.Start;
                        // Preset the latest status
                        job.LatestStatus = CDBSession.EStatus.Empty;
                        ScheduleOptions optSchedule = job.GetScheduleOptions();
                        optSchedule.LatestRun = now;
                        job.SetScheduleOptions(optSchedule);
                        dbManager.Save();
                    }
                    jobProcessor.RunWorkerAsync();
                }
            }
            return startJob;
        }

        private void CheckLaunchedJobs()
        {
            try 
            {
                // Iterates over a copy, because removing items from the list while enumerating it
                // would throw.
                foreach (JobWorker processor in m_launchedJobs.ToArray())
                {
                    if (processor.State == JobWorker.States.Complete)
                    {
                        m_launchedJobs.Remove(processor);
                        processor.Dispose();
                    }
                }
            } 
            catch (Exception exc)
            {
                Log.Exception(exc, "Critical error");
            }
        }

        private void Restart()
        {
            try
            {
                // Errors from Stop are ignored so that Start is always attempted.
                Stop();
            }
            catch (Exception)
            {
                // Our first priority is to restart
            }
            Start();
        }

        private void AsyncWork()
        {
            try
            {
                // The lock is held across the whole loop; Monitor.Wait releases it only while
                // waiting.
                lock (m_syncLocker)
                {
                    if (m_dbManager == null)
                    {
                        m_dbManager = new CDBManager();
                    }

                    // The first pass runs at once. Wait returns false after 23 seconds, which
                    // starts another pass, and returns true when Stop pulses, which ends the loop.
                    do 
                    {
                        ProcessJobs();
                    } while (!Monitor.Wait(m_syncLocker, Timeout_CheckDB));

                    Log.Message("Work completing");
                }
            }
            catch (SqlException exc)
            {
                Log.Exception(exc, "Database exception. Restarting scheduler");
                Restart();
            }
            catch (Exception exc)
            {
                Log.Exception(exc, "Critical error");
                Restart();
            }
        }
    }
}
