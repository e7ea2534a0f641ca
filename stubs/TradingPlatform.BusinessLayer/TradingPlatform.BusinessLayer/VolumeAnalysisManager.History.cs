// Stand-in for the trading platform's API: the volume analysis of each bar of a loaded history.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisManager
    {
        public IVolumeAnalysisCalculationProgress CalculateProfile(HistoricalData history, VolumeAnalysisCalculationParameters parameters) =>
            history.CalculateVolumeProfile(parameters);
    }
}
