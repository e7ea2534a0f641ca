/*
 * Adds the chart panel's side panels, trading context menu, key handling and time-zone tracking to
 * the partial ChartPanel class. Once the plugin reaches the Initialized state, it asks the
 * application to open the Time & Sales, PowerTrades and order-entry plugins, but only when no
 * restore id from a saved layout exists. Each open request passes a callback that stores the
 * created plugin and runs its setup through the window's Invoke. From then on, the chart reaches
 * these plugins through their stored references, with Populate calls, named RizeEvent events and
 * shared properties. The order-entry plugin reports symbol, account, order-parameter and
 * visibility changes back through the OnOE handlers.
 */
namespace ChartPanel
{
    using System;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer;
    using System.Drawing;
    using System.Collections.Generic;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
    using TradingPlatform.PresentationLayer.Renderers.LadderView;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
    using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General;
    using TradingPlatform.BusinessLayer.Utils;

    /// <summary>
    /// Represent a plugin that holds a candlechart.
    /// </summary>
    public partial class ChartPanel : Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin, ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, ISupportGlobalRefreshAndReloadHistory
    {
        /// <summary>
        /// Builds context-menu entries for a limit order and a stop order at the price under the
        /// cursor, at most one of each. It returns false with an empty list when there is no symbol
        /// or account, when trading is not allowed, or when neither order type yields parameters.
        /// </summary>
        private bool TryGetContextMenuItems(out List<NativeMenuItem> menuItems)
        {
            menuItems = new List<NativeMenuItem>();

            if (CurrentSymbol == null || CurrentAccount == null)
            {
                return false;
            }

            // The cursor's Y pixel is converted to a chart value and rounded to the symbol's tick
            // size, so both entries use a price the symbol can accept.
            var price = CurrentSymbol.RoundPriceToTickSize(this.chart.MainWindow.PointsConverter.GetDataY(this.chart.CursorPosition.Y), double.NaN);

            var allowedOrderTypes = CurrentSymbol?.GetAlowedOrderTypes(OrderTypeUsage.Order);
            var isLimitAllow = allowedOrderTypes.Exists(x => x.Type == OrderTypeType.Limit);
            var isStopAllow = allowedOrderTypes.Exists(x => x.Type == OrderTypeType.Stop);

            // Both limit and stop must be allowed before any entry is built, so a symbol that
            // supports only one of them gets no menu at all.
            var isAllowPlaceOrderOperation = IsTradingStatusOpened() && CurrentSymbol != null && allowedOrderTypes != null && isLimitAllow && isStopAllow;
            if (!isAllowPlaceOrderOperation)
            {
                return isAllowPlaceOrderOperation;
            }

            // Order type objects are taken from the connection that owns the symbol, so the
            // parameters match that connection's definitions.
            var orderTypes = Core.Instance.Connections[CurrentSymbol.ConnectionId]?.BusinessObjects?.OrderTypes;

            if (isLimitAllow)
            {
                var orderType = orderTypes?.FirstOrDefault(x => x.Type == OrderTypeType.Limit);
                // Parameters come from the panel's current order settings, such as quantity. An
                // entry is added only when an order type was resolved.
                var orderParams = this.CurrentPlaceOrderParameters(orderType);

                if (orderParams.OrderType != null)
                {
                    orderParams.Price = price;
                    var qty = this.CurrentSymbol.FormatQuantity(orderParams.Quantity);
                    // Menu text reads as side, order type id, formatted quantity, "@" and
                    // formatted price. The side is put in front when the item is added.
                    var orderText = $"{orderParams.OrderTypeId} {qty} @ {this.CurrentSymbol.FormatPrice(orderParams.Price)}";

                    // A limit price at or below the bid is marked Buy, and one at or above the ask
                    // is marked Sell. A NaN bid or ask disables the comparison that uses it.
                    if (!double.IsNaN(CurrentSymbol.Bid) && price <= CurrentSymbol.Bid ||
                        !double.IsNaN(CurrentSymbol.Ask) && price < CurrentSymbol.Ask && price > CurrentSymbol.Bid)
                    {
                        orderParams.Side = Side.Buy;
                    }

                    if (!double.IsNaN(CurrentSymbol.Ask) && price >= CurrentSymbol.Ask ||
                        !double.IsNaN(CurrentSymbol.Bid) && price < CurrentSymbol.Ask && price > CurrentSymbol.Bid)
                    {
                        orderParams.Side = Side.Sell;
                    }

                    // The parameters ride in Tag, so the click handler can recover exactly what
                    // the text shows.
                    menuItems.Add(new NativeMenuItem
                    {
                        Text = $"{orderParams.Side} " + orderText,
                        Tag = orderParams,
                        Action = (elem) => ContextMenuHandler(elem),
                    });
                }
            }

            if (isStopAllow)
            {
                var orderType = orderTypes?.FirstOrDefault(x => x.Type == OrderTypeType.Stop);
                var orderParams = this.CurrentPlaceOrderParameters(orderType);

                if (orderParams.OrderType != null)
                {
                    // A stop uses the cursor price as its trigger price rather than its limit
                    // price.
                    orderParams.TriggerPrice = price;
                    var qty = this.CurrentSymbol.FormatQuantity(orderParams.Quantity);
                    var orderText = $"{orderParams.OrderTypeId} {qty} @ {this.CurrentSymbol.FormatPrice(orderParams.TriggerPrice)}";

                    // A stop at or above the ask becomes Buy and one at or below the bid becomes
                    // Sell. Between the two, the side keeps whatever value the current parameters
                    // supplied.
                    if (!double.IsNaN(CurrentSymbol.Ask) && price >= CurrentSymbol.Ask)
                    {
                        orderParams.Side = Side.Buy;
                    }
                    else if (!double.IsNaN(CurrentSymbol.Bid) && price <= CurrentSymbol.Bid)
                    {
                        orderParams.Side = Side.Sell;
                    }

                    menuItems.Add(new NativeMenuItem
                    {
                        Text = $"{orderParams.Side} " + orderText,
                        Tag = orderParams,
                        Action = (elem) => ContextMenuHandler(elem),
                    });
                }
            }

            return menuItems.Count > 0;
        }

