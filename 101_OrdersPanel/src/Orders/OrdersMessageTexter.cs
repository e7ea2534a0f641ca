/*
 * Builds the confirmation texts shown before orders are cancelled, changed to market or modified.
 * Most are fixed strings. The day and GTC texts format the time-in-force value, and the per-order
 * texts ask the order's type for its own confirmation text, formatted with the shared lots
 * setting.
 */
namespace OrdersPanel.Orders
{
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    internal class OrdersMessageTexter
    {
        /// <summary>
        /// Static flag copied into the format settings of each per-order message. Changing it
        /// affects how quantities appear in every later message.
        /// </summary>
        internal static bool DisplayQuantityInLots;
        public static string GetCancelALLMessage()
        {
            return "Cancel all orders? This includes all Pending and Condition Orders.";
        }
        public static string GetCancelBuyMessage()
        {
            return "Cancel active Buy Orders?";
        }
        public static string GetCancelSellMessage()
        {
            return "Cancel active Sell Orders?";
        }
        public static string GetCancelLimitsMessage()
        {
            return "Cancel active Limit Orders?";
        }
        public static string GetCancelStopsMessage()
        {
            return "Cancel active Stop Orders?";
        }
        public static string GetCancelDayMessage()
        {
            // The time-in-force label comes from the enum's own Format call with default settings,
            // not from a hard-coded word.
            return "Cancel active " +
                TimeInForce.Day.Format(default) + " Orders?";
        }
        public static string GetCancelGTCMessage()
        {
            return "Cancel active " +
                TimeInForce.GoodTillCancelled.Format(default) + " Orders?";
        }
        public static string GetCancelOrderMessage(Table table)
        {
            var selectedOrders = table.GetSelectedItems<IOrder>();
            // A single selected order gets its type's detailed cancel text. Any other count, zero
            // included, gets the generic text; for example, three selections give "Cancel selected
            // 3 order(s)?".
            if (selectedOrders.Count == 1)
            {
                return selectedOrders[0].OrderType.GetCancelConfirmMessage(
                    new CancelOrderRequestParameters
                    {
                        Order = selectedOrders[0]
                    },
                    new FormatSettings { DisplayQuantityInLots = DisplayQuantityInLots }
                    );
            }
            else
            {
                return $"Cancel selected {selectedOrders.Count} order(s)?";
            }
        }

        public static string GetChangeOrdersToMarketMessage()
        {
            return "Change selected orders to market orders?";
        }

        public static string OrderModifyConfirmation(Table table)
        {
            // Indexes the first selected item directly, so the table must have at least one
            // selection. Only that first order is described.
            var order = table.GetSelectedItems<IOrder>()[0];
            return
                "〈B〉Are you sure you want to modify the order?〈/B〉\n\n" +
                order.OrderType.GetConfirmMessage(new PlaceOrderRequestParameters(order), new FormatSettings { DisplayQuantityInLots = DisplayQuantityInLots });
        }
    }
}
