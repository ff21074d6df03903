using System;
using CommonTools;
using Cyleno.Backup;
using Cyleno.Common.UI.Controls.Scheduler;
using DBManager;
using Xunit;

namespace Cyleno.Tests.CylenoBackup
{
    /// <summary>
    /// The scheduler's decision whether a job is due, on jobs of an in-memory catalogue whose
    /// schedule goes through the stored XML form as the service reads it.
    /// </summary>
    public class JobScheduleHelperTests
    {
        // A Monday.
        static readonly DateTime Monday10 = new DateTime(2026, 12, 14, 10, 0, 0);
        static readonly TimeSpan MissedDaily = SOptions.Instance.MissedDailyTimeTimeout;
        static readonly TimeSpan MissedPeriod = SOptions.Instance.MissedPeriodTimeTimeout;

        static ScheduleOptions Schedule(DateTime start, DateTime latestRun)
        {
            ScheduleOptions so = new ScheduleOptions();
            so.StartDateTime = start;
            so.LatestRun = latestRun;
            return so;
        }

        static CDBJob Job(ScheduleOptions so)
        {
            CDBManager man = new CDBManager(new MainDs());
            CDBJob job = CDBJob.Create(man, "job", CDBJob.EType.FileCopy, CDBHost.Create(man, "local", "", CDBHost.EType.Local));
            job.SetScheduleOptions(so);
            return job;
        }

        static bool Due(ScheduleOptions so, DateTime now)
        {
            return JobScheduleHelper.NeedToProcess(Job(so), now);
        }

        static ScheduleOptions Daily(ScheduleOptions.DailyKinds kind, params DayOfWeek[] days)
        {
            ScheduleOptions so = Schedule(Monday10.AddDays(-30), Monday10.AddDays(-1));
            so.OptionsDaily = new ScheduleOptions.DailyOptions(kind, days, new DateTime(2000, 1, 1, 10, 0, 0));
            return so;
        }

        [Fact]
        public void Daily_RunsOnceAtItsTime_WithinTheMissedWindow()
        {
            ScheduleOptions so = Daily(ScheduleOptions.DailyKinds.Everyday);
            Assert.False(Due(so, Monday10.AddMinutes(-1)));
            Assert.True(Due(so, Monday10));
            Assert.True(Due(so, Monday10 + MissedDaily));
            Assert.False(Due(so, Monday10 + MissedDaily + TimeSpan.FromMinutes(1)));

            // The scheduler records the launch as the latest run.
            so.LatestRun = Monday10.AddSeconds(5);
            Assert.False(Due(so, Monday10.AddSeconds(28)));
            // Tomorrow's time is due again.
            Assert.True(Due(so, Monday10.AddDays(1)));
        }

        [Fact]
        public void Daily_OnlyOnItsDays_IncludingYesterdaysTimeJustBeforeMidnight()
        {
            Assert.False(Due(Daily(ScheduleOptions.DailyKinds.WeekDays), Monday10.AddDays(-2)));
            Assert.True(Due(Daily(ScheduleOptions.DailyKinds.WeekDays), Monday10.AddDays(4)));
            Assert.True(Due(Daily(ScheduleOptions.DailyKinds.SelectedDays, DayOfWeek.Wednesday), Monday10.AddDays(2)));
            Assert.False(Due(Daily(ScheduleOptions.DailyKinds.SelectedDays, DayOfWeek.Wednesday), Monday10.AddDays(1)));

            // Sunday 23:55, seen after midnight on Monday: the occurrence is Sunday's.
            ScheduleOptions so = Daily(ScheduleOptions.DailyKinds.SelectedDays, DayOfWeek.Sunday);
            so.OptionsDaily.Time = new DateTime(2000, 1, 1, 23, 55, 0);
            Assert.True(Due(so, Monday10.Date.AddMinutes(5)));
        }

        [Fact]
        public void Periodic_RunsEachPeriod_InHoursTheGridPermits()
        {
            ScheduleInfo grid = new ScheduleInfo();
            // Monday 12:00-12:59 is not permitted.
            grid.SetIdOfCell(12, DayOfWeek.Monday, new CellType(JobScheduleHelper.PermittedCellId + 1, "Denied"));
            ScheduleOptions so = Schedule(Monday10, Monday10.AddMinutes(-1));
            so.OptionsPeriodically = new ScheduleOptions.PeriodicallyOptions(
                ScheduleOptions.PeriodicallyKinds.Minutes, 30, ScheduleInfo.Serialize(grid));

            Assert.True(Due(so, Monday10.AddMinutes(1)));
            so.LatestRun = Monday10.AddMinutes(1);
            Assert.False(Due(so, Monday10.AddMinutes(29)));
            Assert.True(Due(so, Monday10.AddMinutes(31)));
            Assert.False(Due(so, Monday10.AddHours(2).AddMinutes(1)));
            // Periods count from the latest run: 10:01, 10:31 ... 12:31 (not permitted), 13:01.
            Assert.False(Due(so, Monday10.AddHours(3)));
            Assert.True(Due(so, Monday10.AddHours(3).AddMinutes(1)));
            // A period missed by more than the window waits for the next one.
            Assert.False(Due(so, Monday10.AddMinutes(31) + MissedPeriod + TimeSpan.FromMinutes(1)));
        }

        [Fact]
        public void Repeat_FromTheStartTime_UntilTheEndDate()
        {
            ScheduleOptions so = Schedule(Monday10, Monday10.AddDays(-1));
            Assert.False(Due(so, Monday10.AddSeconds(-1)));
            Assert.True(Due(so, Monday10.AddSeconds(1)));
            // Without a repeat the start was the only run.
            Assert.False(Due(so, Monday10.AddHours(2)));

            so.RepeatSpecified = true;
            so.RepeatNumber = 2;
            so.RepeatTimeUnitMs = 3600000;
            so.LatestRun = Monday10;
            Assert.False(Due(so, Monday10.AddHours(1)));
            Assert.True(Due(so, Monday10.AddHours(4).AddMinutes(1)));
            Assert.False(Due(so, Monday10.AddHours(4) + MissedPeriod + TimeSpan.FromMinutes(1)));

            so.EndDateTimeSpecified = true;
            so.EndDateTime = Monday10.AddHours(3);
            Assert.True(Due(so, Monday10.AddHours(2)));
            Assert.False(Due(so, Monday10.AddHours(4)));
        }

        [Fact]
        public void DeletedAndManualJobs_AreNeverDue()
        {
            ScheduleOptions so = Schedule(Monday10, Monday10.AddDays(-1));

            CDBJob deleted = Job(so);
            deleted.Row.is_deleted = true;
            Assert.False(JobScheduleHelper.NeedToProcess(deleted, Monday10));

            CDBJob manual = Job(so);
            BackupJobOptions options = manual.GetOptions();
            options.RunManually = true;
            manual.SetOptions(options);
            Assert.False(JobScheduleHelper.NeedToProcess(manual, Monday10));
        }
    }
}
