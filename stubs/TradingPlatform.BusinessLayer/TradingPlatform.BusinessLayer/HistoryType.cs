// Stand-in for the trading platform's API: the kind of prices a history holds.
namespace TradingPlatform.BusinessLayer
{
    public enum HistoryType
    {
        Last,
        Bid,
        Ask,
        BidAsk,
        MidPoint,
        Midpoint = MidPoint,
        Mark,
        Footprint,
        MarkPrice,
        AggregatedQuote,
        Medium,
        LastBid,
        Quote = BidAsk,
        Trades = Last,
        Mid = MidPoint,
    }
}
