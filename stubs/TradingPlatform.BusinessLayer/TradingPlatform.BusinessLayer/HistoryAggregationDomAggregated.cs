// Stand-in for the trading platform's API: merged, sorted and capped order-book snapshots of a period (a tick period: every N updates).
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationDomAggregated : HistoryAggregation
    {
        public HistoryAggregationDomAggregated(Period period) => this.Period = period;

        public Period Period { get; set; }

        /// <summary>Most levels kept on each side; 0 keeps all.</summary>
        public int PriceLevelsLimit { get; set; }
    }
}
