// How the orders table writes stop loss and take profit levels: an offset's unit, the trailing mark, and the separators
// between several levels and between a level's price and quantity.
namespace OrdersPanel.Common
{
    internal static class OrdersPanelConstsAndDefaults
    {
        public const string OffsetFormat = "ticks";
        public const string TrailingStopLabel = " (trailing)";
        public const string StopLossTakeProfitSeparator = "; ";
        public const string StopLossTpPriceAndQtySeparator = " x ";
    }
}
