// Stand-in for the trading platform's API: the platform's volume analysis (profiles by price level of a symbol's history).
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public VolumeAnalysisManager VolumeAnalysis { get; } = new VolumeAnalysisManager();
    }
}
