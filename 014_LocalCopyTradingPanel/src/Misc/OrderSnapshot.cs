using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.Misc.Extensions
{
    /// <summary>
    /// What an order is placed with (symbol, side, type and prices), compared by value.
    /// </summary>
    internal record OrderSnapshot(string SymbolId, Side Side, string OrderTypeId, double Price, double TriggerPrice, double TrailOffset);
}
