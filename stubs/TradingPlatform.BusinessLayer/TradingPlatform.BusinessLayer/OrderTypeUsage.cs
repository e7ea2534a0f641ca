// Stand-in for the trading platform's API: where an order type may be used.
using System;

namespace TradingPlatform.BusinessLayer
{
    [Flags]
    public enum OrderTypeUsage
    {
        Order = 1,
        CloseOrder = 2,
        QuickOrder = 4,
        TPSL = 8,
        All = Order | CloseOrder | QuickOrder | TPSL,
        ManuallyCreation = Order,
        Create = Order,
    }
}
