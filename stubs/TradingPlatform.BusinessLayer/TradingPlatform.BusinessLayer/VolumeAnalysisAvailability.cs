// Stand-in for the trading platform's API: for which bars a vendor gives volume analysis.
namespace TradingPlatform.BusinessLayer
{
    public enum VolumeAnalysisAvailability
    {
        None,
        OnlySelectedPeriod,
        AllPeriods
    }
}
