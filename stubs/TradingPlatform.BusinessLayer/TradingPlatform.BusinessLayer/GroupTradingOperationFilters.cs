// Stand-in for the trading platform's API: what a group trading operation filters its orders or positions by.
using System;

namespace TradingPlatform.BusinessLayer
{
    [Flags]
    public enum GroupTradingOperationFilters
    {
        None = 0,
        FilterBySource = 1,
        FilterByConnection = 2,
        FilterBySymbol = 4,
        FilterByOrderStatus = 8,
    }
}
