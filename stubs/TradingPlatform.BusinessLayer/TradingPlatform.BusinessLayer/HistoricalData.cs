// Stand-in for the trading platform's API: a symbol's bars of one period: loaded from its vendor, then built on from its live prices, with the indicators added to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData : IDisposable
    {
        private readonly object sync = new object();
        private readonly List<IHistoryItem> items = new List<IHistoryItem>();
        private readonly List<Indicator> indicators = new List<Indicator>();

        internal HistoricalData(Symbol symbol, Period period, HistoryType historyType, DateTime fromTime)
        {
            this.Symbol = symbol;
            this.Period = period;
            this.HistoryType = historyType;
            var loaded = symbol.Connection.Vendor?.LoadHistory(new HistoryRequestParameters
            {
                Symbol = symbol,
                Aggregation = new HistoryAggregationTime(period, historyType),
                HistoryType = historyType,
                FromTime = fromTime,
                ToTime = Core.Instance.TimeUtils.DateTimeUtcNow,
            });
            this.items.AddRange(loaded ?? new List<IHistoryItem>());
            if (historyType == HistoryType.Last)
                symbol.NewLast += this.OnLast;
            else
                symbol.NewQuote += this.OnQuote;
        }

        public Symbol Symbol { get; }
        public Period Period { get; }
        public HistoryType HistoryType { get; }
        public int Count { get { lock (this.sync) return this.items.Count; } }

        public IHistoryItem this[int index, SeekOriginHistory origin = SeekOriginHistory.Begin]
        {
            get { lock (this.sync) return this.items[origin == SeekOriginHistory.Begin ? index : this.items.Count - 1 - index]; }
        }

        /// <summary>A new bar began.</summary>
        public event HistoryEventHandler NewHistoryItem;

        /// <summary>The last bar changed.</summary>
        public event HistoryEventHandler HistoryItemUpdated;

        public void AddIndicator(Indicator indicator)
        {
            lock (this.sync)
            {
                this.indicators.Add(indicator);
                indicator.Attach(this);
            }
        }

        private void OnLast(Symbol symbol, Last last) => this.OnPrice(last.Price, last.Size, last.Time);

        private void OnQuote(Symbol symbol, Quote quote) =>
            this.OnPrice(this.HistoryType == HistoryType.Ask ? quote.Ask : this.HistoryType == HistoryType.Bid ? quote.Bid : (quote.Bid + quote.Ask) / 2, 0, quote.Time);

        /// <summary>Puts a price into the bar of its time: the last bar, or a new one when the time is past it.</summary>
        private void OnPrice(double price, double size, DateTime time)
        {
            long step = Math.Max(1, this.Period.Duration.Ticks);
            long barStart = time.Ticks - time.Ticks % step;
            HistoryItemBar bar;
            bool added;
            lock (this.sync)
            {
                var last = this.items.Count > 0 ? this.items[this.items.Count - 1] : null;
                if (last != null && barStart < last.TicksLeft)
                    return;
                added = last == null || barStart > last.TicksLeft;
                if (added)
                {
                    bar = new HistoryItemBar { TicksLeft = barStart, TicksRight = barStart + step - 1, Open = price, High = price, Low = price, Close = price, Volume = size, Ticks = 1 };
                    this.items.Add(bar);
                }
                else
                {
                    bar = (HistoryItemBar)last;
                    bar.High = Math.Max(bar.High, price);
                    bar.Low = Math.Min(bar.Low, price);
                    bar.Close = price;
                    bar.Volume += size;
                    bar.Ticks++;
                }
                foreach (var indicator in this.indicators)
                    indicator.Update(this, this.items.Count - 1);
            }
            (added ? this.NewHistoryItem : this.HistoryItemUpdated)?.Invoke(this, new HistoryEventArgs { HistoryItem = bar });
        }

        public void Dispose()
        {
            this.Symbol.NewLast -= this.OnLast;
            this.Symbol.NewQuote -= this.OnQuote;
        }
    }
}
