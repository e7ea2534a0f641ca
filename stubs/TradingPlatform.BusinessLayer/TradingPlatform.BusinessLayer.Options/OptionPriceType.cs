// Stand-in for the trading platform's API: which price of an option its greeks are computed from.

namespace TradingPlatform.BusinessLayer.Options
{
    public enum OptionPriceType
    {
        Bid,
        Ask,
        Last,
        Mid,
        MidPoint = Mid
    }
}
