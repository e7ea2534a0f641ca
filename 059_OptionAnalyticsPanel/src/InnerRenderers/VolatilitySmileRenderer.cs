/*
 * Draws a volatility-smile chart of strike against implied volatility, with a toolbar above it
 * that holds a series selector button and a put/call combo box. AddStrikesForSeries registers one
 * ChartIVCalculation per strike symbol under an option series. Tick recomputes every stored IV
 * through the price model and then redraws. UpdateChartData pulls context from the
 * RequestChartCalculationsData event and builds one XY series per option series, filtered by
 * PutCallMode. Initialize must run before Visible, State or PutCallMode are set, because those
 * setters use the chart, button and combo it creates.
 */
namespace OptionAnalyticsPanel.InnerRenderers;

using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.Renderers;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using global::TradingPlatform.BusinessLayer;
using global::TradingPlatform.BusinessLayer.Options;

using global::TradingPlatform.PresentationLayer;
using global::OptionAnalyticsPanel.Layout;
using global::TradingPlatform.PresentationLayer.Plugins;
using global::TradingPlatform.PresentationLayer.Plugins.Renderers.VolatilitySmileChart;
using global::TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using global::TradingPlatform.PresentationLayer.Renderers;
using global::TradingPlatform.PresentationLayer.Renderers.Chart;
using global::TradingPlatform.PresentationLayer.Renderers.Toolbar;

/// <summary>
/// Constructs a Volatility smile Chart and its toolbar.
/// </summary>
public class VolatilitySmileRenderer : GroupRenderer, IOptionAnalyticsData
{
    /// <summary>
    /// ApplyLayout gives the toolbar this height in pixels. The Size getter adds the same 27
    /// through its own local constant.
    /// </summary>
    private const int ToolbarHeight = 27;

    /// <summary>
    /// Holds the last at-the-money price. It starts at 0, and UpdateChartData replaces it only when
    /// a non-NaN price arrives.
    /// </summary>
    private  double underlierPrice;
    private VolatilitySmileChart VolatilitySmileChart;
    private ToolBarRenderer Toolbar;
    private ToolBarSerieSelectorButtonItem buttonSelectorItem;
    private ToolbarRendererComboBoxItem comboBoxPutCall;
    private OptionAnalyticsPutCallMode putCallMode;

    public override bool Visible
    {
        get { return base.Visible; }
        set
        {
            base.Visible = value;
            // The chart and toolbar have their own layouts, so visibility is forwarded to both.
            VolatilitySmileChart.Layout.Visible = value;
            Toolbar.Layout.Visible = value;
        }
    }

    public override System.Drawing.Size Size
    {
        get
        {
            const int toolbarHeight = 27;

            // The size is the chart's width and its height plus the toolbar strip, e.g. a 400x300
            // chart reports 400x327.
            return new System.Drawing.Size(VolatilitySmileChart.Bounds.Width, VolatilitySmileChart.Bounds.Height + toolbarHeight);
        }
    }

    /// <summary>
    /// Key passed to loc._ in Initialize for the selector button's starting text.
    /// </summary>
    const string ALL_STRIKES_ID_TO_LOC = "\uE966";
    /// <summary>
    /// UpdateChartData calls this for its inputs and draws nothing when no handler is attached or
    /// the handler returns null.
    /// </summary>
    public event Func<ChartCalculationsData> RequestChartCalculationsData;
    public OptionAnalyticsPutCallMode PutCallMode
    {
        get => this.putCallMode;
        set
        {
            // The early return needs both an unchanged mode and an existing combo selection. That
            // lets the first assignment in Initialize still select the matching combo item and run
            // an update.
            if (this.putCallMode == value && this.comboBoxPutCall?.SelectedItem is not null)
            {
                return;
            }

            this.putCallMode = value;

            // The combo is only reselected when its value differs. When the change comes from the
            // combo's own ValueChanged, the values already match and the selection is left alone.
            if (this.comboBoxPutCall?.SelectedItem is null || (int)(this.comboBoxPutCall?.SelectedItem.Value) != (int)value)
            {
                this.comboBoxPutCall.SelectedItem = OptionAnalyticsData.PutCallModeComboItems.FirstOrDefault(x => x.Value.Equals((int)value));
            }

            // Each effective mode change rebuilds the series and resets all three axis scales.
            this.UpdateChartData(resetScale: true);
        }
    }

    public event Action OnSelectedSeriesChanged;
    public event Action OnStrikesCountChanged;


