/*
 * Bit flags that combine, for example BestBid | Last = 5. None is 0 and sets no bit, so
 * HasFlag(None) is always true.
 */
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    [Flags]
    public enum ScalperDataItemAdditionalType
    {
        None = 0,

        BestBid = 1,
        BestAsk = 2,
        Last = 4,
        High = 8,
        Low = 16,
        Vwap = 32,
        PrevSettlementPrice = 64
    }
}
