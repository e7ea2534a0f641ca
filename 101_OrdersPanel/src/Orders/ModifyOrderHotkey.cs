/*
 * Binds Shift+Home to open an editing window for the single order selected in the orders panel. An
 * order with no position id opens the LevelTwo plugin with the order as its parameter. Otherwise,
 * the matching position from the core opens in the OrderTicket plugin. A marker built from the
 * order or position id labels each window.
 */
namespace OrdersPanel.Orders
{
    using System.Linq;

    using global::OrdersPanel;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

    public class ModifyOrderHotkey : Hotkey
    {
        private const string HOTKEY_ID = "MODIFY_ORDER_HOTKEY";

        public ModifyOrderHotkey()
            : base(new HotkeyInformation(NativeKey.Home, NativeModifierKeys.Shift, loc.key("ModifyOrderHotkey"), "Modify order"))
        {

        }

        public override void Action(object sender)
        {
            var ordersPanel = sender as OrdersPanel;
            if (ordersPanel == null) return;
            var selectedOrders = ordersPanel.SelectedOrders;
            // Exactly one order must be selected; with zero or several selected, nothing happens.
            if (selectedOrders == null || selectedOrders.Count != 1) return;
            if (string.IsNullOrEmpty(selectedOrders[0].PositionId))
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                                        {
                                            Name = "LevelTwo",
                                            Parameters = new PluginParameters("Order", selectedOrders[0]),
                                            Marker = "OrderTicketP_" + selectedOrders[0].Id
                                        });
            }
            else
            {
                // A position matches only when both its connection id and its id equal the
                // order's, so equal ids on different connections are kept apart. If no position
                // matches, no window opens.
                var order = Core.Instance.Positions.FirstOrDefault(
                    p => p.ConnectionId == selectedOrders[0].ConnectionId && p.Id == selectedOrders[0].PositionId);
                if (order == null)
                    return;
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                                        {
                                            Name = "OrderTicket",
                                            Parameters = new PluginParameters("Order", order),
                                            Marker = "OrderTicket_" + order.Id
                                        });
            }
        }
    }
}
