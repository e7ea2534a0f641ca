// Stand-in for the trading platform's API: what a quote subscription is for.

namespace TradingPlatform.BusinessLayer
{
    public enum SubscribeQuoteType
    {
        Quote,
        Level2,
        Last,
    }
}
