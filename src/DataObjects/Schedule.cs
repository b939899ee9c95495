/*
 * Stores when a task first runs and how often it repeats as a ScheduleTable row, and works out
 * from those two values the next run after a given time.
 */
using System;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// When a scheduled task first runs and how often it repeats.
    /// </summary>
    [DBTable("ScheduleTable")]
    public class Schedule : BaseDataObjects
    {
        public Schedule()
        {
            // A new schedule starts now and runs once, so NextRunTimeAfter returns
            // DateTime.MaxValue until a repeating cycle is set.
            this.StartTime = DateTime.Now;
            this.RepeatCycle = RepeatCycle.Once;
        }

        public Schedule(ScheduleVO scheduleVO)
            : this()
        {
            // A null value object keeps the defaults above.
            if (scheduleVO != null)
            {
                this.StartTime = scheduleVO.StartTime;
                this.RepeatCycle = scheduleVO.RepeatCycle;
            }
        }

        [DBColumn("StartTime")]
        public DateTime StartTime { get; set; }

        [DBColumn("RepeatCycle")]
        public RepeatCycle RepeatCycle { get; set; }

        /// <summary>
        /// The first run time of the cycle after the given time; DateTime.MaxValue for a schedule
        /// that does not repeat.
        /// </summary>
        public DateTime NextRunTimeAfter(DateTime after)
        {
            DateTime next = this.StartTime;
            switch (this.RepeatCycle)
            {
                // Because the loop tests <=, a run exactly at the given time is skipped. Example:
                // start 1 Jan 09:00, after 3 Jan 10:00 gives 4 Jan 09:00. A start time already
                // later than the given time is returned unchanged.
                case RepeatCycle.Daily:
                    while (next <= after) next = next.AddDays(1);
                    return next;
                case RepeatCycle.Weekly:
                    while (next <= after) next = next.AddDays(7);
                    return next;
                case RepeatCycle.Biweekly:
                    while (next <= after) next = next.AddDays(14);
                    return next;
                // Each try adds whole months to StartTime instead of stepping from the last
                // result, so a 31 Jan start gives 28 Feb, then 31 Mar, rather than staying on day
                // 28.
                case RepeatCycle.Monthly:
                    int months = 0;
                    while (this.StartTime.AddMonths(months) <= after) months++;
                    return this.StartTime.AddMonths(months);
                default:
                    return DateTime.MaxValue;
            }
        }
    }
}
