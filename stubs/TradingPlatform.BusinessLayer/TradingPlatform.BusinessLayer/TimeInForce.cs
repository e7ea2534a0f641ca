// Stand-in for the trading platform's API: how long an order stays working.

namespace TradingPlatform.BusinessLayer
{
    public enum TimeInForce
    {
        Default,
        Day,
        GTC,
        GoodTillCancelled = GTC,
        IOC,
        FOK,
        GTD,
    }
}
