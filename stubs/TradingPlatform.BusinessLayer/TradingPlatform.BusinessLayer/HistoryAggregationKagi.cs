// Stand-in for the trading platform's API: Kagi bars with a reversal in ticks.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationKagi : HistoryAggregation
    {
        public HistoryAggregationKagi(Period period, HistoryType historyType, int reversal)
        {
            this.Period = period;
            this.HistoryType = historyType;
            this.Reversal = reversal;
        }

        public Period Period { get; set; }

        public HistoryType HistoryType { get; set; }

        public int Reversal { get; set; }
    }
}
