// Stand-in for the trading platform's API: which value of a history item.

namespace TradingPlatform.BusinessLayer
{
    public enum PriceType
    {
        Open,
        High,
        Low,
        Close,
        Volume,
        Median,
        Typical,
        Weighted,
        Ticks,
    }
}
