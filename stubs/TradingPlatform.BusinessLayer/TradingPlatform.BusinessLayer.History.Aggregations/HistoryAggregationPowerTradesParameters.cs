// Stand-in for the trading platform's API: the settings a Power Trades aggregation carries.
using System;
using TradingPlatform.BusinessLayer.PowerTrades;
namespace TradingPlatform.BusinessLayer.History.Aggregations
{
    public partial class HistoryAggregationPowerTradesParameters : IPowerTradesBaseSettings
    {
        public double TimeInterval { get; set; } = 1;

        public double BasisVolumeInterval { get; set; } = 300;

        public int MaxZoneHeight { get; set; } = 10;

        public int MinZoneHeight { get; set; }

        public double TotalVolume { get; set; } = 100;

        public double DeltaFilter { get; set; }

        public double BasisRatioFilter { get; set; }

        public double MinTradeVolume { get; set; }

        public double MaxTradeVolume { get; set; } = double.MaxValue;

        public double? CustomTickSize { get; set; }
    }
}
