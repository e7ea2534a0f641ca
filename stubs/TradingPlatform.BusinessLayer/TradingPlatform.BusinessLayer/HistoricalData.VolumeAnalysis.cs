// Stand-in for the trading platform's API: starts the volume analysis calculation of loaded history.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData
    {
        public VolumeAnalysisCalculationProgress CalculateVolumeProfile(VolumeAnalysisCalculationParameters parameters) => new VolumeAnalysisCalculationProgress(this, parameters);
    }
}
