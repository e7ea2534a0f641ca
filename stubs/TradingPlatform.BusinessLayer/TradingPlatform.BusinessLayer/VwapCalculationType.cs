// Stand-in for the trading platform's API: over which ranges VWAP is computed.

namespace TradingPlatform.BusinessLayer
{
    public enum VwapCalculationType
    {
        StandardVWAP,
        RollingVWAP,
    }
}
