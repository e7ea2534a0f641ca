// Stand-in for the trading platform's API: order-book snapshots once a period.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationDomByTime : HistoryAggregation
    {
        public HistoryAggregationDomByTime(Period period) => this.Period = period;

        public Period Period { get; set; }
    }
}
