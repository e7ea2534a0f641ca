// Stand-in for the trading platform's API: the kind of prices an aggregation is built from (the history type of the
// aggregations that have one; trades for the others).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryAggregation
    {
        public HistoryType GetHistoryType => this.GetType().GetProperty(nameof(HistoryType))?.GetValue(this) is HistoryType type ? type : HistoryType.Last;
    }
}
