// Stand-in for the trading platform's API: the items of a history request, kept up to date by its processor's live items.
using System;
using System.Collections.Generic;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData : IDisposable
    {
        private readonly List<IHistoryItem> items = new List<IHistoryItem>();
        private readonly object sync = new object();
        private IHistoryProcessor processor;
        private Action unsubscribe;

        internal HistoricalData(Symbol symbol, HistoryRequestParameters requestParameters)
        {
            this.Symbol = symbol;
            this.Aggregation = requestParameters.Aggregation;
            this.FromTime = requestParameters.FromTime;
            this.ToTime = requestParameters.ToTime;
        }

        public event HistoryEventHandler NewHistoryItem;

        public event HistoryEventHandler HistoryItemUpdated;

        public Symbol Symbol { get; }

        public HistoryAggregation Aggregation { get; }

        public DateTime FromTime { get; }

        public DateTime ToTime { get; }

        public int Count
        {
            get
            {
                lock (this.sync)
                    return this.items.Count;
            }
        }

        /// <summary>The item at an offset from the oldest (Begin) or from the newest (End).</summary>
        public IHistoryItem this[int offset, SeekOriginHistory origin = SeekOriginHistory.End]
        {
            get
            {
                lock (this.sync)
                    return this.items[origin == SeekOriginHistory.Begin ? offset : this.items.Count - 1 - offset];
            }
        }

        /// <summary>Takes the loaded items, then the processor's live items (new ones added, updated ones passed on).</summary>
        internal void Attach(IList<IHistoryItem> loaded, IHistoryProcessor processor, Action unsubscribe)
        {
            lock (this.sync)
                this.items.AddRange(loaded);
            this.processor = processor;
            this.unsubscribe = unsubscribe;
            if (processor == null)
                return;
            processor.NewHistoryItem += (_, e) =>
            {
                lock (this.sync)
                    this.items.Add(e.HistoryItem);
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
