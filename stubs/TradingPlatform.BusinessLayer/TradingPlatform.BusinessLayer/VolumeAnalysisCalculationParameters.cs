// Stand-in for the trading platform's API: how the volume analysis of loaded history is calculated.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationParameters
    {
        public bool CalculatePriceLevels { get; set; }

        public bool ForceReload { get; set; }
    }
}
