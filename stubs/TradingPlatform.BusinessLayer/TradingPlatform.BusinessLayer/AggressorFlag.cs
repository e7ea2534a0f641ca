// Stand-in for the trading platform's API: the side that initiated a trade.
namespace TradingPlatform.BusinessLayer
{
    public enum AggressorFlag
    {
        NotSet,
        Buy,
        Sell,
    }
}
