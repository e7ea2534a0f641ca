// Stand-in for the trading platform's API: the aggregation of history into line break bars.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationLineBreak : HistoryAggregation
    {
    }
}
