/*
 * Binds Shift+End to cancel every order the core reports, local orders included, not only the
 * orders shown or selected in the panel. The panel check only decides whether the hotkey acts. The
 * cancel requests are then sent one at a time from a background task.
 */
namespace OrdersPanel.Orders
{
    using global::OrdersPanel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

    public class CloseAllOrdersHotkey : Hotkey
    {
        private const string HOTKEY_ID = "CLOSE_ALL_ORDERS_HOTKEY";

        public CloseAllOrdersHotkey()
            : base(new HotkeyInformation(NativeKey.End, NativeModifierKeys.Shift, loc.key("CloseAllOrders"), "Close all orders"))
        {

        }

        public override void Action(object sender)
        {
            if (sender as OrdersPanel == null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Each order gets its own cancel request, with this hotkey's id as the sending
                // source.
                foreach (var order in Core.Instance.GetOrdersAndLocalOrders())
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
