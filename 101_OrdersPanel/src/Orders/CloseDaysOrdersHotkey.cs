/*
 * Defines a hotkey with no default key combination. When it is fired from the orders panel, it
 * cancels all day time-in-force orders through the platform's bulk cancel operation on a
 * background task, using this hotkey's id as the source.
 */
namespace OrdersPanel.Orders
{
    using global::OrdersPanel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

    public class CloseDaysOrdersHotkey : Hotkey
    {
        private const string HOTKEY_ID = "CLOSE_DAYS_ORDERS_HOTKEY";

        public CloseDaysOrdersHotkey()
            : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key("Close_Day_Orders"), "Close day orders"))
        {
        }

        public override void Action(object sender)
        {
            // Senders other than the orders panel are ignored.
            if (sender as OrdersPanel == null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew(() => Core.Instance.AdvancedTradingOperations.CancelOrders(TimeInForce.Day, HOTKEY_ID));
        }
    }
}
