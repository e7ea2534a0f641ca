// Stand-in for the trading platform's API: the side of a quote level.

namespace TradingPlatform.BusinessLayer
{
    public enum QuotePriceType
    {
        Bid,
        Ask,
    }
}
