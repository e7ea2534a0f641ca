// Stand-in for the trading platform's API: a symbol loads its history from its connection's vendor, in chunks of the connection's downloading step.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public HistoricalData GetHistory(HistoryRequestParameters requestParameters)
        {
            var request = new HistoryRequestParameters(requestParameters) { Symbol = this };
            var items = this.Connection.Vendor?.LoadHistory(request) ?? new System.Collections.Generic.List<IHistoryItem>();
            return new HistoricalData(request, items.Where(i => i.TimeLeft >= request.FromTime && i.TimeLeft < request.ToTime).OrderBy(i => i.TicksLeft));
        }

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
