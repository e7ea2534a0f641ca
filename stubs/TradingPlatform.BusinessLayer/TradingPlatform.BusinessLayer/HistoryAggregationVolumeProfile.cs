// Stand-in for the trading platform's API: volume-profile bars of a period.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryAggregationVolumeProfile : HistoryAggregation
    {
        public HistoryAggregationVolumeProfile(Period period) => this.Period = period;

        public Period Period { get; set; }
    }
}
