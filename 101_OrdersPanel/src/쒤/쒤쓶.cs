// The orders panel's confirmation texts under their hidden names: the folder's OrdersMessageTexter holds them (a text
// that it lacks gives its own name).
using OrdersPanel.Orders;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace 쒤
{
    internal static class 쒤쓶
    {
        internal static string 쒵() => OrdersMessageTexter.GetCancelALLMessage();
        internal static string 쒵(Table table) => OrdersMessageTexter.GetCancelOrderMessage(table);
        internal static string 쓢() => OrdersMessageTexter.GetCancelBuyMessage();
        internal static string 쓢(Table table) => OrdersMessageTexter.GetChangeOrdersToMarketMessage();
        internal static string 쓀() => OrdersMessageTexter.GetCancelSellMessage();
        internal static string 쓴() => OrdersMessageTexter.GetCancelLimitsMessage();
        internal static string 쒇() => OrdersMessageTexter.GetCancelStopsMessage();
        internal static string 쑻() => OrdersMessageTexter.GetCancelDayMessage();
        internal static string 쒁() => OrdersMessageTexter.GetCancelGTCMessage();
        internal static string 쓺() => nameof(쓺);
    }
}
