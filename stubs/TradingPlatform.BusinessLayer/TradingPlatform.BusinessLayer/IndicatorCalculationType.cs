// Stand-in for the trading platform's API: over which data an indicator is calculated.

namespace TradingPlatform.BusinessLayer
{
    public enum IndicatorCalculationType
    {
        AllAvailableData,
        ByPeriod,
    }
}