    /// <summary>
    /// Places the toolbar and the chart in the same grid cells. The toolbar is pinned to the top at
    /// a fixed height with its own margin, and the chart uses layout.Margin.
    /// </summary>
    internal void ApplyLayout(PanelPosition layout)
    {
        if (this.Toolbar != null)
        {
            this.Toolbar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
            this.Toolbar.Layout.Height = ToolbarHeight;
            this.Toolbar.Layout.Column = layout.Column;
            this.Toolbar.Layout.ColumnSpan = layout.ColumnSpan;
            this.Toolbar.Layout.Row = layout.Row;
            this.Toolbar.Layout.RowSpan = layout.RowSpan;
            this.Toolbar.Layout.Margin = layout.ToolbarMargin;
        }

        if (this.VolatilitySmileChart != null)
        {
            this.VolatilitySmileChart.Layout.Column = layout.Column;
            this.VolatilitySmileChart.Layout.ColumnSpan = layout.ColumnSpan;
            this.VolatilitySmileChart.Layout.Row = layout.Row;
            this.VolatilitySmileChart.Layout.RowSpan = layout.RowSpan;
            this.VolatilitySmileChart.Layout.Margin = layout.Margin;
        }
    }

    /// <summary>
    /// While this is true, the SelectedSeries and StrikesCount setters raise their change events.
    /// </summary>
    bool updateSettings = true;
    /// <summary>
    /// Starts at the maximum so that the first non-negative default given to ValidateStrikesCount
    /// wins through Math.Min.
    /// </summary>
    int strikesCount = Int32.MaxValue;
    public VolatilitySmileRenderer(INativeWindow window) : base(window) { }

