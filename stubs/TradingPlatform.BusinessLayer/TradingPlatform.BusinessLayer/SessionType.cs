// Stand-in for the trading platform's API: the kind of a trading session.
namespace TradingPlatform.BusinessLayer
{
    public enum SessionType
    {
        Main,
        PreMarket,
        PostMarket,
        Ecn,
        Otc,
    }
}
