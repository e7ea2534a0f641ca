// Stand-in for the trading platform's API: which history a stored interval holds: a symbol's items of one aggregation.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.History.Storage
{
    public partial class HistoryDescription
    {
        public HistoryDescription(string symbolId, HistoryAggregation aggregation)
        {
            this.SymbolId = symbolId;
            this.Aggregation = aggregation;
        }

        public string SymbolId { get; }

        public HistoryAggregation Aggregation { get; }

        /// <summary>
        /// Equal for the same symbol, aggregation kind, history type and period.
        /// </summary>
        public string Key => $"{this.SymbolId}|{this.Aggregation?.Name}|{(this.Aggregation as HistoryAggregationTick)?.HistoryType}{(this.Aggregation as HistoryAggregationTime)?.HistoryType}|{this.Aggregation?.GetPeriod}";
    }
}
