// Stand-in for the trading platform's API: what an order type does (how it fills).

namespace TradingPlatform.BusinessLayer
{
    public enum OrderTypeBehavior
    {
        Market,
        Limit,
        Stop,
        StopLimit,
        TrailingStop,
        StopMarket,
        MarketTrail,
        LimitClose,
    }
}
