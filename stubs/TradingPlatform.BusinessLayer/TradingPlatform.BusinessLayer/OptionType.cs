// Stand-in for the trading platform's API: the right that an option gives.

namespace TradingPlatform.BusinessLayer
{
    public enum OptionType
    {
        Call,
        Put
    }
}
