// Stand-in for the trading platform's API: the range of one history request to a symbol's vendor (its downloading step); Symbol.History.cs loads the history.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>
        /// The range that one history request of the aggregation covers: the connection's step for ticks
        /// or bars, else a day of ticks or a month of bars.
        /// </summary>
        public TimeSpan GetHistoryDownloadingStep(HistoryAggregation aggregation)
        {
            var metadata = this.HistoryMetadata;
            return aggregation is HistoryAggregationTick
                ? metadata?.DownloadingStep_Tick > TimeSpan.Zero ? metadata.DownloadingStep_Tick : TimeSpan.FromDays(1)
                : metadata?.DownloadingStep_Minute > TimeSpan.Zero ? metadata.DownloadingStep_Minute : TimeSpan.FromDays(30);
        }
    }
}
