// Stand-in for the trading platform's API: the time ranges that a volume analysis storage holds.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.VolumeAnalysis.Storage
{
    public partial class VolumeAnalysisStorageInfo
    {
        public List<Interval<DateTime>> StoredIntervals { get; set; } = new List<Interval<DateTime>>();
    }
}
