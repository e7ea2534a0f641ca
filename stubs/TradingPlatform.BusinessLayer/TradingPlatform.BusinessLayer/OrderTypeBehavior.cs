// Stand-in for the trading platform's API: what an order type does (how it fills). The order entry's screens name
// the stop that fills at market, the trailing stop and the limit that closes a position by their other names; the
// placing strategies name the order that opens a position (at market) and the stop that closes one by theirs.

namespace TradingPlatform.BusinessLayer
{
    public enum OrderTypeBehavior
    {
        Market,
        Limit,
        Stop,
        StopLimit,
        TrailingStop,
        StopMarket = Stop,
        MarketTrail = TrailingStop,
        LimitClose = Limit,
        StopLimitOrStopMarket = Stop,
        Immediate = Limit,
        OpenPosition = Market,
        CloseByStopLoss = Stop,
        Unspecified = -1,
    }
}
