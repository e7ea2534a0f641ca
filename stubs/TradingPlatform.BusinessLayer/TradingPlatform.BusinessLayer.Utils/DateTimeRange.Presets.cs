// Stand-in for the trading platform's API: a preset range's bounds: Update moves them on to the current time in the
// selected time zone (from the beginning of the current day, week, month or year, or one period back from now), and a
// range can be shifted back by an offset (yesterday: a day, one day back).
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class DateTimeRange : IComparable
    {
        public DateTimeRange(Period period, Period offset, DateTimeRangeType rangeType)
        {
            this.Period = period;
            this.Offset = offset;
            this.RangeType = rangeType;
            this.Update();
        }

        public Period Period { get; private set; }

        public Period Offset { get; private set; }

        /// <summary>Sets the bounds and keeps the kind of range.</summary>
        public void SetRange(DateTime from, DateTime to)
        {
            this.From = from;
            this.To = to;
        }

        public void Update()
        {
            if (this.RangeType == DateTimeRangeType.Custom)
                return;
            var timeUtils = Core.Instance.TimeUtils;
            DateTime now = timeUtils.DateTimeUtcNow;
            if (this.RangeType == DateTimeRangeType.DynamicFromTheLastPeriod)
            {
                this.SetRange(Back(now, this.Period), now);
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
                this.SetRange(timeUtils.ConvertFromSelectedTimeZoneToUTC(Back(begin, this.Offset)), from);
        }

        private static DateTime Back(DateTime time, Period period) => period.BasePeriod switch
        {
            BasePeriod.Month => time.AddMonths(-period.PeriodMultiplier),
            BasePeriod.Year => time.AddYears(-period.PeriodMultiplier),
            _ => time - period.Duration,
        };

        public int CompareTo(object obj) => obj is DateTimeRange other ? (this.From, this.To).CompareTo((other.From, other.To)) : 1;

        public override string ToString() => $"{this.RangeType} {this.From:u} - {this.To:u}";
    }
}
