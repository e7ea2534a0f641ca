// Stand-in for the trading platform's API: bars that close at a delta of N.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationDeltaBars : HistoryAggregation
    {
        public HistoryAggregationDeltaBars(int deltaValue) => this.DeltaValue = deltaValue;

        public int DeltaValue { get; set; }
    }
}
