/*
 * Draws power-trades zones as rectangles over the main price chart. Recalculate cancels any
 * earlier load, clears the areas and starts a background task. That task requests power-trades
 * history from the time of the chart's first bar and turns each item into an area. If the load is
 * not cancelled, the task keeps the history object and adds each new item it reports through
 * AddArea. The area list is shared by the load task, history events and drawing, so every access
 * locks the list or works on a snapshot. Each Draw positions the visible areas and records the
 * hovered one, which ProcessMouseClick then selects.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Aggregations;
using TradingPlatform.BusinessLayer.PowerTrades;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;

namespace TradingPlatform.PresentationLayer.Renderers.Chart;

public class ChartPowerTradesRenderer : ChartBaseRenderer, ICurrentSymbol
{
    public static readonly string RENDERER_NAME = LocalizationKeys.powerTradesRendererName.Localized();

    private const int _LEFT_INTERVAL_INDEX = 1;
    private const int _LEVEL2_DATA_TIMEOUT_IN_MILLISECONDS = 1;

    /// <summary>
    /// Assigned in the constructor through GeneralSettings, so it is not null after construction.
    /// </summary>
    private IPowerTradesRendererPresetSettingsSet _generalSettings = null!;
    private Action<PowerTradesArea>? _onNewAreaAdded;
    private Action<DateTime>? _onAreaSelected;
    private Action? _onClearAllEvent;
    private Symbol? _currentSymbol;
    private bool _useCustomTickSize;
    private double _customTickSize;
    private Chart _chart;
    /// <summary>
    /// Set again on every draw from the last mouse position; ProcessMouseClick reads it to decide
    /// whether a click selects an area.
    /// </summary>
    private PowerTradesArea? _hoveredArea;
    private PowerTradesArea? _selectedArea;
    /// <summary>
    /// Replaced after every cancel so a new load gets an uncancelled token, while a task already
    /// running keeps the old, cancelled one.
    /// </summary>
    private CancellationTokenSource _tasksCancellationTokenSource;
    private Task? _loadDataTask;
    /// <summary>
    /// False while a load runs, after a failure and after ClearRenderer; true only once the whole
    /// history has loaded without cancellation. It gates Draw and the level2 ratio and sound for
    /// new areas.
    /// </summary>
    private bool _isLoadedSuccessfully;
    private Font _textFont;
    private Brush? _areaTextBackgroundBrush;
    private readonly StringFormat _textFormat;
    /// <summary>
    /// Both arrays start empty and are replaced together by UpdateLevel2Data.
    /// </summary>
    private Level2Item[] _level2Asks;
    private Level2Item[] _level2Bids;
    /// <summary>
    /// Kept after a successful load so its NewHistoryItem event keeps adding areas;
    /// CancelLoadHistoryAreasTask releases it.
    /// </summary>
    private HistoricalData? _historyData;

    public IPowerTradesRendererPresetSettingsSet GeneralSettings
    {
        get => _generalSettings;
        private set => _generalSettings = value;
    }

    public event Action<PowerTradesArea>? OnNewAreaAdded
    {
        add => _onNewAreaAdded += value;
        remove => _onNewAreaAdded -= value;
    }

    public event Action<DateTime>? OnAreaSelected
    {
        add => _onAreaSelected += value;
        remove => _onAreaSelected -= value;
    }

    public event Action? OnClearAll
    {
        add => _onClearAllEvent += value;
        remove => _onClearAllEvent -= value;
    }

    public Symbol? CurrentSymbol
    {
        get => _currentSymbol;
        set
        {
            // if renderer is visible, move level2 subscription to the new symbol
            if (Visible)
            {
                // The old subscription must be removed before the field is overwritten, because
                // the field is the only reference to the old symbol. Changing the symbol does not
                // reload history.
                UnsubscribeLevel2(_currentSymbol);
                SubscribeLevel2(value);
            }
            _currentSymbol = value;
        }
    }

    public bool UseCustomTickSize
    {
        get
        {
            return _useCustomTickSize;
        }
        set
        {
            _useCustomTickSize = value;
        }
    }

    public double CustomTickSize
    {
        get
        {
            return _customTickSize;
        }
        set
        {
            _customTickSize = value;
        }
    }

    /// <summary>
    /// Draw and settings-driven recalculation do nothing unless the renderer is shown and has a
    /// symbol.
    /// </summary>
    private bool IsRendererAlive => Visible && _currentSymbol is not null;

    internal bool IsLoadedSuccessfully
    {
        get => _isLoadedSuccessfully;
        private set => _isLoadedSuccessfully = value;
    }

    /// <summary>
    /// A task still waiting to start reports false here, because only the Running status counts.
    /// </summary>
    public bool IsLoading => _loadDataTask != null && _loadDataTask.Status == TaskStatus.Running;

    /// <summary>
    /// Written by the background load task and by history events, read by drawing and highlighting;
    /// every access locks the list itself.
    /// </summary>
    private readonly List<PowerTradesArea> _areas = new List<PowerTradesArea>();

    public ChartPowerTradesRenderer(Chart chart, IPowerTradesRendererPresetSettingsSet settingsSet)
    {
        _chart = chart;
        _tasksCancellationTokenSource = new CancellationTokenSource();

        GeneralSettings = settingsSet;
        // Both subscriptions are removed again in Dispose.
        _chart.Model.ModelItemChanged += this.UpdateChartModelVariables;
        GeneralSettings.OnPowerTradesCalculationSettingsChanged += this.RecalculateOnSettingsChanged;

        _level2Asks = new Level2Item[0];
        _level2Bids = new Level2Item[0];
        _textFont = Resources.Fonts.UbuntuRegular12;
        _textFormat = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
        // Goes through the overridden setter; _currentSymbol is still null here, so no level2
        // subscription is made.
        Visible = false;
    }

    private void RecalculateOnSettingsChanged()
    {
        if (IsRendererAlive)
        {
            this.Recalculate();
        }
    }

    public override bool StoreSettingsManually => true;

    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            // Showing the renderer only subscribes to level2; it does not load history.
            base.Visible = value;
            if (value)
            {
                this.SubscribeLevel2(_currentSymbol);
            }
            else
            {
                this.UnsubscribeLevel2(_currentSymbol);
            }
        }
    }

    public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null!)
    {
        if (!IsRendererAlive)
        {
            return;
        }

        if (!IsLoadedSuccessfully)
        {
            return;
        }

        if (_chart.MainCashItemSeries.ChartScreenData.Count == 0)
        {
            return;
        }

        // Clipping cuts rectangles and their text at the window edges.
        gr.SetClip(window.ClientRectangle);
        this.DrawAreasOnChart(gr, window);
        gr.ResetClip();
    }

    public override bool ProcessMouseClick(ChartMouseNativeEventArgs e)
    {
        // A click is handled only when the last draw found an area under the mouse.
        if (_hoveredArea is null)
        {
            return false;
        }

        // Only one area stays selected at a time.
        if (_selectedArea is not null)
        {
            _selectedArea.IsSelected = false;
        }

        _selectedArea = _hoveredArea;
        _selectedArea.IsSelected = true;

        // The left time is the key that HighlightArea matches when selecting the area back from
        // outside.
        _onAreaSelected?.Invoke(_selectedArea.Data.LeftTime);
        return base.ProcessMouseClick(e);
    }

    public override void ThemeChanged(bool applyToTable)
    {
        base.ThemeChanged(applyToTable);

        _areaTextBackgroundBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
    }

    public override void Dispose()
    {
        // unsubscribe renderer resources
        this.CancelLoadHistoryAreasTask();
        // Cancelling first signals the running load and releases the live history before the list
        // is cleared.
        this.ClearRenderer();

        // unsubscribe chart elements
        if (GeneralSettings is not null)
        {
            GeneralSettings.OnPowerTradesCalculationSettingsChanged -= this.RecalculateOnSettingsChanged;
        }

        this.UnsubscribeLevel2(CurrentSymbol);

        if (_chart?.Model is not null)
        {
            _chart.Model.ModelItemChanged -= this.UpdateChartModelVariables;
        }

        base.Dispose();
    }

    internal void Recalculate(bool reloadHistory = false)
    {
        // cancel and dispose all history requests and delete all areas
        this.CancelLoadHistoryAreasTask();
        // Besides emptying the list, this resets the loaded flag and raises OnClearAll so
        // listeners drop their copies.
        this.ClearRenderer();

        // nothing to draw
        if (_chart.MainCashItemSeries is null || _chart.MainCashItemSeries.Count == 0)
        {
            return;
        }

        // reload the history
        var token = _tasksCancellationTokenSource.Token;
        _loadDataTask = Task.Factory.StartNew(() =>
        {
            _isLoadedSuccessfully = false;
            try
            {
                // load all history
                var firstTime = _chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.Begin].TimeLeft;

                var symbol = CurrentSymbol;
                var rawData = symbol!.GetHistory(new HistoryRequestParameters
                {
                    Aggregation = new HistoryAggregationPowerTrades(new HistoryAggregationPowerTradesParameters
                    {
                        TimeInterval = GeneralSettings.TimeInterval,
                        MinTradeVolume = GeneralSettings.MinTradeVolume,
                        MaxTradeVolume = GeneralSettings.MaxTradeVolume,
                        MinZoneHeight = GeneralSettings.MinZoneHeight,
                        MaxZoneHeight = GeneralSettings.MaxZoneHeight,
                        DeltaFilter = GeneralSettings.DeltaFilter,
                        BasisRatioFilter = GeneralSettings.BasisRatioFilter,
                        TotalVolume = GeneralSettings.TotalVolume,
                        BasisVolumeInterval = GeneralSettings.BasisVolumeInterval,
                        CustomTickSize = CustomTickSize.IsNanOrDefault() ? null : CustomTickSize
                    }),
                    FromTime = firstTime,
                    CancellationToken = token
                });

                // Cancellation is checked before each item. These areas are added while the loaded
                // flag is false, so historical areas get no level2 ratio and play no sound.
                for (var index = 0; index < rawData.Count; index++)
                {
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    var historyItem = rawData[index, SeekOriginHistory.Begin];
                    this.AddArea(historyItem);
                }

                // A cancelled result is disposed. Otherwise the result is kept and subscribed, and
                // only then is the load marked successful.
                if (token.IsCancellationRequested)
                {
                    rawData.Dispose();
                }
                else
                {
                    _historyData = rawData;
                    _historyData.NewHistoryItem += this.LoadedHistoryDataRawData_NewHistoryItem;
                    _isLoadedSuccessfully = true;
                }
            }
            catch (Exception exception)
            {
                // After a failure the flag stays false, so Draw shows nothing until the next
                // Recalculate.
                Core.Instance.Loggers.Log(exception);
            }
        }, token);
    }

    private void LoadedHistoryDataRawData_NewHistoryItem(object sender, HistoryEventArgs e)
    {
        this.AddArea(e.HistoryItem);
    }

    private void AddArea(IHistoryItem historyItem)
    {
        // Items that are not power-trades items are ignored.
        if (historyItem is not IPowerTradesHistoryItem ptItem)
        {
            return;
        }

        var newArea = new PowerTradesArea(ptItem);
        // Only areas arriving after a successful load are live, so only they get a level2 ratio
        // and may play a sound.
        if (_isLoadedSuccessfully)
        {
            this.UpdateLevel2Data();

            // A positive delta compares the volume with the asks; zero or negative delta compares
            // it with the bids.
            var level2Items = newArea.Data.Delta > 0 ? _level2Asks : _level2Bids;
            newArea.Leve2RatioPercent = this.CalculateLevel2Percent(level2Items, newArea.Data.Cumulative);

            if (GeneralSettings.ActiveColoringMode.AllowPlayAlertSound)
            {
                this.PlaySoundFile(GeneralSettings.ActiveColoringMode.GetSoundFilePath(newArea));
            }
        }

        lock (_areas)
        {
            _areas.Add(newArea);
        }
        // The event is raised outside the lock so handlers do not hold it.
        _onNewAreaAdded?.Invoke(newArea);
    }

    internal void CancelLoadHistoryAreasTask()
    {
        // Cancel before replacing, so the task holding the old token sees it.
        _tasksCancellationTokenSource?.Cancel();
        _tasksCancellationTokenSource = new CancellationTokenSource();

        if (_historyData is not null)
        {
            // Unsubscribing before disposing stops the released history from adding areas.
            _historyData.NewHistoryItem -= this.LoadedHistoryDataRawData_NewHistoryItem;
            _historyData.Dispose();
            _historyData = null;
        }
    }

    private void ClearRenderer()
    {
        lock (_areas)
        {
            _areas.Clear();
        }
        _isLoadedSuccessfully = false;
        _onClearAllEvent?.Invoke();
    }

    /// <summary>
    /// A copy of the areas taken under their lock, so a loop over it is not broken by an area added
    /// or cleared meanwhile.
    /// </summary>
    private PowerTradesArea[] AreasSnapshot()
    {
        lock (_areas)
        {
            return _areas.ToArray();
        }
    }

    private void DrawAreasOnChart(Graphics gr, ChartWindow window)
    {
        // The first and last on-screen bars bound the visible time range.
        var firstScreenCashItem = _chart.MainCashItemSeries.ChartScreenData.First();
        var lastScreenCashItem = _chart.MainCashItemSeries.ChartScreenData.Last();

        _hoveredArea = null;
        foreach (var currentArea in AreasSnapshot())
        {
            if (currentArea == null)
            {
                continue;
            }

            // Areas that are skipped keep empty bounds, so stale bounds from an earlier draw are
            // not used.
            currentArea.Bounds = RectangleF.Empty;

            // Skips areas lying entirely before the first visible bar.
            if (currentArea.Data.LeftTime.Ticks < firstScreenCashItem.Time && currentArea.Data.RightTime.Ticks < firstScreenCashItem.Time)
            {
                continue;
            }

            // The loop stops at the first area lying entirely past the last visible bar, so areas
            // after it in the list are not drawn. The stop does not happen when the last bar's
            // interval index is -1.
            if (currentArea.Data.LeftTime.Ticks > lastScreenCashItem.Time && currentArea.Data.RightTime.Ticks > lastScreenCashItem.Time && lastScreenCashItem.BaseIntervalIndex != -1)
            {
                break;
            }

            var leftTimeToDraw = currentArea.Data.LeftTime.Ticks;
            var rightTimeToDraw = currentArea.Data.RightTime.Ticks;
            // For non-tick aggregations each time is mapped to the bar that holds it, and that
            // bar's time is used, so edges line up with bars.
            if (_chart.MainCashItemSeries.CashItem.historicalData.Aggregation.GetPeriod != Period.TICK1)
            {
                var leftTimeToDrawIntervalIndex = (int)_chart.MainCashItemSeries.FindIntervalExactly(currentArea.Data.LeftTime.Ticks, null);
                var rightTimeToDrawIntervalIndex = (int)_chart.MainCashItemSeries.FindIntervalExactly(currentArea.Data.RightTime.Ticks, null);

                leftTimeToDraw = _chart.MainCashItemSeries.FindTimeExactly(leftTimeToDrawIntervalIndex);
                rightTimeToDraw = _chart.MainCashItemSeries.FindTimeExactly(rightTimeToDrawIntervalIndex);
            }

            // prices conversion
            var topPrice = this.GetConvertedPrice(_chart.mainPriceRenderer.cashSettings, currentArea.Data.MaxPrice);
            var bottomPrice = this.GetConvertedPrice(_chart.mainPriceRenderer.cashSettings, currentArea.Data.MinPrice);

            // screen coordinates calculations
            var barLeft = (float)window.PointsConverter.GetScreenX(leftTimeToDraw, null);
            // The bar width is added so the rectangle covers the whole last bar.
            var barRight = (float)window.PointsConverter.GetScreenX(rightTimeToDraw, null) + _chart.BarsWidth;
            var barTop = (float)window.PointsConverter.GetScreenY(topPrice);
            var barBottom = (float)window.PointsConverter.GetScreenY(bottomPrice);
            // At least one pixel high, e.g. when MinPrice equals MaxPrice the height would
            // otherwise be 0.
            var barHeight = Math.Max(1, barBottom - barTop);

            currentArea.SetBounds(
                barLeft,
                barTop,
                barRight - barLeft,
                barHeight);

            var (borderColor, fillColor) = GeneralSettings.ActiveColoringMode.GetStyle(currentArea);
            gr.DrawRectangle(borderColor, currentArea.Bounds.X, currentArea.Bounds.Y, currentArea.Bounds.Width, currentArea.Bounds.Height);
            gr.FillRectangle(fillColor, currentArea.Bounds);

            // Overlapping areas all match, and the last one in the list wins.
            if (_chart.lastMouseMoveArgs is not null && this.IsPointInsideRect(currentArea, _chart.lastMouseMoveArgs.Location))
            {
                _hoveredArea = currentArea;
            }
        }

        if (_hoveredArea is not null && _currentSymbol is not null)
        {
            var areaInformation = $"{Strings.Qty}{_currentSymbol.FormatQuantity(_hoveredArea.Data.Cumulative, true, false)}{Environment.NewLine}{Strings.Delta}{_hoveredArea.Data.DeltaPercent}%";
            // Basis ratio is shown only when it is a number; level2 ratio is shown only when it is
            // neither NaN nor zero.
            if (!double.IsNaN(_hoveredArea.Data.BasisRatioPercent))
            {
                areaInformation += $"{Environment.NewLine}{Strings.BasisRatio}{_hoveredArea.Data.BasisRatioPercent}%";
            }

            if (!_hoveredArea.Leve2RatioPercent.IsNanOrDefault())
            {
                areaInformation += $"{Environment.NewLine}{Strings.Level2Ratio}{_hoveredArea.Leve2RatioPercent}{PowerTradesRenderersResources.Percent}";
            }

            var areaInformationSize = gr.MeasureString(areaInformation, _textFont);
            // Centres the text over the visible part of the area, e.g. bounds from -50 to 150 in a
            // window from 0 to 800 give a centre at 75.
            var textRectLeft = _hoveredArea.Bounds.Left < window.ClientRectangle.Left ? window.ClientRectangle.Left : _hoveredArea.Bounds.Left;
            var textRectRight = _hoveredArea.Bounds.Right > window.ClientRectangle.Right ? window.ClientRectangle.Right : _hoveredArea.Bounds.Right;
            var textCenterX = textRectLeft + (textRectRight - textRectLeft) / 2;
            var textCenterY = 0f;
            // The text goes above the area if its top is inside the window, or below if its bottom
            // is. Otherwise the area fills the window's height and no text is drawn.
            if (_hoveredArea.Bounds.Top > window.ClientRectangle.Top)
            {
                textCenterY = _hoveredArea.Bounds.Top - areaInformationSize.Height / 2f;
            }
            else if (_hoveredArea.Bounds.Bottom < window.ClientRectangle.Bottom)
            {
                textCenterY = _hoveredArea.Bounds.Bottom + areaInformationSize.Height / 2f;
            }
            else if (textCenterY == 0)
            {
                return; // do not draw text if there is no way to draw it nicely
            }

            var (textFontBorderColor, _) = GeneralSettings.ActiveColoringMode.GetStyle(_hoveredArea);
            // The background box has the measured text size and is centred on the same point as
            // the centre-aligned string.
            var textBackgroundRect = new Rectangle((int)(textCenterX - areaInformationSize.Width / 2f), (int)(textCenterY - areaInformationSize.Height / 2f), (int)areaInformationSize.Width, (int)areaInformationSize.Height);
            gr.FillPath(_areaTextBackgroundBrush!, this.RoundedRect(textBackgroundRect, 4));
            gr.DrawString(areaInformation, _textFont, textFontBorderColor.Brush, textCenterX, textCenterY, _textFormat);
        }
    }

    /// <summary>
    /// Returns the volume as a percentage of the summed level2 sizes, e.g. 150 against 600 gives
    /// 25. A zero or NaN sum, or no symbol, gives NaN.
    /// </summary>
    private double CalculateLevel2Percent(IEnumerable<Level2Item> level2Items, double volume)
    {
        if (CurrentSymbol is null)
        {
            return double.NaN;
        }

        var sumVolumeOfLevel2 = level2Items.Sum(i => i.Size);
        if (!sumVolumeOfLevel2.IsNanOrDefault())
        {
            return Math.Round(((volume / sumVolumeOfLevel2) * 100), 2);
        }

        return double.NaN;
    }

    private double CalculateLevel2DataRatio(IEnumerable<Level2Item> asks, IEnumerable<Level2Item> bids)
    {
        var sumVolumeOfBids = bids.Sum(i => i.Size);
        var sumVolumeOfAsks = asks.Sum(i => i.Size);
        var minVolume = Math.Min(sumVolumeOfBids, sumVolumeOfAsks);
        return Math.Round((((sumVolumeOfBids - sumVolumeOfAsks) / minVolume) * 100), 2);
    }

    private void Symbol_NewLevel2(Symbol instrument, Level2Quote level2Quote, DOMQuote historyTick)
    {
    }

    private void Symbol_NewLast(Symbol instrument, BusinessLayer.Last last)
    {
    }

    /// <summary>
    /// Clears the current selection first; a default time leaves nothing selected. Otherwise the
    /// first area whose left time is exactly equal is selected.
    /// </summary>
    public void HighlightArea(DateTime dt)
    {
        if (_areas is null)
        {
            return;
        }

        if (_selectedArea is not null)
        {
            _selectedArea.IsSelected = false;
        }

        if (dt == default)
        {
            return;
        }

        foreach (var area in AreasSnapshot())
        {
            if (area is null)
            {
                continue;
            }

            if (area.Data.LeftTime.Equals(dt))
            {
                area.IsSelected = true;
                _selectedArea = area;
                break;
            }
        }
    }

    /// <summary>
    /// Only custom tick size changes matter. Their values are copied from the model, and history
    /// reloads if the renderer is shown.
    /// </summary>
    private void UpdateChartModelVariables(MvcModelItemBase<ModelDataType> modelItem)
    {
        if (modelItem.ItemType == ModelDataType.CustomTickSize)
        {
            UseCustomTickSize = _chart.Model.UseCustomTickSize;
            CustomTickSize = _chart.Model.CustomTickSize;
            if (Visible)
            {
                this.Recalculate();
            }
        }
    }

    /// <summary>
    /// A null symbol is ignored, in this method and in UnsubscribeLevel2.
    /// </summary>
    private void SubscribeLevel2(Symbol? symbol)
    {
        if (symbol is null)
        {
            return;
        }

        symbol.NewLevel2 += this.Symbol_NewLevel2;
    }

    private void UnsubscribeLevel2(Symbol? symbol)
    {
        if (symbol is null)
        {
            return;
        }

        symbol.NewLevel2 -= this.Symbol_NewLevel2;
    }

    /// <summary>
    /// Null settings, or a data type other than relative or log, leave the price unchanged.
    /// </summary>
    private double GetConvertedPrice(ChartCashItemSeriesSettings? cashSeriesSettings, double price)
    {
        if (cashSeriesSettings is null)
        {
            return price;
        }

        return cashSeriesSettings.DataType switch
        {
            ChartCashItemSeriesDataType.Relative => cashSeriesSettings.relativeDataConverter.Calculate(price),
            ChartCashItemSeriesDataType.Log => cashSeriesSettings.logDataConverter.Calculate(price),
            _ => price
        };
    }

    /// <summary>
    /// Allows one pixel of slack on each side, e.g. with the left edge at 100, x 99 counts as
    /// inside and 98 does not.
    /// </summary>
    private bool IsPointInsideRect(PowerTradesArea area, Point point)
    {
        if (point.X < area.Bounds.Left - 1 || point.X > area.Bounds.Right + 1)
        {
            return false;
        }

        if (point.Y > area.Bounds.Bottom + 1 || point.Y < area.Bounds.Top - 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The arc box has a side of twice the radius, e.g. radius 4 gives an 8 by 8 box. It is moved
    /// corner by corner: right, then down, then back left. CloseFigure joins the last arc to the
    /// first.
    /// </summary>
    public GraphicsPath RoundedRect(Rectangle bounds, int radius)
    {
        var diameter = radius * 2;
        var size = new Size(diameter, diameter);
        var arc = new Rectangle(bounds.Location, size);
        var path = new GraphicsPath();

        if (radius == 0)
        {
            path.AddRectangle(bounds);
            return path;
        }

        // top left arc
        path.AddArc(arc, 180, 100);

        // top right arc
        arc.X = bounds.Right - diameter;
        path.AddArc(arc, 270, 100);

        // bottom right arc
        arc.Y = bounds.Bottom - diameter;
        path.AddArc(arc, 0, 100);

        // bottom left arc
        arc.X = bounds.Left;
        path.AddArc(arc, 90, 100);

        path.CloseFigure();

        return path;
    }

    private void PlaySoundFile(string? soundPath)
    {
        if (string.IsNullOrEmpty(soundPath))
        {
            return;
        }

        // Rooted paths are used as given; relative ones are resolved against the sounds folder.
        // Null or empty paths play nothing.
        Application.Instance.SendCommand(new ApplicationCommandPlaySound { SoundPath = Path.IsPathRooted(soundPath) ? soundPath : Path.Combine(FilesHelper.SoundsFolder, soundPath) });
    }

    private void UpdateLevel2Data()
    {
        // Called only from AddArea after a successful load, when a symbol was set. Levels are
        // aggregated by price, with the count taken from settings.
        var level2Items = CurrentSymbol!.DepthOfMarket.GetDepthOfMarketAggregatedCollections(new GetDepthOfMarketParameters { GetLevel2ItemsParameters = new GetLevel2ItemsParameters { AggregateMethod = AggregateMethod.ByPriceLVL, LevelsCount = GeneralSettings.Level2LevelsCount } });
        _level2Asks = level2Items.Asks;
        _level2Bids = level2Items.Bids;
    }
}
