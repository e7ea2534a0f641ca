/*
 * Supplies the panel's two hotkeys, one clearing the trade table and one toggling trade
 * aggregation, along with small handlers the panel attaches to selectors, menus, rollover and the
 * date picker. Hotkey actions get the panel as their sender and change it directly. The selector
 * predicates compare an item's value with the panel's current setting. The date callback stores
 * the chosen range before calling the panel's history and time-range methods.
 */
namespace TimeAndSalesPanel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Configurations;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
    using TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters;
    using TradingPlatform.PresentationLayer.Plugins.Renderers;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    public partial class TimeAndSales
    {
        /// <summary>
        /// Action picks its behaviour from the Information.Id string, so a new hotkey needs its own
        /// id constant and a case in the switch.
        /// </summary>
        protected class TimeAndSalesHotkey : Hotkey
        {
            private const String HotKeyNameClear = "CLEAR_TABLE_HOT_KEY";
            private const String HotKeyNameAggregateQuotes = "AGGREGATE_TRADES_HOT_KEY";

            public TimeAndSalesHotkey(HotkeyInformation hotkeyInfo) : base(hotkeyInfo) { }

            public override void Action(Object sender)
            {
                base.Action(sender);

                // The base action still runs when the sender is not a TimeAndSales panel; only the
                // panel-specific part is skipped.
                if (!(sender is TimeAndSales panel))
                    return;

                // An id that matches neither constant does nothing.
                switch (Information.Id)
                {
                    case HotKeyNameClear:
                        panel.table?.ClearAll();
                        break;

                    case HotKeyNameAggregateQuotes:
                        panel.AggregateTrades = !panel.AggregateTrades;
                        break;
                }
            }

            /// <summary>
            /// Both factories create hotkeys with no default key or modifier; the label is
            /// localized, while the id stays fixed so the switch can match it.
            /// </summary>
            public static Hotkey ClearAllHotkey() => new TimeAndSalesHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("Clear all"), HotKeyNameClear));

            public static Hotkey AggregateTradesHotkey() => new TimeAndSalesHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc._("Aggregate trades"), HotKeyNameAggregateQuotes));
        }

        #region Service methods

        /// <summary>
        /// Each predicate unboxes the item's Value to the enum type, so an item that holds another
        /// type makes the cast throw instead of returning false.
        /// </summary>
        private Boolean EqualsColoringSchemeValue(SelectItem item) => (ColoringScheme)item.Value == this.coloringScheme;

        private Boolean EqualsAggresorCalculationType(SelectItem item) => (AggCalcType)item.Value == this.AggresorCalculationType;

        private Boolean EqualsDataModeValue(ComboItem item) => (TimeSalesPanelDataMode)item.Value == this._dataMode;

        private void WhenParentPluginChanged()
        {
            this.table?.UpdateAllItems(false);
        }

        #endregion

        #region menu handler

        private void ExportTradesMenuItem_Action(NativeMenuItem _)
        {
            // Toggles aggregation, just as the aggregate hotkey does.
            this.AggregateTrades = !this.AggregateTrades;
        }

        #endregion

        private List<NativeMenuItem> AddSymbolToSymbolLoaderMenuItem_ItemsInitizalization()
        {
            // If this lookup returns null, the method returns null rather than an empty list.
            var symbols = Core.Instance.GetSymbolsForRollover(this.CurrentSymbol);

            return symbols?.Select(symbol => new NativeMenuItem
            {
                Text = $"{symbol.Name}: {symbol.ExpirationDate:dd.MM.yy})",
                Enabled = !symbol.Equals(this.CurrentSymbol),
                Action = _ =>
                {
                    // Rolls over from the current symbol to the chosen one, with no way to cancel.
                    this.Rollover(new RolloverParameters()
                    {
                        SymbolsMap = new Dictionary<Symbol, Symbol>
                        {
                            {
                                this.CurrentSymbol, symbol
                            },
                        }
                    }, CancellationToken.None);
                },
            }).ToList();
        }

        private void DatePickerPlugin_Callback(DatePickerParams @params)
        {
            try
            {
                // The range is stored first so that the two calls below can read it. Any exception
                // from these three steps is caught and dropped, so it never reaches the date
                // picker.
                this.dateTimeRange = @params.RangeSelector;

                this.ShowHistory(false);

                this.ShowTimeRange();
            }
            catch
            {
            }
        }
    }
}
