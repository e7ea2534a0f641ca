// Stand-in for the trading platform's API: bars of N price changes.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationPriceChangesCountBars : HistoryAggregation
    {
        public HistoryAggregationPriceChangesCountBars(int priceChangesCount, HistoryType historyType)
        {
            this.PriceChangesCount = priceChangesCount;
            this.HistoryType = historyType;
        }

        public int PriceChangesCount { get; set; }

        public HistoryType HistoryType { get; set; }
    }
}
