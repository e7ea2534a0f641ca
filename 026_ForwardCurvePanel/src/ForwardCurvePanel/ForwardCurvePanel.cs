/*
 * Hosts the forward-curve panel, a table plugin that shows the open roots' expiry prices and their
 * premium and basis figures in a table, and plots them on a chart. Most work is driven by
 * OnAsyncTimer: it corrects symbols, consumes NeedUpdate_ChartData, and calls
 * PanelDataForProcessing, which fills the table and then calls UpdateChartData. UpdateChartData
 * either rebuilds every series from settings_roots or updates existing points in place. Menu,
 * dialog and chart handlers change ForwardCurveSettings or the roots, then raise the flag, update
 * the chart directly, or start a history reload. OnLayoutUpdated arranges the toolbar, tabs, table
 * and chart according to PanelViewType.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.BusinessObjects;
    using global::ForwardCurvePanel.Presentation;

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    public sealed partial class ForwardCurvePanel : TablePlugin
    {
        private const string grouppanelTabTitle_general = "1. General";
        private const string grouppanelTabTitle_premiumDiscount = "2. Premium/Discount";
        private const string grouppanelTabTitle_basis = "3. Basis";
        private const string groupPanelTabTitle_historicalData = "4. Historical data";

        /// <summary>
        /// Number of leading table columns before the first expiry column; the rest of the panel
        /// uses the literal 3 for this offset.
        /// </summary>
        private const int expDateColumnOffset = 3;

        /// <summary>
        /// Values of the view-type combo items; MnuPanelViewType_ItemSelected casts the selected
        /// value to ForwardCurvePanelViewType.
        /// </summary>
        private const int viewType_horizontal = 0;
        private const int viewType_chart = 1;
        private const int viewType_table = 2;

        /// <summary>
        /// Default multiplier for the chart row height in UpdateGridStructure.
        /// </summary>
        private const double defaultChartRatio = 1d;

        /// <summary>
        /// Height of the tab strip. The table's top margin is one less, so the table overlaps the
        /// strip by one pixel.
        /// </summary>
        private const int headerHeight = 19;

        private const string btnBurgerGlyph = "\uE966";

        /// <summary>
        /// Filled by Localize and returned by GetErrorText.
        /// </summary>
        private string stringGeneral;
        private string stringPremiumDiscount;
        private string stringBasis;
        private string stringHistoricalData;

        /// <summary>
        /// WindowOpenSettings passes this object to the settings view. The timer path and the
        /// AssignCloses worker both read it.
        /// </summary>
        private ForwardCurveSettings ForwardCurveSettings = new ForwardCurveSettings();

        /// <summary>
        /// Non-null while a history load runs; ReloadHistoricalData sets it and AssignCloses clears
        /// it.
        /// </summary>
        private Task thAssignCloses;
        private CancellationTokenSource CancellationTokenSource;

        /// <summary>
        /// Re-entry guard for PanelDataForProcessing.
        /// </summary>
        private bool isProcessing;

        /// <summary>
        /// Describes the plugin to the platform: its key, localized title, short name, sort
        /// position, and a panel window that accepts drops.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = PluginKeys.ForwardCurvePanelGuid,
                Title = loc.key(LocKeys.ForwardCurvePanel_Title),
                Group = (PluginGroup)1,
                ShortName = PluginKeys.ForwardCurvePanelShortName,
                SortIndex = 20,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    AllowDrop = true,
                    BrowserUsageType = (BrowserUsageType)2
                },
                CustomProperties = new Dictionary<string, object>()
                {
                    { PluginKeys.PluginCustomPropertyName, true }
                }
            };
        }

        public override Size DefaultSize
        {
            get
            {
                // Three units wide and two units tall.
                return new Size(UnitSize.Width * 3, UnitSize.Height * 2);
            }
        }

        private ForwardCurveRootItem selectedRootItem;
        /// <summary>
        /// Setting a root syncs every tab's Selected flag, enables the history button only when a
        /// root is selected, and requests a full rebuild. UpdateLayout runs only when selection
        /// changes between none and some. Example: switching from one root to another skips it.
        /// </summary>
        private ForwardCurveRootItem SelectedRootItem
        {
            get
            {
                return selectedRootItem;
            }
            set
            {
                bool layoutChanged = (selectedRootItem == null && value != null) || (selectedRootItem != null && value == null);
                selectedRootItem = value;
                // Before the tab renderer exists, only the field and the rebuild flag change.
                if (groupPanelTabsRenderer != null)
                {
                    foreach (var item in groupPanelTabsRenderer.Items)
                    {
                        if (item is ToolBarRendererGroupPanelItem tab)
                        {
                            tab.Selected = tab.Tag == selectedRootItem;
                        }
                    }
                    thButto.Enabled = SelectedRootItem != null;
                    groupPanelTabsRenderer.BGisDirty();
                }
                NeedUpdate_ChartData = true;
                if (layoutChanged)
                {
                    UpdateLayout();
                }
            }
        }

        private ForwardCurvePanelViewType panelViewType;
        internal ForwardCurvePanelViewType PanelViewType
        {
            get
            {
                return panelViewType;
            }
            private set
            {
                panelViewType = value;
            }
        }

        /// <summary>
        /// All open roots; their order sets the order of chart series and the saved selected index.
        /// </summary>
        private readonly ForwardCurveRootItems settings_roots = new ForwardCurveRootItems();

        private string processingText;
        /// <summary>
        /// Once the toolbar label exists, setting this also updates the label and redraws the
        /// toolbar.
        /// </summary>
        public string ProcessingText
        {
            get
            {
                return processingText;
            }
            set
            {
                processingText = value;
                if (thLabel != null)
                {
                    thLabel.Text = value;
                    topToolBarRenderer?.BGisDirty();
                }
            }
        }

        /// <summary>
        /// Request for a full rebuild. OnAsyncTimer reads and clears it before processing, so a
        /// flag raised during a pass is handled on the next tick.
        /// </summary>
        private bool NeedUpdate_ChartData;

        private void UpdateRootSymbols()
        {
            settings_roots?.CorrectSymbolsFromParameters();
        }

        /// <summary>
        /// A full build runs when fullUpdate is set or no series exist yet; otherwise existing
        /// points are updated in place. After either path, the Y format, the read-only state, the
        /// history labels and the renderer's series are refreshed.
        /// </summary>
        public void UpdateChartData(bool fullUpdate = false)
        {
            try
            {
                if (fullUpdate || ChartXYSeries == null)
                {
                    // Collects the distinct expiry-date ticks of all roots and sorts them, and a
                    // point's x is its date's index in that list, so all roots share one axis.
                    // Example: root A with d1 and d3 and root B with d2 and d3 give x of 0 and 2
                    // for A, and 1 and 2 for B.
                    var dates = new List<long>();

                    for (int i = 0; i < settings_roots.Roots.Count; i++)
                    {
                        var root = settings_roots.Roots[i];
                        for (int j = 0; j < root.ExpDates.Count; j++)
                        {
                            if (!dates.Contains(root.ExpDates[j].ExpDate.Ticks))
                            {
                                dates.Add(root.ExpDates[j].ExpDate.Ticks);
                            }
                        }
                    }
                    dates.Sort();
                    // This local shadows the field until the assignments below, so a failure
                    // mid-build leaves all four previous series untouched.
                    var ChartXYSeries = new ForwardCurveTerceraChartXYSeries(dates);
                    for (int i = 0; i < dates.Count; i++)
                    {
                        // One point per date plus padding points at x = −1 and x = count. Example:
                        // 3 dates give points at −1, 0, 1, 2 and 3.
                        ChartXYSeries.data.Add(new TerceraXYSeriesData(i, 0));
                    }
                    ChartXYSeries.data.Add(new TerceraXYSeriesData(dates.Count, 0));
                    ChartXYSeries.data.Insert(0, new TerceraXYSeriesData(-1, 0));

                    var chartRootSeries = new List<ForwardCurveTerceraChartXYSeries>();
                    var chartRootSeriesFairPrice = new List<ForwardCurveTerceraChartXYSeries>();
                    var chartRootSeriesIndicators = new List<List<ForwardCurveTerceraChartXYSeries>>();

                    for (int i = 0; i < settings_roots.Roots.Count; i++)
                    {
                        var root = settings_roots.Roots[i];

                        var chartRootSeriesPrices = new ForwardCurveTerceraChartXYSeries(dates)
                        {
                            Tag = root
                        };
                        chartRootSeriesPrices.text = root.FullName;
                        var chartRootSeriesFairPricePrices = new ForwardCurveTerceraChartXYSeries(dates);
                        var chartRootSeriesPricesIndicator1 = new ForwardCurveTerceraChartXYSeries(dates);
                        var chartRootSeriesPricesIndicator2 = new ForwardCurveTerceraChartXYSeries(dates);
                        var chartRootSeriesPricesIndicator3 = new ForwardCurveTerceraChartXYSeries(dates);

                        for (int j = 0; j < root.ExpDates.Count; j++)
                        {
                            var expDate = root.ExpDates[j];

                            // Points marked invalid by GetBasisPremiumValue are left out of all
                            // five series together, which keeps the series aligned.
                            int xi = dates.IndexOf(expDate.ExpDate.Ticks);
                            (bool valid, double y1, double y2, double y3, double y4, double y5) = GetBasisPremiumValue(root, expDate, j);

                            if (valid)
                            {
                                double y1Chart = y1, y2Chart = y2;
                                // An expiry without a symbol still gets points, with NaN for price
                                // and fair price, so every series keeps one point per valid
                                // expiry.
                                if (expDate.Symbol == null)
                                {
                                    y1Chart = y2Chart = double.NaN;
                                }
                                chartRootSeriesPrices.data.Add(
                                    new TerceraXYSeriesModifyableData(xi, y1Chart)
                                    {
                                        AllowModifying = expDate.ItemType == ForwardCurveExpDateItemType.Custom,
                                        Tag = expDate, // for modifying
                                        xStr = expDate.Name,
                                        yStr = expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(y1Chart)
                                    });
                                chartRootSeriesFairPricePrices.data.Add(new TerceraXYSeriesModifyableData(xi, y2Chart)
                                {
                                    yStr = expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(y2Chart)
                                });

                                chartRootSeriesPricesIndicator1.data.Add(new TerceraXYSeriesModifyableData(xi, y3)
                                {
                                    yStr = expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(y3)
                                });
                                chartRootSeriesPricesIndicator2.data.Add(new TerceraXYSeriesModifyableData(xi, y4)
                                {
                                    yStr = expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(y4)
                                });
                                chartRootSeriesPricesIndicator3.data.Add(new TerceraXYSeriesModifyableData(xi, y5)
                                {
                                    yStr = expDate.Symbol == null ? string.Empty : expDate.Symbol.FormatPrice(y5)
                                });
                            }
                        }
                        chartRootSeries.Add(chartRootSeriesPrices);
                        chartRootSeriesFairPrice.Add(chartRootSeriesFairPricePrices);
                        var indicatorSeries = new List<ForwardCurveTerceraChartXYSeries>()
                        {
                            chartRootSeriesPricesIndicator1,
                            chartRootSeriesPricesIndicator2,
                            chartRootSeriesPricesIndicator3
                        };
                        chartRootSeriesIndicators.Add(indicatorSeries);
                    }
                    this.ChartXYSeries = ChartXYSeries;
                    this.ChartXYSeriesPrices = chartRootSeries;
                    this.ChartXYSeriesFairPrice = chartRootSeriesFairPrice;
                    this.ChartXYSeriesIndicators = chartRootSeriesIndicators;
                }
                else
                {
                    // The in-place path finds each expiry's point by its Tag; an expiry without a
                    // point from the full build requests one. Structural changes must therefore go
                    // through a full rebuild via NeedUpdate_ChartData.
                    for (int i = 0; i < settings_roots.Roots.Count; i++)
                    {
                        var root = settings_roots.Roots[i];
                        if (root.IsValidState)
                        {
                            for (int j = 0; j < root.ExpDates.Count; j++)
                            {
                                var expDate = root.ExpDates[j];
                                if (expDate.Symbol != null)
                                {
                                    (var valid, double y1, double y2, double y3, double y4, double y5) = GetBasisPremiumValue(root, expDate, j);

                                    if (valid)
                                    {
                                        // The index k found in the price series is reused for the
                                        // fair-price and history series; this works because the
                                        // full build appends to all five together. A missing point
                                        // requests a full rebuild and skips this expiry.
                                        int k = ChartXYSeriesPrices[i].data.FindIndex(point => point is TerceraXYSeriesModifyableData && point.Tag == (object)expDate);
                                        if (k < 0)
                                        {
                                            NeedUpdate_ChartData = true;
                                            continue;
                                        }
                                        // A point that is being dragged keeps its y, so live data
                                        // does not overwrite the drag; the other series still
                                        // update.
                                        if (!((TerceraXYSeriesModifyableData)ChartXYSeriesPrices[i].data[k]).IsModifyingNow)
                                        {
                                            ChartXYSeriesPrices[i].data[k].y = y1;
                                            ChartXYSeriesPrices[i].data[k].yStr = expDate.Symbol.FormatPrice(y1);
                                        }
                                        ChartXYSeriesFairPrice[i].data[k].y = y2;
                                        ChartXYSeriesFairPrice[i].data[k].yStr = expDate.Symbol.FormatPrice(y2);

                                        ChartXYSeriesIndicators[i][0].data[k].y = y3;
                                        ChartXYSeriesIndicators[i][0].data[k].yStr = expDate.Symbol.FormatPrice(y3);
                                        ChartXYSeriesIndicators[i][1].data[k].y = y4;
                                        ChartXYSeriesIndicators[i][1].data[k].yStr = expDate.Symbol.FormatPrice(y4);
                                        ChartXYSeriesIndicators[i][2].data[k].y = y5;
                                        ChartXYSeriesIndicators[i][2].data[k].yStr = expDate.Symbol.FormatPrice(y5);
                                    }
                                }
                            }
                        }
                    }
                }

                // precision is the largest variable-tick precision among expiries that have a last
                // price, and never less than 1. It sets the Y format in price mode.
                int precision = 1;

                foreach (var root in settings_roots.Roots)
                {
                    foreach (var expdate in root.ExpDates)
                    {
                        if (expdate.Symbol != null && !double.IsNaN(expdate.Symbol.Last))
                        {
                            var tick = expdate.Symbol.FindVariableTick(expdate.Symbol.Last);
                            if (tick != null)
                            {
                                precision = Math.Max(precision, tick.Precision);
                            }
                        }
                    }
                }
                if (ForwardCurveSettings.CurveType == ForwardCurvePanelCurveType.TermStructure)
                {
                    // Term structure values use a percent format.
                    ChartRenderer.YCustomFormat = $"0.00#########%";
                }
                else
                {
                    ChartRenderer.YCustomFormat = TradingPlatform.PresentationLayer.Renderers.Chart.FormatStringGenerator.GetFormatWithPrecision(precision, "0.#");
                }

                // Chart points can be modified only in Prices input mode.
                ChartRenderer.ReadOnly = ForwardCurveSettings.InputData != ForwardCurvePanelInputData.Prices;

                // One flag per root, in the same order as the series lists.
                var showFairPrice = new List<bool>();
                foreach (var root in settings_roots.Roots)
                {
                    showFairPrice.Add(root.ShowFairPrice);
                }

                ChartRenderer.History1Label = Core.Instance.TimeUtils.GetFormatedDate(ForwardCurveSettings.HistoryDate1);
                ChartRenderer.History2Label = Core.Instance.TimeUtils.GetFormatedDate(ForwardCurveSettings.HistoryDate2);
                ChartRenderer.History3Label = Core.Instance.TimeUtils.GetFormatedDate(ForwardCurveSettings.HistoryDate3);

                ChartRenderer.UpdateSeries(ChartXYSeries, ChartXYSeriesPrices, ChartXYSeriesFairPrice, ChartXYSeriesIndicators, showFairPrice);

                // Only full updates rescale the axes.
                if (fullUpdate)
                {
                    ChartRenderer.ResetScales((AxisTypes)7);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// After base populates, symbols are corrected, a full rebuild is requested, and history is
        /// reloaded for every root.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            settings_roots.CorrectSymbolsFromParameters();
            NeedUpdate_ChartData = true;
            ReloadHistoricalData(null);
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            try
            {
                // The toolbar takes 30 px only when it is shown.
                int toolBarHeight = ShowToolBar ? 30 : 0;

                bool noTabs = settings_roots.Roots.Count == 0;

                if (topToolBarRenderer != null)
                {
                    topToolBarRenderer.Layout.Margin = new NativeThickness(3, NonClientMargin.Top, 3, 0);
                    topToolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                    topToolBarRenderer.Layout.Height = toolBarHeight;
                }

                if (noTapsMessageLabelRenderer != null)
                {
                    noTapsMessageLabelRenderer.Layout.Visible = PanelViewType == ForwardCurvePanelViewType.Horizontal && !noTabs;
                }

                if (table != null && groupPanelTabsRenderer != null)
                {
                    NativeThickness thickness = new NativeThickness(3, headerHeight - 1, 3, 3);
                    table.Layout.Margin = thickness;
                    groupPanelTabsRenderer.Layout.Margin = new NativeThickness(3, 0, 3, 0);
                    groupPanelTabsRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                    groupPanelTabsRenderer.Layout.Height = headerHeight;

                    // Horizontal view puts the table and tabs in row 3; Table view spans them over
                    // rows 1 to 3; any other view hides them. With no roots open, they are hidden
                    // in every view.
                    if ((PanelViewType == ForwardCurvePanelViewType.Horizontal || PanelViewType == ForwardCurvePanelViewType.Table) && !noTabs)
                    {
                        table.Layout.Visible = true;
                        groupPanelTabsRenderer.Visible = true;
                        if (PanelViewType == ForwardCurvePanelViewType.Horizontal)
                        {
                            table.Layout.RowSpan = 1;
                            table.Layout.Row = 3;
                            groupPanelTabsRenderer.Layout.RowSpan = 1;
                            groupPanelTabsRenderer.Layout.Row = 3;
                        }
                        else
                        {
                            table.Layout.RowSpan = 3;
                            table.Layout.Row = 1;
                            groupPanelTabsRenderer.Layout.RowSpan = 3;
                            groupPanelTabsRenderer.Layout.Row = 1;
                        }
                    }
                    else
                    {
                        table.Layout.Visible = false;
                        groupPanelTabsRenderer.Visible = false;
                    }
                }

                if (ChartRenderer != null)
                {
                    // The bottom margin is −1 while roots are open and 3 when none are. Horizontal
                    // view with roots puts the chart in row 1; otherwise it spans rows 1 to 3.
                    ChartRenderer.Layout.Margin = new NativeThickness(3, 0, 3, noTabs ? 3 : -1);
                    if ((PanelViewType == ForwardCurvePanelViewType.Horizontal || PanelViewType == ForwardCurvePanelViewType.Chart) || noTabs)
                    {
                        ChartRenderer.Layout.Visible = true;
                        if (PanelViewType == ForwardCurvePanelViewType.Horizontal && !noTabs)
                        {
                            ChartRenderer.Layout.RowSpan = 1;
                            ChartRenderer.Layout.Row = 1;
                        }
                        else
                        {
                            ChartRenderer.Layout.RowSpan = 3;
                            ChartRenderer.Layout.Row = 1;
                        }
                    }
                    else
                    {
                        ChartRenderer.Layout.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        public override void OnAsyncTimer()
        {
            try
            {
                // The expiry limit is applied on every tick before processing.
                settings_roots?.CorrectSymbolsFromParameters(ForwardCurveSettings.LimitExpDatesAmount);

                // The flag is cleared before processing, so a request raised during the pass
                // survives to the next tick.
                bool fullUpdate = NeedUpdate_ChartData;
                NeedUpdate_ChartData = false;

                PanelDataForProcessing(fullUpdate);

                blinking = !blinking;

                // Brushes are created from the current theme on every tick, so colours follow
                // theme changes.
                var SuccessBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SuccessColor);
                var WarningBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.WarningColor);

                // While a load runs, the glyph alternates with blinking in the warning colour;
                // otherwise it stays steady in the success colour.
                if (thAssignCloses != null)
                {
                    thButto.Glyph = blinking ? null : PluginKeys.HistoryButtonGlyph;
                    thButto.FontBrushActive = WarningBrush;
                }
                else
                {
                    thButto.Glyph = PluginKeys.HistoryButtonGlyph;
                    thButto.FontBrushActive = SuccessBrush;
                }

                // The button is drawn active while any history date is enabled.
                thButto.Active = ForwardCurveSettings.HistoryDate1Enabled || ForwardCurveSettings.HistoryDate2Enabled || ForwardCurveSettings.HistoryDate3Enabled;

                // Shows the first reloading root and its percent, or an empty string when no root
                // is reloading.
                ProcessingText = settings_roots?.Roots.FirstOrDefault(x => x.IsReloading) is ForwardCurveRootItem root
                    ? $"{root.FullName}... {root.ReloadingPercent}%"
                    : string.Empty;

                topToolBarRenderer.BGisDirty();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            // Column 0's back colour follows the theme's primary back colour.
            if (table != null)
            {
                table.columns[0].BackColor = Application.Instance.Themes.SelectedTheme.PrimaryBackColor;
            }
        }

        /// <summary>
        /// The history load is cancelled so the worker stops at its next per-contract check; the
        /// toolbar, chart and roots are disposed before base.
        /// </summary>
        public override void Dispose()
        {
            topToolBarRenderer?.Dispose();

            CancellationTokenSource?.Cancel();

            ChartRenderer?.Dispose();

            settings_roots?.Dispose();

            base.Dispose();
        }
        /// <summary>
        /// Every label goes into column 1 of its row buffer. History row labels are not set here,
        /// because PanelDataForProcessing appends the dates to them on each pass.
        /// </summary>
        public override void Localize()
        {
            stringGeneral = loc._(LocKeys.ForwardCurveName_grouppanelTabTitle_general, application: PluginKeys.GetLocKey());
            stringPremiumDiscount = loc._(LocKeys.ForwardCurveName_grouppanelTabTitle_premiumDiscount, application: PluginKeys.GetLocKey());
            stringBasis = loc._(LocKeys.Indicator_thBasis, application: PluginKeys.GetLocKey());
            stringHistoricalData = loc._(LocKeys.ForwardCurveName_grouppanelTabTitle_historicalData, application: PluginKeys.GetLocKey());

            thBurger.Text = loc._(LocKeys.Indicator_thRoot, application: PluginKeys.GetLocKey()).ToUpper();
            thButto.Text = loc._(LocKeys.ForwardCurveName_button, application: PluginKeys.GetLocKey()).ToUpper();

            table.NoDataMessage = loc._(LocKeys.Indicator_noOpenTabsMessage, application: PluginKeys.GetLocKey());

            ((ForwardCurveTableItem)rThExpirationDateValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thExpiry, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThDaysToExpirationValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thExpiryW, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThSpotValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thSpot, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThTValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thT, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThThetaValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thTheta, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThFairPriceValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thFairPrice, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThPriceValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thPrice, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThPremiumValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thPremium, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThPremiumPercentValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thPremiumPercent, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThPremiumPercentPAValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thPremiumPercentPA, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThBasisValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thBasis, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThBasisPercentValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thBasisPercent, application: PluginKeys.GetLocKey());
            ((ForwardCurveTableItem)rThBasisPercentPAValue.item).BufferValue[1] = loc._(LocKeys.Indicator_thBasisPercentPA, application: PluginKeys.GetLocKey());
        }

        /// <summary>
        /// Curve type and input data change the plotted values, so both request a full rebuild,
        /// while a view-type change only re-lays out the panel.
        /// </summary>
        private void MnuCurveType_ItemSelected()
        {
            ForwardCurveSettings.CurveType = (ForwardCurvePanelCurveType)(int)mnuCurveType.SelectedItem.Value;
            NeedUpdate_ChartData = true;
        }
        private void BtnButton_MouseClick(ToolBarRendererBaseItem btn)
        {
            OpenSymbolLookup();
        }
        private void MnuPanelViewType_ItemSelected()
        {
            PanelViewType = (ForwardCurvePanelViewType)(int)mnuPanelViewType.SelectedItem.Value;
            UpdateLayout();
        }
        private void MnuInputData_ItemSelected()
        {
            ForwardCurveSettings.InputData = (ForwardCurvePanelInputData)(int)mnuInputData.SelectedItem.Value;
            NeedUpdate_ChartData = true;
        }

        /// <summary>
        /// Opens the panel settings view 355 px right of and 55 px below the window's top-left
        /// corner, passing ForwardCurveSettings itself.
        /// </summary>
        private void thBurger_MouseClick(ToolBarRendererBaseItem btn)
        {
            Window.InvokeAsync(WindowOpenSettings);
        }
        private bool WindowOpenSettings()
        {
            var pos = Window.Bounds;
            var defpos = new Point(pos.Left + 355, pos.Top + 55);
            PluginParameters parameters = new PluginParameters()
                .Add(PluginKeys.DefaultPositionTypeParameterName, NativeWindowDefaultPositionType.SpecifiedByParent)
                .Add(PluginKeys.DefaultPositionParameterName, defpos)
                .Add(PluginKeys.SettingsParameterName, ForwardCurveSettings);

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = PluginKeys.ForwardCurveSettingsViewControllerGuid,
                Parameters = parameters
            });

            return true;
        }

        /// <summary>
        /// Combo values are the enum integers, which the Settings setter matches with Value.Equals.
        /// </summary>
        private List<ComboItem> GetCurveTypeComboItems()
        {
            return new List<ComboItem> {
                    new ComboItem(loc.key(LocKeys.Indicator_thPrice), (int)ForwardCurvePanelCurveType.Price),
                    new ComboItem(loc.key(LocKeys.PanelView_termStructure), (int)ForwardCurvePanelCurveType.TermStructure)
                };
        }

        private List<ComboItem> GetPanelViewTypeComboItems()
        {
            return new List<ComboItem> {
                    new ComboItem(loc.key(LocKeys.PanelView_horizontal), viewType_horizontal),
                    new ComboItem(loc.key(LocKeys.PanelView_chart), viewType_chart),
                    new ComboItem(loc.key(LocKeys.PanelView_table), viewType_table)
                };
        }

        private List<ComboItem> GetInputDataComboItems()
        {
            return new List<ComboItem> {
                    new ComboItem(loc.key(LocKeys.InputData_prices), (int)ForwardCurvePanelInputData.Prices),
                    new ComboItem(loc.key(LocKeys.InputData_fairPrice), (int)ForwardCurvePanelInputData.SettlementType),
                    new ComboItem(loc.key(LocKeys.InputData_secondContractSpread), (int)ForwardCurvePanelInputData.SecondContractSpread),
                    new ComboItem(loc.key(LocKeys.InputData_thirdContractSpread), (int)ForwardCurvePanelInputData.ThirdContractSpread)
                };
        }

        /// <summary>
        /// Produces the name followed by the formatted date in parentheses.
        /// </summary>
        private static string GetNameWithDate(string name, DateTime date)
        {
            return $"{name} ({Core.Instance.TimeUtils.GetFormatedDate(date)})";
        }
        /// <summary>
        /// Maps four error keys to strings stored by Localize. Any other key gives an empty string,
        /// and before Localize runs the result is null.
        /// </summary>
        private string GetErrorText(string errorKey)
        {
            switch (errorKey)
            {
                case PluginKeys.ErrorMixedPrimCurrency:
                    return stringGeneral;
                case PluginKeys.ErrorMixedConnection:
                    return stringPremiumDiscount;
                case PluginKeys.ErrorMixedSymType:
                    return stringBasis;
                case PluginKeys.ErrorUnknownRoot:
                    return stringHistoricalData;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// History dates are held in ForwardCurveSettings, so applying settings also reloads
        /// history for all roots.
        /// </summary>
        private void OnSettingsApplied()
        {
            NeedUpdate_ChartData = true;
            ReloadHistoricalData(null);
        }

        private void OnHistoryReloadRequested()
        {
            ReloadHistoricalData(null);
        }

        /// <summary>
        /// Tags that are not roots are ignored.
        /// </summary>
        private void OnRootCloseRequested(object tag)
        {
            if (tag is ForwardCurveRootItem root)
            {
                CloseTab(root);
            }
        }

        private void OnRootSettingsRequested(object tag)
        {
            if (tag is ForwardCurveRootItem root)
            {
                OpenContractSettings(root);
            }
        }

        /// <summary>
        /// Handles a drag edit on the chart. y is in plotted units, so term structure values are
        /// converted to a price first; the price is rounded to tick size, and an in-place update is
        /// enough because the expiry set has not changed.
        /// </summary>
        private void ChartRenderer_ValueModified(TerceraStyledModifyableYAxisLineRenderer line, TerceraXYSeriesModifyableData xydata)
        {
            if (xydata.Tag is ForwardCurveExpDateItem expDate)
            {
                double price = xydata.y;
                if (ForwardCurveSettings.CurveType == ForwardCurvePanelCurveType.TermStructure)
                {
                    price = expDate.GetPriceFromBasis(price);
                }
                expDate.SetPrice(expDate.Symbol.RoundPriceToTickSize(price));
                UpdateChartData(false);
            }
        }

        /// <summary>
        /// Builds a four-row grid whose second row height is 100 × chartRatio. Example: a ratio of
        /// 1.5 gives 150, and a NaN or default ratio falls back to 1, giving 100.
        /// </summary>
        private void UpdateGridStructure(double chartRatio = defaultChartRatio)
        {
            if (chartRatio.IsNanOrDefault())
            {
                chartRatio = 1;
            }
            int rowHeight = 100;
            Window.ReinitializeGridStructure(new NativeGridDefinition()
            {
                Rows = new List<NativeGridItemDefinitionDefinition>()
                {
                    new NativeGridItemDefinitionDefinition(true, 100),
                    new NativeGridItemDefinitionDefinition(false, (int)(rowHeight * chartRatio)),
                    new NativeGridItemDefinitionDefinition(true, 100),
                    new NativeGridItemDefinitionDefinition(false, rowHeight)
                },
                Columns = new List<NativeGridItemDefinitionDefinition>()
                {
                    new NativeGridItemDefinitionDefinition(false, 100)
                }
            });
        }
    }
}
