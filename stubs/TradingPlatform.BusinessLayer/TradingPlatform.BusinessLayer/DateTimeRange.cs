// Stand-in for the trading platform's API: a date range (UTC bounds) that panels offer as presets (today, yesterday, this
// week...) or as custom dates. Update moves a dynamic range's bounds on to the current time.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class DateTimeRange : IComparable
    {
        public DateTimeRange(Period period, DateTimeRangeType rangeType)
            : this(period, default, rangeType)
        {
        }

        /// <summary>A dynamic range of the period's length, shifted back by the offset (e.g. yesterday: a day, one day back).</summary>
        public DateTimeRange(Period period, Period offset, DateTimeRangeType rangeType)
        {
            this.Period = period;
            this.Offset = offset;
            this.RangeType = rangeType;
            this.Update();
        }

        public DateTimeRange(DateTime from, DateTime to)
        {
            this.RangeType = DateTimeRangeType.Static;
            this.SetRange(from, to);
        }

        public DateTimeRange(DateTimeRange other)
        {
            this.Period = other.Period;
            this.Offset = other.Offset;
            this.RangeType = other.RangeType;
            this.SetRange(other.From, other.To);
        }

        public Period Period { get; }

        public Period Offset { get; }

        public DateTimeRangeType RangeType { get; }

        public DateTime From { get; private set; }

        public DateTime To { get; private set; }

        public void SetRange(DateTime from, DateTime to)
        {
            this.From = from;
            this.To = to;
        }

        /// <summary>Recomputes a dynamic range's bounds from the current time in the selected time zone.</summary>
        public void Update()
        {
            if (this.RangeType == DateTimeRangeType.Static)
                return;
            var timeUtils = Core.Instance.TimeUtils;
            DateTime now = timeUtils.DateTimeUtcNow;
            if (this.RangeType == DateTimeRangeType.DynamicFromTheLastPeriod)
            {
                this.SetRange(Back(now, this.Period, now), now);
                return;
            }
            DateTime local = timeUtils.ConvertFromUTCToSelectedTimeZone(now).Date;
            DateTime begin = this.Period.BasePeriod switch
            {
                BasePeriod.Week => local.AddDays(-(((int)local.DayOfWeek + 6) % 7)),
                BasePeriod.Month => new DateTime(local.Year, local.Month, 1),
                BasePeriod.Year => new DateTime(local.Year, 1, 1),
                _ => local,
            };
            DateTime from = timeUtils.ConvertFromSelectedTimeZoneToUTC(begin);
            if (this.Offset.PeriodMultiplier == 0)
                this.SetRange(from, now);
            else
                this.SetRange(timeUtils.ConvertFromSelectedTimeZoneToUTC(Back(begin, this.Offset, begin)), from);
        }

        private static DateTime Back(DateTime local, Period period, DateTime fallback) => period.BasePeriod switch
        {
            BasePeriod.Month => local.AddMonths(-period.PeriodMultiplier),
            BasePeriod.Year => local.AddYears(-period.PeriodMultiplier),
            BasePeriod.Tick => fallback,
            _ => local - period.Duration,
        };

        public int CompareTo(object obj) => obj is DateTimeRange other ? (this.From, this.To).CompareTo((other.From, other.To)) : 1;

        public override string ToString() => $"{this.RangeType} {this.From:u} - {this.To:u}";
    }
}
