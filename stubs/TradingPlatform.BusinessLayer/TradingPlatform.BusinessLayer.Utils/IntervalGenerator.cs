// Stand-in for the trading platform's API: consecutive intervals of a period, the first one holding the start time, each
// beginning where the period begins in the time zone given (a minute, hour, day, Monday or month's first day); the
// intervals generated so far are kept. Sessions are not used to cut the intervals here.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class IntervalGenerator
    {
        private readonly Period period;
        private readonly TimeZoneInfo timeZone;
        private DateTime next;

        public IntervalGenerator(DateTime start, Period period, ISessionsContainer sessionsContainer, TimeZone timeZone)
        {
            this.period = period.PeriodMultiplier > 0 ? period : new Period(period.BasePeriod, 1);
            this.SessionsContainer = sessionsContainer;
            this.timeZone = timeZone?.TimeZoneInfo ?? TimeZoneInfo.Utc;
            this.next = this.Begin(start);
        }

        public ISessionsContainer SessionsContainer { get; }

        public List<Interval<DateTime>> Intervals { get; } = new List<Interval<DateTime>>();

        /// <summary>Generates the intervals up to the one that holds the time.</summary>
        public void MoveUntil(DateTime time)
        {
            while (this.next <= time)
                this.MoveNext();
        }

        public Interval<DateTime> MoveNext()
        {
            var from = this.next;
            this.next = this.Add(from);
            var interval = new Interval<DateTime>(from, this.next);
            this.Intervals.Add(interval);
            return interval;
        }

        private DateTime Begin(DateTime utc)
        {
            var local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), this.timeZone);
            var begin = this.period.BasePeriod switch
            {
                BasePeriod.Minute => new DateTime(local.Year, local.Month, local.Day, local.Hour, local.Minute, 0),
                BasePeriod.Hour => new DateTime(local.Year, local.Month, local.Day, local.Hour, 0, 0),
                BasePeriod.Week => local.Date.AddDays(-(((int)local.DayOfWeek + 6) % 7)),
                BasePeriod.Month => new DateTime(local.Year, local.Month, 1),
                _ => local.Date,
            };
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(begin, DateTimeKind.Unspecified), this.timeZone);
        }

        private DateTime Add(DateTime utc) => this.period.BasePeriod == BasePeriod.Month ? utc.AddMonths(this.period.PeriodMultiplier) : utc + this.period.Duration;
    }
}
