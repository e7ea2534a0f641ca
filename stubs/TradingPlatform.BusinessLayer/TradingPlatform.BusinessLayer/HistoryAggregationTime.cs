// Stand-in for the trading platform's API: time bars of a period.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationTime : HistoryAggregation
    {
        public HistoryAggregationTime(Period period, HistoryType historyType = HistoryType.Last)
        {
            this.Period = period;
            this.HistoryType = historyType;
        }

        public Period Period { get; set; }

        public HistoryType HistoryType { get; set; }

        public override string Name => TIME;

        public override Period GetPeriod => this.Period;
    }
}
