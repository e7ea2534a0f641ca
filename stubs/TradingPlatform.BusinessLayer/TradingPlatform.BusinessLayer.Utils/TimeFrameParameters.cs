// Stand-in for the trading platform's API: what the time-frame picker is opened with: the aggregation and range shown
// now, and what to call with the ones the user picks.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class TimeFrameParameters
    {
        public HistoryAggregation Aggregation { get; set; }

        public DateTimeRange Range { get; set; }

        public Action<HistoryAggregation, DateTimeRange> OnSelectedValueCallback { get; set; }
    }
}
