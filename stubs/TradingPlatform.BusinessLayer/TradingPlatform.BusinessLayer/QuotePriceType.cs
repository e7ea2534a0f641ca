// Stand-in for the trading platform's API: the side of an order-book level.
namespace TradingPlatform.BusinessLayer
{
    public enum QuotePriceType
    {
        Bid,
        Ask,
    }
}
