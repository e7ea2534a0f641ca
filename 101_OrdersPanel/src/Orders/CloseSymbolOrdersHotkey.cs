/*
 * Cancels, on a background task, all orders for the symbol of the first order selected in the
 * orders panel. The hotkey has no default key combination.
 */
namespace OrdersPanel.Orders
{
    using System.Linq;

    using global::OrdersPanel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

    public class CloseSymbolOrdersHotkey : Hotkey
    {
        private const string HOTKEY_ID = "CLOSE_SYMBOL_ORDERS_HOTKEY";

        public CloseSymbolOrdersHotkey()
            : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key("Close_Symbol_Orders"), "Close symbol orders"))
        {
        }

        public override void Action(object sender)
        {
            var ordersPanel = sender as OrdersPanel;
            if (ordersPanel == null)
                return;
            // Only the first selected order decides the symbol. A null or empty selection gives
            // null, and then the hotkey does nothing.
            var symbol = ordersPanel.SelectedOrders?.FirstOrDefault()?.Symbol;
            if (symbol is null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew(() => Core.Instance.AdvancedTradingOperations.CancelOrders(symbol, HOTKEY_ID));
        }
    }
}
