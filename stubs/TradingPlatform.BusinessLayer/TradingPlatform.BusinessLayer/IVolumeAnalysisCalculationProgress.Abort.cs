// Stand-in for the trading platform's API: whether a volume analysis calculation was aborted.
namespace TradingPlatform.BusinessLayer
{
    public partial interface IVolumeAnalysisCalculationProgress
    {
        bool IsAborted { get; }
    }
}
