// Stand-in for the trading platform's API: how VWAP bands are computed.

namespace TradingPlatform.BusinessLayer
{
    public enum VwapStdCalculationType
    {
        StandardDeviation,
        VWAPVariance,
    }
}
