// Stand-in for the trading platform's API: finds the borders of the bar of a period that holds a time.
using System;
using TradingPlatform.BusinessLayer.Misc;
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class HistoryItemBarCreator
    {
        private readonly Period period;
        private readonly SessionTransitionMonitor sessionTransitionMonitor;

        private HistoryItemBarCreator(Period period, SessionTransitionMonitor sessionTransitionMonitor)
        {
            this.period = period;
            this.sessionTransitionMonitor = sessionTransitionMonitor;
        }

        public static HistoryItemBarCreator CreateHistoryAggregator(Period period, SessionTransitionMonitor sessionTransitionMonitor) =>
            new HistoryItemBarCreator(period, sessionTransitionMonitor);

        /// <summary>The period of the source items being aggregated.</summary>
        public Period HistoryPeriod { get; set; }

        /// <summary>Where bars of a day or longer start counting from (default: the Unix epoch, then calendar months and years).</summary>
        public DateTime StartDateTime { get; set; }

        /// <summary>Left border (inclusive) and right border (the last tick inside) of the bar holding the time.</summary>
        public void FindBarBorders(DateTime time, out long left, out long right)
        {
            DateTime start;
            DateTime end;
            switch (this.period.BasePeriod)
            {
                case BasePeriod.Month:
                case BasePeriod.Year:
                {
                    int months = this.period.BasePeriod == BasePeriod.Year ? 12 * this.period.PeriodMultiplier : this.period.PeriodMultiplier;
                    int index = (time.Year * 12 + time.Month - 1) / months * months;
                    start = new DateTime(index / 12, index % 12 + 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    end = start.AddMonths(months);
                    break;
                }
                case BasePeriod.Tick:
                    start = time;
                    end = time.AddTicks(1);
                    break;
                default:
                {
                    long origin = this.StartDateTime == default ? DateTime.UnixEpoch.Ticks : this.StartDateTime.Ticks;
                    long length = this.period.Ticks;
                    long offset = time.Ticks - origin;
                    long index = offset >= 0 ? offset / length : (offset - length + 1) / length;
                    start = new DateTime(origin + index * length, DateTimeKind.Utc);
                    end = start.AddTicks(length);
                    break;
                }
            }
            left = start.Ticks;
            right = end.Ticks - 1;
        }
    }
}
