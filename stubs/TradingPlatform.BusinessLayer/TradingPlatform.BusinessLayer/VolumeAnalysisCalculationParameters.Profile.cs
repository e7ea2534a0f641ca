// Stand-in for the trading platform's API: a history's volume analysis parameters: the filtered trade size, the price
// step, how delta is calculated, its sessions and whether ticks are used.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationParameters
    {
        public double FilteredVolume { get; set; }

        public int CustomStep { get; set; } = 1;

        public DeltaCalculationType DeltaCalculationType { get; set; }

        public double CustomTickSize { get; set; } = double.NaN;

        public ISessionsContainer SessionsContainer { get; set; }

        public bool ForceUsingTickData { get; set; }
    }
}
