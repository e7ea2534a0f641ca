// Stand-in for the trading platform's API: the live feed a history consumer needs.
namespace TradingPlatform.BusinessLayer
{
    public enum SubscribeQuoteType
    {
        Quote,
        Last,
        Level2,
        Mark,
        Trades,
        LastValue,
        AggregatedLevel2,
    }
}
