/*
 * Defines a hotkey with no default key combination. When it is fired from the orders panel, it
 * cancels all good-till-cancelled orders through the platform's bulk cancel operation on a
 * background task, using this hotkey's id as the source.
 */
namespace OrdersPanel.Orders
{
    using global::OrdersPanel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

    public class CloseGTCsOrdersHotkey : Hotkey
    {
        private const string HOTKEY_ID = "CLOSE_GTC_ORDERS_HOTKEY";

        public CloseGTCsOrdersHotkey()
            : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key("Close_GTC_Orders"), "Close GTC orders"))
        {
        }

        public override void Action(object sender)
        {
            // Senders other than the orders panel are ignored.
            if (sender as OrdersPanel == null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew(() => Core.Instance.AdvancedTradingOperations.CancelOrders(TimeInForce.GoodTillCancelled, HOTKEY_ID));
        }
    }
}
