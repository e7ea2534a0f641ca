// Stand-in for the trading platform's API: the value read from a history item.
namespace TradingPlatform.BusinessLayer
{
    public enum PriceType
    {
        Open,
        High,
        Low,
        Close,
        Bid,
        Ask,
        Last,
        Mark,
        Volume,
        Median,
        Typical,
        Weighted,
        Size,
        Ticks,
        QuoteAssetVolume,
        QuoteVolume,
        OpenInterest,
        FundingRate,
        FundingRateSettlement,
        AggressorFlag,
        TickDirection,
    }
}
