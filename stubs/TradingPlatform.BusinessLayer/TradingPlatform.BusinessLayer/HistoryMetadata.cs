// Stand-in for the trading platform's API: what history a vendor can give.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryMetadata
    {
        public string[] AllowedAggregations { get; set; } = Array.Empty<string>();

        public Period[] AllowedPeriodsHistoryAggregationTime { get; set; }

        public HistoryType[] AllowedHistoryTypesHistoryAggregationTick { get; set; }

        public HistoryType[] AllowedHistoryTypesHistoryAggregationTime { get; set; }

        public TimeSpan DownloadingStep_Tick { get; set; }

        public TimeSpan DownloadingStep_Minute { get; set; }

        public bool BuildUncompletedBars { get; set; }
        public bool UseHistoryLocalCache { get; set; } = true;

        /// <summary>True when the vendor sends each trade's tick direction.</summary>
        public bool ServerSideTickDirectionAvailable { get; set; }
    }
}
