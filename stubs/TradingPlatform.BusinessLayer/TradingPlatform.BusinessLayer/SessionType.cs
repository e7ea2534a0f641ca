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
        // the main session under the name of another version of the platform (the custom sessions editor's)
        Trading = Main,
    }
}