        /// <summary>
        /// Returns true only when trading has started, a symbol is set, at least one connection is
        /// of Local type, and TradingOperations answers Allow for placing an order with the current
        /// symbol and account. Every other case yields false.
        /// </summary>
        private bool IsTradingStatusOpened()
        {
            if (Core.Instance.TradingStatus ==  TradingStatus.Started && CurrentSymbol != null)
            {
                if(Core.Instance.Connections.All.Any(x=>x.ConnectionType == ConnectionType.Local))
                {
                    var status = TradingOperations.IsAllowed(TradingOperation.PlaceOrder, new TradingOperationParameters {Symbol = CurrentSymbol, Account = CurrentAccount });
                    return status.Status == TradingOperationStatus.Allow;
                }
            }
            return false;
        }

        /// <summary>
        /// Click action for the menu entries. Items whose Tag is not PlaceOrderRequestParameters
        /// are ignored, otherwise the order is passed to TryPlaceOrder.
        /// </summary>
        private void ContextMenuHandler(NativeMenuItem item)
        {
            if (item.Tag is not PlaceOrderRequestParameters parameters)
                return;

            this.TryPlaceOrder(parameters);
        }


        /// <summary>
        /// Processeses the key down.
        /// </summary>
        /// <param name="ev">The <see cref="NativeKeyEventArgs"/> instance containing the event data.</param>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // While reduce-only mode is on, pressing any key and modifier combination other than
            // the Time & Sales hotkey turns the mode off before the chart sees the key.
            if (this.chart.ReduceOnlyMode && this.hkTimeSales != null)
            {
                if (this.hkTimeSales.Modifiers != ev.Modifiers || 
                    this.hkTimeSales.Key != ev.Key)
                {
                    this.chart.ReduceOnlyMode = false;
                }
            }

            this.chart?.ProcessKeyDown(ev);
            base.OnKeyDown(ev);
        }

        /// <summary>
        /// Processeses the key up.
        /// </summary>
        /// <param name="ev"></param>
        public override void OnKeyUp(NativeKeyEventArgs ev)
        {
            // On key release, reduce-only mode is turned off when either the modifiers or the key
            // match the Time & Sales hotkey.
            if (this.chart.ReduceOnlyMode && this.hkTimeSales != null)
            {
                if (this.hkTimeSales.Modifiers == ev.Modifiers ||
                    this.hkTimeSales.Key == ev.Key)
                {
                    this.chart.ReduceOnlyMode = false;
                }
            }

            this.chart?.ProcessKeyUp(ev);
            base.OnKeyUp(ev);
        }

