// Stand-in for the trading platform's API: how history is aggregated; the platform creates the processor registered for it.
using System;
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryAggregation
    {
        public const string TIME = "Time";

        /// <summary>The aggregation's name: its type name after "HistoryAggregation" (e.g. "Tick", "Time").</summary>
        public virtual string Name => this.GetType().Name.Replace(nameof(HistoryAggregation), string.Empty);

        /// <summary>The period that this aggregation builds its bars by (none for those that build by other measures).</summary>
        public virtual Period GetPeriod => default;

        public override string ToString() => this.Name;
    }
}
