/*
 * Runs the chart panel's lifecycle: restoring state from plugin parameters, localizing toolbar
 * tooltips, reporting connection dependencies, exporting data, reacting to model notifications,
 * laying out child windows and tearing down. Populate feeds saved parameters into the chart model
 * (aggregation, range, overlays, indicators), then rebuilds the range and style combos from what
 * the model allows. Model_ModelItemChanged routes model notifications to toolbar, title and combo
 * updates, and publishes aggregation and range changes to linked panels. OnLayoutUpdated places
 * the chart, side panels, order entry window and separators on a five-column grid, sizing their
 * margins from toolbar, sidebar and order entry visibility.
 */
namespace ChartPanel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using TradingPlatform.BusinessLayer;
    using System.Collections;
    using System.Security.Cryptography;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.Plugins.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.LadderView;
    using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General;

    public partial class ChartPanel : Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin, ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, ISupportGlobalRefreshAndReloadHistory
    {
        /// <summary>
        /// Re-applies translated tooltips to each toolbar control and asks the chart, sidebar and
        /// volume analysis bar to localize themselves; the timeframe label is rebuilt from the
        /// current aggregation as well.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            ((ChartBase)this.chart)?.Localize();
            this.showSideBarButton.Tooltip = loc._("Show sidebar", null, this.ApplicationId);
            this.styleController.Tooltip = loc._("Style", null, this.ApplicationId);
            this.rangeController.Tooltip = loc._("Range", null, this.ApplicationId);
            this.rangeController.Localize(this.PluginInfo.FolderName);
            this.mouseTradingButtonViewController.Tooltip = loc._("Toggle mouse trading", null, this.ApplicationId);
            this.enabledKeyBoardTradingButtonItem.Tooltip = loc._("Toggle keyboard/mouse trading", null, this.ApplicationId);
            this.quickOEButtonViewController.Tooltip = loc._("Quick Order Entry", null, this.ApplicationId);
            this.endofbarButtonViewController.Tooltip = loc._("End of bar mode", null, this.ApplicationId);
            this.showVolAnalysisToolbarButton.Tooltip = loc._("Volume Analysis", null, this.ApplicationId);
            this.showQuickTradingToolbarButton.Tooltip = loc._("Quick trading", null, this.ApplicationId);
            this.eventTradingButtonViewController.Tooltip = loc._("Toggle quick trading", null, this.ApplicationId);
            this.sidebarManager.Localize();
            this.VolumeAnalisisBar.Localize();
            this.UpdateAggregationText();
            this.styleController.Localize(this.PluginInfo.FolderName);
        }
        /// <summary>
        /// Collects connection ids from every non-indicator overlay's symbol plus the current
        /// symbol, including the history symbol each one maps to for the current aggregation
        /// period, then merges them with the base plugin's dependency.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            List<string> connectionsState = new List<string>();
            // Indicators are excluded; every other overlay contributes the symbol of its data
            // provider.
            var symbols = this.chart.Overlays.Where(a => !(a is IndicatorBase)).Select(overlay => overlay.DataProvider.Symbol).ToList();
            if(this.CurrentSymbol != null)
            {
                symbols.Add(this.CurrentSymbol);
            }
            foreach(var symbol in symbols)
            {
                connectionsState.AddRange(symbol.GetConnectionStateDependency().DependentConnectionsIds);
                // History can come from a different symbol mapped for the aggregation's period, so
                // that symbol's connections are added too.
                if(Core.Instance.SymbolsMapping.TryGetHistorySymbol(symbol, this.CurrentHistoryAggregation.GetPeriod, out var historySymbol))
                {
                    connectionsState.AddRange(historySymbol.GetConnectionStateDependency().DependentConnectionsIds);
                }
            }
            var dependency = base.GetConnectionStateDependency();
            // With no symbols, or symbols with no connections, the base dependency is returned
            // untouched, keeping its own behavior.
            if(connectionsState.Count == 0)
            {
                return dependency;
            }

            if(dependency.DependentConnectionsIds != null)
            {
                connectionsState.AddRange(dependency.DependentConnectionsIds);
            }

            // Example: an overlay on connection A, the current symbol on A with its history mapped
            // to B, and a base dependency on C give the ids A, B, C once each after Distinct,
            // combined under the And behavior.
            return new ConnectionDependency()
            {
                Behavior = ConnectionDependencyBehavior.And,
                DependentConnectionsIds = connectionsState.Distinct().ToArray()
            };
        }
        /// <summary>
        /// Applies saved plugin parameters to the chart; any exception is logged and swallowed
        /// rather than rethrown, and the finally block always restores undo/redo and refresh.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            try
            {
                // Undo/redo is turned off so the state restored here is not recorded as user
                // commands; it is turned back on in the finally block.
                this.chart.CommandProcessor.IsUndoRedoAllowed = false;
                // Refresh is held while aggregation, range and overlays are applied, so the chart
                // redraws once instead of after each step. If an exception is thrown before it is
                // cleared below, the finally block clears it together with restoring undo/redo.
                this.chart.Controller.SuspendRefreshChart = true;
                this.symbolController?.Populate();
                base.Populate(args);
                this.chart.windowsContainer.LayoutWindows();
                // Only a HistoryAggregation value is applied; a missing parameter or a value of
                // another type leaves the model's aggregation as it is.
                HistoryAggregation prop = args?.GetParam(Constants.HistoryAggregation) as HistoryAggregation;
                if(prop != null)
                {
                    this.chart.Model.Aggregation = prop;
                }

                {
                    // A saved range is stored as a DateTime and matched to the first allowed
                    // range, in enumeration order, whose From is at or before it. Example: with
                    // ranges enumerated as "from 1 day ago" then "from 7 days ago" and a saved
                    // date 3 days ago, the first fails and the second is set; if none match, the
                    // range stays unchanged.
                    object obj = args?.GetParam(Constants.RestoreChartRange);
                    if(obj is DateTime range)
                    {
                        foreach(DateTimeRange item in chart.Model.GetAllowedRanges().Values)
                        {

                            if(item.From <= range)
                            {
                                chart.Model.SetRange(item);
                                break;
                            }
                        }
                    }
                }

                {
                    object obj = args?.GetParam(Constants.SelectedIndicator);
                    // A non-string parameter becomes null; null and empty names skip the lookup,
                    // which matches indicator names exactly.
                    this._shouldCreateIndicator = obj as string;
                    if(_shouldCreateIndicator != null && !string.IsNullOrEmpty(this._shouldCreateIndicator))
                    {
                        this.SelectedIndicatorInfo = Core.Instance.Indicators.All.FirstOrDefault(indicatorInfo => indicatorInfo.Name == this._shouldCreateIndicator);
                        if(this.SelectedIndicatorInfo != null)
                        {
                            // Creating the indicator waits until the chart raises
                            // AllLoadingFinished, so it is built after loading rather than during
                            // Populate.
                            this.chart.AllLoadingFinished += this.CreateIndicator;
                        }
                    }
                }


                if(args?.ContainsKey(Constants.EndOfBarReplay) == true)
                {
                    // The whole parameter set is kept when the EndOfBarReplay key is present; the
                    // key's value is not inspected here.
                    this.endOfBarSavedData = args;
                }

                // Overlays populate only after aggregation and range have been applied to the
                // model.
                foreach (var item in chart.Overlays)
                {
                    item.Populate();
                }

                // The timeframe text and both combos are rebuilt from the model once its
                // aggregation and range are restored, so they show the restored values.
                this.UpdateAggregationText();
                this.SetupRangesComboitems();
                this.SetupTFComboitems();

                // Refresh resumes here, before the title, trading status, chart type and indicator
                // steps below.
                this.chart.Controller.SuspendRefreshChart = false;
                this.UpdateTitle();
                // The handler is called with the current status directly, so its state matches
                // without waiting for a status change event.
                this.Core_TradingStatusChanged(Core.Instance.TradingStatus);

                this.Model_CurrentChartTypeChanged();
                // Saved indicators arrive as indicator info mapped to its settings list; each pair
                // is added to the chart in turn.
                var dict = args?.GetParam(Constants.CurrentIndicators) as IDictionary<IndicatorInfo, IList<SettingItem>>;
                if(dict != null)
                {
                    foreach (var item in dict)
                    {
                        this.chart.AddIndicator(item.Key, false, item.Value, null, true);
                    }
                }

                this.chart.CheckIndicatorsAvailability();
            }
            catch(Exception exception)
            {
                Core.Instance.Loggers.Log(exception);
            }
            finally
            {
                // On success refresh is already resumed; this line matters when an exception
                // skipped the earlier reset.
                this.chart.Controller.SuspendRefreshChart = false;
                this.chart.CommandProcessor.IsUndoRedoAllowed = true;
            }
        }
        #region export data

        /// <summary>
        /// Checks the rules manager for "ExportData" on the current symbol and shows an error and
        /// stops on any status other than OK. Otherwise it opens the exported-data plugin, owned by
        /// this panel, with the exporter as its parameter; failures are logged at Error level.
        /// </summary>
        protected override void ExportData()
        {
            try
            {
                if (Core.Instance.RulesManager.IsAllowed("ExportData", CurrentSymbol).Status != TradingOperationStatus.OK)
                {
                    Application.Instance.Notifications.ShowError(Strings.TradingRestrictedDueToRulesManager, null);
                    return;
                }
                // Collectors are refreshed before the exporter is handed over, so the opened
                // plugin gets the chart's current data.
                chartDataExporter.UpdateCollectors();
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = Strings.ExportedData,
                    Owner = this,
                    Parameters = new PluginParameters().Add(Constants.ExportPluginData, chartDataExporter)
                });
            }
            catch (Exception error)
            {
                Core.Instance.Loggers.Log(error, Strings.ExportFailed, LoggingLevel.Error);
            }
        }
        #endregion
        /// <summary>
        /// Rebuilds the range combo from the model's allowed ranges, using each key as text and the
        /// DateTimeRange as value. The item equal to the model's range is selected, otherwise the
        /// first item; with no allowed ranges the selection is null.
        /// </summary>
        private void SetupRangesComboitems()
        {
            if(this.rangeController == null)
            {
                return;
            }
            this.rangeController.Items.Clear();
            ComboItem foundItem = null;
            List<ComboItem> items = new List<ComboItem>();
            foreach (var item in chart.Model.GetAllowedRanges())
            {
                var newComboItem = new ComboItem(item.Key, item.Value);
                items.Add(newComboItem);
                if (item.Value == this.chart.Model.Range)
                {
                    foundItem = newComboItem;
                }
            }
            this.rangeController.Items = items;
            this.rangeController.SelectedItem = foundItem ?? items.FirstOrDefault();
        }
        /// <summary>
        /// Rebuilds the style combo from the model's allowed chart drawing types, each shown by its
        /// description, then selects the model's current type and relocalizes the combo.
        /// </summary>
        private void SetupTFComboitems()
        {
            if(this.tfController == null)
            {
                return;
            }

            this.styleController.Items.Clear();
            var items = new List<ComboItem>();
            var availableChartStyles = this.chart.Model.GetAllowedStyles();
            // A null style list leaves the combo empty, which disables it below.
            if(availableChartStyles != null)
            {
                foreach (var item in availableChartStyles)
                {
                    items.Add(new ComboItem(item.GetDescription(), item));
                }
            }
            this.styleController.Items = items;
            this.SelectCurrentStyle();
            this.styleController.Localize(this.PluginInfo.FolderName);
            // The combo is disabled with zero or one style, since there is nothing to switch to;
            // two or more enable it.
            if(this.styleController.Items == null || this.styleController.Items.Count <= 1)
            {
                this.styleController.Enabled = false;
            }
            else
            {
                this.styleController.Enabled = true;
            }
        }

        /// <summary>
        /// Dispatches model change notifications to the matching toolbar, title and combo updates;
        /// unknown item types are ignored.
        /// </summary>
        protected virtual void Model_ModelItemChanged(MvcModelItemBase<ModelDataType> item)
        {
            switch (item.ItemType)
            {
                // After the local toolbar reflects the new aggregation, the value is published to
                // linked panels under the aggregation scope.
                case ModelDataType.AggregationChanged:
                    this.UpdateAggregationText();
                    this.UpdateTitle();
                    this.UpdateToolbarState();
                    this.UpdateTimeLeftTbControllerValue();

                //Chart linking
                this.PublishLinking(new HistoryAggregationLinkingScope(), this.CurrentHistoryAggregation);
                    break;
                case ModelDataType.ChartType:
                    this.SetupTFComboitems();
                    break;
                case ModelDataType.SymbolChanged:
                    this.UpdateTitle();
                    this.UpdateToolbarState();
                    this.UpdateTimeLeftTbControllerValue();
                    // The latency observer is switched to the model's new symbol whenever one
                    // exists.
                    if (this.dataLatencyObserver != null)
                    {
                        this.dataLatencyObserver.CurrentSymbol = this.chart.Model.Symbol;
                    }
                    break;
                case ModelDataType.SymbolDataProviderChanged:
                    this.UpdateTitle();
                    break;
                // The range case mirrors aggregation: the combo and toolbar update first, then the
                // new range is published under the range linking scope.
                case ModelDataType.RangeChanged:
                    this.SelectCurrentRange();
                    this.UpdateToolbarState();
                    this.UpdateTimeLeftTbControllerValue();

                //Chart linking
                this.PublishLinking(new HistoryRangeLinkingScope(), this.chart.Model.Range);
                    break;
                case ModelDataType.Styles:
                    this.IntervalResolveVisualWrapper();
                    this.IntervalResolveLogicalWrapper();
                    break;
                case ModelDataType.CurrentChartType:
                    this.Model_CurrentChartTypeChanged();
                    break;
                // StyleChanged and InvalidBars take the same refresh path as CurrentChartType.
                case ModelDataType.StyleChanged:
                case ModelDataType.InvalidBars:
                    this.Model_CurrentChartTypeChanged();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns early without a model or when the range combo has no items; otherwise selects
        /// the item equal to the model's range (null if none) and calls BGisDirty on the top
        /// toolbar renderer.
        /// </summary>
        private void SelectCurrentRange()
        {
            if(this.chart?.Model == null || this.rangeController?.Items == null || !this.rangeController.Items.Any())
            {
                return;
            }
            this.rangeController.SelectedItem = rangeController.Items.FirstOrDefault(x => x.Value == this.chart.Model.Range);
            this.topToolBarRenderer.BGisDirty();
        }
        /// <summary>
        /// The timeframe label shows the aggregation's ToString text; it is left unchanged when
        /// there is no aggregation or no timeframe controller.
        /// </summary>
        private void UpdateAggregationText()
        {
            if(this.tfController == null)
            {
                return;
            }

            if (CurrentHistoryAggregation != null)
            {
                tfController.Text = CurrentHistoryAggregation.ToString();
            }
        }
        /// <summary>
        /// Selects the style item whose value, cast to ChartDrawingType, equals the model's
        /// CurrentType; with no match the selection becomes null.
        /// </summary>
        private void SelectCurrentStyle()
        {
            if(this.chart == null || this.chart.Model == null || this.styleController == null || this.styleController.Items == null)
            {
                return;
            }
            this.styleController.SelectedItem = this.styleController.Items.FirstOrDefault(x => (ChartDrawingType)x.Value == this.chart.Model.CurrentType);
        }
        private void Model_CurrentChartTypeChanged()
        {
            // With no current chart type there is nothing to redraw, so the refresh is skipped.
            if(this.CurrentChartType == null)
            {
                return;
            }

            // CurrentChartType is the model's own drawing type (the style command sets it); a
            // refresh follows so the chart shows it.
            this.chart.RefreshChart(false);
        }
        /// <summary>
        /// Only a selected combo item whose value is a DateTimeRange is applied; it goes through
        /// the chart's command processor, the same one whose undo/redo Populate toggles.
        /// </summary>
        protected virtual void SelectHistoryRange()
        {
            var comboItem = this.rangeController;
            if (comboItem?.SelectedItem is ComboItem { Value: DateTimeRange range })
            {
                var cmd = new SetRangeChartCommand(this.chart, value: range);
                this.chart.CommandProcessor.ExecuteCommand(cmd);
            }
        }
        /// <summary>
        /// Caches the current symbol's settings, unhooks chart, order entry, latency and core event
        /// handlers, disposes owned renderers and the chart, then disposes the base plugin last.
        /// </summary>
        public override void Dispose()
        {
            if (CurrentSymbol != null)
            {
                // Settings are stored under the current symbol key, replacing any earlier entry
                // for it.
                this.SettingsForSymbolCacheActive[this.CurrentSymbol] = this.SettingsForSymbol;
            }

            if(this.chart != null)
            {
                // The clipboard handler is detached before the chart is disposed below.
                this.chart.ClipboardTextReady -= this.Chart_CopyClusterProfileToClipboard;
            }

            this.chart?.Dispose();
            this.auxiliaryPlugin?.UnSubscribeEvent(Constants.OE_Selected_Symbol_Changed, this.OnOESymbolChanged);
            this.auxiliaryPlugin?.UnSubscribeEvent(Constants.OE_Properties_Changed, this.Oe_OnPropertiesChanged);
            this.auxiliaryPlugin?.UnSubscribeEvent(Constants.OE_Open_Invoke, this.Oe_OnOpenInvoke);
            this.sidebarManager?.Dispose();
            this.VolumeAnalisisBar?.Dispose();
            this.topToolBarRenderer?.Dispose();
            if(this.dataLatencyObserver != null)
            {
                this.dataLatencyObserver.OnStateChanged -= this.DelayStateChanged;
                this.dataLatencyObserver.Dispose();
            }
            Core.Instance.OnTradingStatusChanged -= this.Oe_OnTradingStatusChanged;
            Core.Instance.CustomAccountPropertiesProvider.ParametersChanged -= this.UpdateMouseTradingButton;
            base.Dispose();
        }

        /// <summary>
        /// Lays the panel out on a five-column grid: the chart always sits in column 0, Power
        /// Trades in column 2, and Time &amp; Sales in column 2 or 4; the toolbar and the visible
        /// volume analysis bar each take 30 units.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            int panelCount = 0;
            bool isVolAnalBarVisible = VolumeAnalisisBar != null ? VolumeAnalisisBar.Visible : false;
            int toolbarHeight = ShowToolBar ? 30 : 0;
            int bottomToolbarHeight = isVolAnalBarVisible ? 30 : 0;

            if (this.CaptionRenderer != null)
            {
                this.CaptionRenderer.Layout.ColumnSpan = 5;
            }

            //PowerTradesPanel
            if(this.PowerTradesPanelVisible && this.PowerTradesPanel != null)
            {
                this.PowerTradesPanel.Window.Layout.Column = 2;
                // With Time & Sales also shown, Power Trades spans one column; otherwise it spans
                // 5 - 2 = 3 columns to the grid's end.
                this.PowerTradesPanel.Window.Layout.ColumnSpan = this.TimeSalesVisible ? 1 : 5 - this.PowerTradesPanel.Window.Layout.Column;

                // Side panels start one unit below the toolbar and get one extra unit at the
                // bottom when the volume analysis bar is visible.
                var bottom = bottomToolbarHeight + (isVolAnalBarVisible ? 1 : 0);
                this.PowerTradesPanel.Window.Layout.Margin = base.NonClientMargin.Add(0d, toolbarHeight + 1, 0d, bottom);
                panelCount++;
            }
            //TimeSales
            if(this.TimeSalesVisible && this.TimeSalesPanel != null)
            {
                if(this.PowerTradesPanelVisible)
                {
                    this.TimeSalesPanel.Window.Layout.Column = 4;
                }
                else
                {
                    this.TimeSalesPanel.Window.Layout.Column = 2;
                }
                // The span runs to the grid's end: column 4 gives 1 column, column 2 gives 3.
                this.TimeSalesPanel.Window.Layout.ColumnSpan = 5 - this.TimeSalesPanel.Window.Layout.Column;

                var bottom = bottomToolbarHeight + (isVolAnalBarVisible ? 1 : 0);
                this.TimeSalesPanel.Window.Layout.Margin = base.NonClientMargin.Add(0d, toolbarHeight + 1, 0d, bottom);
                panelCount++;
            }
            if (this.chart != null)
            {
                this.chart.Layout.Column = 0;
                this.chart.Layout.ColumnSpan = 1;
                // Without either side panel the chart spans all five columns.
                if (!this.TimeSalesVisible && !this.PowerTradesPanelVisible)
                {
                    this.chart.Layout.ColumnSpan = 5;
                }

                // The order entry width is reserved on the right by default; left alignment moves
                // it into the left margin next to the sidebar. Example: width 200 with sidebar
                // shown gives left 230 and right 0 when left-aligned, and left 30 and right 200
                // when right-aligned.
                var oeWidth = this.ShowOe ? this.OeWidth : 0;
                var sideBarWidth = this.ShowSideBar ? 30 : 0;
                var oeRight = oeWidth;
                if (this.OeAlignment == OeAlignment.Left)
                {
                    oeRight = 0;
                    sideBarWidth += oeWidth;
                }

                var margin = base.NonClientMargin.Add(sideBarWidth, toolbarHeight, oeRight, bottomToolbarHeight); 
                this.chart.Layout.Margin = margin;
            }

            if (this.topToolBarRenderer != null)
            {
                this.topToolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.topToolBarRenderer.Layout.Margin = base.NonClientMargin;
                this.topToolBarRenderer.Layout.Height = 30.0;
                this.topToolBarRenderer.Padding = new NativeThickness(5.0, 5.0, 5.0, 5.0);
            }

            var marginPanels = base.NonClientMargin.Add(0d, toolbarHeight, 0d, bottomToolbarHeight);  
            sidebarManager?.OnLayoutUpdated(marginPanels, isVolAnalBarVisible);
           
            // The order entry window is shifted past the sidebar only when it is left-aligned.
            var offsetX = OeAlignment == OeAlignment.Right ? 0 : ShowSideBar ? 30 : 0;
            var marginOE = base.NonClientMargin.Add(offsetX, toolbarHeight, 0d, bottomToolbarHeight);
            if (auxiliaryPlugin?.Window?.Layout != null)
            {
                this.auxiliaryPlugin.Window.Layout.Margin = marginOE;
                this.auxiliaryPlugin.Window.Layout.HorizontalAlignment = OeAlignment == OeAlignment.Right ? NativeHorizontalAlignment.Right : NativeHorizontalAlignment.Left;
                this.auxiliaryPlugin.Window.Layout.Width = OeWidth;
                this.auxiliaryPlugin.Window.Layout.Column = this.chart.Layout.Column;
                this.auxiliaryPlugin.Window.Layout.ColumnSpan = this.chart.Layout.ColumnSpan;
            }

            INativeControl[] separators = new INativeControl[] { this.firstPanelSeparator, this.secondPanelSeparator };
            // Separator i is shown only when more than i side panels are visible: one panel shows
            // the first separator, two show both.
            for (int i = 0; i < separators.Length; i++)
            {
                separators[i].Layout.Visible = panelCount > i;
                separators[i].Layout.Margin = new NativeThickness(0, toolbarHeight + base.NonClientMargin.Top, 0, bottomToolbarHeight + base.NonClientMargin.Bottom);
            }

            this.VolumeAnalisisBar?.OnLayoutUpdated(NonClientMargin, 5);
        }
    }
}
