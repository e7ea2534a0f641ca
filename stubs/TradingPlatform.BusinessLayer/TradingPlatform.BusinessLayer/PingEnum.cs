// Stand-in for the trading platform's API: the answer of a vendor's ping.

namespace TradingPlatform.BusinessLayer
{
    public enum PingEnum
    {
        Connected,
        Disconnected,
    }
}
