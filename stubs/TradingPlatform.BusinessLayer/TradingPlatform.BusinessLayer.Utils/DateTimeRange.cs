// Stand-in for the trading platform's API: a range of time (UTC), either picked by the user (Custom) or one of the
// platform's presets (see DateTimeRange.Presets).
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class DateTimeRange
    {
        public DateTimeRange(DateTime from, DateTime to) => this.Set(from, to);

        public DateTimeRange(DateTimeRange range)
        {
            this.From = range.From;
            this.To = range.To;
            this.RangeType = range.RangeType;
            this.Period = range.Period;
            this.Offset = range.Offset;
        }

        public DateTimeRange(Period period, DateTimeRangeType rangeType)
            : this(period, default, rangeType)
        {
        }

        public DateTime From { get; private set; }

        public DateTime To { get; private set; }

        public DateTimeRangeType RangeType { get; private set; }

        /// <summary>Makes it the user's own range from..to.</summary>
        public void Set(DateTime from, DateTime to)
        {
            this.From = from;
            this.To = to;
            this.RangeType = DateTimeRangeType.Custom;
        }
    }
}
