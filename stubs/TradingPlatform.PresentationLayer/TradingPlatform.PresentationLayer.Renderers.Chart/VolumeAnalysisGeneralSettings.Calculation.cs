// Stand-in for the trading platform's API: the volume-analysis settings that every renderer's calculation takes: rows of
// how many ticks, the filtered (large) trade size, how delta is calculated and whether ticks are used for it.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisGeneralSettings
    {
        public int CustomStep { get; set; } = 1;

        public double FilteredValue { get; set; }

        public DeltaCalculationTypeWithDefault DeltaCalculationType { get; set; }

        public bool ForceUsingTicksData { get; set; }
    }
}
