// Stand-in for the trading platform's API: which prices a symbol's history is built from.

namespace TradingPlatform.BusinessLayer
{
    public enum HistoryType
    {
        Bid,
        Ask,
        Last,
        BidAsk,
        Mark,
    }
}
