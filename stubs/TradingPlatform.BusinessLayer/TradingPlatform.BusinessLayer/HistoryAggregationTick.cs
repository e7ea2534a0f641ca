// Stand-in for the trading platform's API: ticks as they come.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationTick : HistoryAggregation
    {
        public HistoryAggregationTick(HistoryType historyType) => this.HistoryType = historyType;

        public HistoryType HistoryType { get; set; }
    }
}
