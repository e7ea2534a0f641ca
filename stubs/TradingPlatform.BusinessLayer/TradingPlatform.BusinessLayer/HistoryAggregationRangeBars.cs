// Stand-in for the trading platform's API: the aggregation of history into range bars.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationRangeBars : HistoryAggregation
    {
    }
}
