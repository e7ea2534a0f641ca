/*
 * Binds Shift+Delete to cancel each order selected in the orders panel. It sends one cancel
 * request per order from a background task and tags each request with this hotkey's id as the
 * sending source.
 */
namespace OrdersPanel.Orders
{
    using global::OrdersPanel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

    public class CloseSelectedOrdersHotkey : Hotkey
    {
        private const string HOTKEY_ID = "CLOSE_SELECTED_ORDERS_HOTKEY";

        public CloseSelectedOrdersHotkey()
            : base(new HotkeyInformation(NativeKey.Delete, NativeModifierKeys.Shift, loc.key("Close_Selected_Orders"), "Close selected orders"))
        {
        }

        public override void Action(object sender)
        {
            var orderPanel = sender as OrdersPanel;
            if (orderPanel == null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // SelectedOrders is read inside the background task, not when the key is pressed.
                // So the orders cancelled are whatever is selected when the task runs.
                foreach (var order in orderPanel.SelectedOrders)
                {
                    Core.Instance.CancelOrder(new CancelOrderRequestParameters
                                          {
                                              Order = order,
                                              SendingSource = HOTKEY_ID
                                          });
                }
            });
        }
    }
}
