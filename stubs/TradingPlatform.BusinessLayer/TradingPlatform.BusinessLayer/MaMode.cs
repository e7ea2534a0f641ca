// Stand-in for the trading platform's API: the kind of moving average.

namespace TradingPlatform.BusinessLayer
{
    public enum MaMode
    {
        SMA,
        EMA,
        SMMA,
        LWMA,
    }
}
