// Stand-in for the trading platform's API: order-book level changes as they come.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationLevel2 : HistoryAggregation
    {
    }
}
