/*
 * Draws an options analytics chart. The chart plots profit and loss, or one Greek, of a set of
 * positions against the underlier's price. It can add a second overlay curve and up to five
 * what-if curves, and sits below a toolbar that picks the chart type and opens the overlay and
 * what-if popups. Changes of chart type, overlay, what-if parameters, theme or restored colour
 * settings all end in UpdateChartData. That method pulls fresh inputs through
 * RequestChartCalculationsData, samples prices around the last price and hands positional series
 * lists to the chart. The static pricing helpers sum values over the positions for one price and
 * are also used by the hover info window. Initialize must run before the property setters, because
 * the setters write into the chart and toolbar it creates.
 */
using global::OptionAnalyticsPanel.AdditionalScreens.OptionAnalyticsPopupScreen.Screens;
using global::OptionAnalyticsPanel.Business;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.OptionsAnalyserChart;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace OptionAnalyticsPanel.InnerRenderers
{
    /// <summary>
    /// Owns one OptionsAnalyserChart and one ToolBarRenderer, both created in Initialize; Visible,
    /// layout placement and Dispose are forwarded to both so they behave as one panel.
    /// </summary>
    public class AnalyticsRenderer : GroupRenderer
    {
        /// <summary>
        /// Glyph used by every button built in AddButton, which draws it in glyph-icon mode.
        /// </summary>
        private const string HedgeIcon = "\ue966";
        /// <summary>
        /// Backing fields for the three chart-selection properties; assign through the properties
        /// so the combo, the overlay button and the chart stay in step.
        /// </summary>
        private OptionAnalyticsChartType chartType;
        private OptionAnalyticsChartType overlayType;
        private bool overlayEnabled;
        /// <summary>
        /// Null until Initialize, which is why AddControl and Dispose check it while the colour
        /// setters and OnThemeChanged do not.
        /// </summary>
        private OptionsAnalyserChart chartInstance;
        private ToolBarRenderer tools;
        private ToolbarRendererComboBoxItem chartTypeCombo;
        private ToolBarRendererButtonItem whatIfButton;
        private ToolBarRendererButtonItem overlayDropDown;
        /// <summary>
        /// Fixed toolbar row height in pixels; it is added to the chart height in Size and applied
        /// to the toolbar layout in AddControl.
        /// </summary>
        internal const int DefaultToolbarHeight = 27;
        /// <summary>
        /// Replaced with a fresh instance in Initialize; UpdateChartData reads its Enabled flag,
        /// WhatIfType, FixedValue and Lines on every call.
        /// </summary>
        private WhatIfParameters whatIfParameters;
        /// <summary>
        /// Colour fields mirror what was pushed to the chart so the Settings getter can read the
        /// values back.
        /// </summary>
        private Color deltaColor;
        private Color gammaColor;
        private Color thetaColor;
        private Color vegaColor;
        private Color rhoColor;
        private Color pnlColor;
        private Color intristicColor;
        /// <summary>
        /// Supplies the current inputs (positions, underlier, strike range, pricing model, rate and
        /// IV price type) at the moment of each update. With no handler, or a handler returning
        /// null, UpdateChartData and the info window return without changing anything.
        /// </summary>
        public event Func<ChartCalculationsData> RequestChartCalculationsData;
        public OptionAnalyticsChartType ChartType
        {
            get => chartType;
            set
            {
                // Runs when the value changes or when the combo has nothing selected, so the first
                // assignment can sync an empty combo even if the value equals the field's default.
                // If the combo's ValueChanged handler sets the same value back, both conditions
                // are false and the call stops here.
                if ((chartType != value) || chartTypeCombo?.SelectedItem == null)
                {
                    chartType = value;
                    // Touches the combo only when it disagrees, selecting the item whose integer
                    // Value matches the enum; no match leaves the selection null.
                    if ((chartTypeCombo?.SelectedItem == null) || ((int)chartTypeCombo?.SelectedItem?.Value != (int)value))
                        chartTypeCombo.SelectedItem = XYChartsHelper.GetComboViewItems().FirstOrDefault(i => i.Value.Equals((int)value));
                    // Default arguments reset both the axis scales and the overlay fit, so the
                    // axes re-fit to the new curve.
                    UpdateChartData();
                }
            }
        }
        public OptionAnalyticsChartType OverlayType
        {
            get => overlayType;
            set
            {
                // There is no combo to sync here; the overlay button's label is rebuilt from the
                // title of the matching combo item, and is left unchanged when no item matches.
                if (overlayType != value)
                {
                    overlayType = value;
                    var item = XYChartsHelper.GetComboViewItems().FirstOrDefault(i => i.Value.Equals((int)value));
                    if (item != null)
                        overlayDropDown.Text = loc._("ANALYTICS_OVERLAY").ToUpper() + " : " + item.Title + " ". ToString();
                    // Keeps the main chart's scales but re-fits the overlay window to the new
                    // curve; BGisDirty makes the toolbar redraw the new label.
                    UpdateChartData(resetScale: false, resetOverlay: true);
                    tools.BGisDirty();
                }
            }
        }
        /// <summary>
        /// Reported height includes the toolbar row above the chart, e.g. a chart 400 pixels high
        /// gives 427.
        /// </summary>
        public override Size Size => new Size(chartInstance.Bounds.Width, chartInstance.Bounds.Height + DefaultToolbarHeight);
        public bool OverlayEnabled
        {
            get => overlayEnabled;
            set
            {
                // There is no change check, so every assignment redraws the button and recomputes
                // the series, including the false assignment in Initialize.
                overlayEnabled = value;
                // The button's Active state mirrors the flag, and active buttons use the
                // success-colour brush set in OnThemeChanged.
                overlayDropDown.Active = overlayEnabled;
                tools.BGisDirty();
                UpdateChartData(resetScale: false, resetOverlay: true);
            }
        }
        public override bool Visible
        {
            get => base.Visible;
            set
            {
                // Both child controls are shown or hidden with this renderer, because AddControl
                // lays them out separately.
                base.Visible = value;
                chartInstance.Layout.Visible = value;
                tools.Layout.Visible = value;
            }
        }
        public WhatIfParameters WhatIfParameters
        {
            get => whatIfParameters;
            set
            {
                // Value must not be null, because its Enabled flag is read right after the update
                // to light the what-if button. Scales and overlay fit are kept, so what-if curves
                // are compared on the same axes.
                whatIfParameters = value;
                UpdateChartData(resetScale: false, resetOverlay: false);
                whatIfButton.Active = value.Enabled;
                tools.BGisDirty();
            }
        }
        public Color DeltaColor
        {
            get => deltaColor;
            set
            {
                // Each colour setter only stores the value and pushes it to the chart without
                // rebuilding series; series colours are read through GetSeriesColor on the next
                // UpdateChartData.
                deltaColor = value;
                chartInstance.DeltaColor = value;
            }
        }
        public Color GammaColor
        {
            get => gammaColor;
            set
            {
                gammaColor = value;
                chartInstance.GammaColor = value;
            }
        }
        public Color ThetaColor
        {
            get => thetaColor;
            set
            {
                thetaColor = value;
                chartInstance.ThetaColor = value;
            }
        }
        public Color VegaColor
        {
            get => vegaColor;
            set
            {
                vegaColor = value;
                chartInstance.VegaColor = value;
            }
        }
        public Color RhoColor
        {
            get => rhoColor;
            set
            {
                rhoColor = value;
                chartInstance.RhoColor = value;
            }
        }
        public Color PnLColor
        {
            get => pnlColor;
            set
            {
                pnlColor = value;
                chartInstance.PnLColor = value;
            }
        }
        public Color IntristicColor
        {
            get => intristicColor;
            set
            {
                intristicColor = value;
                chartInstance.IntristicColor = value;
            }
        }
        /// <summary>
        /// Builds nothing itself; all children are created in Initialize.
        /// </summary>
        public AnalyticsRenderer(INativeWindow window) : base(window)
        {
        }
        /// <summary>
        /// Creates the chart and toolbar first, then applies defaults through the setters. The
        /// order matters: ChartType writes to the combo, and OverlayType and OverlayEnabled write
        /// to the overlay button and toolbar, so all of them must exist first.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            whatIfParameters = new WhatIfParameters();
            // The chart starts with one empty XY series, and its no-data text is set to the
            // localised loading message.
            chartInstance = new OptionsAnalyserChart(Window.CreateRenderingControl("AnalyticsContainer"), new List<ChartBaseSeries>() { new TerceraChartXYSeries() });
            // The chart calls back here to fill its hover info window with values at the cursor
            // price.
            chartInstance.OnCalculateOptionInfoWindow += OnCalculateOptionInfoWindow;
            chartInstance.OnThemeChanged();
            chartInstance.NoDataMessage = loc._("LOADING");
            chartInstance.NoDataDescription = loc._("PLEASE WAIT");
            tools = new ToolBarRenderer(Window.CreateRenderingControl("AnalyticsToolbarUI"));
            tools.Initialize();
            tools.Padding = new NativeThickness(5, 3, 0, 2);
            // The combo's items are the same list that ChartType, OverlayType and the overlay
            // label search by integer Value.
            tools.AddItem(chartTypeCombo = new ToolbarRendererComboBoxItem
            {
                Height = 20,
                Width = 95,
                TextCorrectionY = -2,
                Padding = 5,
                HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left,
                Items = XYChartsHelper.GetComboViewItems()
            });
            tools.AddItem(new ToolBarRendererSeparatorItem { Padding = 5, Size = 20, StartCoord = 3 });
            // Both buttons come from AddButton; the fields keep references so their Active state,
            // brushes and label can be updated later.
            tools.AddItem(overlayDropDown = AddButton(loc.key("ANALYTICS_OVERLAY")));
            tools.AddItem(whatIfButton = AddButton(loc.key("ANALYTICS_WHATIF")));
            // Both buttons open the same popup plugin, and the screen type tells it which page to
            // show.
            overlayDropDown.OnMouseClick += (r) => AddButton_OnMouseClick(r, OptionAnalyticsPopupScreenType.Overlay);
            whatIfButton.OnMouseClick += (r) => AddButton_OnMouseClick(r, OptionAnalyticsPopupScreenType.WhatIf);
            // Defaults are a PL chart with a Delta overlay switched off. Each of these setters
            // calls UpdateChartData, which returns early while no RequestChartCalculationsData
            // handler is attached.
            ChartType = OptionAnalyticsChartType.PL;
            OverlayType = OptionAnalyticsChartType.Delta;
            OverlayEnabled = false;
            // Greek colours are fixed, while PL and intrinsic colours come from the theme and are
            // set again in OnThemeChanged. These run after the setters above, so any series built
            // during those calls took the default colour.
            DeltaColor = Color.FromArgb(137, 3, 159);
            GammaColor = Color.FromArgb(232, 186, 68);
            ThetaColor = Color.FromArgb(245, 0, 97);
            VegaColor = Color.FromArgb(0, 165, 148);
            RhoColor = Color.FromArgb(44, 187, 50);
            PnLColor = Application.Instance.Themes.SelectedTheme.InfoColor;
            IntristicColor = Application.Instance.Themes.SelectedTheme.DangerColor;
            // Subscribed last, so the initial ChartType assignment, which sets the combo's
            // selection, does not come back through this handler.
            chartTypeCombo.ValueChanged += ChartTypeCombo_ValueChanged;
        }
        public override void OnThemeChanged()
        {
            // PL and intrinsic colours are overwritten with the new theme's info and danger
            // colours, replacing any values restored from settings.
            base.OnThemeChanged();
            PnLColor = Application.Instance.Themes.SelectedTheme.InfoColor;
            IntristicColor = Application.Instance.Themes.SelectedTheme.DangerColor;
            // The null checks allow for buttons that do not exist yet; chartInstance and tools
            // below are used unchecked, so this needs Initialize to have run.
            if (whatIfButton != null)
                whatIfButton.FontBrushActive = new SolidBrush(Application.Instance.Themes.SelectedTheme.SuccessColor);
            if (overlayDropDown != null)
                overlayDropDown.FontBrushActive = new SolidBrush(Application.Instance.Themes.SelectedTheme.SuccessColor);
            chartInstance.OnThemeChanged();
            tools.OnThemeChanged();
            // Recomputes so new series take the theme colours, keeping scales and overlay fit.
            UpdateChartData(resetScale: false, resetOverlay: false);
        }
        private void AddButton_OnMouseClick(ToolBarRendererBaseItem item, OptionAnalyticsPopupScreenType screenType)
        {
            // Converts the button's top-left corner to screen coordinates and anchors the popup
            // below the button, 55 pixels to the left; a button at screen (300, 200) with height
            // 20 opens the popup at (245, 220). The local named loc hides the localisation helper
            // for the rest of this method.
            var pt = tools.PointToScreen(item.ClientRectangle.Location.X, item.ClientRectangle.Location.Y);
            var loc = new Point(pt.X - 55, pt.Y + item.ClientRectangle.Height);
            // The renderer passes itself as the popup parameter together with the screen type, and
            // passes the location under a separate key.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = global::OptionAnalyticsPanel.AdditionalScreen.OptionAnalyticsPopupScreen.NAME,
                Parameters = new PluginParameters(PluginParameters.PARAMETER, new OptionAnalyticsPopupParameters { Parameter = this, ScreenType = screenType })
                    .Add(global::OptionAnalyticsPanel.AdditionalScreen.OptionAnalyticsPopupScreen.LocationPopupParameterKey, loc)
            });
        }
        /// <summary>
        /// Casts the selected item's integer Value back to the enum; the ChartType setter then
        /// recomputes the chart.
        /// </summary>
        private void ChartTypeCombo_ValueChanged() => ChartType = (OptionAnalyticsChartType)chartTypeCombo.SelectedItem.Value;
        public override IList<SettingItem> Settings
        {
            get
            {
                // Starts from the base settings and appends two groups; the nameof keys used here
                // are exactly what the setter looks up, so renaming a property changes the stored
                // key.
                var items = base.Settings;
                // Selection state is persisted but hidden from the settings screen.
                items.Add(new SettingItemGroup("General", new List<SettingItem>
                {
                   new SettingItemInteger(nameof(ChartType), (int)ChartType){ VisibilityMode = VisibilityMode.Hidden},
                   new SettingItemInteger(nameof(OverlayType), (int)OverlayType) { VisibilityMode = VisibilityMode.Hidden},
                   new SettingItemBoolean(nameof(OverlayEnabled), OverlayEnabled) { VisibilityMode = VisibilityMode.Hidden},
                }));
                // All colour items share one separator group, labelled with the localised COLORS
                // text.
                var colorsSeparator = new SettingItemSeparatorGroup(loc._("COLORS"), 100);
                items.Add(new SettingItemGroup("Colors", new List<SettingItem>()
                {
                   new SettingItemColor(nameof(PnLColor), PnLColor){ Text = loc._("PL"), SeparatorGroup = colorsSeparator },
                   new SettingItemColor(nameof(IntristicColor), IntristicColor){ Text = loc._("INTRINSIC VALUE"), SeparatorGroup = colorsSeparator },
                   new SettingItemColor(nameof(DeltaColor), DeltaColor){ Text = loc._("DELTA"), SeparatorGroup = colorsSeparator },
                   new SettingItemColor(nameof(GammaColor), GammaColor){ Text = loc._("GAMMA"), SeparatorGroup = colorsSeparator },
                   new SettingItemColor(nameof(ThetaColor), ThetaColor) { Text = loc._("THETA"), SeparatorGroup = colorsSeparator },
                   new SettingItemColor(nameof(VegaColor), VegaColor) { Text = loc._("VEGA"), SeparatorGroup = colorsSeparator },
                   new SettingItemColor(nameof(RhoColor), RhoColor) { Text = loc._("RHO"), SeparatorGroup = colorsSeparator }
                }));
                return items;
            }
            set
            {
                // Every group and item is optional: a missing group, a group value that is not a
                // List of SettingItem, or a missing or differently typed item is skipped and the
                // current value kept.
                base.Settings = value;
                var generalsGroup = value.GetItemByName("General") as SettingItemGroup;
                if (generalsGroup != null)
                {
                    var settingsList = generalsGroup.Value as List<SettingItem>;
                    if (settingsList != null)
                    {
                        // Values go through the properties, so ChartType, OverlayType and
                        // OverlayEnabled each trigger their own UpdateChartData; a stored integer
                        // with no matching combo item leaves the combo selection null.
                        var chartTypeSettings = settingsList.GetItemByName(nameof(ChartType)) as SettingItemInteger;
                        if (chartTypeSettings != null)
                            ChartType = (OptionAnalyticsChartType)(int)chartTypeSettings.Value;
                        var overlayTypeSettings = settingsList.GetItemByName(nameof(OverlayType)) as SettingItemInteger;
                        if (overlayTypeSettings != null)
                            OverlayType = (OptionAnalyticsChartType)(int)overlayTypeSettings.Value;
                        var overlayEnabledSettings = settingsList.GetItemByName(nameof(OverlayEnabled)) as SettingItemBoolean;
                        if (overlayEnabledSettings != null)
                            OverlayEnabled = (bool)overlayEnabledSettings.Value;
                    }
                }
                var colorsGroup = value.GetItemByName("Colors") as SettingItemGroup;
                if (colorsGroup != null)
                {
                    var settingsList = colorsGroup.Value as List<SettingItem>;
                    if (settingsList != null)
                    {
                        // Colour setters do not recompute, so one UpdateChartData after all the
                        // colours re-colours the series in a single pass.
                        var intristicColor = settingsList.GetItemByName(nameof(IntristicColor)) as SettingItemColor;
                        if (intristicColor != null)
                            IntristicColor = (Color)intristicColor.Value;
                        var pnlColor = settingsList.GetItemByName(nameof(PnLColor)) as SettingItemColor;
                        if (pnlColor != null)
                            PnLColor = (Color)pnlColor.Value;
                        var deltaColor = settingsList.GetItemByName(nameof(DeltaColor)) as SettingItemColor;
                        if (deltaColor != null)
                            DeltaColor = (Color)deltaColor.Value;
                        var gammaColor = settingsList.GetItemByName(nameof(GammaColor)) as SettingItemColor;
                        if (gammaColor != null)
                            GammaColor = (Color)gammaColor.Value;
                        var thetaColor = settingsList.GetItemByName(nameof(ThetaColor)) as SettingItemColor;
                        if (thetaColor != null)
                            ThetaColor = (Color)thetaColor.Value;
                        var vegaColor = settingsList.GetItemByName(nameof(VegaColor)) as SettingItemColor;
                        if (vegaColor != null)
                            VegaColor = (Color)vegaColor.Value;
                        var rhoColor = settingsList.GetItemByName(nameof(RhoColor)) as SettingItemColor;
                        if (rhoColor != null)
                            RhoColor = (Color)rhoColor.Value;
                        // Runs only when the Colors list was read; it keeps the scales and re-fits
                        // the overlay.
                        UpdateChartData(resetScale: false, resetOverlay: true);
                    }
                }
            }
        }
        /// <summary>
        /// Places the toolbar and the chart in the same grid cell from the given position. The
        /// toolbar is pinned to the top at a fixed height with its own ToolbarMargin, while the
        /// chart uses Margin. Either child is skipped while it is still null before Initialize.
        /// </summary>
        internal void AddControl(global::OptionAnalyticsPanel.Layout.PanelPosition item)
        {
            if (tools != null)
            {
                tools.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                tools.Layout.Height = DefaultToolbarHeight;
                tools.Layout.Row = item.Row;
                tools.Layout.RowSpan = item.RowSpan;
                tools.Layout.Margin = item.ToolbarMargin;
                tools.Layout.Column = item.Column;
                tools.Layout.ColumnSpan = item.ColumnSpan;
            }
            if (chartInstance != null)
            {
                chartInstance.Layout.Margin = item.Margin;
                chartInstance.Layout.Column = item.Column;
                chartInstance.Layout.ColumnSpan = item.ColumnSpan;
                chartInstance.Layout.Row = item.Row;
                chartInstance.Layout.RowSpan = item.RowSpan;
            }
        }
        public override void Dispose()
        {
            // Disposes the two children created in Initialize; the null-conditional calls let this
            // run before Initialize too.
            base.Dispose();
            chartInstance?.Dispose();
            tools?.Dispose();
        }
        /// <summary>
        /// Rebuilds every series from scratch. resetScale resets all axes, and resetOverlay re-fits
        /// the overlay window. Any exception is logged and not rethrown.
        /// </summary>
        public void UpdateChartData(bool resetScale = true, bool resetOverlay = true)
        {
            try
            {
                // Series are created before the data request, so colours come from the current
                // properties; only PL gets a second series, for intrinsic value.
                var mainSeries = new TerceraChartXYSeries() { color = GetSeriesColor(ChartType) };
                TerceraChartXYSeries positionSeries = null;
                if (ChartType == OptionAnalyticsChartType.PL)
                    positionSeries = new TerceraChartXYSeries() { color = IntristicColor };
                var overlayMainSeries = new TerceraChartXYSeries() { color = GetSeriesColor(OverlayType) };
                TerceraChartXYSeries overlayPositionSeries = null;
                if (OverlayType == OptionAnalyticsChartType.PL)
                    overlayPositionSeries = new TerceraChartXYSeries() { color = IntristicColor };
                // When overlay and main types match, overlay values are copied instead of
                // recomputed; OverlayVisible below hides the overlay in that case.
                var isSameChartTypes = OverlayType == ChartType;
                // Five what-if series, in the main chart's colour; line k of the what-if
                // parameters writes to series k.
                var whatIfSeries = new TerceraChartXYSeries[5];
                for (int k = 0; k < 5; k++)
                    whatIfSeries[k] = new TerceraChartXYSeries() { color = GetSeriesColor(ChartType) };
                // A null result returns before anything on the chart is touched.
                var calculationData = RequestChartCalculationsData?.Invoke();
                if (calculationData == null)
                    return;
                // With no positions, both lists are replaced by empty series so old curves
                // disappear; scales and base price are left untouched.
                if (calculationData.Positions.Count == 0)
                {
                    chartInstance.UpdateSeries(new List<ChartBaseSeries>()
                    {
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                    });
                    chartInstance.UpdateOverlaySeries(new List<ChartBaseSeries>()
                    {
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries(),
                        new TerceraChartXYSeries()
                    });
                    return;
                }
                // True only when there is exactly one position, it is not an option, and the type
                // is Gamma, Rho, Theta or Vega. For the main chart this hides the time line and
                // volatility renderers; for the overlay it hides the overlay.
                bool isChartPriceIndependent = (ChartType == OptionAnalyticsChartType.Gamma
                    || ChartType == OptionAnalyticsChartType.Rho
                    || ChartType == OptionAnalyticsChartType.Theta
                    || ChartType == OptionAnalyticsChartType.Vega)
                    && calculationData.Positions.Count == 1 && calculationData.Positions[0].Symbol.SymbolType != SymbolType.Options;
                bool isOverlayPriceIndependent = (OverlayType == OptionAnalyticsChartType.Gamma
                    || OverlayType == OptionAnalyticsChartType.Rho
                    || OverlayType == OptionAnalyticsChartType.Theta
                    || OverlayType == OptionAnalyticsChartType.Vega)
                    && calculationData.Positions.Count == 1 && calculationData.Positions[0].Symbol.SymbolType != SymbolType.Options;
                var underlier = calculationData.Underlier;
                var minStrike = calculationData.MinStrike;
                var maxStrike = calculationData.MaxStrike;
                var price = underlier.Last;
                // The sampled range is centred on the last price and reaches the farther strike;
                // if that would go below zero, it is narrowed to reach down to MinStrike. With
                // last 100 and strikes 80 to 130, maxDiff is 30 and the range is 70 to 130. With
                // last 50 and strikes 10 to 160, maxDiff is 110, which exceeds 50, so it becomes
                // 40 and the range is 10 to 90.
                var maxDiff = Math.Max(price - minStrike, maxStrike - price);
                if (maxDiff > price)
                    maxDiff = price - calculationData.MinStrike;
                minStrike = price - maxDiff;
                maxStrike = price + maxDiff;
                // dataCount is ticks per sample, aiming at about 1000 samples. Above 1 it is
                // rounded down to a multiple of 5 ticks, with a minimum of 1 tick: a range of 60
                // with tick 0.01 gives 6, rounded to 5, so the step is 0.05 and there are 1200
                // samples. At or below 1 it stays fractional, so the step is range/1000.
                double dataCount = (maxStrike - minStrike) / underlier.TickSize / 1000.0;
                if (dataCount > 1)
                    dataCount = Math.Max(1, (int)(dataCount / 5.0) * 5);
                var step = underlier.TickSize * dataCount;
                // A zero step, for example from a zero-width range, would never advance the loop
                // below, so the method returns without drawing.
                if (step == 0)
                    return;
                var startPrice = minStrike;
                // Samples from the lower bound up to, but not including, the upper bound, adding
                // at most one point per series per sample.
                while (startPrice < maxStrike)
                {
                    var x = startPrice;
                    double mainChartValue = 0;
                    double positionValue = 0;
                    switch (ChartType)
                    {
                        case OptionAnalyticsChartType.PL:
                            // One PL call fills both the model-value curve (mainChartValue) and
                            // the intrinsic curve (positionValue); the days and volatility shifts
                            // are zero for the current-state curves.
                            GetOptionPLandIntrinstricValue(calculationData.PricingModel, calculationData.Positions, x, 0, 0, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType, out positionValue, out mainChartValue);
                            break;
                        case OptionAnalyticsChartType.Delta:
                        case OptionAnalyticsChartType.Gamma:
                        case OptionAnalyticsChartType.Rho:
                        case OptionAnalyticsChartType.Theta:
                        case OptionAnalyticsChartType.Vega:
                            mainChartValue = GetOptionChartValue(calculationData.PricingModel, ChartType, calculationData.Positions, x, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType);
                            break;
                    }
                    mainSeries.data.Add(new TerceraXYSeriesData(x, mainChartValue));
                    positionSeries?.data.Add(new TerceraXYSeriesData(x, positionValue));
                    // Overlay values are computed only while the overlay is on, so a disabled
                    // overlay gets empty series.
                    if (OverlayEnabled)
                    {
                        double overlayValue = 0;
                        double overlayPositionValue = 0;
                        if (isSameChartTypes)
                        {
                            overlayValue = mainChartValue;
                            overlayPositionValue = positionValue;
                        }
                        else
                        {
                            switch (OverlayType)
                            {
                                case OptionAnalyticsChartType.PL:
                                    GetOptionPLandIntrinstricValue(calculationData.PricingModel, calculationData.Positions, x, 0, 0, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType, out overlayPositionValue, out overlayValue);
                                    break;
                                case OptionAnalyticsChartType.Delta:
                                case OptionAnalyticsChartType.Gamma:
                                case OptionAnalyticsChartType.Rho:
                                case OptionAnalyticsChartType.Theta:
                                case OptionAnalyticsChartType.Vega:
                                    overlayValue = GetOptionChartValue(calculationData.PricingModel, OverlayType, calculationData.Positions, x, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType);
                                    break;
                            }
                        }
                        overlayMainSeries.data.Add(new TerceraXYSeriesData(x, overlayValue));
                        overlayPositionSeries?.data.Add(new TerceraXYSeriesData(x, overlayPositionValue));
                    }
                    if (WhatIfParameters.Enabled)
                    {
                        // Walks every configured line; disabled lines leave their series empty.
                        for (int k = 0; k < WhatIfParameters.Lines.Count; k++)
                        {
                            if (WhatIfParameters.Lines[k].Enabled)
                            {
                                double whatIfValue = 0;
                                double whatIfPositionValue = 0;
                                // WhatIfType decides which input varies per line. For Price, each
                                // line supplies the volatility shift and FixedValue the days
                                // shift; otherwise each line supplies the days shift and
                                // FixedValue the volatility shift. Price with FixedValue 10 and
                                // line value 5 uses a days shift of 10 and IV raised by 0.05.
                                double daysShift = WhatIfParameters.WhatIfType == WhatIfType.Price ? WhatIfParameters.FixedValue : WhatIfParameters.Lines[k].Value;
                                double volatilityShift = WhatIfParameters.WhatIfType == WhatIfType.Price ? WhatIfParameters.Lines[k].Value : WhatIfParameters.FixedValue;
                                switch (ChartType)
                                {
                                    case OptionAnalyticsChartType.PL:
                                        // Only the model-value output is plotted for what-if
                                        // lines; the intrinsic output is discarded.
                                        GetOptionPLandIntrinstricValue(calculationData.PricingModel, calculationData.Positions, x, daysShift, volatilityShift, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType, out whatIfPositionValue, out whatIfValue);
                                        break;
                                    case OptionAnalyticsChartType.Delta:
                                    case OptionAnalyticsChartType.Gamma:
                                    case OptionAnalyticsChartType.Rho:
                                    case OptionAnalyticsChartType.Theta:
                                    case OptionAnalyticsChartType.Vega:
                                        whatIfValue = GetOptionChartValue(calculationData.PricingModel, ChartType, calculationData.Positions, x, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType, daysShift, volatilityShift);
                                        break;
                                }
                                whatIfSeries[k].data.Add(new TerceraXYSeriesData(x, whatIfValue));
                            }
                        }
                    }
                    startPrice += step;
                }
                // X-axis precision follows the tick precision at the last price, falling back to 5
                // decimals when none is found.
                var variableTick = underlier.FindVariableTick(underlier.Last);
                chartInstance.XPrecision = variableTick != null ? variableTick.Precision : 5;
                chartInstance.YPrecision = 5;
                chartInstance.YOverlayPrecision = 5;
                chartInstance.BasePriceRenderer.BasePrice = underlier.Last;
                // The main list has fixed slots: 0 empty, 1 main curve, 2 intrinsic curve (empty
                // except for PL), and 3 to 7 what-if curves or empties, eight in all.
                var charts = new List<ChartBaseSeries>() { new TerceraChartXYSeries(), mainSeries, positionSeries ?? new TerceraChartXYSeries() };
                if (WhatIfParameters.Enabled)
                    charts.AddRange(whatIfSeries);
                else
                {
                    // Five empty series keep the list at eight slots when what-if is off.
                    charts.Add(new TerceraChartXYSeries());
                    charts.Add(new TerceraChartXYSeries());
                    charts.Add(new TerceraChartXYSeries());
                    charts.Add(new TerceraChartXYSeries());
                    charts.Add(new TerceraChartXYSeries());
                }
                // Both renderers are hidden in the price-independent case computed above.
                chartInstance.TimeLineRenderer.Visible = !isChartPriceIndependent;
                for (int k = 0; k < chartInstance.VolatilityRenderers.Count; k++)
                    chartInstance.VolatilityRenderers[k].Visible = !isChartPriceIndependent;
                chartInstance.UpdateSeries(charts);
                // The overlay list follows the same slot layout, with empty series where the
                // what-if curves would be.
                var overlayCharts = new List<ChartBaseSeries>() { new TerceraChartXYSeries(), overlayMainSeries, overlayPositionSeries ?? new TerceraChartXYSeries(), new TerceraChartXYSeries(), new TerceraChartXYSeries(), new TerceraChartXYSeries(), new TerceraChartXYSeries(), new TerceraChartXYSeries() };
                // The overlay is drawn only when it is enabled, not price-independent and a
                // different type from the main chart.
                chartInstance.OverlayVisible = OverlayEnabled && !isOverlayPriceIndependent && !(ChartType == OverlayType);
                chartInstance.UpdateOverlaySeries(overlayCharts);
                if (resetOverlay)
                    chartInstance.AutoFitOverlayWindow();
                // The deviation scale range is refreshed from the underlier on every update that
                // gets this far.
                chartInstance.DeviationScaleRenderer.UpdateRange(underlier);
                // Axes are reset after the new series are set, so the fit uses them.
                if (resetScale)
                    chartInstance.ResetScales(AxisTypes.All);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
        #region Calculations
        /// <summary>
        /// Sums one Greek over all positions at a given underlier price, each weighted by Quantity.
        /// Positions the pricing model does not allow are skipped. daysShift and volatilityShift
        /// default to zero for current-state values.
        /// </summary>
        private static double GetOptionChartValue(PriceModel pricingModel, OptionAnalyticsChartType type, List<PositionContainer> positions, double price, double interestRatePercent, OptionPriceType ivType, double daysShift = 0, double volatilityShift = 0)
        {
            double positionValue = 0;
            for (int i = 0; i < positions.Count; i++)
            {
                // By operator precedence this reads (not an option or no underlier) ? type is
                // Delta : false. Such a position adds its raw quantity to Delta; for other types
                // it goes on to the pricing model like an option.
                if (positions[i].Symbol.SymbolType != SymbolType.Options || positions[i].Symbol.Underlier == null ?
                    type == OptionAnalyticsChartType.Delta : false)
                {
                    positionValue += positions[i].Quantity;
                    continue;
                }
                if (!pricingModel.IsCalculationAllowed(positions[i].Symbol))
                    continue;
                var iv = positions[i].GetIV(pricingModel, ivType, interestRatePercent);
                // volatilityShift is in percentage points: iv 0.25 with shift 5 becomes 0.30,
                // while shift -30 would give -0.05 and is clamped to 0.
                if (volatilityShift != 0)
                    iv = Math.Max(0, iv + (volatilityShift / 100.0));
                switch (type)
                {
                    case OptionAnalyticsChartType.Delta:
                        positionValue += positions[i].Quantity * pricingModel.Delta(positions[i].Symbol.ExpirationDate, positions[i].Symbol.StrikePrice, positions[i].Symbol.OptionType, price, iv, interestRatePercent, daysShift);
                        break;
                    case OptionAnalyticsChartType.Gamma:
                        positionValue += positions[i].Quantity * pricingModel.Gamma(positions[i].Symbol.ExpirationDate, positions[i].Symbol.StrikePrice, positions[i].Symbol.OptionType, price, iv, interestRatePercent, daysShift);
                        break;
                    case OptionAnalyticsChartType.Rho:
                        positionValue += positions[i].Quantity * pricingModel.Rho(positions[i].Symbol.ExpirationDate, positions[i].Symbol.StrikePrice, positions[i].Symbol.OptionType, price, iv, interestRatePercent, daysShift);
                        break;
                    case OptionAnalyticsChartType.Theta:
                        positionValue += positions[i].Quantity * pricingModel.Theta(positions[i].Symbol.ExpirationDate, positions[i].Symbol.StrikePrice, positions[i].Symbol.OptionType, price, iv, interestRatePercent, daysShift);
                        break;
                    case OptionAnalyticsChartType.Vega:
                        positionValue += positions[i].Quantity * pricingModel.Vega(positions[i].Symbol.ExpirationDate, positions[i].Symbol.StrikePrice, positions[i].Symbol.OptionType, price, iv, interestRatePercent, daysShift);
                        break;
                }
            }
            return positionValue;
        }
        /// <summary>
        /// Returns the sums over all positions of payoff-based profit and model-priced profit at
        /// the given price. Inside the loop the out parameters hold per-position values; only at
        /// the end are they set to the totals from the itristricValue and optValue accumulators.
        /// </summary>
        private static void GetOptionPLandIntrinstricValue(PriceModel pricingModel, List<PositionContainer> positions, double price, double daysShift, double volatilityShift, double interestRatePercent, OptionPriceType ivType, out double intristric, out double optionValue)
        {
            intristric = 0;
            optionValue = 0;
            double itristricValue = 0;
            double optValue = 0;
            for (int i = 0; i < positions.Count; i++)
            {
                var pos = positions[i];
                var openPrice = pos.OpenPrice;
                // Days to expiry is compared with daysShift after the type branches.
                var days = OptionMath.CalculateDaysToExpire(pos.Symbol.ExpirationDate);
                if (pos.Symbol.SymbolType == SymbolType.Options)
                {
                    var iv = positions[i].GetIV(pricingModel, ivType, interestRatePercent);
                    if (volatilityShift != 0)
                        iv = Math.Max(0, iv + (volatilityShift / 100.0));
                    if (pos.Symbol.OptionType == OptionType.Call)
                    {
                        if (pos.Side == Side.Buy)
                        {
                            // Long call: (price - strike) x |qty| minus the premium (|qty| x
                            // openPrice) when in the money, otherwise minus the premium alone.
                            // With strike 100, qty 2 and openPrice 3, price 110 gives 20 - 6 = 14
                            // and price 95 gives -6.
                            if (price - pos.Symbol.StrikePrice > 0)
                                intristric = ((price - pos.Symbol.StrikePrice) * Math.Abs(pos.Quantity)) - (Math.Abs(pos.Quantity) * openPrice);
                            else
                                intristric = 0 - (Math.Abs(pos.Quantity) * openPrice);

                            var val = pricingModel.TheorPrice(pos.Symbol.ExpirationDate, pos.Symbol.StrikePrice, pos.Symbol.OptionType, price, iv, interestRatePercent, daysShift);
                            optionValue = (val * Math.Abs(pos.Quantity)) - (Math.Abs(pos.Quantity) * openPrice);
                        }
                        else if (pos.Side == Side.Sell)
                        {
                            // Short call mirrors the long call, giving the premium received minus
                            // any in-the-money amount; with the same numbers, 110 gives -20 + 6 =
                            // -14 and 95 gives +6.
                            if (price - pos.Symbol.StrikePrice > 0)
                                intristric = -1 * (price - pos.Symbol.StrikePrice) * Math.Abs(pos.Quantity) + (Math.Abs(pos.Quantity) * openPrice);
                            if (price - pos.Symbol.StrikePrice <= 0)
                                intristric = 0 + (Math.Abs(pos.Quantity) * openPrice);
                            optionValue = -1 * pricingModel.TheorPrice(pos.Symbol.ExpirationDate, pos.Symbol.StrikePrice, pos.Symbol.OptionType, price, iv, interestRatePercent, daysShift) * Math.Abs(pos.Quantity) + (Math.Abs(pos.Quantity) * openPrice);
                        }
                        else
                        {
                            intristric = 0;
                            optionValue = 0;
                        }
                    }
                    if (pos.Symbol.OptionType == OptionType.Put)
                    {
                        if (pos.Side == Side.Buy)
                        {
                            // Long put: (strike - price) x |qty| minus the premium below the
                            // strike, otherwise minus the premium. With strike 100, qty 1 and
                            // openPrice 4, price 90 gives 10 - 4 = 6.
                            if (price - pos.Symbol.StrikePrice < 0)
                                intristric = -1 * (price - pos.Symbol.StrikePrice) * Math.Abs(pos.Quantity) - (Math.Abs(pos.Quantity) * openPrice);
                            if (price - pos.Symbol.StrikePrice >= 0)
                                intristric = 0 - (Math.Abs(pos.Quantity) * openPrice);
                            optionValue = pricingModel.TheorPrice(pos.Symbol.ExpirationDate, pos.Symbol.StrikePrice, pos.Symbol.OptionType, price, iv, interestRatePercent, daysShift) * Math.Abs(pos.Quantity) - (Math.Abs(pos.Quantity) * openPrice);
                        }
                        else if (pos.Side == Side.Sell)
                        {
                            // Short put: (price - strike) x |qty| plus the premium below the
                            // strike, otherwise the full premium; with the numbers above, price 90
                            // gives -10 + 4 = -6.
                            if (price - pos.Symbol.StrikePrice < 0)
                                intristric = (price - pos.Symbol.StrikePrice) * Math.Abs(pos.Quantity) + (Math.Abs(pos.Quantity) * openPrice);
                            if (price - pos.Symbol.StrikePrice >= 0)
                                intristric = 0 + (Math.Abs(pos.Quantity) * openPrice);
                            optionValue = -1 * pricingModel.TheorPrice(pos.Symbol.ExpirationDate, pos.Symbol.StrikePrice, pos.Symbol.OptionType, price, iv, interestRatePercent, daysShift) * Math.Abs(pos.Quantity) + (Math.Abs(pos.Quantity) * openPrice);
                        }
                        else
                        {
                            intristric = 0;
                            optionValue = 0;
                        }
                    }
                }
                else
                {
                    // Non-option positions are linear, (price - openPrice) x |qty|, negated for a
                    // sell, and the model value equals it; buying 10 at 50 with price 55 gives 50.
                    if (pos.Side == Side.Buy)
                        intristric = (price - openPrice) * Math.Abs(pos.Quantity);
                    else if (pos.Side == Side.Sell)
                        intristric = -1 * (price - openPrice) * Math.Abs(pos.Quantity);
                    else
                        intristric = 0;
                    optionValue = intristric;
                }
                // Once the days shift reaches expiry, the model value is replaced by the intrinsic
                // value; a 30-day shift on an option with 20 days left plots pure payoff.
                if (daysShift >= days)
                    optionValue = intristric;
                itristricValue += intristric;
                optValue += optionValue;
            }
            intristric = itristricValue;
            optionValue = optValue;
        }
        #endregion
        /// <summary>
        /// Maps a chart type to its colour property; an unlisted type falls back to the Delta
        /// colour.
        /// </summary>
        private Color GetSeriesColor(OptionAnalyticsChartType type)
        {
            switch (type)
            {
                case OptionAnalyticsChartType.PL: return PnLColor;
                case OptionAnalyticsChartType.Delta: return DeltaColor;
                case OptionAnalyticsChartType.Gamma: return GammaColor;
                case OptionAnalyticsChartType.Theta: return ThetaColor;
                case OptionAnalyticsChartType.Vega: return VegaColor;
                case OptionAnalyticsChartType.Rho: return RhoColor;
                default: return DeltaColor;
            }
        }
        /// <summary>
        /// Fills the chart's hover info window for the price under the cursor. The five Greeks are
        /// formatted with two decimals, and intrinsic and model profit use currency format, all for
        /// the current state with no what-if shift. Skipped when there is no data or no positions;
        /// exceptions are logged.
        /// </summary>
        private void OnCalculateOptionInfoWindow(CalculateOptionInfoWindow parameters)
        {
            try
            {
                var calculationData = RequestChartCalculationsData?.Invoke();
                if (calculationData == null || calculationData.Positions.Count == 0)
                    return;
                parameters.Delta = GetOptionChartValue(calculationData.PricingModel, OptionAnalyticsChartType.Delta, calculationData.Positions, parameters.Price, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType).ToString("N2");
                parameters.Gamma = GetOptionChartValue(calculationData.PricingModel, OptionAnalyticsChartType.Gamma, calculationData.Positions, parameters.Price, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType).ToString("N2");
                parameters.Theta = GetOptionChartValue(calculationData.PricingModel, OptionAnalyticsChartType.Theta, calculationData.Positions, parameters.Price, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType).ToString("N2");
                parameters.Vega = GetOptionChartValue(calculationData.PricingModel, OptionAnalyticsChartType.Vega, calculationData.Positions, parameters.Price, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType).ToString("N2");
                parameters.Rhoo = GetOptionChartValue(calculationData.PricingModel, OptionAnalyticsChartType.Rho, calculationData.Positions, parameters.Price, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType).ToString("N2");
                GetOptionPLandIntrinstricValue(calculationData.PricingModel, calculationData.Positions, parameters.Price, 0, 0, calculationData.InterestRatePercent, calculationData.IVCalculationPriceType, out double intristic, out double pnl);
                parameters.Intrinstric = intristic.ToString("C");
                parameters.PnL = pnl.ToString("C");
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
        /// <summary>
        /// Builds a toolbar button with the glyph icon and upper-cased localised text but does not
        /// add it; callers add it to the toolbar and wire its click.
        /// </summary>
        private ToolBarRendererButtonItem AddButton(string text)
        {
            var gripStripsBtn = new ToolBarRendererButtonItem
            {
                Height = 20,
                TextCorrectionY = -2,
                TextCorrectionX = -2,
                Padding = 5,
                Text = loc._(text).ToUpper(),
                Mode = ToolBarRendererImageButtonItemMode.UseGlyphIcon,
                ContentType = ToolBarRendererButtonItemContentType.IconTextText,
                Glyph = HedgeIcon
            };
            return gripStripsBtn;
        }
    }
}
