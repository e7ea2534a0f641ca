// Stand-in for the trading platform's API: a request for the volume analysis of a symbol's bars over a period.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisByPeriodRequestParameters : RequestParameters
    {
        public string SymbolId { get; set; }
        public Period Period { get; set; }
        public DateTime FromTime { get; set; }
        public DateTime ToTime { get; set; }
        public bool CalculatePriceLevels { get; set; }
    }
}
