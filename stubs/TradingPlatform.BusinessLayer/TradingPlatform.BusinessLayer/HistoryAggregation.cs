// Stand-in for the trading platform's API: how history items are built (by time, ticks, ...).

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryAggregation
    {
        public const string TIME = "Time";

        public abstract string Name { get; }

        /// <summary>The period that this aggregation builds its bars by.</summary>
        public abstract Period GetPeriod { get; }
    }
}
