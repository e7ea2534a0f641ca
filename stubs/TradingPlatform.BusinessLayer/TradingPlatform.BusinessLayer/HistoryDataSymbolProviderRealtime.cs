// Stand-in for the trading platform's API: the live trades of the request's symbol recorded over the request's range (in
// the future): given as one chunk of ticks once the range has passed.
using System;
using System.Collections.Generic;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryDataSymbolProviderRealtime : IHistoryDataProvider, IDisposable
    {
        private readonly HistoryRequestParameters requestParameters;
        private readonly List<IHistoryItem> recorded = new List<IHistoryItem>();

        public HistoryDataSymbolProviderRealtime(HistoryRequestParameters requestParameters)
        {
            this.requestParameters = requestParameters;
            this.requestParameters.Symbol.NewLast += this.OnNewLast;
        }

        public bool AllDataAlreadyProvided { get; private set; }

        public string ProgressValue { get; private set; }

        public event Action<string> ProgressChanged;

        /// <summary>Waits until the range has passed (or the task stops), then gives the trades recorded in it.</summary>
        public HistoryHolder GetHistory(CancellationToken cancellationToken)
        {
            var wait = this.requestParameters.ToTime - Core.Instance.TimeUtils.DateTimeUtcNow;
            if (wait > TimeSpan.Zero && cancellationToken.WaitHandle.WaitOne(wait))
                return null;
            this.Dispose();
            this.AllDataAlreadyProvided = true;
            List<IHistoryItem> history;
            lock (this.recorded)
                history = new List<IHistoryItem>(this.recorded);
            return history.Count == 0 ? null : new HistoryHolder(new HistoryRequestParameters(this.requestParameters) { Aggregation = new HistoryAggregationTick(HistoryType.Last) }, history);
        }

        public void Dispose() => this.requestParameters.Symbol.NewLast -= this.OnNewLast;

        private void OnNewLast(Symbol symbol, Last last)
        {
            if (last.Time < this.requestParameters.FromTime || last.Time > this.requestParameters.ToTime)
                return;
            int count;
            lock (this.recorded)
            {
                this.recorded.Add(new HistoryItemLast(last));
                count = this.recorded.Count;
            }
            this.ProgressValue = count.ToString();
            this.ProgressChanged?.Invoke(this.ProgressValue);
        }
    }
}
