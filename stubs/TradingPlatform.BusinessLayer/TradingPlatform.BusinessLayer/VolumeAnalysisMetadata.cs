// Stand-in for the trading platform's API: what volume analysis a vendor gives, and in which steps it is loaded.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisMetadata
    {
        public VolumeAnalysisAvailability VolumeAnalysisAvailability { get; set; }
        public bool BuildUncompletedBars { get; set; }
        public Dictionary<Period, TimeSpan> DownloadingStepByPeriod { get; set; } = new Dictionary<Period, TimeSpan>();
    }
}
