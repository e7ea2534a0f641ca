// Stand-in for the trading platform's API: what the host chart offers the chart panel: the control it is drawn on, its
// command processor, its renderers that the panel shows or hides, its overlays, drawings and indicators, the requests it
// makes of its panel (the panel's bars, settings, symbol and aggregation pickers) and its key and timer handling.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart : IDisposable
    {
        private ChartCommandProcessor commandProcessor;
        private ChartInfoWindowRenderer infoWindowRenderer;
        private bool mouseTradingEnabled;

        public Chart(IRenderingNativeControl control, Plugin owner, IFormattedValueProvider formattedValueProvider)
            : this()
        {
            this.Control = control;
            this.Owner = owner;
            this.FormattedValueProvider = formattedValueProvider;
            this.JoinAlertLines();
            if (control != null)
                this.HookMouse(control);
        }

        public static bool DisplayQuantityInLots { get; set; }

        public IRenderingNativeControl Control { get; }

        public Plugin Owner { get; }

        public NativeLayout Layout => this.Control?.Layout;

        public IFormattedValueProvider FormattedValueProvider { get; }

        public IChartCommandProcessor CommandProcessor => this.commandProcessor ??= new ChartCommandProcessor(this);

        public string SendingSource { get; set; }

        public bool ReduceOnlyMode { get; set; }

        public bool EnabledKeyBoardTrading { get; set; }

        public bool IsTradingAllowed => Core.Instance.TradingStatus == TradingStatus.Connected;

        public Point CursorPosition { get; set; }

        public bool MouseTradingEnabled
        {
            get => this.mouseTradingEnabled;
            set
            {
                if (this.mouseTradingEnabled == value)
                    return;
                this.mouseTradingEnabled = value;
                this.TerceraChartTradingToolsRenderer.MouseTradeEnabled = value;
                this.MouseTradingEnabledChanged?.Invoke();
            }
        }

        public ChartQuickOERenderer QuickOERenderer { get; } = new ChartQuickOERenderer();

        public ChartEndOfBarRenderer EndofBarRenderer { get; } = new ChartEndOfBarRenderer();

        public ChartEventTradingRenderer EventTradingRenderer { get; } = new ChartEventTradingRenderer();

        public ChartInfoWindowRenderer InfoWindowRenderer => this.infoWindowRenderer ??= this.CreateInfoWindowRenderer();

        public ChartVolumeBarsRenderer volumeBarsRenderer { get; } = new ChartVolumeBarsRenderer();

        public ChartSymbolDescriptionRenderer SymbolDescOnChartRenderer { get; } = new ChartSymbolDescriptionRenderer();

        private ChartTradingToolsRenderer tradingToolsRenderer;

        public ChartTradingToolsRenderer TerceraChartTradingToolsRenderer => this.tradingToolsRenderer ??= new ChartTradingToolsRenderer(this.Owner as IGetOrderParameters, this, null, this);

        public ChartBarSelectorRenderer barSelectorRenderer { get; } = new ChartBarSelectorRenderer();

        public ChartPowerTradesRenderer PowerTradesRenderer => this.powerTradesRenderer ??= this.CreatePowerTradesRenderer();

        public PowerTradesPresetSettingsManager PowerTradesSettingsManager => this.powerTradesSettings ??= new PowerTradesPresetSettingsManager(this);

        private VolumeAnalysisRenderersSet volumeAnalysisRenderersSet;

        public VolumeAnalysisRenderersSet VolumeAnalysisRenderersSet => this.volumeAnalysisRenderersSet ??= new VolumeAnalysisRenderersSet(this);

        private ChartToolsRenderer toolsRenderer;

        public ChartToolsRenderer ToolsRenderer => this.toolsRenderer ??= new ChartToolsRenderer(this);

        private ChartDrawings drawings;

        public ChartDrawings Drawings => this.drawings ??= new ChartDrawings(() => this.ToolsRenderer.RepopulateTools());

        public List<ChartOverlay> Overlays { get; } = new List<ChartOverlay>();

        public event Action<NativeContextMenu> ContextMenuReady;
        public event Action<string> ClipboardTextReady;
        public event Action MouseTradingEnabledChanged;
        public event Action<string> SettingsRequested;
        public event Action<string> VASettingsRequested;
        public event Action SymbolChangingRequested;
        public event Action OnRangeChanged;
        public event Action<bool, bool> OnPowerTradesVisibilityChanged;
        public event Action AggregationChangingRequested;
        public event Action ShowToolbarRequested;
        public event Action<ShowToolBarStatusEventArgs> ShowToolbarStatusRequested;
        public event Action ShowTimeSalesRequested;
        public event Action<ShowToolBarStatusEventArgs> ShowTimeSalesStatusRequested;
        public event Action ShowVAToolbarRequested;
        public event Action<ShowToolBarStatusEventArgs> ShowVAToolbarStatusRequested;
        public event Action ShowTradingToolbarRequested;
        public event Action<ShowToolBarStatusEventArgs> ShowTradingToolbarStatusRequested;
        public event Action ShowObjectsToolbarRequested;
        public event Action<ShowToolBarStatusEventArgs> ShowObjectsToolbarStatusRequested;
        public event Action ExportScreenRequested;
        public event Action IndicatorLookupRequested;
        public event Action ObjectManagerRequested;
        public event Action AllLoadingFinished;

        /// <summary>How many times the chart's buffer was drawn again.</summary>
        public int RedrawCount { get; private set; }

        public void RedrawBuffer() => this.RedrawCount++;

        /// <summary>Adds an indicator of the given kind to the chart, with the given settings when there are any.</summary>
        public void AddIndicator(IndicatorInfo indicatorInfo, bool showSettings, IList<SettingItem> customSettings, object owner, bool redraw)
        {
            var indicator = Core.Instance.Indicators.CreateIndicator(indicatorInfo.Name);
            if (indicator == null)
                return;
            if (customSettings != null)
                indicator.Settings = customSettings;
            this.IndicatorRenderers.Add(new ChartIndicatorRenderer(indicator) { Chart = this });
            this.CallIndicatorsOverlaysChanged();
            if (redraw)
                this.RedrawBuffer();
        }

        public void RemoveAllIndicators(bool redraw)
        {
            this.IndicatorRenderers.Clear();
            this.CallIndicatorsOverlaysChanged();
            if (redraw)
                this.RedrawBuffer();
        }

        public void RemoveAllOverlays()
        {
            this.Overlays.Clear();
            this.CallIndicatorsOverlaysChanged();
        }

        /// <summary>Drops the indicators whose kind the platform no longer offers.</summary>
        public void CheckIndicatorsAvailability() =>
            this.IndicatorRenderers.RemoveAll(r => Core.Instance.Indicators.CreateIndicator(r.Indicator.Name) == null);

        /// <summary>Tells the chart's listeners that its range of history changed.</summary>
        public void CallOnRangeChanged() => this.OnRangeChanged?.Invoke();

        /// <summary>The chart's context menu: its commands' menu items, handed to the listeners before it is shown.</summary>
        public NativeContextMenu GetContextMenu(NativeMouseEventArgs e, Chart chart)
        {
            var menu = new NativeContextMenu();
            this.ContextMenuReady?.Invoke(menu);
            return menu;
        }

        /// <summary>The platform's timer: hands its tick to the chart's alert lines.</summary>
        public void OnAsyncTimer() => this.AlertsToolsCache?.OnAsyncTimer();

        public void TickAsync() => this.RedrawBuffer();

        /// <summary>The chart's own keys (none in the stand-in: the panel's hotkeys handle the keyboard).</summary>
        public void ProcessKeyDown(NativeKeyEventArgs e)
        {
        }

        public void ProcessKeyUp(NativeKeyEventArgs e)
        {
        }

        public void UpdateTradingStatus() => this.QuickOERenderer.Enabled = this.IsTradingAllowed;

        public void Dispose()
        {
            this.GoingToDispose = true;
            this.LeaveAlertLines();
            this.MainCashItemSeries?.CashItem.historicalData.Dispose();
            this.TakeQuotes(null);
            this.Overlays.Clear();
            this.IndicatorRenderers.Clear();
        }
    }
}