        protected override void OnFocusChanged()
        {
            // Losing window focus also ends reduce-only mode.
            if (!this.Window.FocusedNative && this.chart.ReduceOnlyMode)
            {
                this.chart.ReduceOnlyMode = false;
            }

            base.OnFocusChanged();
        }


        /// <summary>
        /// Shows the VA settings.
        /// </summary>
        protected void ShowVASettings(string group = "View")
        {
            // The marker is the panel ID plus a fixed suffix, which ties the settings window to
            // this chart. The model is the chart's volume analysis renderer set, and the localized
            // header includes the panel title.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = Pane.VolumeAnalysisStyleSettings.GetFullName(),
                Marker = this.ID + "_volume_profile_settings",
                Owner = this,
                Parameters = new PluginParameters("model", this.chart.VolumeAnalysisRenderersSet).Add("header", loc._("Volume Analysis: {0}", this.Title))
                                                                                                .Add("group", group),
            });
        }

        /// <summary>
        /// Designates if the panel is visible or not.
        /// </summary>
        /// <value><c>true</c> if the panel is visible otherwise, <c>false</c>.</value>
        private bool TimeSalesVisible
        {
            get { return this.timeSalesVisible; }
            // Setting the value keeps the chart's bar selector and the Time & Sales window in
            // step. When it is shown, the bar selector is refreshed, and the layout is updated
            // even when no panel exists yet.
            set
            {
                this.timeSalesVisible = value;

                this.chart.barSelectorRenderer.Visible = this.TimeSalesVisible;

                if (this.TimeSalesPanel != null)
                {
                    this.TimeSalesPanel.Window.Layout.Visible = this.timeSalesVisible;

                    if (value)
                    {
                        this.RefreshBarSelector();
                    }
                }

                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Holds the TimeSales panel.
        /// </summary>
        private IPlugin TimeSalesPanel
        {
            get { return this.timeSalesPanel; }
            set { this.timeSalesPanel = value; }
        }

        /// <summary>
        /// Holds the layout ID of saved settings.
        /// </summary>
        private string TimeSalesRestoreId
        {
            get
            {
                return this.timeSalesRestoreId;
            }

            set
            {
                this.timeSalesRestoreId = value;
            }
        }

        /// <summary>
        /// Refreshes the bar selector.
        /// </summary>
        private void RefreshBarSelector()
        {
            var command = new ShowBarSelectorChartCommand(this.chart, true);
            chart.CommandProcessor.ExecuteCommand(command);
            this.TimeSalesPanel.RizeEvent("RefreshBarSelector");
        }

        protected override void OnPluginStateChanged()
        {
            // The base handler runs first. The three side panels are requested only on the
            // Initialized transition, and each request method skips itself when a restore id
            // exists.
            base.OnPluginStateChanged();

            if (this.PluginState == PluginState.Initialized)
            {
                this.ShowTimeSalesPanel();
                this.ShowPowerTradesPanel();
                this.ShowOePanel();
            }
        }

        /// <summary>
        /// Shows the Time and Sales panel.
        /// </summary>
        private void ShowTimeSalesPanel()
        {
            // An empty restore id means the panel was not restored from a layout, so a new Time &
            // Sales plugin is created and given the chart and its value formatter.
            if (string.IsNullOrEmpty(this.TimeSalesRestoreId))
            {
                var createPluginInitialInfo = new CreatePluginInitialInfo
                {
                    Bounds = new Rectangle(100, -3000, 165, 200)
                };

                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = timeSalesPluginName,
                    CreatePluginInitialInfo = createPluginInitialInfo,
                    CommandCallback = TimeSalesPluginCreatedAsync,
                    Parameters = new PluginParameters().Add("chart", this.chart)
                                                        .Add("valueFormatter", this.chart.FormattedValueProvider)
                });
            }
        }

        /// <summary>
        /// Callback for the open request. A null plugin is logged and ignored. Otherwise the
        /// reference is stored before setup runs through Window.Invoke, and any exception from
        /// either step is logged rather than rethrown.
        /// </summary>
        private void TimeSalesPluginCreatedAsync(IPlugin plugin)
        {
            if (plugin == null)
            {
                Core.Instance.Loggers.Log("Unable to load Time&Sales plugin for " + this.Title, LoggingLevel.Error);
                return;
            }

            try
            {
                this.TimeSalesPanel = plugin;
                this.Window.Invoke(() =>
                {
                    this.SetupTimeSalesPanel();
                });
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Remaps the three side-panel restore ids through guidMaps, for example when a layout is
        /// loaded with new ids. An id that is missing from the map or empty stays as it was.
        /// </summary>
        public override void ReplaceGUID(Dictionary<string, string> guidMaps)
        {
            base.ReplaceGUID(guidMaps);

            if (!string.IsNullOrEmpty(this.TimeSalesRestoreId))
            {
                if (guidMaps.TryGetValue(this.TimeSalesRestoreId, out var newTimeSalesId))
                {
                    this.TimeSalesRestoreId = newTimeSalesId;
                }
            }

            if (!string.IsNullOrEmpty(this.PowerTradesRestoreId))
            {
                if (guidMaps.TryGetValue(this.PowerTradesRestoreId, out var newPowerTradesRestoreId))
                {
                    this.PowerTradesRestoreId = newPowerTradesRestoreId;
                }
            }

            if (!string.IsNullOrEmpty(this.RestoreOeId))
            {
                if (guidMaps.TryGetValue(this.RestoreOeId, out var newOeRestoreId))
                {
                    this.RestoreOeId = newOeRestoreId;
                }
            }
        }

        /// <summary>
        /// Returns the Time &amp; Sales, PowerTrades and order-entry plugins that exist, in that
        /// order, followed by the panels the base class reports, so a saved template includes the
        /// side panels.
        /// </summary>
        public override List<IPlugin> GetPanelsForSaveTemplate()
        {
            var result = new List<IPlugin>();
            if (this.TimeSalesPanel != null)
            {
                result.Add(this.TimeSalesPanel);
            }

            if (this.PowerTradesPanel != null)
            {
                result.Add(this.PowerTradesPanel);
            }

            if (this.auxiliaryPlugin != null)
            {
                result.Add(this.auxiliaryPlugin);
            }

            result.AddRange(base.GetPanelsForSaveTemplate());
            return result;
        }

        /// <summary>
        /// Passes the visible candle range to Time &amp; Sales as "start" and "end" parameters, and
        /// does nothing when that panel does not exist.
        /// </summary>
        private void TemplateSendCandlesVisibleRangeAdded(DateTime start, DateTime end)
        {
            if (this.TimeSalesPanel == null)
            {
                return;
            }

            this.TimeSalesPanel.Populate(new PluginParameters().Add("start", start).Add("end", end));
        }

        /// <summary>
        /// Rebuilds the window grid with five columns: a left area, a flagged column of 100, a
        /// right area, another flagged column of 100, and a final column of 100. Side widths are
        /// the given ratios times 100.
        /// </summary>
        private void NormalizeSplitterPositions(double left = 4, double right = 2)
        {
            // A NaN or default value falls back to 4 for the left side and 2 for the right side.
            // With those defaults the columns come out as 400, 100, 200, 100 and 100. A ratio of
            // 1.255 becomes 125, because the cast truncates.
            if (DoubleExtensions.IsNanOrDefault(left))
            {
                left = 4;
            }

            if (DoubleExtensions.IsNanOrDefault(right))
            {
                right = 2;
            }

            var total = 100;
            this.Window.ReinitializeGridStructure(new NativeGridDefinition
            {
                Rows = new List<NativeGridItemDefinitionDefinition>
                {
                    new NativeGridItemDefinitionDefinition(false, 100)
                },
                Columns = new List<NativeGridItemDefinitionDefinition>
                {
                    new NativeGridItemDefinitionDefinition(false,(int) (total * left)),
                    new NativeGridItemDefinitionDefinition(true,100),
                    new NativeGridItemDefinitionDefinition(false,(int)(total * right)),
                    new NativeGridItemDefinitionDefinition(true,100),
                    new NativeGridItemDefinitionDefinition(false,total)
                }
            });
        }

        private void TemplateSendCandlesReset()
        {
            if (this.TimeSalesPanel == null)
            {
                return;
            }

            // Sends DateTime.MaxValue as both start and end to reset the Time & Sales range, then
            // sets the chart's selected bar index to -1.
            this.TimeSalesPanel.Populate(new PluginParameters().Add("start", DateTime.MaxValue).Add("end", DateTime.MaxValue));
            if (this.chart.barSelectorRenderer != null)
            {
                chart.barSelectorRenderer.SelectedBarIdx = -1;
            }
        }

        /// <summary>
        /// Holds the layout ID of saved settings.
        /// </summary>
        private string PowerTradesRestoreId
        {
            get
            {
                return this.powerTradesRestoreId;
            }

            set
            {
                this.powerTradesRestoreId = value;
            }
        }

        /// <summary>
        /// Holds the PowerTrades panel.
        /// </summary>
        private IPlugin PowerTradesPanel
        {
            get
            {
                return this.powerTradesPanel;
            }

            set
            {
                this.powerTradesPanel = value;
            }
        }

        /// <summary>
        /// Designates if the panel is visible or not.
        /// </summary>
        /// <value><c>true</c> if the panel is visible otherwise, <c>false</c>.</value>
        public bool PowerTradesPanelVisible
        {
            get { return this.powerTradesPanelVisible; }
            // The flag is stored even when no panel exists yet. When the panel does exist, the
            // change is applied through Window.Invoke.
            set
            {
                this.powerTradesPanelVisible = value;

                if (this.PowerTradesPanel != null)
                {
                    this.Window.Invoke(() => this.PowerTradesPanel_Changed(value));
                }
            }
        }

        /// <summary>
        /// Shows the PowerTrades panel.
        /// </summary>
        private void ShowPowerTradesPanel()
        {
            // As with Time & Sales, a PowerTrades plugin is created only when no restore id
            // exists. It receives the chart as its only parameter.
            if (string.IsNullOrEmpty(this.PowerTradesRestoreId))
            {
                var createPluginInitialInfo = new CreatePluginInitialInfo
                {
                    Bounds = new Rectangle(100, -3000, 165, 200)
                };

                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = "PowerTradesPanel",
                    CreatePluginInitialInfo = createPluginInitialInfo,
                    CommandCallback = this.PowerTradesPanelCreatedAsync,
                    Parameters = new PluginParameters().Add("chart", this.chart)
                });
            }
        }

        /// <summary>
        /// Same flow as the Time &amp; Sales callback: a null plugin is logged, otherwise the
        /// reference is stored and SetupPowerTradesPanel runs through Window.Invoke, with
        /// exceptions logged.
        /// </summary>
        private void PowerTradesPanelCreatedAsync(IPlugin plugin)
        {
            if (plugin == null)
            {
                Core.Instance.Loggers.Log("Unable to load PowerTrades plugin for " + this.Title, LoggingLevel.Error);
                return;
            }

            try
            {
                this.PowerTradesPanel = plugin;
                this.Window.Invoke(() =>
                {
                    this.SetupPowerTradesPanel();
                });
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Shows or hides the PowerTrades window and raises "VisibilityChanged" with the same flag,
        /// so the plugin can react to its own visibility.
        /// </summary>
        private void PowerTradesPanel_Changed(bool visibility)
        {
            this.PowerTradesPanel.Window.Layout.Visible = visibility;
            this.PowerTradesPanel.RizeEvent("VisibilityChanged", visibility);
        }

        private void TemplateSendPowerTradesAreaChanged(PowerTradesArea powerTradesArea)
        {
            if (this.PowerTradesPanel != null)
            {
                this.PowerTradesPanel.RizeEvent("PowerTradesAreaChanged", powerTradesArea);
            }
        }

        /// <summary>
        /// Recalculation from the restored start time is requested only while the PowerTrades panel
        /// is visible and exists. Hidden panels are skipped.
        /// </summary>
        private void IndicatorHasBeenTemplateRestoredHandler(DateTime startTime)
        {
            if (!PowerTradesPanelVisible || this.PowerTradesPanel == null)
            {
                return;
            }

            this.PowerTradesPanel.RizeEvent("RecalculatePowerTrades", startTime);
        }

        private void IndicatorAddedRemovedEventHandler()
        {
            this.ForcePowerTradesRecalculate();
        }

        /// <summary>
        /// Unlike the restore handler, a forced recalculation ignores visibility and needs only an
        /// existing panel.
        /// </summary>
        private void ForcePowerTradesRecalculate()
        {
            if (this.PowerTradesPanel != null)
            {
                this.PowerTradesPanel.RizeEvent("ForceRecalculatePowerTrades");
            }
        }

        /// <summary>
        /// Pushes the chart's current time zone into the PowerTrades plugin through
        /// IEmbeddedChartPlugin.
        /// </summary>
        private void TimeZonePowerTrades()
        {
            if (this.PowerTradesPanel != null)
            {
                (this.PowerTradesPanel as IEmbeddedChartPlugin).TimeZone = this.chart.CurrentTimeZone;
            }
        }

        /// <summary>
        /// If the time zone of the Chart's data feed has changed, performs related updates.
        /// Used instead of RegisterTimeZoneChanged delegate, because it can be called not only in respond to
        /// time zone change: dom orders data changing causes time zone refresh.
        /// </summary>
        private void RegisterTimeZoneChange()
        {
            // The cached zone is taken from the model the first time it is empty, so that first
            // call records the zone and reports no change.
            if (this.chart == null)
            {
                return;
            }

            if (this.timeZone.IsEmpty)
            {
                this.timeZone = this.chart.Model.CurrentTimeZone;
            }

            // Chart cash item could be null if data is not received yet.
            if (this.chart.MainCashItemSeries == null || this.chart.MainCashItemSeries.CashItem == null)
            {
                return;
            }

            // When the model's zone differs from the cached one, the chart refreshes, PowerTrades
            // gets the new zone, and the cache is updated last, so the same change is not handled
            // twice.
            if (this.timeZone != this.chart.Model.CurrentTimeZone)
            {
                _ = this.timeZone;

                this.OnTimeZoneChanged();
                this.TimeZonePowerTrades();
                this.timeZone = this.chart.Model.CurrentTimeZone;
            }
        }

        /// <summary>
        /// Derived panels can override this, and by default it only refreshes the chart.
        /// </summary>
        protected virtual void OnTimeZoneChanged() => this.chart.RefreshChart();

        /// <summary>
        /// Gets the visibility status of the oe panel.
        /// </summary>
        private bool IsOeVisible => showQuickTradingToolbarButton.Checked;

        /// <summary>
        /// Designates if the panel is visible or not.
        /// </summary>
        /// <value><c>true</c> if the panel is visible otherwise, <c>false</c>.</value>
        protected internal bool ShowOe
        {
            get { return this.showOe; }
            // Every assignment, even of the current value, updates the toolbar button and, when
            // the order-entry plugin exists, toggles its visibility.
            set
            {
                this.showOe = value;
                this.SetOeVisibility(this.showOe);
            }
        }

        /// <summary>
        /// Checks the toolbar button, asks the order-entry plugin to apply its visibility through
        /// Window.Invoke, and marks the top toolbar background for redraw.
        /// </summary>
        protected void SetOeVisibility(bool visibility)
        {
            showQuickTradingToolbarButton.Checked = visibility;

            this.ShowOeSharedPanel();
            this.topToolBarRenderer?.BGisDirty();
        }

        private void ShowOeSharedPanel()
        {
            if (this.auxiliaryPlugin != null)
            {
                this.Window.Invoke(this.ToggleOEvisibility);
            }
        }

        /// <summary>
        /// Gets the width of the oe panel.
        /// </summary>
        private int OeWidth => (int)(this.auxiliaryPlugin?.GetSharedPropertyValue("size") ?? 113);

        /// <summary>
        /// Represent the quantity property.
        /// </summary>
        /// <value>The quantity.</value>
        protected double OeQuantity
        {
            // The getter reads the plugin's shared "quantity" property, or 0 without a plugin. The
            // setter compares against the cached oeQuantity field, not the getter, and skips equal
            // values before writing the property.
            get { return (double)(this.auxiliaryPlugin?.GetSharedPropertyValue("quantity") ?? 0d); }
            set
            {
                if (this.oeQuantity == value)
                {
                    return;
                }

                this.oeQuantity = value;
                this.auxiliaryPlugin?.SetSharedPropertyValue("quantity", value);
            }
        }

        /// <summary>
        /// Holds the layout ID of saved settings.
        /// </summary>
        private string RestoreOeId
        {
            get
            {
                return this.restoreOeId;
            }

            set
            {
                this.restoreOeId = value;
            }
        }

        /// <summary>
        /// Shows the panel.
        /// </summary>
        private void ShowOePanel()
        {
            // A restore id means the order-entry plugin comes from a saved layout, so no new one
            // is requested.
            if (!string.IsNullOrEmpty(this.RestoreOeId))
            {
                return;
            }

            // The initial width uses OeWidth, which is 113 at this point because no plugin exists
            // yet.
            var createPluginInitialInfo = new CreatePluginInitialInfo
            {
                Bounds = new Rectangle(100, -3000, this.OeWidth, 200)
            };

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = "OePanel",
                CreatePluginInitialInfo = createPluginInitialInfo,
                CommandCallback = this.OnPanelCreatedAsync
            });
        }

        /// <summary>
        /// Called when [OE symbol changed].
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="args">The arguments.</param>
        protected virtual void OnOESymbolChanged(IPlugin plugin, object[] args)
        {
            // Ignores the call when args is empty, when the first argument is not a Symbol, or
            // when there is no chart. The symbol is assigned only when it differs from the current
            // one.
            if (args.Length == 0 || !(args[0] is Symbol symbol) || this.chart == null)
            {
                return;
            }

            if (this.CurrentSymbol != symbol)
            {
                this.CurrentSymbol = symbol;
            }
        }

        /// <summary>
        /// Called when [OE account changed].
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="args">The arguments.</param>
        private void OnOEAccountChanged(IPlugin plugin, object[] args)
        {
            if (args.Length == 0 || this.chart == null)
            {
                return;
            }

            // Any first argument that is not an Account sets CurrentAccount to null. The
            // mouse-trading button is updated afterwards to reflect the new account.
            this.CurrentAccount = args[0] as Account;
            this.UpdateMouseTradingButton();
        }

        /// <summary>
        /// Called when [OE OrderParameters changed].
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="args">The arguments.</param>
        private void OnOEOrderParamsChanged(IPlugin plugin, object[] args)
        {
            // Only a list of SettingItem in the first argument is accepted. It is published to
            // linked panels under the OrderParameters scope.
            if (args.Any() is false || args.First() is not IList<SettingItem> orderEditableParameters)
                return;

            this.PublishLinking(LinkingScope.OrderParameters, new OrderEntryLinkingArgument { OrderParameters = orderEditableParameters });
        }

        /// <summary>
        /// Called when [OE visibility changed].
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="args">The arguments.</param>
        private void OnOEVisibilityChanged(IPlugin plugin, object[] args)
        {
            if (args.Length == 0 || this.chart == null)
            {
                return;
            }

            // The first argument must be a bool. It goes through ShowOe, so the toolbar button and
            // the plugin's visibility are updated together.
            this.ShowOe = (bool)args[0];
        }

        /// <summary>
        /// Called when [OE settings requested].
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        /// <param name="args">The arguments.</param>
        private void OnOESettingsRequested(IPlugin plugin, object[] args)
        {
            this.ShowPanelSettings("QuickTradingPanel_Settings", null);
        }

        /// <summary>
        /// Called when [panel created asynchronous].
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        private void OnPanelCreatedAsync(IPlugin plugin)
        {
            // Callback for the order-entry open request. A null plugin is logged with the panel
            // title and ignored.
            if (plugin == null)
            {
                Core.Instance.Loggers.Log("Oe creation failed. Init template: " + this.Title, LoggingLevel.Error);
                return;
            }

            try
            {
                // The plugin is stored first, so parameters saved while it was being created can
                // be applied through Populate before OeCreated runs through Window.Invoke.
                // Exceptions are logged.
                this.auxiliaryPlugin = plugin;
                if (this.pendingOeParameters != null)
                {
                    this.auxiliaryPlugin.Populate(this.pendingOeParameters);
                }

                this.Window.Invoke(this.OeCreated);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error);
            }
        }
    }
}
