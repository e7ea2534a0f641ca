// The confirmation texts of the orders and positions context menus: the folder's OrdersMessageTexter and
// PositionsConfirmations hold them.
using OrdersPanel.Orders;
using OrdersPanel.Positions;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Common
{
    internal static class ConfirmationMessages
    {
        public static string GetChangeToMarketMessage(Table table) => OrdersMessageTexter.GetChangeOrdersToMarketMessage();

        public static string GetCancelAllOrdersMessage() => OrdersMessageTexter.GetCancelALLMessage();

        public static string GetCancelOrdersMessage(Table table) => PositionsConfirmations.CancelSelected();

        public static string GetClosePositionsMessage(Table table) => PositionsConfirmations.CloseSelected();

        public static string GetCloseAllPositionsMessage() => PositionsConfirmations.CloseAll();
    }
}
