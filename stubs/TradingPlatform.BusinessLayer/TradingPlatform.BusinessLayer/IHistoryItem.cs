// Stand-in for the trading platform's API: one item of a symbol's history.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IHistoryItem
    {
        long TicksLeft { get; set; }
        DateTime TimeLeft { get; }
        double this[PriceType priceType] { get; }
    }
}
