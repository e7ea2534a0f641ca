/*
 * Bit flags. BidAsk is Bid | Ask, which is 4 | 2 = 6; Last is 1 and stays separate.
 */
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    [Flags]
    public enum RecentCumulativeLevelType
    {
        Last = 1,
        Ask = 2,
        Bid = 4,
        BidAsk = Bid | Ask
    }
}
