// Stand-in for the trading platform's API: the core's history members.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        /// <summary>The history processors registered by the loaded modules, by aggregation.</summary>
        public HistoryAggregationsManager HistoryAggregations { get; } = new HistoryAggregationsManager();
    }
}
