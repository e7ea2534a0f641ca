/*
 * Connects the chart panel to the platform's symbol, linking, rollover and child-panel services.
 * Linking arguments (aggregation, history range, order parameters) are read from and applied to
 * the chart, and order-parameter traffic is passed on to the auxiliary order-entry plugin held in
 * auxiliaryPlugin. Rollover swaps overlay and data-cache drawing symbols to their targets and can
 * shift drawing prices by a tick offset. Time-and-sales, power-trades and order-entry panels are
 * attached in two steps: a Create method checks and clears the restore id, then the Setup work
 * runs through Window.InvokeAsync. Controller callbacks mostly flip a visibility property or
 * report its current value.
 */
namespace ChartPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
    using TradingPlatform.PresentationLayer.Renderers.LadderView;
    using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
    public partial class ChartPanel : Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin, ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, ISupportGlobalRefreshAndReloadHistory
    {
        private bool stateFlag = true;
        private bool secondaryStateFlag = true;
        private IList<SettingItem> powerTradesSettings = new List<SettingItem>();

        /// <summary>
        /// Static, so every chart panel reads and writes the same symbol-settings cache through its
        /// backing field.
        /// </summary>
        public static Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache
        {
            get
            {
                return settingsForSymbolCacheActive;
            }
            set
            {
                settingsForSymbolCacheActive = value;
            }
        }

        /// <summary>
        /// Overridable view of the shared static cache; by default it hands back that same
        /// dictionary.
        /// </summary>
        protected virtual Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCacheActive
        {
            get
            {
                return SettingsForSymbolCache;
            }
        }

        /// <summary>
        /// When an auxiliary plugin is attached, its window's browser is returned, which may be
        /// null, and the base browser is not consulted.
        /// </summary>
        protected override IHTMLNativeControl GetActiveBrowser()
        {
            if (auxiliaryPlugin != null)
            {
                return auxiliaryPlugin.Window?.Browser;
            }
            return base.GetActiveBrowser();
        }

        void IIndicatorSupportedPlugin.AddIndicator(IndicatorInfo indicatorInfo, IList<SettingItem> customSettings)
        {
            chart.AddIndicator(indicatorInfo, false, customSettings, null, true);
        }

        void IAggregationSupportedPlugin.SetAggregation(HistoryAggregation historyAggregation, DateTimeRange dtr)
        {
            Instance_HistoryAggregationRangeSelected(historyAggregation, dtr);
        }

        void IDrawingToolSupportedPlugin.AddDrawingTool(TradingPlatform.BusinessLayer.Chart.DrawingType drawingType, IList<SettingItem> customSettings)
        {
            chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(chart, drawingType, customSettings));
        }

        /// <summary>
        /// Brings the quick order entry and end-of-bar toggle buttons in line with their commands'
        /// IsActive state, then marks the top toolbar background dirty so it repaints. Any
        /// exception here is swallowed.
        /// </summary>
        private void UpdateToolbarButtonsState()
        {
            try
            {
                if (quickOEButtonViewController != null)
                    quickOEButtonViewController.Checked = showQuickOrderEntryCommand.IsActive;

                if (endofbarButtonViewController != null)
                    endofbarButtonViewController.Checked = showEndOfBarChartCommand.IsActive;

                topToolBarRenderer?.BGisDirty();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the per-symbol settings subset: only boolean-valued items of the main settings
        /// group are kept, plus the Y-axis label item of the price range, rebuilt under its Price
        /// and Price Range parents. Returns an empty list when the group is missing or an error is
        /// logged.
        /// </summary>
        public override IList<SettingItem> SettingsForSymbol
        {
            get
            {
                try
                {
                    if (Settings.GetItemByName(Strings.SettingsItem) is SettingItemGroup stg)
                    {
                        // The label item is read before the filter below, because the filter drops
                        // the nested Price group that contains it.
                        var groupPrice = stg.Value.GetItemByPath(Strings.SettingsItemPrice,
                            Strings.SettingsItemPriceRange,
                            Strings.SettingsItemPriceRangeLabelOnYAxis);
                        // Reassigns the group's Value to the filtered list, so the group returned
                        // below holds only the boolean items and the rebuilt price path.
                        stg.Value = stg.Value.Where(i => i.Value is bool).ToList();

                        if (groupPrice != null)
                            stg.Value.Add(new SettingItemGroup(Strings.SettingsItemPrice, new List<SettingItem>
                            {
                                new SettingItemGroup(Strings.SettingsItemPriceRange,  new List<SettingItem>
                                    {
                                        groupPrice
                                    }, 0)
                            }, 0));

                        return new List<SettingItem> { stg };
                    }

                    return new List<SettingItem>();
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                    return new List<SettingItem>();
                }
            }
        }

        /// <summary>
        /// Overlays and data-cache drawings whose symbol appears in SymbolsMap are moved to the
        /// target symbol; everything else is left as is. Base rollover, tool repopulation and a
        /// redraw then run once, after every reassignment.
        /// </summary>
        public override void Rollover(RolloverParameters parameters, CancellationToken token)
        {
            foreach (ChartOverlay co in chart.Overlays)
            {
                if (parameters.SymbolsMap.TryGetValue(co.Symbol, out var targetSymbol))
                {
                    co.Symbol = targetSymbol;
                    // Each remapped overlay is reloaded with the cancellation token so its data
                    // comes from the new symbol.
                    co.Reload(false, token);
                }
            }

            // Only DataCacheTool drawings carry a symbol of their own; with no drawings for the
            // instrument the method returns early and the base rollover and redraw below are
            // skipped.
            var ts = chart.Drawings.GetAll(chart.Instrument)?.OfType<DataCacheTool>()?.ToList();
            if (ts == null)
            {
                return;
            }

            foreach (var tool in ts)
            {
                if (parameters.SymbolsMap.TryGetValue(tool.Symbol, out var targetSymbol))
                {
                    var oldSymbol = tool.Symbol;
                    // The symbol is switched before any price check, so a tool that is skipped
                    // later still ends up on the target symbol with unchanged prices.
                    tool.Symbol = targetSymbol;

                    if (parameters.PriceAdjustment == RolloverPriceAdjustment.Disabled)
                    {
                        continue;
                    }

                    // The custom tick value is the default. With the close-value option it is
                    // replaced by the tick distance between the old and the new symbol's previous
                    // daily close, measured in the target symbol's ticks.
                    var adjustmentTicks = parameters.CustomPriceAdjustmentValue;
                    if (parameters.PriceAdjustment == RolloverPriceAdjustment.YesUseCloseValue)
                    {
                        var last = GetPreviousCloseValue(oldSymbol);
                        // A missing close on either symbol (NaN from GetPreviousCloseValue) leaves
                        // this tool's prices unshifted rather than applying a guessed offset.
                        if (double.IsNaN(last))
                        {
                            continue;
                        }
                        var first = GetPreviousCloseValue(targetSymbol);
                        if (double.IsNaN(first))
                        {
                            continue;
                        }
                        adjustmentTicks = (int)targetSymbol.CalculateTicks(last, first);
                    }


                    // Zero ticks means no move, so the point loop is skipped. Otherwise element 1
                    // of every point is treated as a price and shifted by adjustmentTicks through
                    // the target symbol's CalculatePrice.
                    if (adjustmentTicks != 0)
                    {
                        foreach (var p in tool.Points)
                        {
                            var pointValue = p[1];
                            var newPrice = targetSymbol.CalculatePrice(pointValue, adjustmentTicks);
                            p[1] = newPrice;
                        }
                    }
                }
            }
            base.Rollover(parameters, token);
            chart.ToolsRenderer.RepopulateTools();
            chart.RedrawBuffer();
        }

        IEnumerable<Symbol> ISymbolsMappingDependency.GetUsedSymbols()
        {
            return this.GetUsedSymbols();
        }

        /// <summary>
        /// Lazy iterator, so the symbols are gathered when the caller enumerates, not when it
        /// calls. CurrentSymbol is yielded first without a null check, overlays only when their
        /// symbol is set, and then each data-cache drawing's symbol.
        /// </summary>
        public override IEnumerable<Symbol> GetUsedSymbols()
        {
            yield return CurrentSymbol;

            foreach (var c in chart.Overlays)
                if (c.Symbol is not null)
                    yield return c.Symbol;

            if (chart.Drawings.GetAll(chart.Instrument) is { } drawings)
                foreach (var d in drawings.OfType<DataCacheTool>())
                    yield return d.Symbol;
        }

        /// <summary>
        /// The symbols passed in are ignored; the whole panel is repopulated with a null argument.
        /// </summary>
        public void UpdateSymbols(params Symbol[] symbols)
        {
            this.Populate(null);
        }

        /// <summary>
        /// Falls back to the default LinkingState when no linking service is registered.
        /// </summary>
        public LinkingState LinkingState => this.GetService<LinkingPluginService>()?.LinkingState ?? default;
        /// <summary>
        /// Subscribing goes straight to the linking service, which must be present; unlike
        /// LinkingState, there is no null fallback.
        /// </summary>
        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => this.GetService<LinkingPluginService>().LinkingStateChanged += value;
            remove => this.GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }

        /// <summary>
        /// Reports true for the three supported scopes even when the value is null. For example,
        /// the order-parameters scope returns true with a null argument when the auxiliary plugin
        /// provides nothing.
        /// </summary>
        public bool TryGetLinkingArgument(LinkingScope scope, out object argument)
        {
            argument = null;
            switch (scope)
            {
                case HistoryAggregationLinkingScope:
                    argument = CurrentHistoryAggregation;
                    return true;
                case HistoryRangeLinkingScope and not null:
                    argument = chart.Model.Range;
                    return true;
                case OrderParametersLinkingScope:
                    argument = GetOrderEntryOrderParameters();
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// Returns true for every known scope, including when the argument has the wrong type or
        /// already matches the chart. Only an unknown scope returns false.
        /// </summary>
        public bool HandleLinkingArgument(LinkingScope scope, object argument)
        {
            switch (scope)
            {
                case HistoryAggregationLinkingScope:
                    if (argument is not HistoryAggregation ha ||
                        Equals(CurrentHistoryAggregation, ha))
                        return true;

                    CurrentHistoryAggregation = ha;
                    return true;

                case HistoryRangeLinkingScope:
                    if (argument is not DateTimeRange dtr ||
                        chart.Model.Range == dtr)
                        return true;

                    // The range goes through the MVC controller, then range-changed listeners are
                    // notified explicitly.
                    chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.Range), dtr);
                    chart.CallOnRangeChanged();
                    return true;

                // Order parameters are not applied to the chart itself. They are passed to the
                // auxiliary plugin when it handles linking, and counted as handled otherwise.
                case OrderParametersLinkingScope:
                    if (auxiliaryPlugin is ILinkingArgumentHandler handler)
                        return handler.HandleLinkingArgument(scope, argument);
                    return true;

                default: return false;
            }
        }


        /// <summary>
        /// Null when there is no auxiliary provider, when it declines the order-parameters scope,
        /// or when it returns something other than an OrderEntryLinkingArgument.
        /// </summary>
        private OrderEntryLinkingArgument GetOrderEntryOrderParameters()
        {
            if (auxiliaryPlugin is not ILinkingArgumentProvider provider ||
                !provider.TryGetLinkingArgument(LinkingScope.OrderParameters, out var argument) ||
                argument is not OrderEntryLinkingArgument oelArgument)
                return null;

            return oelArgument;
        }

        #region Service methods

        /// <summary>
        /// These three helpers do the same thing: they trigger a layout refresh.
        /// </summary>
        private void UpdateTopToolbar()
        {
            OnLayoutUpdated();
        }

        private void UpdateBottomToolbar()
        {
            OnLayoutUpdated();
        }

        private void SetPaneValue()
        {
            OnLayoutUpdated();
        }

        private void chart_OnPriceScaleMouseMove()
        {
            UpdateMouseTradingButton();
        }

        private void chartController_LeftPanelActionCalled(string id)
        {
            ShowPanelSettings(id, null);
        }

        private void chartController_RightPanelActionCalled(string id)
        {
            ShowVASettings(id);
        }
        #endregion

        #region Symbol handlers

        private void symbolController_OnSymbolLookupClicked()
        {
            symbolController.ShowLookup();
        }

        private void tfController_OnDataSelected()
        {
            ShowGlobalSetAggregation();
        }
        #endregion

        /// <summary>
        /// The power-trades side panel is shown only when power-trades mode is on and the view mode
        /// is not PriceArea; in PriceArea mode it stays hidden.
        /// </summary>
        private void chartController_OnShowPowerTradePanel(bool powerTradesMode, bool setPropertyValue)
        {
            PowerTradesPanelVisible = powerTradesMode && chart.PowerTradesSettingsManager.ViewMode != PowerTradesViewMode.PriceArea;
            if (setPropertyValue)
                UpdatePropertyValue();
        }

        private void chartController_OnBarSelectorClicked()
        {
            // The aggregation selector is opened from a thread-pool task, so this handler returns
            // at once.
            Task.Factory.StartNew(() => ShowAggregationSelectorOnCenter(null));
        }

        /// <summary>
        /// Despite its name, this handler flips ShowToolBar, and its status partner below reports
        /// ShowToolBar.
        /// </summary>
        private void chartController_OnShowTimeSalesPanel()
        {
            ShowToolBar = !ShowToolBar;
        }

        private void chartController_OnShowTimeSalesPanelStatus(ShowToolBarStatusEventArgs e)
        {
            e.Status = ShowToolBar;
        }

        private void chartController_OnShowTimeSalesPanel1()
        {
            TimeSalesVisible = !TimeSalesVisible;
        }

        private void chartController_OnShowTimeSalesPanelStatus1(ShowToolBarStatusEventArgs e)
        {
            e.Status = TimeSalesVisible;
        }

        private void chartController_OnShowVaPanel()
        {
            ShowVABar = !ShowVABar;
        }

        private void chartController_OnShowOe()
        {
            ShowOe = !ShowOe;
        }

        private void chartController_OnShowOeStatus(ShowToolBarStatusEventArgs e)
        {
            e.Status = ShowOe;
        }

        private void chartController_OnShowSidebar()
        {
            ShowSideBar = !ShowSideBar;
        }

        private void chartController_OnShowSidebarStatus(ShowToolBarStatusEventArgs e)
        {
            e.Status = ShowSideBar;
        }

        /// <summary>
        /// Reports the volume-analysis bar state, which is the same flag that both ShowVaPanel
        /// handlers toggle.
        /// </summary>
        private void chartController_OnShowToolBarStatus(ShowToolBarStatusEventArgs e)
        {
            e.Status = ShowVABar;
        }

        private void chartController_OnExportData()
        {
            ExportData();
        }

        private void chartController_OnShowVaPanel1(ToolBarRendererBaseItem i)
        {
            ShowVABar = !ShowVABar;
        }

        private void chart_OnBarAreaDoubleClick()
        {
            ToggleNavigationState();
        }

        /// <summary>
        /// Fills the service's allowed scopes each time it asks, so later changes to
        /// AllowedLinkingScopes are picked up.
        /// </summary>
        private void linkingPluginService_GetAllowedScopes(LinkingPluginService linkingPluginService)
        {
            linkingPluginService.AllowedScopes = AllowedLinkingScopes;
        }

        /// <summary>
        /// Combo-item predicate; Equals is used here, so the item value must be non-null.
        /// </summary>
        bool IsCurrentRange(ComboItem ci)
        {
            return ci.Value.Equals(chart.Model.Range);
        }

        bool IsCurrentDrawingType(ComboItem ci)
        {
            return (ChartDrawingType)ci.Value == chart.Model.ChartDrawingType;
        }

        /// <summary>
        /// Ignores a missing plugin or one not yet past Populated. The pending restore id is
        /// cleared immediately, while the assignment and setup run later through
        /// Window.InvokeAsync.
        /// </summary>
        private void CreateTimeSales(IPlugin target)
        {
            if (target == null || ((Plugin)target).PluginState <= PluginState.Populated) return;
            TimeSalesRestoreId = null;
            Window.InvokeAsync(() =>
            {
                TimeSalesPanel = target;
                SetupTimeSalesPanel();
                return true;
            });
        }

        private void CreatePowerTrades(IPlugin target)
        {
            if (target == null || ((Plugin)target).PluginState <= PluginState.Populated) return;
            PowerTradesRestoreId = null;
            Window.InvokeAsync(() =>
            {
                PowerTradesPanel = target;
                SetupPowerTradesPanel();
                return true;
            });
        }

        /// <summary>
        /// Same pattern as the panels above, except the plugin becomes auxiliaryPlugin, which then
        /// serves linking, hotkeys and browser lookup, and its visibility is applied.
        /// </summary>
        private void CreateOrderEntry(IPlugin target)
        {
            if (target == null || ((Plugin)target).PluginState <= PluginState.Populated) return;
            RestoreOeId = null;
            Window.InvokeAsync(() =>
            {
                auxiliaryPlugin = target;
                ToggleOEvisibility();
                return true;
            });
        }

        /// <summary>
        /// Opens the time-frame selector just under the selector control: one pixel left of its
        /// left edge and three pixels below its bottom, in screen coordinates. The selection comes
        /// back through the same handler used by SetAggregation. Always returns true.
        /// </summary>
        private bool ShowTimeFrameSelector()
        {
            Rectangle bounds = tfController.ClientRectangle;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = Strings.TimeFrameSelectorPluginName,
                Owner = this,
                Parameters = new PluginParameters(Strings.TimeFrameParametersKey, new TimeFrameParameters()
                {
                    Aggregation = CurrentHistoryAggregation,
                    Range = chart.Model.Range,
                    OnSelectedValueCallback = Instance_HistoryAggregationRangeSelected
                }).Add(Strings.ScreenLocationKey, topToolBarRenderer.PointToScreen(bounds.X - 1, bounds.Bottom + 3))
            });
            return true;
        }

        /// <summary>
        /// The panel is made a child of this plugin first, then placed in layout column 4 with the
        /// current visibility. Its alignment event is wired to the bar-selector command, its header
        /// and border are hidden, and it gets the chart's symbol and linking settings before the
        /// layout refresh.
        /// </summary>
        private void SetupTimeSalesPanel()
        {
            Application.Instance.SendCommand(new ApplicationCommandSetParent()
            {
                Parent = this,
                Plugin = TimeSalesPanel,
            });

            TimeSalesPanel.Window.Layout.Column = 4;
            TimeSalesPanel.Window.Layout.Visible = TimeSalesVisible;
            TimeSalesPanel.SubscribeEvent(Strings.OnSetAlignmentsTextscale, SetAlignmentsTextscale);

            ((Plugin)TimeSalesPanel).HeaderVisible = false;
            ((Plugin)TimeSalesPanel).BorderVisible = false;
            ((Plugin)TimeSalesPanel).CurrentSymbol = this.CurrentSymbol;
            SetTimeSalesLinkingProperties();
            OnLayoutUpdated();
        }

        private void SetAlignmentsTextscale(IPlugin plugin, object[] args)
        {
            // The first event argument, converted to bool, decides whether the bar selector is
            // shown.
            chart.CommandProcessor.ExecuteCommand(new ShowBarSelectorChartCommand(chart, Convert.ToBoolean(args[0])));
        }

        /// <summary>
        /// Puts the power-trades panel in layout column 2 and shares the chart's settings manager
        /// with it, as both the power-trades and the market-depth settings, along with the value
        /// formatter. The stored settings list is assigned before the saved settings are restored.
        /// </summary>
        private void SetupPowerTradesPanel()
        {
            Application.Instance.SendCommand(new ApplicationCommandSetParent()
            {
                Parent = this,
                Plugin = PowerTradesPanel,
            });
            PowerTradesPanel.Window.Layout.Column = 2;
            SetPowerTradesVisibility(PowerTradesPanelVisible);
            if (PowerTradesPanel is IChartRendererByPluginChartEnvironment)
            {
                ((IChartRendererByPluginChartEnvironment)PowerTradesPanel).PowerTradesSettings = chart.PowerTradesSettingsManager;
                ((IChartRendererByPluginChartEnvironment)PowerTradesPanel).MarketDepthSettings = chart.PowerTradesSettingsManager;
                ((IChartRendererByPluginChartEnvironment)PowerTradesPanel).FormattedValueProvider = chart.FormattedValueProvider;
            }
            ((Plugin)PowerTradesPanel).CurrentSymbol = this.CurrentSymbol;
            TimeZonePowerTrades();
            PowerTradesPanel.Settings = powerTradesSettings;
            RestorePowerTradesSettings();
            PowerTradesPanel.SubscribeEvent(Strings.OnSetHighlightPeriod, SetHighlightPeriod);

            ((Plugin)PowerTradesPanel).HeaderVisible = false;
            ((Plugin)PowerTradesPanel).BorderVisible = false;
            OnLayoutUpdated();
        }

        /// <summary>
        /// Empty arguments and non-DateTime values are ignored. A default DateTime skips the scroll
        /// but is still passed to HighlightArea.
        /// </summary>
        private void SetHighlightPeriod(IPlugin plugin, object[] args)
        {
            if (args.Count() > 0)
            {
                object obj = args[0];
                DateTime dt;
                if (obj is DateTime)
                {
                    dt = (DateTime)obj;
                    if (dt != default(DateTime))
                    {
                        var iDx = chart.MainWindow.CoordinatesConverter.GetBarIndex(dt);
                        // The bar index plus half of chart.MainWindow.im is what goes to
                        // CheckAndSeti1.
                        chart.CheckAndSeti1(iDx + chart.MainWindow.im / 2.0);
                    }

                    chart.PowerTradesRenderer.HighlightArea(dt);
                }
            }
        }

        /// <summary>
        /// Applies the current IsOeVisible value rather than flipping it; the caller must have set
        /// auxiliaryPlugin first.
        /// </summary>
        private void ToggleOEvisibility()
        {
            auxiliaryPlugin.Window.Layout.Visible = IsOeVisible;
            OnLayoutUpdated();
        }

        #region Implement method

        /// <summary>
        /// Returns the close of the bar at index 0 from the start of a two-bar daily history
        /// request. Returns NaN when history is null or has fewer than two bars, and callers test
        /// for NaN rather than null.
        /// </summary>
        internal static double GetPreviousCloseValue(Symbol symbol)
        {
            var historyData = symbol.GetHistory(Period.DAY1, symbol.HistoryType, 2);
            if (historyData == null || historyData.Count < 2)
            {
                return double.NaN;
            }
            return historyData[0, SeekOriginHistory.Begin][PriceType.Close];
        }
        #endregion

        #region Hotkeys

        /// <summary>
        /// Pause with no modifier. It acts only when the sender is a ChartPanel with keyboard
        /// trading enabled, logs the panel title and hotkey id at Trading level, and sets the
        /// auxiliary plugin's shared mouse-click type to sell-market.
        /// </summary>
        internal class UpBuy : Hotkey
        {
            public UpBuy() : base(new HotkeyInformation(NativeKey.Pause, NativeModifierKeys.None, loc._(Strings.SetEnableTradingByKeyboard, null, Strings.HotkeyLocalizationGroup), Strings.SetEnableTradingByKeyboard)
            { GroupName = Strings.HotkeyGroupName })
            { }
            public override void Action(object sender)
            {
                var chartPanel = sender as ChartPanel;
                if (chartPanel != null && chartPanel.EnabledKeyBoardTrading)
                {
                    Core.Instance.Loggers.Log(chartPanel.Title + " " + this.Information.Id, LoggingLevel.Trading, null);
                    ((ISharedProperties)chartPanel.auxiliaryPlugin)?.SetSharedPropertyValue(Strings.SharedMouseClickType, Strings.MouseClickTypeSellMarket);
                }
            }
        }

        /// <summary>
        /// Ctrl+Pause. It has the same guards and logging as the hotkey above, but sets the shared
        /// mouse-click type to buy-market; nothing happens when no auxiliary plugin is attached.
        /// </summary>
        internal class DownSell : Hotkey
        {
            public DownSell() : base(new HotkeyInformation(NativeKey.Pause, NativeModifierKeys.Ctrl, loc._(Strings.SetDisableTradingByKeyboard, null, Strings.HotkeyLocalizationGroup), Strings.SetDisableTradingByKeyboard)
            { GroupName = Strings.HotkeyGroupName })
            { }
            public override void Action(object sender)
            {
                var chartPanel = sender as ChartPanel;
                if (chartPanel != null && chartPanel.EnabledKeyBoardTrading)
                {
                    Core.Instance.Loggers.Log(chartPanel.Title + " " + this.Information.Id, LoggingLevel.Trading, null);
                    ((ISharedProperties)chartPanel.auxiliaryPlugin)?.SetSharedPropertyValue(Strings.SharedMouseClickType, Strings.MouseClickTypeBuyMarket);
                }
            }
        }
        #endregion
    }
}
