// Stand-in for the trading platform's API: the aggregation of history into Renko bars.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationRenko : HistoryAggregation
    {
    }
}
