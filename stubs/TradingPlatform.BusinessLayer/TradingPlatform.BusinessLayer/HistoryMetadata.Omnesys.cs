// Stand-in for the trading platform's API: the time periods a vendor serves, and its download steps.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryMetadata
    {
        public BasePeriod[] AllowedBasePeriodsHistoryAggregationTime { get; set; }
        public Period[] AllowedPeriodsHistoryAggregationTimeStatistics { get; set; }
        public TimeSpan DownloadingStep_Second { get; set; }
        public TimeSpan DownloadingStep_Day { get; set; }
    }
}
