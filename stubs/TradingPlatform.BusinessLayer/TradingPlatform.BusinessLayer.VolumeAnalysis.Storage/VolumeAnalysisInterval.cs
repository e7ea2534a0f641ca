// Stand-in for the trading platform's API: the volume analysis bars of one description over one time range.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.VolumeAnalysis.Storage
{
    public partial class VolumeAnalysisInterval
    {
        public VolumeAnalysisDescription Description { get; set; }
        public Interval<DateTime> Interval { get; set; }
        public IList<VolumeAnalysisData> VolumeAnalysis { get; set; } = new List<VolumeAnalysisData>();
    }
}
