// Stand-in for the trading platform's API: how a trade's side is found for delta.
namespace TradingPlatform.BusinessLayer
{
    public enum DeltaCalculationType
    {
        AggressorFlag,
        Tick,
        Spread,
    }
}
