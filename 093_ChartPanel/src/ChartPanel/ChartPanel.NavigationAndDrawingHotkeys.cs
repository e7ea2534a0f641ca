/*
 * Defines the chart panel's hotkeys as nested Hotkey subclasses. Each one is built from a
 * HotkeyInformation that holds an id, an optional default key and modifiers, and sometimes a group
 * name, and each overrides Action. Action acts only when the sender is a ChartPanel. It then flips
 * a flag on the panel or its chart, calls a chart navigation method, or wraps the request in a
 * chart command run by the chart's CommandProcessor. Trading hotkeys first check the panel's
 * keyboard-trading or the chart's mouse-trading state. RemoveChartObjectsHotkey serves eight
 * actions and picks one at run time by comparing its own id with cached keys.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading;
using TradingPlatform.BusinessLayer.Native;
using static a.bj;

namespace ChartPanel;

public partial class ChartPanel
{
    #region Hotkeys

    /// <summary>
    /// Clears the stop loss and take profit of the chart instrument's orders, but only after the
    /// user confirms.
    /// </summary>
    internal class RemoveStopLossTakeProfitHotkey : Hotkey
    {
        public override void Action(object sender)
        {
            // Does nothing unless the sender is a ChartPanel with keyboard trading enabled. The
            // check comes before logging, so ignored presses write no log entry.
            if (sender is not ChartPanel cpanel || !cpanel.EnabledKeyBoardTrading) return;
            // Logs the panel title, the value of 쓺쒤() and this hotkey's id before the confirmation
            // is shown.
            TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(cpanel.Title + 쓺쒤() + Information.Id);
            // Orders are changed only inside this callback, which runs once the user has answered
            // the confirmation.
            Application.Instance.Notifications.ShowConfirmation(loc._(쓺쓌(), null, 쓀쒲()), (result) =>
            {
                // Any answer other than Yes leaves every order untouched.
                if (result != TradingPlatform.PresentationLayer.Plugins.MessageBoxResult.Yes) return;
                // Picks orders whose symbol is the chart's instrument and that carry at least one
                // of the two levels. An order with only a stop loss is still picked, and its
                // request nulls both fields. Each modify request starts as its own task, so the
                // callback returns without waiting for any request. An exception in one task does
                // not stop the remaining requests from being started.
                foreach (var order in 
                         Core.Instance.Orders.Where(a => a.Symbol == cpanel.chart.Instrument && (a.TakeProfit != null || a.StopLoss != null)))
                    Task.Factory.StartNew(() => Core.Instance.ModifyOrder(new ModifyOrderRequestParameters(order)
                    {
                        StopLoss = null,
                        TakeProfit = null,
                    }));
            }, 쓺쒟());
        }
    }

    /// <summary>
    /// Sets one shared property on the panel's auxiliary plugin, using the name 쓺쓖() and the value
    /// 쓺쒐().
    /// </summary>
    internal class SetSharedPropertyHotkey : Hotkey
    {
        public SetSharedPropertyHotkey() : base(new HotkeyInformation(loc.key(쓺쓑()), 쓺쓑())
        {
            GroupName = 쓺쓠()
        })
        {
        }

        public override void Action(object sender)
        {
            // Requires keyboard trading. A null auxiliaryPlugin is skipped by the conditional
            // call, but a non-null plugin that does not implement ISharedProperties makes the cast
            // throw.
            if (sender is ChartPanel cpanel && cpanel.EnabledKeyBoardTrading)
                ((ISharedProperties)cpanel.auxiliaryPlugin)?.SetSharedPropertyValue(쓺쓖(), 쓺쒐());
        }
    }

    /// <summary>
    /// Toggles the chart's reduce-only mode and is bound to R by default.
    /// </summary>
    internal class ReduceOnlyModeHotkey : Hotkey
    {
        public ReduceOnlyModeHotkey() : base(new HotkeyInformation(loc.key(쓺쓷()), 쓺쓷(), NativeKey.R)
        {
            GroupName = 쓺쓠()
        })
        {
        }

        public override void Action(object sender)
        {
            // Ignored when the chart is null or mouse trading is off on it. Keyboard trading is
            // not checked here, unlike the order hotkeys above.
            if (sender is not ChartPanel cpanel || cpanel.chart == null || !cpanel.chart.MouseTradingEnabled) return;
            // Stores this hotkey's information in the panel's hkTimeSales field before the mode
            // flips.
            cpanel.hkTimeSales = Information;
            // Each press inverts the current value, so two presses bring back the starting mode.
            cpanel.chart.ReduceOnlyMode = !cpanel.chart.ReduceOnlyMode;
        }
    }

    /// <summary>
    /// Switches keyboard trading on or off. That flag gates the stop-loss/take-profit removal and
    /// shared-property hotkeys in this file.
    /// </summary>
    internal class KeyboardTradingHotkey : Hotkey
    {
        public KeyboardTradingHotkey() : base(new HotkeyInformation(loc.key(쓺쓵()), 쓺쓵())
        {
            GroupName = 쓺쓠()
        })
        {
        }

        public override void Action(object sender)
        {
            // The property pattern matches only panels whose IsTradingAllowed is true, so keyboard
            // trading cannot be toggled on a panel where trading is not allowed.
            if (sender is ChartPanel { IsTradingAllowed: true } ch)
            {
                ch.EnabledKeyBoardTrading = !ch.EnabledKeyBoardTrading;
            }
        }
    }

    /// <summary>
    /// Has no default key. Showing the toolbar is left to ShowTradingToolbarChartCommand, run
    /// through the chart's command processor.
    /// </summary>
    internal class ShowTradingToolbarHotkey : Hotkey
    {
        public ShowTradingToolbarHotkey() : base(new HotkeyInformation(loc.key(쓺쒢()), 쓺쒢())
        {
            GroupName = 쓺쓠()
        })
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cp)
                cp.chart.CommandProcessor.ExecuteCommand(new ShowTradingToolbarChartCommand(cp.chart));
        }
    }

    /// <summary>
    /// Unlike the trading hotkeys above, this one sets no group name and has no default key.
    /// </summary>
    internal class LockDrawingsHotkey : Hotkey
    {
        public LockDrawingsHotkey() : base(new HotkeyInformation(loc.key(쓺쓡()), 쓺쓡()))
        {

        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
            {
                cpanel.chart.CommandProcessor.ExecuteCommand(new SetLockDrawingsChartCommand(cpanel.chart));
            }
        }
    }


    /// <summary>
    /// The four navigation hotkeys call the chart's methods directly instead of going through the
    /// command processor. Their default keys are Home, End, PageUp and PageDown.
    /// </summary>
    internal class ToBeginHotkey : Hotkey
    {
        public ToBeginHotkey() : base(new HotkeyInformation(loc.key(쓺쓒()), 쓺쓒(), NativeKey.Home))
        {

        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
            {
                cpanel.chart.ToBegin();
            }
        }
    }

    internal class ToEndHotkey : Hotkey
    {
        public ToEndHotkey() : base(new(loc.key(쓺쓹()), 쓺쓹(), NativeKey.End))
        {

        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
            {
                cpanel.chart.ToEnd();
            }
        }
    }

    /// <summary>
    /// PageUp is bound to moving forward, and PageBackHotkey below pairs PageDown with moving back.
    /// </summary>
    internal class PageForwardHotkey : Hotkey
    {
        public PageForwardHotkey() : base(new(loc.key(쓺쓪()), 쓺쓪(), NativeKey.PageUp))
        {

        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
            {
                cpanel.chart.PageForward();
            }
        }
    }

    internal class PageBackHotkey : Hotkey
    {
        public PageBackHotkey() : base(new(loc.key(쓺쓘()), 쓺쓘(), NativeKey.PageDown))
        {

        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
            {
                cpanel.chart.PageBack();
            }
        }
    }

    /// <summary>
    /// A single class covers four remove actions and four show-or-hide actions. The factory methods
    /// give each instance a different id, and Action decides what to run from that id alone.
    /// </summary>
    public class RemoveChartObjectsHotkey : Hotkey
    {
        /// <summary>
        /// The keys are computed once per type. They serve both as the hotkey ids in the factories
        /// and as comparison values in Action, so the two always agree.
        /// </summary>
        private static readonly string
            removeIndicatorsKey = loc.key(쓢쓸()),
            removeOverlaysKey = loc.key(쓢쒄()),
            removeDrawingsKey = loc.key(쓢쓛()),
            removeAllObjectsKey = loc.key(쒇쒅()),
            showOrHideDrawingsKey = loc.key(쓺쓜()),
            showOrHideIndicatorsKey = loc.key(쓺쒻()),
            showOrHideOverlaysKey = loc.key(쓺쒗()),
            showOrHideAllObjectsKey = loc.key(쓺쒳());

        public RemoveChartObjectsHotkey(HotkeyInformation hotkeyInfo) : base(hotkeyInfo)
        {
        }

        public override void Action(object sender)
        {
            if (sender is not ChartPanel cpanel) return;

            // These checks are separate ifs, not else-ifs, so an "all" id matches three of them.
            // For example, an instance from RemoveAllObjects runs the indicator, overlay and
            // drawing removal commands in that order, while one from RemoveOverlays runs only the
            // overlay command.
            if (Information.Id == removeIndicatorsKey || Information.Id == removeAllObjectsKey)
                cpanel.chart.CommandProcessor.ExecuteCommand(new RemoveAllIndicatorsChartCommand(cpanel.chart));
            if (Information.Id == removeOverlaysKey || Information.Id == removeAllObjectsKey)
                cpanel.chart.CommandProcessor.ExecuteCommand(new RemoveAllOverlaysChartCommand(cpanel.chart));
            if (Information.Id == removeDrawingsKey || Information.Id == removeAllObjectsKey)
                cpanel.chart.CommandProcessor.ExecuteCommand(new RemoveMultipleDrawingsChartCommand(cpanel.chart, true));

            // The show-or-hide group follows the same scheme. Its order is drawings, indicators,
            // then overlays, which differs from the removal order.
            if (Information.Id == showOrHideDrawingsKey || Information.Id == showOrHideAllObjectsKey)
                cpanel.chart.CommandProcessor.ExecuteCommand(new ShowOrHideAllDrawingsChartCommand(cpanel.chart));
            if (Information.Id == showOrHideIndicatorsKey || Information.Id == showOrHideAllObjectsKey)
                cpanel.chart.CommandProcessor.ExecuteCommand(new ShowOrHideAllIndicatorsChartCommand(cpanel.chart));
            if (Information.Id == showOrHideOverlaysKey || Information.Id == showOrHideAllObjectsKey)
                cpanel.chart.CommandProcessor.ExecuteCommand(new ShowOrHideAllOverlaysChartCommand(cpanel.chart));
        }

        /// <summary>
        /// Each factory builds a HotkeyInformation whose second argument is the key itself and
        /// which gives no default key binding.
        /// </summary>
        public static Hotkey RemoveIndicators()
        {
            return new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(removeIndicatorsKey, null, 쓀쒲()), removeIndicatorsKey));
        }

        public static Hotkey RemoveOverlays()
        {
            return new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(removeOverlaysKey, null, 쓀쒲()), removeOverlaysKey));
        }

        public static Hotkey RemoveDrawings()
        {
            return new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(removeDrawingsKey, null, 쓀쒲()), removeDrawingsKey));
        }

        public static Hotkey RemoveAllObjects()
        {
            return new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(removeAllObjectsKey, null, 쓀쒲()), removeAllObjectsKey));
        }

        /// <summary>
        /// The show-or-hide factories are internal, while the removal factories above are public.
        /// </summary>
        internal static Hotkey ShowOrHideIndicators() => new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(showOrHideIndicatorsKey, null, 쓀쒲()), showOrHideIndicatorsKey));

        internal static Hotkey ShowOrHideDrawings() => new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(showOrHideDrawingsKey, null, 쓀쒲()), showOrHideDrawingsKey));

        internal static Hotkey ShowOrHideOverlays() => new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(showOrHideOverlaysKey, null, 쓀쒲()), showOrHideOverlaysKey));

        internal static Hotkey ShowOrHideAllObjects() => new RemoveChartObjectsHotkey(new HotkeyInformation(loc._(showOrHideAllObjectsKey, null, 쓀쒲()), showOrHideAllObjectsKey));
    }

    /// <summary>
    /// Starts drawing creation for a DrawingType supplied by whoever constructs it, so this one
    /// class can serve any drawing tool.
    /// </summary>
    public class DrawDrawingToolHotkey : Hotkey
    {
        private readonly DrawingType drawingType;

        public DrawDrawingToolHotkey(HotkeyInformation hotkeyInfo, DrawingType drawingType) : base(hotkeyInfo)
        {
            hotkeyInfo.GroupName = 쓺쒴();
            // Kept so that every press of this hotkey creates the same type.
            this.drawingType = drawingType;
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
            {
                // Passes null as the third argument, just as the fixed drawing hotkeys below do.
                cpanel.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(cpanel.chart, drawingType, null));
            }
        }
    }

    public class EnableMouseTradingHotkey : Hotkey
    {
        public EnableMouseTradingHotkey() : base(new(loc.key(쓀쒂()), 쓺쒸()))
        {
        }

        public override void Action(object sender)
        {
            // Runs the base Hotkey action first. It then sends the mouse trading command only when
            // the panel's mouse trading button controller reports Enabled.
            base.Action(sender);
            if (sender is ChartPanel cp && cp.mouseTradingButtonViewController.Enabled)
                cp.chart.CommandProcessor.ExecuteCommand(new MouseTradingChartCommand(cp.chart, null));
        }
    }

    /// <summary>
    /// Bound to OemPlus by default, with ZoomOutHotkey on OemMinus. Both pass false for the two
    /// flags of their zoom command.
    /// </summary>
    public class ZoomInHotkey : Hotkey
    {
        public ZoomInHotkey() : base(new(loc.key(쓺쒋()), 쓺쒋(), NativeKey.OemPlus))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new ZoomInChartCommand(cpanel.chart, false, false));
        }
    }

    public class ZoomOutHotkey : Hotkey
    {
        public ZoomOutHotkey() : base(new(loc.key(쓺쒆()), 쓺쒆(), NativeKey.OemMinus))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new ZoomOutChartCommand(cpanel.chart, false, false));
        }
    }

    /// <summary>
    /// Bound to Ctrl+W by default and opens the indicators lookup through the command processor.
    /// </summary>
    public class AddIndicatorHotkey : Hotkey
    {
        public AddIndicatorHotkey() : base(new(loc.key(쓺쒱()), 쒇쒆(), NativeKey.W, NativeModifierKeys.Ctrl))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new OpenIndicatorsLookupChartCommand(cpanel.chart));
        }
    }

    /// <summary>
    /// Each fixed drawing hotkey hard-codes one DrawingType and has no default key. This one
    /// creates a trend line.
    /// </summary>
    public class DrawLine : Hotkey
    {
        public DrawLine() : base(new(loc.key(쓀쓒()), 쓀쓒()))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(cpanel.chart, DrawingType.TrendLine, null));
        }
    }

    public class DrawVerticalLine : Hotkey
    {
        public DrawVerticalLine() : base(new(loc.key(쓀쒢()), 쓀쒢()))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(cpanel.chart, DrawingType.VerticalLine, null));
        }
    }

    public class DrawHorizontalLine : Hotkey
    {
        public DrawHorizontalLine() : base(new(loc.key(쓀쓵()), 쓀쓵()))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(cpanel.chart, DrawingType.HorizontalLine, null));
        }
    }

    /// <summary>
    /// Despite the class name, this creates DrawingType.Crosshair.
    /// </summary>
    public class DrawCrossLine : Hotkey
    {
        public DrawCrossLine() : base(new(loc.key(쓀쓡()), 쓀쓡()))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(cpanel.chart, DrawingType.Crosshair, null));
        }
    }

    /// <summary>
    /// Starts a Fibonacci retracement drawing, and DrawPriceChannel below starts a price channel
    /// the same way.
    /// </summary>
    public class DrawFibonacciRetracement : Hotkey
    {
        public DrawFibonacciRetracement() : base(new(loc.key(쓀쓩()), 쓀쓩()))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(cpanel.chart, DrawingType.FibonacciRetracement, null));
        }
    }

    public class DrawPriceChannel : Hotkey
    {
        public DrawPriceChannel() : base(new(loc.key(쓀쓪()), 쓀쓪()))
        {
        }

        public override void Action(object sender)
        {
            if (sender is ChartPanel cpanel)
                cpanel.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(cpanel.chart, DrawingType.PriceChannel, null));
        }
    }

    public partial class BarByBarMovingHotkey : Hotkey
    {
        /// <summary>
        /// Declares F12 as the default binding for this partial class.
        /// </summary>
        public BarByBarMovingHotkey() : base(new HotkeyInformation(loc.key(쓺쓩()), 쓺쓩(), NativeKey.F12))
        {
        }
    }
    #endregion
}
