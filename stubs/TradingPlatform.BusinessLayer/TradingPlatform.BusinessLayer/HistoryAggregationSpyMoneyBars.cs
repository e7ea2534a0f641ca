// Stand-in for the trading platform's API: reversal bars of a period in ticks.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationSpyMoneyBars : HistoryAggregation
    {
        public HistoryAggregationSpyMoneyBars(int barsPeriodValue) => this.BarsPeriodValue = barsPeriodValue;

        public int BarsPeriodValue { get; set; }
    }
}
