// Stand-in for the trading platform's API: trades merged when equal in price and side within a delay.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationTickLastAggregated : HistoryAggregation
    {
        public TimeSpan TimeDelay { get; set; } = TimeSpan.FromSeconds(1);
    }
}
