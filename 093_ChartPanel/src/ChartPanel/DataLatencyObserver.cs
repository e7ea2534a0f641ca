using System;
using TradingPlatform.BusinessLayer;

namespace ChartPanel
{
    /// <summary>
    /// Watches the trades of the chart's symbol (the panel's missing helper, written from its callers): the data is late
    /// while the newest trade is older, on arrival, than the latency limit. Tells its listener when that state changes.
    /// </summary>
    internal sealed class DataLatencyObserver : IDisposable
    {
        private Symbol currentSymbol;

        public event Action OnStateChanged;

        public bool IsActive { get; set; }

        public int DataLatencyLimitMs { get; set; }

        public TimeSpan DataLatency { get; private set; }

        public bool HasDataDelay => this.IsActive && this.DataLatencyLimitMs > 0 && this.DataLatency.TotalMilliseconds > this.DataLatencyLimitMs;

        public Symbol CurrentSymbol
        {
            get => this.currentSymbol;
            set
            {
                if (this.currentSymbol == value)
                    return;
                if (this.currentSymbol != null)
                    this.currentSymbol.NewLast -= this.Symbol_NewLast;
                this.currentSymbol = value;
                if (this.currentSymbol != null)
                    this.currentSymbol.NewLast += this.Symbol_NewLast;
                this.SetLatency(TimeSpan.Zero);
            }
        }

        public void Dispose() => this.CurrentSymbol = null;

        private void Symbol_NewLast(Symbol symbol, Last last) => this.SetLatency(Core.Instance.TimeUtils.DateTimeUtcNow - last.Time);

        private void SetLatency(TimeSpan latency)
        {
            var wasDelayed = this.HasDataDelay;
            this.DataLatency = latency;
            if (wasDelayed != this.HasDataDelay)
                this.OnStateChanged?.Invoke();
        }
    }
}
