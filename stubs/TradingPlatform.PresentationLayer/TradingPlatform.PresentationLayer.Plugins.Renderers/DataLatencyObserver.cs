// Stand-in for the trading platform's API: watches how late a symbol's live quotes and trades arrive (their time against
// the clock) and tells its owner when the delay goes past the limit or comes back under it.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers
{
    public partial class DataLatencyObserver : IDisposable
    {
        private Symbol currentSymbol;

        public bool IsActive { get; set; }

        public int DataLatencyLimitMs { get; set; }

        public TimeSpan DataLatency { get; private set; }

        public bool HasDataDelay { get; private set; }

        public event Action OnStateChanged;

        public Symbol CurrentSymbol
        {
            get => this.currentSymbol;
            set
            {
                if (this.currentSymbol != null)
                {
                    this.currentSymbol.NewQuote -= this.Symbol_NewQuote;
                    this.currentSymbol.NewLast -= this.Symbol_NewLast;
                }
                this.currentSymbol = value;
                if (value != null)
                {
                    value.NewQuote += this.Symbol_NewQuote;
                    value.NewLast += this.Symbol_NewLast;
                }
                this.Observe(null);
            }
        }

        private void Symbol_NewQuote(Symbol symbol, Quote quote) => this.Observe(quote.Time);

        private void Symbol_NewLast(Symbol symbol, Last last) => this.Observe(last.Time);

        /// <summary>The delay of data of that time (none without data); the owner hears of a change of state.</summary>
        private void Observe(DateTime? time)
        {
            if (!this.IsActive)
                return;
            this.DataLatency = time.HasValue ? Core.Instance.TimeUtils.DateTimeUtcNow - time.Value : TimeSpan.Zero;
            bool delayed = this.DataLatencyLimitMs > 0 && this.DataLatency.TotalMilliseconds > this.DataLatencyLimitMs;
            if (delayed == this.HasDataDelay)
                return;
            this.HasDataDelay = delayed;
            this.OnStateChanged?.Invoke();
        }

        /// <summary>The owner shows the delay in the new language: it hears of the state again.</summary>
        public void Localize() => this.OnStateChanged?.Invoke();

        public void Dispose() => this.CurrentSymbol = null;
    }
}
