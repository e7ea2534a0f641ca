// Stand-in for the trading platform's API: bars of a period that carry buy/sell volumes and trade counts.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationTimeStatistics : HistoryAggregation
    {
        public HistoryAggregationTimeStatistics(Period period) => this.Period = period;

        public Period Period { get; set; }
    }
}
