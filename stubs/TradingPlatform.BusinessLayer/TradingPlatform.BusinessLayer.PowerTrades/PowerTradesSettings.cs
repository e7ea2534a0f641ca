// Stand-in for the trading platform's API: the settings a Power Trades aggregation carries.
using System;
namespace TradingPlatform.BusinessLayer.PowerTrades
{
    public partial class PowerTradesSettings : IPowerTradesBaseSettings
    {
        public double TimeInterval { get; set; } = 1;

        public double BasisVolumeInterval { get; set; } = 300;

        public double MaxZoneHeight { get; set; } = 10;

        public double MinZoneHeight { get; set; }

        public double TotalVolume { get; set; } = 100;

        public double DeltaFilter { get; set; }

        public double BasisRatioFilter { get; set; }

        public double MinTradeVolume { get; set; }

        public double MaxTradeVolume { get; set; } = double.MaxValue;

        public double? CustomTickSize { get; set; }
    }
}
