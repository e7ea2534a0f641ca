// Stand-in for the trading platform's API: the history of a symbol that a request loaded, in time order; one got
// by period (Symbol.GetHistory(period, type, from)) is built on from the symbol's live prices and keeps the
// indicators added to it up to date; one got through a history processor follows that processor's live items.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData : List<IHistoryItem>, IDisposable
    {
        private readonly object sync = new object();
        private readonly List<Indicator> indicators = new List<Indicator>();
        private IHistoryProcessor processor;
        private Action unsubscribe;

        public HistoricalData(HistoryRequestParameters requestParameters, IEnumerable<IHistoryItem> items)
            : base(items)
        {
            this.RequestParameters = requestParameters;
            this.Symbol = requestParameters?.Symbol;
        }

        internal HistoricalData(Symbol symbol, Period period, HistoryType historyType, DateTime fromTime)
            : this(symbol.GetHistory(new HistoryRequestParameters
            {
                Symbol = symbol,
                Aggregation = new HistoryAggregationTime(period, historyType),
                HistoryType = historyType,
                FromTime = fromTime,
                ToTime = Core.Instance.TimeUtils.DateTimeUtcNow.AddTicks(1),
            }))
        {
            this.Symbol = symbol;
            this.Period = period;
            this.HistoryType = historyType;
            if (historyType == HistoryType.Last)
                symbol.NewLast += this.OnLast;
            else
                symbol.NewQuote += this.OnQuote;
        }

        private HistoricalData(HistoricalData loaded) : this(loaded.RequestParameters, loaded)
        {
        }

        public HistoryRequestParameters RequestParameters { get; }
        public Symbol Symbol { get; }
        public Period Period { get; }
        public HistoryType HistoryType { get; }

        public HistoryAggregation Aggregation => this.RequestParameters?.Aggregation;

        public DateTime FromTime => this.RequestParameters?.FromTime ?? default;

        public DateTime ToTime => this.RequestParameters?.ToTime ?? default;

        public IHistoryItem this[int index, SeekOriginHistory origin]
        {
            get { lock (this.sync) return this[origin == SeekOriginHistory.Begin ? index : this.Count - 1 - index]; }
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
                var last = this.Count > 0 ? this[this.Count - 1] : null;
                if (last != null && barStart < last.TicksLeft)
                    return;
                added = last == null || barStart > last.TicksLeft;
                if (added)
                {
                    bar = new HistoryItemBar { TicksLeft = barStart, TicksRight = barStart + step - 1, Open = price, High = price, Low = price, Close = price, Volume = size, Ticks = 1 };
                    this.Add(bar);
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
                    indicator.Update(this, this.Count - 1);
            }
            (added ? this.NewHistoryItem : this.HistoryItemUpdated)?.Invoke(this, new HistoryEventArgs { HistoryItem = bar });
        }

        /// <summary>Follows the processor's live items: new ones are added, updated ones passed on.</summary>
        internal void Attach(IHistoryProcessor processor, Action unsubscribe)
        {
            this.processor = processor;
            this.unsubscribe = unsubscribe;
            processor.NewHistoryItem += (_, e) =>
            {
                lock (this.sync)
                {
                    this.Add(e.HistoryItem);
                    foreach (var indicator in this.indicators)
                        indicator.Update(this, this.Count - 1);
                }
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
            if (this.Symbol == null)
                return;
            this.Symbol.NewLast -= this.OnLast;
            this.Symbol.NewQuote -= this.OnQuote;
        }
    }
}
