// Stand-in for the trading platform's API: the state of a volume analysis calculation.
namespace TradingPlatform.BusinessLayer
{
    public enum VolumeAnalysisCalculationState
    {
        Waiting,
        Loading,
        WasLoaded,
        Processing,
        Finished,
        Completed = Finished,
    }
}
