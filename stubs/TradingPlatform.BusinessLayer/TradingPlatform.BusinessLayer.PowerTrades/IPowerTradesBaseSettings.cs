// Stand-in for the trading platform's API: the settings of Power Trades zone detection.
using System;
namespace TradingPlatform.BusinessLayer.PowerTrades
{
    public partial interface IPowerTradesBaseSettings
    {
        /// <summary>Longest zone, in seconds.</summary>
        double TimeInterval { get; }

        /// <summary>Time over which the basis volume is averaged, in seconds.</summary>
        double BasisVolumeInterval { get; }

        /// <summary>Highest zone, in ticks.</summary>
        int MaxZoneHeight { get; }

        int MinZoneHeight { get; }

        double TotalVolume { get; }

        double DeltaFilter { get; }

        double BasisRatioFilter { get; }

        double MinTradeVolume { get; }

        double MaxTradeVolume { get; }
    }
}
