// Stand-in for the trading platform's API: Power Trades zones found in trades.
using TradingPlatform.BusinessLayer.History.Aggregations;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationPowerTrades : HistoryAggregation
    {
        public HistoryAggregationPowerTrades()
        {
        }

        public HistoryAggregationPowerTrades(HistoryAggregationPowerTradesParameters parameters) => this.Parameters = parameters;

        public HistoryAggregationPowerTradesParameters Parameters { get; set; } = new HistoryAggregationPowerTradesParameters();
    }
}
