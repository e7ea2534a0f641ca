// Stand-in for the trading platform's API: time bars of one period.

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationTime : HistoryAggregation
    {
        public HistoryAggregationTime(Period period, HistoryType historyType = HistoryType.Last)
        {
            this.Period = period;
            this.HistoryType = historyType;
        }

        public Period Period { get; }
        public HistoryType HistoryType { get; }
        public override string Name => TIME;
        public override Period GetPeriod => this.Period;
    }
}
