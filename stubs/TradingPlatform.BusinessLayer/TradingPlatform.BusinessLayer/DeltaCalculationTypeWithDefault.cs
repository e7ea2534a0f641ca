// Stand-in for the trading platform's API: how delta is calculated, or the symbol's own way (Default).
namespace TradingPlatform.BusinessLayer
{
    public enum DeltaCalculationTypeWithDefault
    {
        Default,
        AggressorFlag,
        Tick,
        Spread,
    }
}
