// Stand-in for the trading platform's API: VWAP lines over a symbol's bars (the processor registered for it builds them
// from the bars of the parameters' aggregation).
using TradingPlatform.BusinessLayer.History.Aggregations;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationVwap : HistoryAggregation
    {
        public HistoryAggregationVwap(HistoryAggregationVwapParameters parameters)
        {
            this.Parameters = parameters;
        }

        public HistoryAggregationVwapParameters Parameters { get; }
    }
}
