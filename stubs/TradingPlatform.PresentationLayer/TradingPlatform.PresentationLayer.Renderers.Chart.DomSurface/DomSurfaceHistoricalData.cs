// Stand-in for the trading platform's API: the DOM surface's history (of the book by time, the aggregation that its time
// scale reads): at each tick of its timer a snapshot of the symbol's book (its levels as its settings ask: how many,
// grouped by a tick size) with the trades since the last one; a tick without a book (no data) is a gap, which lasts
// until the book comes back. Snapshots older than the history's start or beyond its largest count are cut.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceHistoricalData : HistoricalData
    {
        private readonly List<Last> trades = new List<Last>();
        private bool level2Initialized;

        public DomSurfaceHistoricalData(Symbol symbol)
            : base(new HistoryRequestParameters { Symbol = symbol, Aggregation = new HistoryAggregationDomByTime(default) }, Array.Empty<IHistoryItem>())
        {
        }

        public event Action Level2DataInitialized;

        public event Action HistoryLoaded;

        public event Action<int> ItemsCutted;

        /// <summary>The book at the last tick.</summary>
        public Level2Item[] Bids { get; private set; } = Array.Empty<Level2Item>();

        public Level2Item[] Asks { get; private set; } = Array.Empty<Level2Item>();

        /// <summary>Levels of each side a snapshot keeps (0: all).</summary>
        public int Level2Count { get; set; }

        /// <summary>Snapshots kept at most (0: no limit).</summary>
        public int MaxPointCount { get; set; }

        /// <summary>The step the book's levels are grouped by (NaN: each price).</summary>
        public double CustomTickSize { get; set; } = double.NaN;

        /// <summary>Snapshots before it are cut (default: none).</summary>
        public DateTime HistoryFromTime { get; set; }

        /// <summary>Starts from the snapshots kept of the symbol (or none) and follows its book and trades.</summary>
        public void Initialize(List<IHistoryItem> items)
        {
            if (items != null)
                lock (this.trades)
                    this.AddRange(items);
            this.Symbol.NewLevel2 += this.OnLevel2;
            this.Symbol.NewLast += this.OnLast;
            this.OnDisposed(() =>
            {
                this.Symbol.NewLevel2 -= this.OnLevel2;
                this.Symbol.NewLast -= this.OnLast;
            });
            this.HistoryLoaded?.Invoke();
        }

        private void OnLevel2(Symbol symbol, Level2Quote level2, DOMQuote dom)
        {
            if (this.level2Initialized)
                return;
            this.level2Initialized = true;
            this.Level2DataInitialized?.Invoke();
        }

        private void OnLast(Symbol symbol, Last last)
        {
            lock (this.trades)
                this.trades.Add(last);
        }

        /// <summary>Takes the snapshot of this tick.</summary>
        public void OnTimerTick()
        {
            var book = this.Symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections(new GetDepthOfMarketParameters
            {
                GetLevel2ItemsParameters = new GetLevel2ItemsParameters
                {
                    AggregateMethod = double.IsNaN(this.CustomTickSize) ? AggregateMethod.BySizeByPriceLevel : AggregateMethod.BySizeUsingTickSize,
                    CustomTickSize = this.CustomTickSize,
                    LevelsCount = this.Level2Count,
                },
            });
            long now = Core.Instance.TimeUtils.DateTimeUtcNow.Ticks;
            int cut;
            DomSurfaceHistoryItem added = null;
            lock (this.trades)
            {
                this.Bids = book.Bids;
                this.Asks = book.Asks;
                bool gap = book.Bids.Length == 0 && book.Asks.Length == 0;
                if (gap && this.Count > 0 && this[this.Count - 1] is DomSurfaceHistoryItem { Gap: true } open)
                    open.TicksRight = now;
                else
                    this.Add(added = new DomSurfaceHistoryItem
                    {
                        TicksLeft = now,
                        TicksRight = now,
                        Bids = book.Bids,
                        Asks = book.Asks,
                        Gap = gap,
                        Last = this.trades.Count > 0 ? this.trades[^1].Price : double.NaN,
                        LastSize = this.trades.Sum(t => t.Size),
                    });
                this.trades.Clear();
                cut = this.TakeWhile(i => i.TicksLeft < this.HistoryFromTime.Ticks).Count();
                if (this.MaxPointCount > 0)
                    cut = Math.Max(cut, this.Count - this.MaxPointCount);
                this.RemoveRange(0, cut);
            }
            if (cut > 0)
                this.ItemsCutted?.Invoke(cut);
            if (added != null)
                this.OnNewHistoryItem(added);
        }

        /// <summary>The snapshots, kept while the history is gone.</summary>
        public List<IHistoryItem> Compress()
        {
            lock (this.trades)
                return new List<IHistoryItem>(this);
        }
    }
}
