// Stand-in for the trading platform's API: order-book snapshots every N updates.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationDomByUpdatesCount : HistoryAggregation
    {
        public HistoryAggregationDomByUpdatesCount(int ticksCount) => this.TicksCount = ticksCount;

        public int TicksCount { get; set; }
    }
}
