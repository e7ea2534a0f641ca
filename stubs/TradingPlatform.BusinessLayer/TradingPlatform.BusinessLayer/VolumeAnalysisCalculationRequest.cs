// Stand-in for the trading platform's API: what volume profile to calculate: a symbol's time range, with the trade size
// from which trades count as filtered volume.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationRequest
    {
        public Symbol Symbol { get; set; }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

        public double FilteredVolume { get; set; }

        public DeltaCalculationType DeltaCalculationType { get; set; }

        public bool CalculatePriceLevels { get; set; }
    }
}
