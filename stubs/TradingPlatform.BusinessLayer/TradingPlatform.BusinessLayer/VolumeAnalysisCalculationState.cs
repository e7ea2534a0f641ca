// Stand-in for the trading platform's API: the state of a volume analysis calculation.
namespace TradingPlatform.BusinessLayer
{
    public enum VolumeAnalysisCalculationState
    {
        Waiting,
        Loading,
        Processing,
        Finished,
        Completed = Finished,
        WasLoaded = Finished,
    }
}
