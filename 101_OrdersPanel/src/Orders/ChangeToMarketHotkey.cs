/*
 * Binds a hotkey, Shift+PageDown by default, that turns the orders selected in the orders panel
 * into market orders by passing them to the shared order-operations helper. Unlike the cancel
 * hotkeys, this runs on the calling thread.
 */
namespace OrdersPanel.Orders
{
    using global::OrdersPanel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

    public class ChangeToMarketHotkey : Hotkey
    {
        private const string HOTKEY_ID = "CHANGE_TO_MARKET_ORDER_HOTKEY";

        public ChangeToMarketHotkey()
            : base(new HotkeyInformation(NativeKey.PageDown, NativeModifierKeys.Shift, loc.key("Change_to_market_order"), "Change order to market order"))
        {

        }

        public override void Action(object sender)
        {
            // Any sender other than the orders panel is ignored.
            var orderPanel = sender as OrdersPanel;
            if (orderPanel == null)
                return;
            var orders = orderPanel.SelectedOrders;
            if (orders == null)
                return;
            OrdersOperations.ChangeOrdersToMarket(orders);
        }
    }
}
