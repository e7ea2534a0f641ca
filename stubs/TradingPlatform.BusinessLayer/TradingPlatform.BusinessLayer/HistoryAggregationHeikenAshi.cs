// Stand-in for the trading platform's API: Heiken Ashi bars over a source aggregation.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationHeikenAshi : HistoryAggregation
    {
        public HistoryAggregationHeikenAshi(HeikenAshiSource source, int value, HistoryType historyType)
        {
            this.Source = source;
            this.Value = value;
            this.HistoryType = historyType;
        }

        public HeikenAshiSource Source { get; set; }

        public int Value { get; set; }

        public HistoryType HistoryType { get; set; }
    }
}
