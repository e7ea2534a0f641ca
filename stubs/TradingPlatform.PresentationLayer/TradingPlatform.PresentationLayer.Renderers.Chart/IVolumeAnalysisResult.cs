// Stand-in for the trading platform's API: a shown bar's volume analysis as the cluster renderer reads it: its levels by
// price, the largest and smallest value of each of its two data sources over them and the prices that hold the largest.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public interface IVolumeAnalysisResult
    {
        VolumeAnalysisData VolumeAnalysisData { get; }

        Symbol Symbol { get; }

        long UtcTimeTicks { get; }

        SortedList<double, VolumeAnalysisItem> SortedPriceLevels { get; }

        Dictionary<double, double> PriceLevelsOfMaxValueDataSource1 { get; }

        Dictionary<double, double> PriceLevelsOfMaxValueDataSource2 { get; }

        double DeltaMax { get; }

        double DeltaMin { get; }

        double DeltaMaxDataSource2 { get; }

        double DeltaMinDataSource2 { get; }
    }
}
