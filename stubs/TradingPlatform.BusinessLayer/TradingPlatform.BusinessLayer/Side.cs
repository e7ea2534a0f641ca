// Stand-in for the trading platform's API: the side of an order, position or trade.

namespace TradingPlatform.BusinessLayer
{
    public enum Side
    {
        Buy,
        Sell,
    }
}
