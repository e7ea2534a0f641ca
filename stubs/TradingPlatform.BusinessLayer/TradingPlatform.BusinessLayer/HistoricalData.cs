// Stand-in for the trading platform's API: the history of a symbol that a request loaded, in time order, kept up to date by its processor's live items.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData : List<IHistoryItem>, IDisposable
    {
        private IHistoryProcessor processor;
        private Action unsubscribe;

        public HistoricalData(HistoryRequestParameters requestParameters, IEnumerable<IHistoryItem> items)
            : base(items) => this.RequestParameters = requestParameters;

        public event HistoryEventHandler NewHistoryItem;

        public event HistoryEventHandler HistoryItemUpdated;

        public HistoryRequestParameters RequestParameters { get; }

        public Symbol Symbol => this.RequestParameters.Symbol;

        public HistoryAggregation Aggregation => this.RequestParameters.Aggregation;

        public DateTime FromTime => this.RequestParameters.FromTime;

        public DateTime ToTime => this.RequestParameters.ToTime;

        /// <summary>The item at an offset from the oldest (Begin) or from the newest (End).</summary>
        public IHistoryItem this[int offset, SeekOriginHistory origin] => this[origin == SeekOriginHistory.Begin ? offset : this.Count - 1 - offset];

        /// <summary>Follows the processor's live items: new ones are added, updated ones passed on.</summary>
        internal void Attach(IHistoryProcessor processor, Action unsubscribe)
        {
            this.processor = processor;
            this.unsubscribe = unsubscribe;
            processor.NewHistoryItem += (_, e) =>
            {
                this.Add(e.HistoryItem);
                this.NewHistoryItem?.Invoke(this, e);
            };
            processor.HistoryItemUpdated += (_, e) => this.HistoryItemUpdated?.Invoke(this, e);
        }

        public void Dispose()
        {
            this.unsubscribe?.Invoke();
            this.unsubscribe = null;
            this.processor?.Dispose();
            this.processor = null;
        }
    }
}
