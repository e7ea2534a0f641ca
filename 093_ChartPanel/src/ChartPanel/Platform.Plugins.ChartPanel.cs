/*
 * Defines keyboard hotkeys nested in the ChartPanel plugin class. Each one registers a key
 * combination, a localized display name and an identifier under the "Chart Navigation" group. Most
 * of them place no orders themselves. When fired, they check that the sender is a ChartPanel with
 * keyboard trading enabled, log the panel title and hotkey id, and write an action string into the
 * "HotkeyAction" shared property of the panel's auxiliaryPlugin, which then decides what happens.
 * Two hotkeys instead ask for confirmation and then clear stop-loss or take-profit values on
 * orders for the chart's instrument through unawaited modify requests. Several hotkeys are
 * declared with NativeKey.None and carry no default key.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.BusinessLayer.Native;

namespace ChartPanel
{
    public partial class ChartPanel : TradingPlatform.PresentationLayer.Plugins.Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin, TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping.ISymbolsMappingDependency, TradingPlatform.PresentationLayer.Plugins.Services.Linking.ILinkable, TradingPlatform.PresentationLayer.Plugins.Services.Linking.ILinkingArgumentProvider, TradingPlatform.PresentationLayer.Plugins.Services.Linking.ILinkingArgumentHandler, TradingPlatform.PresentationLayer.Plugins.ISupportGlobalRefreshAndReloadHistory
    {
        /// <summary>
        /// Default binding is S with Alt. When fired it forwards the string "AltStopOrder" as the
        /// "HotkeyAction" shared value, so the auxiliary plugin rather than this class decides
        /// what, if anything, is traded.
        /// </summary>
        internal class KeyBoardAltStopOrderHotkey : Hotkey
        {
            /// <summary>
            /// The last string given to HotkeyInformation is the identifier that Action later logs
            /// through Information.Id. The loc._ result is the localized display name. GroupName
            /// files the hotkey with every other hotkey in this class.
            /// </summary>
            public KeyBoardAltStopOrderHotkey()
                : base(new HotkeyInformation(NativeKey.S, NativeModifierKeys.Alt, loc._("AltStopOrder"), "AltStopOrder") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// The explicit cast to ISharedProperties gives null when auxiliaryPlugin is null, and the
            /// ?. then skips the call. If auxiliaryPlugin is non-null but does not implement the
            /// interface, the cast throws InvalidCastException.
            /// </summary>
            public override void Action(object sender)
            {
                // The as-cast yields null for any sender that is not a ChartPanel. Together with
                // EnabledKeyBoardTrading, it gates the whole action, so nothing is logged or
                // forwarded when keyboard trading is off.
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                // The log text is the panel title followed by "[" and this hotkey's identifier.
                // For example, title "Chart 1" and id "AltStopOrder" give "Chart 1[AltStopOrder".
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "AltStopOrder");
            }
        }

        /// <summary>
        /// B with no modifier. The two hotkeys that follow also use B and differ only in their
        /// modifier flags and in the action string they forward.
        /// </summary>
        internal class OnMarketOrderHotkey : Hotkey
        {
            public OnMarketOrderHotkey()
                : base(new HotkeyInformation(NativeKey.B, NativeModifierKeys.None, loc._("MarketOrder"), "MarketOrder") { GroupName = "Chart Navigation" })
            {
            }
            /// <summary>
            /// Same gate, log and forward steps as the Alt+S hotkey. The receiver only sees the
            /// string "MarketOrder", so changing it changes what any reader of HotkeyAction gets.
            /// </summary>
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "MarketOrder");
            }
        }

        /// <summary>
        /// Bound to B with NativeModifierKeys.Shift and forwards "ControlMarketOrder" once the
        /// keyboard-trading gate passes.
        /// </summary>
        internal class KeyBoardControlMarketOrderHotkey : Hotkey
        {
            public KeyBoardControlMarketOrderHotkey()
                : base(new HotkeyInformation(NativeKey.B, NativeModifierKeys.Shift, loc._("ControlMarketOrder"), "ControlMarketOrder") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// Writes the same action string as the identifier, so the logged id and the shared
            /// value match for this hotkey.
            /// </summary>
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ControlMarketOrder");
            }
        }

        /// <summary>
        /// Bound to B with Alt and forwards "AltMarketOrder". Only the modifier separates it from
        /// the two B hotkeys above.
        /// </summary>
        internal class KeyBoardAltMarketOrderHotkey : Hotkey
        {
            public KeyBoardAltMarketOrderHotkey()
                : base(new HotkeyInformation(NativeKey.B, NativeModifierKeys.Alt, loc._("AltMarketOrder"), "AltMarketOrder") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "AltMarketOrder");
            }
        }

        /// <summary>
        /// Bound to X with Shift and forwards "ControlCloseAllPositions". Plain X and
        /// Control+Shift+X belong to the other two close-all hotkeys.
        /// </summary>
        internal class KeyBoardControlCloseAllPositionsHotkey : Hotkey
        {
            public KeyBoardControlCloseAllPositionsHotkey()
                : base(new HotkeyInformation(NativeKey.X, NativeModifierKeys.Shift, loc._("ControlCloseAllPositions"), "ControlCloseAllPositions") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ControlCloseAllPositions");
            }
        }

        /// <summary>
        /// Created with NativeKey.None and no modifiers, so it has no default key combination. Its
        /// display name comes from the "ConfigureMe" localization key, shared by the other zoom
        /// hotkeys below.
        /// </summary>
        internal class KeyboardZoomInChartHotkey : Hotkey
        {
            /// <summary>
            /// Create new hotkey instance
            /// </summary>
            public KeyboardZoomInChartHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("ConfigureMe"), "Zoomin") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// Kyboard action
            /// </summary>
            public override void Action(object sender)
            {
                // A sender that is not a ChartPanel, or a panel with keyboard trading disabled,
                // makes the zoom action a no-op, just as it does for the order hotkeys.
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "Zoomin");
            }
        }

        /// <summary>
        /// Same unbound pattern as the zoom-in hotkey. Only the identifier and the matching action
        /// string differ.
        /// </summary>
        internal class KeyboardZoomOutChartHotkey : Hotkey
        {
            /// <summary>
            /// Create new hotkey instance
            /// </summary>
            public KeyboardZoomOutChartHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("ConfigureMe"), "Zoomout") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// Kyboard action
            /// </summary>
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "Zoomout");
            }
        }

        /// <summary>
        /// Unbound zoom variant. Its forwarded action string is the same text as its identifier,
        /// and that string is all the auxiliary plugin receives.
        /// </summary>
        internal class KeyboardZoomInChartHotkeyControl : Hotkey
        {
            /// <summary>
            /// Create new hotkey instance
            /// </summary>
            public KeyboardZoomInChartHotkeyControl()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("ConfigureMe"), "ZoomoutControl") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// Kyboard action
            /// </summary>
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ZoomoutControl");
            }
        }

        /// <summary>
        /// Unbound zoom variant built like the one above. The string passed to
        /// SetSharedPropertyValue equals its identifier.
        /// </summary>
        internal class KeyboardZoomOutChartHotkeyControl : Hotkey
        {
            /// <summary>
            /// Create new hotkey instance
            /// </summary>
            public KeyboardZoomOutChartHotkeyControl()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("ConfigureMe"), "ZoominControl") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// Kyboard action
            /// </summary>
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ZoominControl");
            }
        }

        /// <summary>
        /// Unbound zoom variant. Because it has no default key, it stays silent until a key
        /// combination is assigned to it.
        /// </summary>
        internal class KeyboardZoomInChartHotkeyAlt : Hotkey
        {
            /// <summary>
            /// Create new hotkey instance
            /// </summary>
            public KeyboardZoomInChartHotkeyAlt()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("ConfigureMe"), "ZoomoutAlt") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// Kyboard action
            /// </summary>
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ZoomoutAlt");
            }
        }

        /// <summary>
        /// Last of the unbound zoom variants. Like the others, it forwards its identifier string as
        /// the HotkeyAction value.
        /// </summary>
        internal class KeyboardZoomOutChartHotkeyAlt : Hotkey
        {
            /// <summary>
            /// Create new hotkey instance
            /// </summary>
            public KeyboardZoomOutChartHotkeyAlt()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("ConfigureMe"), "ZoominAlt") { GroupName = "Chart Navigation" })
            {
            }

            /// <summary>
            /// Kyboard action
            /// </summary>
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ZoominAlt");
            }
        }

        /// <summary>
        /// Plain X with no modifier. It forwards "CloseAllPositions" to the auxiliary plugin after
        /// the keyboard-trading gate.
        /// </summary>
        internal class OnCloseAllPositionsHotkey : Hotkey
        {
            public OnCloseAllPositionsHotkey()
                : base(new HotkeyInformation(NativeKey.X, NativeModifierKeys.None, loc._("CloseAllPositions"), "CloseAllPositions") { GroupName = "Chart Navigation" })
            {
            }
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "CloseAllPositions");
            }
        }

        /// <summary>
        /// NativeModifierKeys.Control and Shift are combined with a bitwise OR, so the binding is X
        /// with both modifiers held together.
        /// </summary>
        internal class KeyBoardAltCloseAllPositionsHotkey : Hotkey
        {
            public KeyBoardAltCloseAllPositionsHotkey()
                : base(new HotkeyInformation(NativeKey.X, NativeModifierKeys.Control | NativeModifierKeys.Shift, loc._("AltCloseAllPositions"), "AltCloseAllPositions") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "AltCloseAllPositions");
            }
        }

        /// <summary>
        /// Unbound limit-order hotkey. Unlike the zoom hotkeys, it has its own localization key for
        /// the display name.
        /// </summary>
        internal class KeyBoardControlLimitOrderHotkey : Hotkey
        {
            public KeyBoardControlLimitOrderHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("ControlLimitOrder"), "ControlLimitOrder") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ControlLimitOrder");
            }
        }

        /// <summary>
        /// Unbound. It forwards "AltLimitOrder" and follows the same gate and log sequence.
        /// </summary>
        internal class KeyBoardAltLimitOrderHotkey : Hotkey
        {
            public KeyBoardAltLimitOrderHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("AltLimitOrder"), "AltLimitOrder") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "AltLimitOrder");
            }
        }

        /// <summary>
        /// Unbound plain limit-order hotkey. Its display name, identifier and forwarded string all
        /// use "LimitOrder".
        /// </summary>
        internal class OnLimitOrderHotkey : Hotkey
        {
            public OnLimitOrderHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("LimitOrder"), "LimitOrder") { GroupName = "Chart Navigation" })
            {
            }
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "LimitOrder");
            }
        }

        /// <summary>
        /// Bound to R with Shift. It forwards "ControlCancelAllOrders" when keyboard trading is
        /// enabled on the sending panel.
        /// </summary>
        internal class KeyBoardControlCancelAllOrdersHotkey : Hotkey
        {
            public KeyBoardControlCancelAllOrdersHotkey()
                : base(new HotkeyInformation(NativeKey.R, NativeModifierKeys.Shift, loc._("ControlCancelAllOrders"), "ControlCancelAllOrders") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "ControlCancelAllOrders");
            }
        }

        /// <summary>
        /// Unbound cancel-all variant that forwards "AltCancelAllOrders".
        /// </summary>
        internal class KeyBoardAltCancelAllOrdersHotkey : Hotkey
        {
            public KeyBoardAltCancelAllOrdersHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("AltCancelAllOrders"), "AltCancelAllOrders") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "AltCancelAllOrders");
            }
        }

        /// <summary>
        /// Unbound plain cancel-all hotkey. It forwards "CancelAllOrders" and does not touch any
        /// orders itself.
        /// </summary>
        internal class OnCancelAllOrdersHotkey : Hotkey
        {
            public OnCancelAllOrdersHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("CancelAllOrders"), "CancelAllOrders") { GroupName = "Chart Navigation" })
            {
            }
            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                if (plugin == null || !plugin.EnabledKeyBoardTrading)
                    return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                ((ISharedProperties)plugin.auxiliaryPlugin)?.SetSharedPropertyValue("HotkeyAction", "CancelAllOrders");
            }
        }

        /// <summary>
        /// Unlike the relay hotkeys, this one acts on orders directly. After a confirmation dialog,
        /// it clears the stop loss on every order for the chart's instrument that has one.
        /// </summary>
        internal class OnKeyboardTradingStateHotkey : Hotkey
        {
            public OnKeyboardTradingStateHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("KeyboardTradingStatus"),
                    "KeyboardTradingStatus") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                // Same gate as the relay hotkeys. Without keyboard trading enabled, no dialog is
                // shown.
                if (plugin == null || !plugin.EnabledKeyBoardTrading) return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                // The order query runs inside the confirmation callback, so Where is evaluated
                // when the callback runs and sees the orders present at that moment. The final
                // argument is the dialog caption.
                Application.Instance.Notifications.ShowConfirmation(loc._("Disable Keyboard Trading: Are you sure?"), callback:
                    value =>
                    {
                        // Any result other than Yes leaves all orders untouched.
                        if (value != MessageBoxResult.Yes) return;
                        // Keeps orders whose Symbol equals the chart's Instrument under the ==
                        // operator of that type and whose StopLoss is not null. Orders on other
                        // symbols, or orders with no stop loss, are skipped.
                        foreach (Order order in Core.Instance.Orders.Where(x => x.Symbol == plugin.chart.Instrument
                                                                       && x.StopLoss != null))
                        {
                            // Each modification starts on its own task and is not awaited. The
                            // loop therefore does not wait for replies, and exceptions from
                            // ModifyOrder are not observed here. Since C# 5, a foreach variable is
                            // fresh on each pass, so each lambda captures its own order.
                            Task.Factory.StartNew(() =>
                                Core.Instance.ModifyOrder(new ModifyOrderRequestParameters(order) { StopLoss = null }));
                        }
                    }, "Keyboard Trading");
            }
        }

        /// <summary>
        /// Mirrors the stop-loss hotkey above but clears TakeProfit instead. It uses the same
        /// confirmation text and caption.
        /// </summary>
        internal class OnKeyboardTradingStateTPHotkey : Hotkey
        {
            public OnKeyboardTradingStateTPHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("KeyboardTradingStatusTP"),
                    "KeyboardTradingStatusTP") { GroupName = "Chart Navigation" })
            {
            }

            public override void Action(object sender)
            {
                var plugin = sender as ChartPanel;
                // With no ChartPanel sender or with keyboard trading off, no dialog appears and no
                // order changes.
                if (plugin == null || !plugin.EnabledKeyBoardTrading) return;
                Core.Instance.Loggers.Log(plugin.Title + "[" + Information.Id);
                Application.Instance.Notifications.ShowConfirmation(loc._("Disable Keyboard Trading: Are you sure?"), callback:
                    value =>
                    {
                        if (value != MessageBoxResult.Yes) return;
                        // Keeps orders on the chart's instrument that currently have a TakeProfit.
                        // For example, three orders with take profit on that symbol lead to three
                        // separate modify requests.
                        foreach (Order order in Core.Instance.Orders.Where(x => x.Symbol == plugin.chart.Instrument
                                                                       && x.TakeProfit != null))
                        {
                            // The request is built from the existing order with TakeProfit set to
                            // null, and each request runs on its own unawaited task.
                            Task.Factory.StartNew(() =>
                                Core.Instance.ModifyOrder(new ModifyOrderRequestParameters(order) { TakeProfit = null }));
                        }
                    }, "Keyboard Trading");
            }
        }

        internal partial class OnKeyboardTradingStateArmHotkey : Hotkey
        {
            /// <summary>
            /// Created with NativeKey.None and no modifiers, so it has no default binding. Its
            /// display name and identifier use the same string.
            /// </summary>
            public OnKeyboardTradingStateArmHotkey()
                : base(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("OnKeyboardTradingStateArm"),
                    "OnKeyboardTradingStateArm") { GroupName = "Chart Navigation" })
            {
            }
        }
    }

}
