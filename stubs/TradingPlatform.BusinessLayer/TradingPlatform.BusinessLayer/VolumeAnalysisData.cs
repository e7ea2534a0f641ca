// Stand-in for the trading platform's API: the volume analysis of one bar, in total and by price level.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisData
    {
        public DateTime TimeLeft { get; set; }
        public VolumeAnalysisItem Total { get; set; } = new VolumeAnalysisItem();
        public Dictionary<double, VolumeAnalysisItem> PriceLevels { get; set; } = new Dictionary<double, VolumeAnalysisItem>();
    }
}
