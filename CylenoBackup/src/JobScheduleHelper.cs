using System;
using CommonTools;
using DBManager;
using Cyleno.Common.UI.Controls.Scheduler;

namespace Cyleno.Backup
{
    /// <summary>
    /// Decides whether a job is due. A schedule has one active kind: daily options when present and
    /// enabled, otherwise periodic options when present and enabled, otherwise the start time with
    /// its optional repeat interval. The latest occurrence at or before now is due when the job has
    /// not run since it, it lies between the start and the end (if specified), and it was missed by
    /// no more than the service's timeout for that kind. Periods count from the later of the start
    /// and the latest run, as CDBJob.GetNextRun shows the next run.
    /// </summary>
    public static class JobScheduleHelper
    {
        /// <summary>
        /// Cell ID that permits a periodic run in the schedule grid; an unset grid (all 0) permits
        /// every hour.
        /// </summary>
        public const int PermittedCellId = 0;

        public static bool NeedToProcess(CDBJob job, DateTime now)
        {
            if (job.IsDeleted || job.GetOptions().RunManually)
            {
                return false;
            }

            ScheduleOptions optSchedule = job.GetScheduleOptions();
            ScheduleOptions.DailyOptions daily = optSchedule.OptionsDaily;
            ScheduleOptions.PeriodicallyOptions periodically = optSchedule.OptionsPeriodically;

            DateTime occurrence;
            TimeSpan missedTimeout;
            if (daily != null && daily.Enabled)
            {
                // Today's time, or yesterday's while today's is still ahead.
                occurrence = now.Date + daily.Time.TimeOfDay;
                if (occurrence > now)
                {
                    occurrence = occurrence.AddDays(-1);
                }
                if (!IsDailyDay(daily, occurrence.DayOfWeek))
                {
                    return false;
                }
                missedTimeout = SOptions.Instance.MissedDailyTimeTimeout;
            }
            else if (periodically != null && periodically.Enabled)
            {
                // FullPeriod is in minutes whatever the kind shown.
                if (!GetLatestOccurrence(optSchedule, TimeSpan.FromMinutes(periodically.FullPeriod), now, out occurrence) ||
                    !ScheduleInfo.Deserialize(periodically.Schedule).CheckOccurrence(occurrence, PermittedCellId))
                {
                    return false;
                }
                missedTimeout = SOptions.Instance.MissedPeriodTimeTimeout;
            }
            else
            {
                TimeSpan repeat = optSchedule.RepeatSpecified
                    ? TimeSpan.FromMilliseconds((double)optSchedule.RepeatNumber * optSchedule.RepeatTimeUnitMs)
                    : TimeSpan.Zero;
                if (!GetLatestOccurrence(optSchedule, repeat, now, out occurrence))
                {
                    return false;
                }
                missedTimeout = SOptions.Instance.MissedPeriodTimeTimeout;
            }

            return occurrence >= optSchedule.StartDateTime &&
                (!optSchedule.EndDateTimeSpecified || occurrence <= optSchedule.EndDateTime) &&
                optSchedule.LatestRun < occurrence &&
                now - occurrence <= missedTimeout;
        }

        private static bool IsDailyDay(ScheduleOptions.DailyOptions daily, DayOfWeek day)
        {
            switch (daily.Kind)
            {
                case ScheduleOptions.DailyKinds.WeekDays:
                    return day != DayOfWeek.Saturday && day != DayOfWeek.Sunday;
                case ScheduleOptions.DailyKinds.SelectedDays:
                    return daily.Days != null && Array.IndexOf(daily.Days, day) >= 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The last of base, base + period, base + 2 × period... at or before now, the base being the
        /// later of the start and the latest run; with no period only the start itself. False when
        /// the start is still ahead.
        /// </summary>
        private static bool GetLatestOccurrence(ScheduleOptions optSchedule, TimeSpan period, DateTime now, out DateTime occurrence)
        {
            DateTime start = optSchedule.StartDateTime;
            occurrence = start;
            if (start > now)
            {
                return false;
            }
            if (period > TimeSpan.Zero)
            {
                if (optSchedule.LatestRun > start)
                {
                    start = optSchedule.LatestRun;
                }
                occurrence = start.AddTicks((now - start).Ticks / period.Ticks * period.Ticks);
            }
            return true;
        }
    }
}