    public override void Initialize()
    {
        base.Initialize();
        // The chart starts with one empty XY series, which UpdateChartData replaces.
        this.VolatilitySmileChart = new VolatilitySmileChart(this.Window.CreateRenderingControl(PanelStrings.SmileChartControlName()),
            new List<ChartBaseSeries>()
        {
            new TerceraChartXYSeries()
        });

        this.VolatilitySmileChart.OnThemeChanged();

        this.Toolbar = new ToolBarRenderer(this.Window.CreateRenderingControl(PanelStrings.SmileToolbarControlName()));
        this.Toolbar.Initialize();
        this.Toolbar.Padding = new NativeThickness(5, 3, 0, 2);

        this.buttonSelectorItem = new ToolBarSerieSelectorButtonItem(this)
        {
            Width = 195,
            Height = 20,
            TextCorrectionY = -2,
            FontBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(186, 199, 215)),
            FontBrushDisabled = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(83, 92, 101)),
            ContentType = ToolBarRendererButtonItemContentType.TextAndDropdown,
            Text = loc._(ALL_STRIKES_ID_TO_LOC, null, PanelStrings.LocalizationGroup()),
            Padding = 5
        };

        this.Toolbar.AddItem(this.buttonSelectorItem);
        this.buttonSelectorItem?.UpdateTextButton();

        this.comboBoxPutCall = new ToolbarRendererComboBoxItem
        {
            Height = 20,
            Width = 95,
            TextCorrectionY = -2,
            Padding = 5,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left,
            Items = OptionAnalyticsData.PutCallModeComboItems,
        };
        this.Toolbar.AddItem(this.comboBoxPutCall);
        // The handler is attached before PutCallMode is first set below, so the initial Call mode
        // selects its combo item and requests an update.
        comboBoxPutCall.ValueChanged += ComboBoxPutCall_ValueChanged;

        this.PutCallMode = OptionAnalyticsPutCallMode.Call;
        // Until data arrives, the chart shows "No data" with the description "No filter
        // instances".
        this.State = OptionDeskState.NoData;
    }

    public override void OnThemeChanged()
    {
        base.OnThemeChanged();
        // A theme change redraws with the current axis scales.
        this.UpdateChartData(resetScale: false);
    }

    public override IList<SettingItem> Settings
    {
        get => base.Settings;
        set
        {
            base.Settings = value;
        }
    }

    public override void Dispose()
    {
        // ClearAll runs first, so every per-strike wrapper unsubscribes from its symbol before the
        // chart and toolbar are disposed.
        this.ClearAll();
        base.Dispose();
        this.VolatilitySmileChart?.Dispose();
        this.Toolbar?.Dispose();
    }

    public override void Localize()
    {
        if (this.buttonSelectorItem != null)
        {
            this.buttonSelectorItem.Tooltip = loc._(PanelStrings.SeriesSelectorTooltip(), null, PanelStrings.LocalizationGroup());
        }

        base.Localize();
    }

    private void ComboBoxPutCall_ValueChanged()
    {
        // Casts the combo item's integer value back to the enum and routes it through the
        // PutCallMode setter.
        PutCallMode = (OptionAnalyticsPutCallMode)(this.comboBoxPutCall.SelectedItem.Value);
    }

    public void UpdateChartData(double atmPrice = double.NaN, bool resetScale = true)
    {
        // NaN means no price was given, so the stored underlier price is used.
        if (double.IsNaN(atmPrice))
        {
            atmPrice = this.underlierPrice;
        }

        if (!double.IsNaN(atmPrice))
        {
            this.underlierPrice = atmPrice;
        }

        try
        {
            var data = this.RequestChartCalculationsData?.Invoke();
            if (data == null)
            {
                return;
            }

            // The X-axis precision comes from the underlier's tick at its last price, and falls
            // back to 5 decimals when no tick is found.
            var tick = data.Underlier.FindVariableTick(data.Underlier.Last);
            this.VolatilitySmileChart.XPrecision = tick?.Precision ?? 5;
            var updatedSeries = new List<ChartBaseSeries>();


            // Each option series in calculateSeriesStrikes becomes one chart series, labelled with
            // its VisualName, with one point per kept strike.
            foreach (var item in this.calculateSeriesStrikes)
            {
                var serie = new TerceraChartXYSeries
                {
                    text = item.Key.VisualName,
                };

                for (int i = 0; i < item.Value.Count; i++)
                {
                    var option = item.Value[i];
                    if (this.PutCallMode == OptionAnalyticsPutCallMode.Put && option.Symbol.OptionType != OptionType.Put)
                    {
                        continue;
                    }

                    if (this.PutCallMode == OptionAnalyticsPutCallMode.Call && option.Symbol.OptionType != OptionType.Call)
                    {
                        continue;
                    }

                    // OTM keeps puts at or below the ATM price and calls at or above it. With ATM
                    // 100, put 95 and call 105 stay, while put 105 and call 95 are dropped. A NaN
                    // ATM price makes both comparisons false, so every option stays.
                    if (this.PutCallMode == OptionAnalyticsPutCallMode.OTM)
                    {
                        if (option.Symbol.OptionType == OptionType.Put && option.Symbol.StrikePrice > atmPrice)
                        {
                            continue;
                        }

                        if (option.Symbol.OptionType == OptionType.Call && option.Symbol.StrikePrice < atmPrice)
                        {
                            continue;
                        }
                    }

                    double iv = option.IV;

                    // An IV at or below 0.00001 is plotted as NaN with the label "No data".
                    // Otherwise it is scaled to percent: 0.2345 becomes y = 23.45, labelled as
                    // 0.2345 in two-decimal percent format followed by "IV".
                    if (iv > 0.00001)
                    {
                        iv *= 100;
                    }
                    else
                    {
                        iv = double.NaN;
                    }

                    serie.data.Add(
                        new TerceraXYSeriesModifyableData(option.Symbol.StrikePrice, iv)
                        {
                            xStr = option.Symbol.FormatPrice(option.Symbol.StrikePrice),
                            yStr = double.IsNaN(iv) ? "No data" : ((iv / 100).ToString("P2") + "IV"),
                        }
                    );
                }

                updatedSeries.Add(serie);
            }

            this.VolatilitySmileChart.UpdateSeries(updatedSeries);

            // Tick and OnThemeChanged pass false, so live updates keep the current zoom.
            if (resetScale)
            {
                this.VolatilitySmileChart.ResetScales(AxisTypes.X | AxisTypes.YLeft | AxisTypes.YRight);
            }
        }
        catch (Exception error)
        {
            // When an error is logged before UpdateSeries, the chart keeps its previous series.
            Core.Instance.Loggers.Log(error);
        }
    }

    /// <summary>
    /// No range check is done here. The setter refreshes the button text and, while updateSettings
    /// is true, raises OnStrikesCountChanged.
    /// </summary>
    public int StrikesCount
    {
        get => this.strikesCount;
        set
        {
            this.strikesCount = value;
            this.buttonSelectorItem?.UpdateTextButton();
            if (this.updateSettings)
            {
                this.OnStrikesCountChanged?.Invoke();
            }
        }
    }

    public IList<OptionSerie> series = new List<OptionSerie>();
    public IList<OptionSerie> Series
    {
        get => this.series;
        set
        {
            try
            {
                this.series = value;
                // Assigning a list resets the selection to its first series, or to an empty list
                // when the list is null or empty. The reset goes through SelectedSeries, so
                // OnSelectedSeriesChanged fires.
                this.SelectedSeries = value == null || !value.Any() ? new List<OptionSerie>() : new List<OptionSerie> { value.First() };
                this.buttonSelectorItem?.UpdateTextButton();
            }
            catch { }
        }
    }


    OptionDeskState state = OptionDeskState.NoData;
    /// <summary>
    /// Every listed state keeps the selector visible and sets the chart's empty-state texts, which
    /// Normal clears. A state outside the switch still refreshes the button and redraws.
    /// </summary>
    public OptionDeskState State
    {
        get => this.state;
        set
        {
            this.state = value;

            switch (this.state)
            {
                case OptionDeskState.Normal:
                    this.buttonSelectorItem.Visible = true;
                    this.VolatilitySmileChart.NoDataMessage = String.Empty;
                    this.VolatilitySmileChart.NoDataDescription = String.Empty;
                    break;

                case OptionDeskState.Loading:
                    this.buttonSelectorItem.Visible = true;
                    this.VolatilitySmileChart.NoDataMessage = "Loading..";
                    this.VolatilitySmileChart.NoDataDescription = "Please wait";
                    break;

                case OptionDeskState.NoData:
                    this.buttonSelectorItem.Visible = true;
                    this.VolatilitySmileChart.NoDataMessage = "No data";
                    this.VolatilitySmileChart.NoDataDescription = "No filter instances";
                    break;

                case OptionDeskState.NoSelectedData:
                    this.buttonSelectorItem.Visible = true;
                    this.VolatilitySmileChart.NoDataMessage = "No data";
                    this.VolatilitySmileChart.NoDataDescription = "No series selected";
                    break;
            }

            this.buttonSelectorItem?.UpdateTextButton();
            this.VolatilitySmileChart.RedrawBuffer();
        }
    }

    /// <summary>
    /// Backing list for SelectedSeries. The getter returns this same instance.
    /// </summary>
    List<OptionSerie> cached = new();
    public List<OptionSerie> SelectedSeries
    {
        get => this.cached;
        set
        {
            this.cached = value;
            this.buttonSelectorItem?.UpdateTextButton();
            if (this.updateSettings)
            {
                this.OnSelectedSeriesChanged?.Invoke();
            }
        }
    }

    /// <summary>
    /// Maps each option series to its per-strike IV wrappers in strike-list order.
    /// AddStrikesForSeries fills it, Tick updates the IVs, UpdateChartData reads it, and ClearAll
    /// empties it.
    /// </summary>
    Dictionary<OptionSerie, List<ChartIVCalculation>> calculateSeriesStrikes = new();
    public void ClearAll()
    {
        try
        {
            foreach (var serie in this.calculateSeriesStrikes)
            {
                foreach (var instance in serie.Value)
                {
                    instance.Dispose();
                }
            }
        }
        catch (Exception error)
        {
            Core.Instance.Loggers.Log(error);
        }

        // Clear sits outside the try, so the map is emptied even if a Dispose call threw.
        this.calculateSeriesStrikes.Clear();
    }

    public void AddStrikesForSeries(IList<Symbol> strikes, OptionSerie serie, Symbol underlier)
    {
        // Creates one wrapper per strike symbol in list order. The indexer assignment adds the
        // series or replaces its existing list.
        var calculations = new List<ChartIVCalculation>(strikes.Count);
        for(int cnt = 0; cnt < strikes.Count; cnt++)
            calculations.Add(new ChartIVCalculation(strikes[cnt]));

        this.calculateSeriesStrikes[serie] = calculations;
    }

    public void Tick(PriceModel priceModel, OptionPriceType optionPriceType, double int_Rate)
    {
        try
        {
            foreach (var serie in this.calculateSeriesStrikes)
            {
                for (int i = 0; i < serie.Value.Count; i++)
                {
                    var option = serie.Value[i];
                    // Each stored IV is recomputed from the price model with the given price type
                    // and interest rate.
                    option.IV = priceModel.IV(option.Symbol, optionPriceType, int_Rate, 0d);
                }
            }

            // Redraws around the stored underlier price without resetting the scales.
            this.UpdateChartData(this.underlierPrice, false);
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
    }


    /// <summary>
    /// Narrows the strike count to a default. A negative default is ignored, and otherwise the
    /// smaller value wins: from MaxValue, 20 gives 20, and a later 30 leaves 20. The field is
    /// written directly, so no button refresh or event happens.
    /// </summary>
    public void ValidateStrikesCount(int defaultStrikesCount)
    {
        if (defaultStrikesCount < 0)
        {
            return;
        }

        this.strikesCount = Math.Min(strikesCount, defaultStrikesCount);
    }
}
