// Stand-in for the trading platform's API: how VWAP lines are built: over which bars, which price of a bar, ranges of
// which period (or a rolling number of bars), how the bands' deviation is calculated, in which time zone.
namespace TradingPlatform.BusinessLayer.History.Aggregations
{
    public partial class HistoryAggregationVwapParameters
    {
        public VwapPriceType PriceType { get; set; }

        public Period Period { get; set; }

        public VwapDataType DataType { get; set; }

        public HistoryAggregation Aggregation { get; set; }

        public VwapStdCalculationType StdCalculationType { get; set; }

        public VwapCalculationType VwapCalculationType { get; set; }

        public int RollingPeriod { get; set; }

        public TimeZone TimeZone { get; set; }
    }
}
