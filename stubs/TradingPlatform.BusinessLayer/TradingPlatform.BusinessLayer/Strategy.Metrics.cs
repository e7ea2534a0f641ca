// Stand-in for the trading platform's API: each strategy that the platform creates gets its own meter (named after the
// script engine, its script's key and its id), on which it publishes what it measures.
using System.Diagnostics.Metrics;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class Strategy
    {
        public Meter Meter { get; private set; }

        internal void InitializeMetrics()
        {
            this.Meter = new Meter($"{ScriptEngine.ScripterPluginId}:{this.Key}:{this.Id}");
            this.OnInitializeMetrics(this.Meter);
        }

        protected virtual void OnInitializeMetrics(Meter meter)
        {
        }
    }
}
