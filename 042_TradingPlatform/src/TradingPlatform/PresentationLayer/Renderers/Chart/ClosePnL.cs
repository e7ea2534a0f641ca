using System.Globalization;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The profit or loss of closing a quantity opened at one price at another, worked out here from the symbol's ticks
    /// and tick cost (written from the order plate, its only caller, which shows it when the connection gives none).
    /// </summary>
    internal static class ClosePnL
    {
        /// <summary>Formatted in the symbol's quoting currency.</summary>
        internal static string FormatClosePnL(Symbol symbol, Side side, double openPrice, double closePrice, double quantity)
        {
            double ticks = (side == Side.Buy ? 1 : -1) * symbol.CalculateTicks(openPrice, closePrice);
            var pnl = new PnLItem { AssetID = symbol.QuotingCurrencyAssetID, Value = ticks * symbol.GetTickCost(openPrice) * quantity };
            return pnl.Format();
        }
    }
}
