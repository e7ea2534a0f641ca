// Stand-in for the trading platform's API: bars of N ticks.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationTickBars : HistoryAggregation
    {
        public HistoryAggregationTickBars(int ticksCount, HistoryType historyType)
        {
            this.TicksCount = ticksCount;
            this.HistoryType = historyType;
        }

        public int TicksCount { get; set; }

        public HistoryType HistoryType { get; set; }
    }
}
