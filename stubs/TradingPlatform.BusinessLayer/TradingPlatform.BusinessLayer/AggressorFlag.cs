// Stand-in for the trading platform's API: which side started a trade.

namespace TradingPlatform.BusinessLayer
{
    public enum AggressorFlag
    {
        NotSet,
        Buy,
        Sell,
        BUY = Buy,
        SELL = Sell,
        None = NotSet,
        Unspecified = NotSet,
    }
}
