/*
 * Paints volume-analysis clusters on a chart: for each visible bar it draws per-price-level boxes,
 * values or histograms from one or two data fields, the bar's open-to-close line, an optional
 * grid, and in the imbalance view also imbalance zones and a stack of summary text above and below
 * the bar. Draw sizes rows and fonts once per paint, walks the bars from right to left, and hands
 * each bar's levels to DrawCluster, which gets fills from the GetBackColor overloads and text
 * colors from GetHighlightBrushForMaxValue. Property setters keep the real-time calculation's
 * field list in step through SetupDataSources, and the Settings setter applies stored values
 * through those same setters. Imbalance results live in VADataStorage; events only raise flags,
 * and RendererOnHistoryPreloadingCompleted later consumes them, running a full rebuild on a
 * background task or an incremental update of the trailing bars. OnThemeChanged resets every color
 * and, through the setters, the matching brushes and grid pen.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
    using global::ClusterColoring;
    using global::ClusterData;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a custom renderer for rendering cluster charts with configurable settings.
    /// </summary>
    public sealed class ClusterChartRenderer : ICustomizable, IClusterChartRenderer, IThemeChanged, ICurrentSymbol
    {
        #region Constants

        public const string RENDERER_NAME = "Cluster";
        private const string DataType1 = "DataType1";
        private const string DataType2 = "DataType2";
        private const int DefaultD3AsAUnKnown = -1;
        #endregion Constants

        #region Fields

        /// <summary>
        /// Raised by OnSymbolInvalidate when imbalance settings change and by
        /// OnImbalanceViewSwitchedOff. RendererOnHistoryPreloadingCompleted clears it and starts
        /// ProceedFullRecalc on a background task, and it takes priority over
        /// _currentBarUpdateRequested.
        /// </summary>
        private bool _fullRecalcFlag;
        /// <summary>
        /// Raised by the history's volume-analysis update event. It is consumed in
        /// RendererOnHistoryPreloadingCompleted only when no full recalculation is pending, and
        /// then leads to FullRecalculateLastImbalanceData on the calling thread.
        /// </summary>
        private bool _currentBarUpdateRequested;
        /// <summary>
        /// Throttle for pending imbalance work: the first two calls that find a pending flag only
        /// increment it and return, and the third resets it to 0 and runs the work. Trace: 0
        /// returns and becomes 1, 1 returns and becomes 2, and 2 fails the test, so the counter is
        /// reset and the work runs.
        /// </summary>
        private int _historyUpdateCounter;
        private bool _visible;
        private readonly Chart _chart;
        /// <summary>
        /// Single draws one column from DataSource1 across the whole bar width. Double and
        /// ImbalanceView split the bar into a left column for DataSource1 and a right column for
        /// DataSource2.
        /// </summary>
        private ClusterChartRendererDataSourceMode _dataSourceMode = ClusterChartRendererDataSourceMode.Single;
        /// <summary>
        /// In ImbalanceView with D3AsAZero, TranslateColoringMode forces Custom histogram coloring,
        /// and DrawCluster turns off max-value highlighting in histogram mode.
        /// </summary>
        private ImbalancePOCType _imbalancePOCType = ImbalancePOCType.D3AsAZero;
        private ClusterChartRendererVisualization _visualization = ClusterChartRendererVisualization.ClusterValues;
        private ClusterChartRendererBackGround _backGround = ClusterChartRendererBackGround.ColoringByVolume;
        /// <summary>
        /// In compressed mode, accumulated levels are flushed into one box only when the current
        /// row is at least this many pixels from the last flushed row. The flushed box is also this
        /// tall before its height is reduced by one.
        /// </summary>
        private const int VolumeAnalysisFullyVisibilityDistance = 5;
        /// <summary>
        /// Every color below that has a brush or pen partner should only change through its
        /// property, whose setter rebuilds the partner. Writing the field alone would leave the
        /// brush showing the old color.
        /// </summary>
        private Color _clusterRegularColor;
        private MultiModeBrush _clusterRegularBrush;
        private Color _clusterMaxTextColor;
        private MultiModeBrush _clusterMaxTextBrush;
        private Color _clusterMaxBackColor;
        private MultiModeBrush _clusterMaxBackBrush;
        private Color _clusterMaxBorderColor;
        private Pen _clusterMaxBorderPen;
        /// <summary>
        /// Base colors for the coloring schemes. GetBackColor lightens them according to where a
        /// level's value falls between a minimum and a maximum.
        /// </summary>
        private Color _clusterColorSchemeDeltaBuySourceColor;
        private Color _clusterColorSchemeDeltaSellSourceColor;
        private Color _clusterVolumeSchemeSourceColor;
        private Color _clusterTradesSchemeSourceColor;
        /// <summary>
        /// Created in the constructor only after DataSource1 has first been assigned, which is why
        /// the DataSource1 setter checks it for null.
        /// </summary>
        private readonly CustomColoringManager _customColoring;
        /// <summary>
        /// Holds imbalance display options and brushes. Its SettingsChanged event raises
        /// _fullRecalcFlag, and the storage is built on top of it.
        /// </summary>
        private readonly ImbalanceManager _imbalanceManager;
        /// <summary>
        /// Holds the imbalance results: per-bar caches that Draw looks up by bar time, plus history
        /// and real-time zones. Clear empties it when the view is switched off.
        /// </summary>
        private readonly VADataStorage _storage;
        /// <summary>
        /// Receives the active fields from SetupDataSources and supplies per-bar maxima for Custom
        /// coloring through GetGreateValue. Its history, session container and time zone come from
        /// RefreshHistoricalData.
        /// </summary>
        private readonly VADataRealTimeCalculation _realTimeCalculation;
        /// <summary>
        /// Set by OnImbalanceViewSwitchedOn. Zone drawing, full recalculation and incremental
        /// updates all need it in addition to ImbalanceView mode.
        /// </summary>
        private bool _isSwitchedImbalanceView;
        /// <summary>
        /// All three formats center text vertically, forbid wrapping and trim with an ellipsis. The
        /// left column of a two-column bar uses the right-aligned format so that both values meet
        /// at the bar's middle.
        /// </summary>
        private readonly StringFormat _stringFormatRight;
        private readonly StringFormat _stringFormatLeft;
        private readonly StringFormat _stringFormatCenter;
        private bool _drawGrid;
        private Color _gridColor;
        private Pen _penGrid;
        /// <summary>
        /// Read by CreatePen. Only the GridStyle setter rebuilds _penGrid after a change.
        /// </summary>
        public LineStyle gridStyle;
        private VolumeAnalysisField _dataSource1 = VolumeAnalysisField.Volume;
        private VolumeAnalysisField _dataSource2 = VolumeAnalysisField.Volume;
        /// <summary>
        /// One brush is reused by every GetBackColor call: each call overwrites its color and
        /// returns it. A caller must therefore finish filling with the result before asking for the
        /// next color.
        /// </summary>
        private readonly MultiModeBrush _tempBrush = new MultiModeBrush(Color.Empty, 2);
        /// <summary>
        /// Shared by all bars. DrawCluster rewrites its field, position, label and highlight
        /// options before each histogram, so values left from the previous bar never carry over.
        /// </summary>
        private VolumeProfileHistogramSettings _histogramSettings = new VolumeProfileHistogramSettings();
        private readonly VolumeProfileHistogramRenderer _histogramRenderer = new VolumeProfileHistogramRenderer();
        private int _gridWidth = 1;

        private Symbol _CurrentSymbol;
        private HistoricalData _historicalData;

        #endregion Fields

        #region Properties

        public bool Visible
        {
            get => _visible;
            set => _visible = value;
        }

        /// <summary>
        /// Falls back to the enum's default value when the chart, model or symbol is missing.
        /// GetBackGrounds and the settings labels depend on it.
        /// </summary>
        internal SymbolVolumeType SymbolVolumeType => _chart?.Model.Symbol?.VolumeType ?? default;

        /// <summary>
        /// Besides storing the field, passes it to custom coloring once that exists and republishes
        /// the field list to the real-time calculation.
        /// </summary>
        public VolumeAnalysisField DataSource1
        {
            get => _dataSource1;
            set
            {
                _dataSource1 = value;

                if (_customColoring != null)
                {
                    _customColoring.DataSource = value;
                }

                SetupDataSources();
            }
        }

        /// <summary>
        /// Undefined switches the mode to Single before the field is stored, so this setter never
        /// publishes an Undefined second field to the real-time calculation.
        /// </summary>
        public VolumeAnalysisField DataSource2
        {
            get => _dataSource2;
            set
            {
                if (value == VolumeAnalysisField.Undefined)
                {
                    DataSourceMode = ClusterChartRendererDataSourceMode.Single;
                }

                _dataSource2 = value;
                SetupDataSources();
            }
        }

        /// <summary>
        /// The mode is stored first because, in ImbalanceView, the two field setters that follow
        /// call SetupDataSources, which reads the mode to decide whether to include the second
        /// field. ImbalanceView fixes the left column to sell volume and the right column to buy
        /// volume.
        /// </summary>
        public ClusterChartRendererDataSourceMode DataSourceMode
        {
            get => _dataSourceMode;
            set
            {
                _dataSourceMode = value;
                if (_dataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView)
                {
                    DataSource1 = VolumeAnalysisField.SellVolume;
                    DataSource2 = VolumeAnalysisField.BuyVolume;

                    // The imbalance storage is rebuilt here only when history is present and the
                    // renderer is visible.
                    if (_chart?.MainCashItemSeries?.CashItem?.historicalData != null && Visible)
                    {
                        _storage?.Update(_chart?.MainCashItemSeries?.CashItem?.historicalData);
                    }
                }
                SetupDataSources();
            }
        }

        /// <summary>
        /// Changing this does not recompute the histogram coloring mode. DrawCluster recomputes it
        /// on every histogram paint, and the BackGround setter recomputes it when assigned.
        /// </summary>
        internal ImbalancePOCType ImbalancePOCType
        {
            get => _imbalancePOCType;
            set => _imbalancePOCType = value;
        }

        /// <summary>
        /// Custom coloring needs the field list in the real-time calculation, so the list is
        /// republished. TranslateColoringMode also reads DataSourceMode and ImbalancePOCType, so
        /// the histogram mode set here reflects their values at this moment.
        /// </summary>
        public ClusterChartRendererBackGround BackGround
        {
            get => _backGround;
            set
            {
                _backGround = value;
                if (_backGround == ClusterChartRendererBackGround.Custom)
                {
                    SetupDataSources();
                }

                HistogramSettings.ColoringMode = TranslateColoringMode(value);
            }
        }

        public ClusterChartRendererVisualization Visualization
        {
            get => _visualization;
            set => _visualization = value;
        }

        /// <summary>
        /// Gates every max-value highlight: the text brush, the background brush and the border
        /// around the maximum row.
        /// </summary>
        public bool HightLightMaxi { get; set; } = true;

        /// <summary>
        /// Used for ordinary value text and for summary lines that carry no sign color.
        /// </summary>
        internal Color ClusterRegularColor
        {
            get => _clusterRegularColor;
            set
            {
                _clusterRegularColor = value;
                _clusterRegularBrush = new MultiModeBrush(_clusterRegularColor);
            }
        }

        internal Color ClusterMaxTextColor
        {
            get => _clusterMaxTextColor;
            set
            {
                _clusterMaxTextColor = value;
                _clusterMaxTextBrush = new MultiModeBrush(_clusterMaxTextColor);
            }
        }

        internal Color ClusterMaxBackColor
        {
            get => _clusterMaxBackColor;
            set
            {
                _clusterMaxBackColor = value;
                _clusterMaxBackBrush = new MultiModeBrush(_clusterMaxBackColor);
            }
        }

        internal Color ClusterMaxBorderColor
        {
            get => _clusterMaxBorderColor;
            set
            {
                _clusterMaxBorderColor = value;
                _clusterMaxBorderPen = new Pen(_clusterMaxBorderColor);
            }
        }

        internal Color ClusterColorSchemeDeltaBuySourceColor
        {
            get => _clusterColorSchemeDeltaBuySourceColor;
            private set => _clusterColorSchemeDeltaBuySourceColor = value;
        }

        internal Color ClusterColorSchemeDeltaSellSourceColor
        {
            get => _clusterColorSchemeDeltaSellSourceColor;
            private set => _clusterColorSchemeDeltaSellSourceColor = value;
        }

        internal Color ClusterVolumeSchemeSourceColor
        {
            get => _clusterVolumeSchemeSourceColor;
            private set => _clusterVolumeSchemeSourceColor = value;
        }

        internal Color ClusterTradesSchemeSourceColor
        {
            get => _clusterTradesSchemeSourceColor;
            private set => _clusterTradesSchemeSourceColor = value;
        }

        private VolumeProfileHistogramSettings HistogramSettings { get => _histogramSettings; set => _histogramSettings = value; }

        public bool DrawGrid
        {
            get => _drawGrid;
            set => _drawGrid = value;
        }

        public Color GridColor
        {
            get => _gridColor;
            set
            {
                _gridColor = value;
                CreatePen();
            }
        }

        public LineStyle GridStyle
        {
            get => gridStyle;
            set
            {
                this.gridStyle = value;
                CreatePen();
            }
        }

        public int GridWidth
        {
            get => this._gridWidth;
            set
            {
                this._gridWidth = value;
                CreatePen();
            }
        }

        /// <summary>
        /// Called by each grid property setter, so the pen always matches the color, width and
        /// style. A new pen replaces the old one each time.
        /// </summary>
        private void CreatePen()
        {
            _penGrid = new Pen(_gridColor, _gridWidth);
            Utils.ProcessPen(_penGrid, this.gridStyle);
        }

        public Symbol CurrentSymbol
        {
            get => _CurrentSymbol;
            set
            {
                _CurrentSymbol = value;

                if (_imbalanceManager != null)
                {
                    _imbalanceManager.CurrentSymbol = _CurrentSymbol;
                }
            }
        }

        /// <summary>
        /// Detaches the handler from the old history before storing the new one, so events from a
        /// replaced series stop arriving. Assigning the same instance again detaches and reattaches
        /// it, leaving a single subscription.
        /// </summary>
        private HistoricalData HistoricalData
        {
            get => _historicalData;
            set
            {
                UnsubscribeHistoricalData();
                _historicalData = value;

                if (_historicalData != null)
                {
                    SubscribeHistoricalData();
                }
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The order of steps matters. The imbalance manager must exist before the storage that
        /// takes it, and the real-time calculation must exist before the mode and field setters
        /// run, or SetupDataSources returns early. Brushes and the grid pen stay null until
        /// OnThemeChanged runs at the end.
        /// </summary>
        public ClusterChartRenderer(Chart chart)
        {
            _chart = chart;

            _stringFormatLeft = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap,
            };

            _stringFormatRight = new StringFormat()
            {
                Alignment = StringAlignment.Far,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap,
            };

            _stringFormatCenter = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap,
            };

            _imbalanceManager = new ImbalanceManager();
            _imbalanceManager.SettingsChanged += OnSymbolInvalidate;

            _storage = new VADataStorage(_imbalanceManager);
            ImbalancePOCType = ImbalancePOCType.D3AsAZero;

            _realTimeCalculation = new VADataRealTimeCalculation
            {
                CalculationMode = RealTimeCalculationMode.UpdateByNewBar,
            };

            // The histogram starts out highlighting the maximum like the cluster view, with its
            // POC and VA rays hidden.
            HightLightMaxi = true;
            HistogramSettings.HighlightMaxValue = HightLightMaxi;
            HistogramSettings.ShowPOCRay = false;
            HistogramSettings.ShowVARays = false;

            // BackGround is assigned after the mode so that TranslateColoringMode sees Single when
            // it sets the histogram coloring mode.
            DataSourceMode = ClusterChartRendererDataSourceMode.Single;
            BackGround = ClusterChartRendererBackGround.ColoringByVolume;

            DataSource1 = VolumeAnalysisField.Volume;
            // Trades is only used once a two-column mode is chosen.
            DataSource2 = VolumeAnalysisField.Trades;

            _customColoring = new CustomColoringManager();

            OnThemeChanged();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Rebinds to the main series history and gives the real-time calculation the same history
        /// plus session and time-zone context. The time zone falls back to the globally selected
        /// one when the model has none.
        /// </summary>
        internal void RefreshHistoricalData()
        {
            if (_chart == null)
            {
                return;
            }

            HistoricalData = _chart.MainCashItemSeries?.CashItem?.historicalData;

            if (_realTimeCalculation != null)
            {
                _realTimeCalculation.HistoricalData = _chart.MainCashItemSeries?.CashItem?.historicalData;
                _realTimeCalculation.SessionContainer = _chart.Model?.SessionsContainer;
                _realTimeCalculation.TimeZone = _chart.Model?.CurrentTimeZone ?? Core.Instance.TimeUtils.SelectedTimeZone;
            }
        }

        private void SubscribeHistoricalData()
        {
            if (HistoricalData != null)
            {
                HistoricalData.HistoryItemVolumeAnalysisUpdated += OnHistoryItemVolumeAnalysisUpdated;
            }
        }

        private void UnsubscribeHistoricalData()
        {
            if (HistoricalData != null)
            {
                HistoricalData.HistoryItemVolumeAnalysisUpdated -= OnHistoryItemVolumeAnalysisUpdated;
            }
        }

        /// <summary>
        /// Only records the request; the imbalance update itself runs later from
        /// RendererOnHistoryPreloadingCompleted.
        /// </summary>
        private void OnHistoryItemVolumeAnalysisUpdated()
        {
            _currentBarUpdateRequested = true;
        }

        /// <summary>
        /// Paints all visible bars of the series. It finds the row height first, then the cluster
        /// font, then draws imbalance zones so that later cluster boxes cover them. Bars are walked
        /// from the highest index down, with curX stepping left by scX per bar, holes included.
        /// Open/close lines are only collected inside the loop and drawn at the end, so they sit
        /// above every cluster.
        /// </summary>
        public void Draw(Graphics gr, ChartWindow window, int scX, double curX, int leftBorder, int barW, ChartCashItemSeries cashItemSeries, Pen barUpPen, Pen barDownPen, Pen dojiPen)
        {
            // With volume-based aggregation, a warning text is centered in the window and nothing
            // else is drawn.
            if (cashItemSeries?.CashItem?.historicalData?.Aggregation is HistoryAggregationVolume)
            {
                gr.DrawString(loc._(g.pe.쓠쓂(), null, g.pe.쓠쒽()), _chart.Font, new SolidBrush(Application.Instance.Themes.SelectedTheme.WarningColor), window.ClientRectangle, Utils.StringFormatCenterCenter);
                return;
            }

            var mintick = _chart.Model.CurrentSymbolTickSize;
            var cashItem = cashItemSeries.ChartScreenData;
            // Row height in pixels. It stays 10 when the scale type matches no case or when no
            // usable reference bar is found.
            float heightV = 10f;

            int heightConstant = window.ClientRectangle.Bottom, barWidth, boxHeight;
            switch (_chart.cashItemSeriesSettings.DataType)
            {
                case ChartCashItemSeriesDataType.True:
                    // Calculate Step of vol diagram
                    double step = mintick * _chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep;

                    // The step never goes below the symbol's minimum volume-analysis tick and is
                    // then multiplied by the forced aggregation level. Example: a 0.25 tick with
                    // custom step 2 gives 0.5, which is raised to a minimum of 1.0 and multiplied
                    // by level 3 to give 3.0.
                    if (!double.IsNaN(_chart.Model.Symbol.MinVolumeAnalysisTickSize) && step < _chart.Model.Symbol.MinVolumeAnalysisTickSize)
                    {
                        step = _chart.Model.Symbol.MinVolumeAnalysisTickSize;
                    }

                    step *= cashItemSeries.VolumeAnalysisForcedAggregationLevel;
                    // On a linear scale, the pixel span of one step is the same at any price, so
                    // it is measured between prices 1 and 1 + step. With 4 pixels per price unit
                    // and a step of 3.0, the row is 12 pixels tall.
                    heightV = Math.Abs((float)(window.PointsConverter.GetScreenYFast(step + 1, heightConstant) - window.PointsConverter.GetScreenYFast(1, heightConstant)));
                    break;
                case ChartCashItemSeriesDataType.Log:
                case ChartCashItemSeriesDataType.Relative:
                    // avg bar height. Algo: find first normal bar working from the right side.
                    // Then calc number of levels on id bar enclosing from high, cosing to low.
                    // Smooth calc of txt size for different zooms.
                    for (int i = cashItem.Count - 1; i >= 0; i--)
                    {
                        // On log and relative scales the span varies with price, so the rightmost
                        // non-hole bar whose close differs from its open serves as reference. Its
                        // prices are reverted to real values to count ticks, and its on-screen
                        // body height is divided by that count.
                        if (!cashItem[i].Hole && cashItem[i].Close != cashItem[i].Open)
                        {
                            ChartSeriesDataConverter converter = _chart.cashItemSeriesSettings.relativeDataConverter;

                            if (_chart.cashItemSeriesSettings.DataType == ChartCashItemSeriesDataType.Log)
                            {
                                converter = _chart.cashItemSeriesSettings.logDataConverter;
                            }

                            double closePrice = converter.Revert(cashItem[i].Close);
                            double openPrice = converter.Revert(cashItem[i].Open);

                            // Example: close 101 and open 100 with a 0.25 tick give 4 ticks. A
                            // 42-pixel body then gives 42 / 4 = 10, because both operands are
                            // integers.
                            int tickCount = (int)Math.Round((Math.Abs(closePrice - openPrice)) / mintick);
                            int closeY = (int)window.PointsConverter.GetScreenYFast(cashItem[i].Close, heightConstant);
                            int openY = (int)window.PointsConverter.GetScreenYFast(cashItem[i].Open, heightConstant);

                            // A body under half a tick rounds to 0 ticks, so the search moves on
                            // to the next bar to the left instead of dividing by zero.
                            if (tickCount > 0)
                            {
                                heightV = Math.Abs(closeY - openY) / tickCount;
                                break;
                            }
                        }
                    }
                    break;
            }

            // This width is used only for font sizing: the full slot in Single mode, otherwise
            // half the slot minus 2, so an scX of 40 gives 18.
            barWidth = DataSourceMode == ClusterChartRendererDataSourceMode.Single ? scX : scX / 2 - 2;
            boxHeight = (int)Math.Round(heightV);
            var clusterFont = VolumeAnalysisUtils.CreateFontBasedOnSize(barWidth, boxHeight, false);
            // Pixel height of one text line. It spaces the summary lines above and below imbalance
            // bars.
            int textHeight = clusterFont.Height;

            CashItem seriesCashItem = cashItemSeries.CashItem;
            // When the aggregation has a particular name and a one-tick period, open/close lines
            // are not drawn.
            bool decimationMode = seriesCashItem != null && seriesCashItem.historicalData.Aggregation.Name == g.pe.쓢쓗() && seriesCashItem.historicalData.Aggregation.GetPeriod == Period.TICK1;
            var cRectangles = new List<ClusterRectangle>();

            if (DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView)
            {
                // Reset on each paint. The level brush gets its color per level later, and the
                // imbalance font follows the current row and column size.
                _imbalanceManager.LevelMultiBrush = new MultiModeBrush(Color.Empty);
                _imbalanceManager.ImbalanceFont = VolumeAnalysisUtils.CreateFontBasedOnSize(barWidth, boxHeight, true);

                // Zones are drawn only after the storage holds a complete update, the view is
                // switched on and zones are enabled.
                if (_storage.IsFullUpdated && _isSwitchedImbalanceView && _imbalanceManager.ShowImbalanceZones)
                {
                    // cashItem[0] is the leftmost visible bar and the last index is the rightmost.
                    // A zone is drawn when its price range overlaps the window's visible prices
                    // and its time span overlaps those bars.
                    var firstTime = cashItem[0].Time;
                    var lastTime = cashItem[cashItem.Count - 1].Time;
                    var halfRowHeight = boxHeight / 2;

                    foreach (var value in _storage.HistoryZones)
                    {
                        if (value.BottomPrice <= window.FmaxFloatY && value.TopPrice >= window.FminFloatY && value.RightTime >= firstTime && value.LeftTime <= lastTime)
                        {
                            DrawImbalanceZone(gr, window, value, barW, halfRowHeight, heightConstant);
                        }
                    }

                    foreach (var value in _storage.RealTimeZones)
                    {
                        if (value.BottomPrice <= window.FmaxFloatY && value.TopPrice >= window.FminFloatY && value.RightTime >= firstTime && value.LeftTime <= lastTime)
                        {
                            DrawImbalanceZone(gr, window, value, barW, halfRowHeight, heightConstant);
                        }
                    }
                }
            }

            for (var i = cashItem.Count - 1; i >= 0; i--)
            {
                var bar = cashItem[i];
                // A hole still occupies a bar slot, so the position steps left before the bar is
                // skipped.
                if (bar.Hole)
                {
                    curX -= scX;
                    continue;
                }

                // Rounding both prices to the tick makes the up/down/doji decision by whole ticks.
                double priceClose = Utils.RoundToIncrement(bar.Close, mintick);
                double priceOpen = Utils.RoundToIncrement(bar.Open, mintick);
                int closeY = (int)window.PointsConverter.GetScreenYFast(priceClose, heightConstant);
                int openY = (int)window.PointsConverter.GetScreenYFast(priceOpen, heightConstant);

                // Open above close is stored as FallenBar and drawn with barDownPen. Close above
                // open is GownBar, drawn with barUpPen. Equal prices give a doji.
                bool barUp = priceOpen > priceClose;
                bool barDown = priceOpen < priceClose;
                bool barWick = priceOpen == priceClose;
                float clusterX = (float)(curX + leftBorder);

                // draw cluster chart only we have data
                if (cashItem[i].SumDictVolumeAnalysisKeys != null)
                {
                    // Imbalance data is looked up by bar time only in ImbalanceView. Elsewhere it
                    // stays null, and DrawCluster draws no imbalance text or styling.
                    ImbalanceData imbalanceData = null;

                    if (DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView)
                    {
                        _storage.BarCaches.TryGetValue(cashItem[i].Time, out imbalanceData);
                    }

                    this.DrawCluster(gr,
                    window,
                    barW,
                    heightV,
                    clusterX,
                    bar.SumDictVolumeAnalysisKeys,
                    clusterFont,
                    cashItemSeries,
                    imbalanceData,
                    priceClose,
                    priceOpen,
                    textHeight);
                }

                // draw bar histogram
                if (!decimationMode)
                {
                    // In two-column modes the line sits at the middle of the bar, between the
                    // columns.
                    float tempCurX = clusterX;
                    if (DataSourceMode != ClusterChartRendererDataSourceMode.Single)
                    {
                        tempCurX += barW / 2;
                    }

                    if (barUp)
                    {
                        cRectangles.Add(new ClusterRectangle
                        {
                            FallenBar = true,
                            x = tempCurX,
                            y = openY,
                            x1 = tempCurX,
                            y1 = closeY,
                        }
                        );
                    }
                    else if (barDown)
                    {
                        cRectangles.Add(new ClusterRectangle
                        {
                            GownBar = true,
                            x = tempCurX,
                            y = openY,
                            x1 = tempCurX,
                            y1 = closeY,
                        }
                        );
                    }
                    else if (barWick)
                    {
                        // A doji has no body, so a vertical line one row tall is centered on the
                        // close.
                        cRectangles.Add(new ClusterRectangle
                        {
                            WickBar = true,
                            x = tempCurX,
                            y = closeY - (heightV / 2),
                            x1 = tempCurX,
                            y1 = closeY + (heightV / 2),
                        }
                        );
                    }
                }

                curX -= scX;
            }

            foreach (var barLine in cRectangles)
            {
                if (barLine.FallenBar)
                {
                    gr.DrawLine(barDownPen, barLine.x, barLine.y, barLine.x1, barLine.y1);
                }
                else if (barLine.GownBar)
                {
                    gr.DrawLine(barUpPen, barLine.x, barLine.y, barLine.x1, barLine.y1);
                }
                else if (barLine.WickBar)
                {
                    gr.DrawLine(dojiPen, barLine.x, barLine.y, barLine.x1, barLine.y1);
                }
            }
        }

        /// <summary>
        /// Draws one bar's levels. Compressed mode merges rows under 2 pixels tall through an
        /// aggregator, and Histogram mode first paints histograms with the shared settings. Each
        /// level is then mapped to the screen, skipped when outside the window, and drawn either as
        /// two columns with optional imbalance summary text or as one column. Grid lines and a
        /// frame follow when DrawGrid is on.
        /// </summary>
        private void DrawCluster(Graphics gr, ChartWindow window, int barW, float heightV, float clusterX, IVolumeAnalysisResult clusterData, Font clusterFont, ChartCashItemSeries cashItemSeries, ImbalanceData imbalanceData, double priceClose, double priceOpen, int textHeight)
        {
            int boxHeight = (int)Math.Round(heightV);
            Rectangle clientRectangle = window.ClientRectangle;
            int heightConstant = clientRectangle.Bottom;
            ClusterItemAggregator aggregator = null;
            var histogramParameters = new VolumeProfileHistogramParameters
            {
                VolumeAnalysisData = clusterData.VolumeAnalysisData,
                Settings = HistogramSettings
            };

            // levels are too small to be drawn one by one, so they are merged
            bool compressedMode = heightV < 2f;

            if (compressedMode)
            {
                // The aggregator sums the same field that will color the box: the data sources for
                // Custom, delta or trades for those two schemes, and volume for every other
                // background.
                if (BackGround == ClusterChartRendererBackGround.Custom)
                {
                    if (DataSourceMode == ClusterChartRendererDataSourceMode.Single)
                    {
                        aggregator = new SingleFieldClusterItemAggregator(DataSource1);
                    }
                    else
                    {
                        aggregator = new DoubleFieldClusterItemAggregator(DataSource1, DataSource2);
                    }
                }
                else
                {
                    VolumeAnalysisField aggregatedField;

                    if (BackGround == ClusterChartRendererBackGround.ColoringByDelta)
                    {
                        aggregatedField = VolumeAnalysisField.Delta;
                    }
                    else if (BackGround == ClusterChartRendererBackGround.ColoringByTrades)
                    {
                        aggregatedField = VolumeAnalysisField.Trades;
                    }
                    else
                    {
                        aggregatedField = VolumeAnalysisField.Volume;
                    }

                    aggregator = new SingleFieldClusterItemAggregator(aggregatedField);
                }
            }

            // Left padding for single-column text: the font size in points minus 6, capped at 4.
            // Example: 8 pt gives 2, 12 pt gives 4 and 5 pt gives -1.
            int textOffset = Math.Min(4, (int)(clusterFont.SizeInPoints - 6f));

            // The histogram settings are shared across bars, so the label, side line, highlight
            // and coloring mode are reset before each bar's histogram. Backgrounds are then
            // skipped in the level loop, but grid lines and values are still drawn when rows are
            // large enough.
            if (Visualization == ClusterChartRendererVisualization.Histogram)
            {
                HistogramSettings.LabelPosition = LabelPosition.None;
                HistogramSettings.ShowSideLine = false;
                // No max highlight in ImbalanceView when the POC type is D3AsAZero.
                HistogramSettings.HighlightMaxValue = HightLightMaxi && (DataSourceMode != ClusterChartRendererDataSourceMode.ImbalanceView || ImbalancePOCType != ImbalancePOCType.D3AsAZero);
                HistogramSettings.ColoringMode = TranslateColoringMode(BackGround);

                // Stays null on a linear scale.
                ChartSeriesDataConverter converter = null;

                if (_chart.mainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Log)
                {
                    converter = _chart.mainPriceRenderer.cashSettings.logDataConverter;
                }
                else if (_chart.mainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Relative)
                {
                    converter = _chart.mainPriceRenderer.cashSettings.relativeDataConverter;
                }

                Func<double, MultiModeBrush> firstBrushProvider = null;

                // Custom coloring asks GetBackColor for each price, so histogram bars take the
                // same colors as cluster boxes. In ImbalanceView with D3AsAZero,
                // TranslateColoringMode always yields Custom.
                if (HistogramSettings.ColoringMode == VolumeProfileColoringMode.Custom)
                {
                    firstBrushProvider = price => GetBackColor(clusterData, price, true, imbalanceData);
                }

                if (DataSourceMode == ClusterChartRendererDataSourceMode.Single)
                {
                    HistogramSettings.Field = DataSource1;
                    // In Single mode, one histogram spans the bar slot and the full window height.
                    _histogramRenderer.DrawVolumeProfileHistogram(new[] { histogramParameters }, clusterData.Symbol, gr, window, converter,
                        new RectangleF(clusterX, 0f, barW, window.ClientRectangle.Bottom),
                        _chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep, _chart.Model.CurrentSymbolTickSize, null,
                        _chart.MainCashItemSeries.VolumeAnalysisForcedAggregationLevel, null, false, null, double.MaxValue, double.MinValue, firstBrushProvider);
                }
                else
                {
                    // With two columns, the first field fills the left half with Position Right,
                    // and the second field fills the area starting 2 pixels past the middle with
                    // Position Left.
                    HistogramSettings.Field = DataSource1;
                    HistogramSettings.Position = HistogramPosition.Right;
                    _histogramRenderer.DrawVolumeProfileHistogram(new[] { histogramParameters }, clusterData.Symbol, gr, window, converter,
                        new RectangleF(clusterX, 0f, barW / 2 - 1, window.ClientRectangle.Bottom),
                        _chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep, _chart.Model.CurrentSymbolTickSize, null,
                        _chart.MainCashItemSeries.VolumeAnalysisForcedAggregationLevel, null, false, null, double.MaxValue, double.MinValue, firstBrushProvider);

                    Func<double, MultiModeBrush> secondBrushProvider = null;

                    if (HistogramSettings.ColoringMode == VolumeProfileColoringMode.Custom)
                    {
                        // The right histogram asks for the colors of the second field.
                        secondBrushProvider = price => GetBackColor(clusterData, price, false, imbalanceData);
                    }

                    HistogramSettings.Field = DataSource2;
                    HistogramSettings.Position = HistogramPosition.Left;
                    _histogramRenderer.DrawVolumeProfileHistogram(new[] { histogramParameters }, clusterData.Symbol, gr, window, converter,
                        new RectangleF(clusterX + barW / 2 + 2f, 0f, barW / 2 - 2, window.ClientRectangle.Bottom),
                        _chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep, _chart.Model.CurrentSymbolTickSize, null,
                        _chart.MainCashItemSeries.VolumeAnalysisForcedAggregationLevel, null, false, null, double.MaxValue, double.MinValue, secondBrushProvider);
                }
            }

            // -1000 places the first row far from any real row, so the first visible level in
            // compressed mode is flushed at once. NaN makes that first flush check for a maximum
            // at its exact price only.
            int lastDrawnY = -1000;
            double lastDrawnPrice = double.NaN;
            // Math.Round uses banker's rounding: a barW of 41 gives 20, and a barW of 43 gives 22.
            int halfWidth = (int)Math.Round(barW / 2d);

            // With no levels nothing else is drawn, not even the grid; a histogram drawn above
            // stays on screen.
            if (clusterData.SortedPriceLevels.Count == 0)
            {
                return;
            }

            // In compressed mode, a level whose screen price equals this key is flushed regardless
            // of distance.
            double topPrice = clusterData.SortedPriceLevels.Last().Key;
            int levelIndex = -1;
            // Bounds of the visible rows for the final frame. If no row is visible they keep these
            // values and no frame is drawn.
            int gridTop = int.MaxValue;
            int gridBottom = int.MinValue;

            foreach (var level in clusterData.SortedPriceLevels)
            {
                levelIndex++;
                // The summary stack is anchored above the last level, and the low ratio below the
                // first level.
                bool isLastLevel = levelIndex == clusterData.SortedPriceLevels.Count - 1;
                bool isFirstLevel = levelIndex == 0;
                double screenPrice = level.Key;
                double price = level.Key;
                VolumeAnalysisItem item = level.Value;

                // Only the screen price is converted for log or relative scales; the raw price
                // still keys every dictionary lookup.
                switch (cashItemSeries.settings.DataType)
                {
                    case ChartCashItemSeriesDataType.Relative:
                        screenPrice = cashItemSeries.settings.relativeDataConverter.Calculate(screenPrice);
                        break;
                    case ChartCashItemSeriesDataType.Log:
                        screenPrice = cashItemSeries.settings.logDataConverter.Calculate(screenPrice);
                        break;
                }

                // Top of the row: the level's center minus half the row height in whole pixels. A
                // center at 200 with a 13-pixel row gives 194.
                int levelY = (int)Math.Round((float)window.PointsConverter.GetScreenYFast(screenPrice, heightConstant) - boxHeight / 2);

                // Rows entirely above or below the window are skipped and, in compressed mode, are
                // not added to the aggregator.
                if (levelY + boxHeight < 0 || levelY > clientRectangle.Bottom)
                {
                    continue;
                }

                ImbalanceLevelData levelData = null;
                // levelData stays null when the bar has no imbalance data, or none for this price.
                imbalanceData?.PriceLevelCache.TryGetValue(price, out levelData);

                if (DataSourceMode != ClusterChartRendererDataSourceMode.Single)
                {
                    if (DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView && imbalanceData != null)
                    {
                        // Summary lines are not drawn below this width but still move textY up, so
                        // the stack keeps its layout at every zoom.
                        int minTextWidth = 20;
                        var textRect = new Rectangle((int)clusterX, 0, barW, textHeight);

                        if (isLastLevel)
                        {
                            // Starts two text lines above the row plus 5 pixels, and each enabled
                            // line first moves up one more line. Example: levelY 100 and
                            // textHeight 12 give 81, then 69 for the first line and 57 for the
                            // next.
                            int textY = levelY - 2 * textHeight + 5;

                            if (_imbalanceManager.ShowDeltaChange)
                            {
                                textY -= textHeight;

                                if (barW > minTextWidth)
                                {
                                    string text = g.pe.쓠쓨() + VolumeAnalysisUtils.FormatValue(imbalanceData.DeltaChange, VolumeAnalysisField.Delta, clusterData.Symbol, _chart.FormattedValueProvider);
                                    textRect.Y = textY;
                                    Brush brush = (Brush)_clusterRegularBrush;

                                    // A positive change uses the buy brush, a negative change the
                                    // sell brush, and zero keeps the regular text brush.
                                    if (imbalanceData.DeltaChange > 0)
                                    {
                                        brush = _imbalanceManager.BuyDeltaBrush;
                                    }
                                    else if (imbalanceData.DeltaChange < 0)
                                    {
                                        brush = _imbalanceManager.SellDeltaBrush;
                                    }

                                    gr.DrawString(text, clusterFont, brush, textRect, _stringFormatCenter);
                                }
                            }

                            // The high ratio is shown only when it is nonzero.
                            if (_imbalanceManager.ShowHighLowRatio && imbalanceData.RatioHigh != 0)
                            {
                                textY -= textHeight;

                                if (barW > minTextWidth)
                                {
                                    string text = g.pe.쓠쒎() + imbalanceData.RatioHigh;
                                    textRect.Y = textY;
                                    gr.DrawString(text, clusterFont, (Brush)_clusterRegularBrush, textRect, _stringFormatCenter);
                                }
                            }

                            if (_imbalanceManager.ShowClusterDelta)
                            {
                                textY -= textHeight;

                                if (barW > minTextWidth)
                                {
                                    string text = g.pe.쓠쓔() + VolumeAnalysisUtils.FormatValue(clusterData.VolumeAnalysisData.Total.Delta, VolumeAnalysisField.Delta, clusterData.Symbol, _chart.FormattedValueProvider);
                                    textRect.Y = textY;
                                    Brush brush = (Brush)_clusterRegularBrush;

                                    // The bar's total delta is colored by sign, in the same way as
                                    // the delta change.
                                    if (clusterData.VolumeAnalysisData.Total.Delta > 0)
                                    {
                                        brush = _imbalanceManager.BuyDeltaBrush;
                                    }
                                    else if (clusterData.VolumeAnalysisData.Total.Delta < 0)
                                    {
                                        brush = _imbalanceManager.SellDeltaBrush;
                                    }

                                    gr.DrawString(text, clusterFont, brush, textRect, _stringFormatCenter);
                                }
                            }

                            if (_imbalanceManager.ShowClusterVolume)
                            {
                                textY -= textHeight;

                                if (barW > minTextWidth)
                                {
                                    string text = g.pe.쓠쓓() + VolumeAnalysisUtils.FormatValue(clusterData.VolumeAnalysisData.Total.Volume, VolumeAnalysisField.Volume, clusterData.Symbol, _chart.FormattedValueProvider);
                                    textRect.Y = textY;
                                    gr.DrawString(text, clusterFont, (Brush)_clusterRegularBrush, textRect, _stringFormatCenter);
                                }
                            }

                            // Needs more than 5 pixels of width. Because && binds tighter than ||,
                            // the filter passes for All, or for HighLowTrend when either trend
                            // count reaches the configured bar count. An up arrow marks negative
                            // delta on a bar closing above its open, and a down arrow marks
                            // positive delta on a bar closing below it.
                            if (_imbalanceManager.ShowDeltaDivergence && barW > 5)
                            {
                                if (_imbalanceManager.DeltaDivergenceFilter == DeltaDivergenceFilterType.All
                                    || _imbalanceManager.DeltaDivergenceFilter == DeltaDivergenceFilterType.HighLowTrend
                                    && (imbalanceData.HighTrendCount >= _imbalanceManager.HighLowDeltaDivergenceBarsCount || imbalanceData.LowTrendCount >= _imbalanceManager.HighLowDeltaDivergenceBarsCount))
                                {
                                    if (clusterData.VolumeAnalysisData.Total.Delta < 0 && priceOpen < priceClose)
                                    {
                                        textY -= textHeight;
                                        gr.DrawString(g.pe.쓠쓫(), Plugins.Resources.Fonts.IconsFont10, _imbalanceManager.UpArrowBrush, clusterX + barW / 2, textY, Utils.StringFormatCenterCenter);
                                    }
                                    else if (clusterData.VolumeAnalysisData.Total.Delta > 0 && priceOpen > priceClose)
                                    {
                                        textY -= textHeight;
                                        gr.DrawString(g.pe.쓺쓌(), Plugins.Resources.Fonts.IconsFont10, _imbalanceManager.DownArrowBrush, clusterX + barW / 2, textY, Utils.StringFormatCenterCenter);
                                    }
                                }
                            }
                        }

                        if (isFirstLevel)
                        {
                            // Mirrors the top stack: below the row by its height plus two text
                            // lines, minus 5 pixels. Example: levelY 300, a 12-pixel row and
                            // textHeight 12 give 331.
                            float bottomTextY = levelY + heightV + 2 * textHeight - 5f;

                            if (_imbalanceManager.ShowHighLowRatio && imbalanceData.RatioLow != 0 && barW > minTextWidth)
                            {
                                string text = g.pe.쓠쑼() + imbalanceData.RatioLow;
                                textRect.Y = (int)bottomTextY;
                                gr.DrawString(text, clusterFont, (Brush)_clusterRegularBrush, textRect, _stringFormatCenter);
                            }
                        }
                    }

                    // Backgrounds need both a coloring scheme and the values visualization.
                    if (BackGround != ClusterChartRendererBackGround.None && Visualization == ClusterChartRendererVisualization.ClusterValues)
                    {
                        if (compressedMode)
                        {
                            // Every visible level is added to the aggregator. When the row is far
                            // enough from the last flush, a 4-pixel box is drawn at the current
                            // row from the accumulated values, the aggregator is reset, and this
                            // row becomes the new reference.
                            aggregator.Add(item);

                            if (Math.Abs(lastDrawnY - levelY) >= VolumeAnalysisFullyVisibilityDistance || screenPrice == topPrice)
                            {
                                // Passing lastDrawnPrice makes GetBackColor highlight the box when
                                // any maximum lies in the merged range above the previous flush. A
                                // null result means no color, so neither the fill nor the border
                                // is drawn.
                                SolidBrush leftBrush = GetBackColor(clusterData, aggregator, price, BackGround, true, levelData, lastDrawnPrice)?.Get(false);

                                if (leftBrush != null)
                                {
                                    // The left box spans half the bar minus one pixel; the right
                                    // box starts 2 pixels past the middle.
                                    var leftRect = new Rectangle((int)clusterX, levelY, barW / 2 - 1, 5);
                                    leftRect.Height--;
                                    gr.FillRectangle(leftBrush, leftRect);

                                    if (HightLightMaxi && clusterData.PriceLevelsOfMaxValueDataSource1.ContainsKey(price))
                                    {
                                        if (DrawGrid)
                                        {
                                            // With a grid, the border shrinks on every side by
                                            // half the grid width plus 2, so it stays clear of the
                                            // grid lines: gridWidth 1 gives an inset of 2 and
                                            // gridWidth 3 an inset of 3. Without a grid, the width
                                            // is reduced by one so the border's right edge stays
                                            // on the fill, because DrawRectangle covers one pixel
                                            // more than FillRectangle.
                                            leftRect.Inflate(-_gridWidth / 2 - 2, -_gridWidth / 2 - 2);
                                        }
                                        else
                                        {
                                            leftRect.Width--;
                                        }

                                        gr.DrawRectangle(_clusterMaxBorderPen, leftRect);
                                    }
                                }

                                SolidBrush rightBrush = GetBackColor(clusterData, aggregator, price, BackGround, false, levelData, lastDrawnPrice)?.Get(false);

                                if (rightBrush != null)
                                {
                                    var rightRect = new Rectangle((int)clusterX + barW / 2 + 2, levelY, barW / 2 - 1, 5);
                                    rightRect.Height--;
                                    gr.FillRectangle(rightBrush, rightRect);

                                    if (HightLightMaxi && clusterData.PriceLevelsOfMaxValueDataSource2.ContainsKey(price))
                                    {
                                        if (DrawGrid)
                                        {
                                            rightRect.Inflate(-_gridWidth / 2 - 2, -_gridWidth / 2 - 2);
                                        }
                                        else
                                        {
                                            rightRect.Width--;
                                        }

                                        gr.DrawRectangle(_clusterMaxBorderPen, rightRect);
                                    }
                                }

                                aggregator.Reset();
                                lastDrawnY = levelY;
                                lastDrawnPrice = price;
                            }
                        }
                        else
                        {
                            // Full-row boxes are one pixel shorter than the row, which leaves a
                            // gap between neighboring levels.
                            var leftRect = new Rectangle((int)clusterX, levelY, halfWidth - 1, boxHeight);
                            SolidBrush leftBrush = GetBackColor(clusterData, item, price, BackGround, true, levelData)?.Get(false);

                            if (leftBrush != null)
                            {
                                leftRect.Height--;
                                gr.FillRectangle(leftBrush, leftRect);

                                if (HightLightMaxi && clusterData.PriceLevelsOfMaxValueDataSource1.ContainsKey(price))
                                {
                                    if (DrawGrid)
                                    {
                                        leftRect.Inflate(-_gridWidth / 2 - 2, -_gridWidth / 2 - 2);
                                    }
                                    else
                                    {
                                        leftRect.Width--;
                                    }

                                    gr.DrawRectangle(_clusterMaxBorderPen, leftRect);
                                }
                            }

                            var rightRect = new Rectangle((int)clusterX + barW / 2 + 2, levelY, halfWidth - 1, boxHeight);
                            SolidBrush rightBrush = GetBackColor(clusterData, item, price, BackGround, false, levelData)?.Get(false);

                            if (rightBrush != null)
                            {
                                rightRect.Height--;
                                gr.FillRectangle(rightBrush, rightRect);

                                if (HightLightMaxi && clusterData.PriceLevelsOfMaxValueDataSource2.ContainsKey(price))
                                {
                                    if (DrawGrid)
                                    {
                                        rightRect.Inflate(-_gridWidth / 2 - 2, -_gridWidth / 2 - 2);
                                    }
                                    else
                                    {
                                        rightRect.Width--;
                                    }

                                    gr.DrawRectangle(_clusterMaxBorderPen, rightRect);
                                }
                            }
                        }
                    }

                    // Each visible level gets a horizontal line at its top, and its extent feeds
                    // the closing frame.
                    if (DrawGrid)
                    {
                        gridTop = Math.Min(gridTop, levelY);
                        gridBottom = Math.Max(gridBottom, levelY + boxHeight);
                        gr.DrawLine(_penGrid, clusterX, levelY, clusterX + barW, levelY);
                    }

                    // Values appear only when the bar is at least 39 pixels wide and the rows at
                    // least 12 pixels tall. The left text ends 3 pixels before the middle and the
                    // right text starts 3 pixels after it. The imbalance font marks a sell
                    // imbalance on the left and a buy imbalance on the right.
                    if (barW >= 39 && boxHeight >= 12)
                    {
                        string leftText = VolumeAnalysisUtils.FormatValue(item.GetValue(DataSource1), DataSource1, clusterData.Symbol, _chart.FormattedValueProvider);
                        Font leftFont = levelData != null && levelData.IsSellImbalance ? _imbalanceManager.ImbalanceFont : clusterFont;
                        SolidBrush leftTextBrush = GetHighlightBrushForMaxValue(clusterData, price, true, levelData).Get(false);
                        var leftTextRect = new Rectangle((int)clusterX, levelY, halfWidth - 3, boxHeight);
                        gr.DrawString(leftText, leftFont, leftTextBrush, leftTextRect, _stringFormatRight);

                        string rightText = VolumeAnalysisUtils.FormatValue(item.GetValue(DataSource2), DataSource2, clusterData.Symbol, _chart.FormattedValueProvider);
                        Font rightFont = levelData != null && levelData.IsBuyImbalance ? _imbalanceManager.ImbalanceFont : clusterFont;
                        SolidBrush rightTextBrush = GetHighlightBrushForMaxValue(clusterData, price, false, levelData).Get(false);
                        var rightTextRect = new Rectangle((int)(clusterX + halfWidth + 3f), levelY, halfWidth - 3, boxHeight);
                        gr.DrawString(rightText, rightFont, rightTextBrush, rightTextRect, _stringFormatLeft);
                    }
                }
                else
                {
                    // A single column uses the same merging and highlighting as two columns. The
                    // box is inset 2 pixels from the left and spans the remaining width, and
                    // borders shrink by half the grid width plus 1.
                    if (BackGround != ClusterChartRendererBackGround.None && Visualization == ClusterChartRendererVisualization.ClusterValues)
                    {
                        if (compressedMode)
                        {
                            aggregator.Add(item);

                            if (Math.Abs(lastDrawnY - levelY) >= VolumeAnalysisFullyVisibilityDistance || screenPrice == topPrice)
                            {
                                SolidBrush backBrush = GetBackColor(clusterData, aggregator, price, BackGround, true, levelData, lastDrawnPrice)?.Get(false);

                                if (backBrush != null)
                                {
                                    var backRect = new Rectangle((int)clusterX + 2, levelY, barW - 2, 5);
                                    backRect.Height--;
                                    gr.FillRectangle(backBrush, backRect);

                                    if (HightLightMaxi && clusterData.PriceLevelsOfMaxValueDataSource1.ContainsKey(price))
                                    {
                                        if (DrawGrid)
                                        {
                                            backRect.Inflate(-_gridWidth / 2 - 1, -_gridWidth / 2 - 1);
                                        }
                                        else
                                        {
                                            backRect.Width--;
                                        }

                                        gr.DrawRectangle(_clusterMaxBorderPen, backRect);
                                    }
                                }

                                aggregator.Reset();
                                lastDrawnY = levelY;
                                lastDrawnPrice = price;
                            }
                        }
                        else
                        {
                            var backRect = new Rectangle((int)clusterX + 2, levelY, barW - 2, boxHeight);
                            SolidBrush backBrush = GetBackColor(clusterData, item, price, BackGround, true, levelData)?.Get(false);

                            if (backBrush != null)
                            {
                                backRect.Height--;
                                gr.FillRectangle(backBrush, backRect);

                                if (HightLightMaxi && clusterData.PriceLevelsOfMaxValueDataSource1.ContainsKey(price))
                                {
                                    if (DrawGrid)
                                    {
                                        backRect.Inflate(-_gridWidth / 2 - 1, -_gridWidth / 2 - 1);
                                    }
                                    else
                                    {
                                        backRect.Width--;
                                    }

                                    gr.DrawRectangle(_clusterMaxBorderPen, backRect);
                                }
                            }
                        }
                    }

                    if (DrawGrid)
                    {
                        gridTop = Math.Min(gridTop, levelY);
                        gridBottom = Math.Max(gridBottom, levelY + boxHeight);
                        gr.DrawLine(_penGrid, clusterX, levelY, clusterX + barW, levelY);
                    }

                    // Text needs more than 13 pixels of width and rows at least 12 pixels tall,
                    // and is padded by textOffset.
                    if (barW > 13 && boxHeight >= 12)
                    {
                        string text = VolumeAnalysisUtils.FormatValue(item.GetValue(DataSource1), DataSource1, clusterData.Symbol, _chart.FormattedValueProvider);
                        SolidBrush textBrush = GetHighlightBrushForMaxValue(clusterData, price, true, levelData).Get(false);
                        var textRect = new Rectangle((int)(clusterX + 2f + textOffset), levelY, barW, boxHeight);
                        gr.DrawString(text, clusterFont, textBrush, textRect, _stringFormatLeft);
                    }
                }
            }

            // The top edge already comes from the highest row's horizontal line, so only the two
            // sides and the bottom are added here.
            if (DrawGrid && gridTop < int.MaxValue && gridBottom > int.MinValue)
            {
                gr.DrawLine(_penGrid, clusterX, gridTop, clusterX, gridBottom);
                gr.DrawLine(_penGrid, clusterX + barW, gridTop, clusterX + barW, gridBottom);
                gr.DrawLine(_penGrid, clusterX, gridBottom, clusterX + barW, gridBottom);
            }
        }

        /// <summary>
        /// Fills one imbalance zone vertically from the top price's row to the bottom price's row,
        /// each padded by half a row. Horizontally it runs from just right of the zone's first bar
        /// to just past its last bar. Example: a top at 100 and a bottom at 120 with a half row of
        /// 6 give rows 95 to 126, a height of 31. Zones cut off on the left start 50 pixels before
        /// the window, and open-ended zones run 50 pixels past its right edge.
        /// </summary>
        private void DrawImbalanceZone(Graphics g, ChartWindow window, ImbalanceZone zone, double barW, int halfRowHeight, int heightConstant)
        {
            var topY = (int)window.PointsConverter.GetScreenYFast(zone.TopPrice, heightConstant) - halfRowHeight + 1;
            var bottomY = (int)window.PointsConverter.GetScreenYFast(zone.BottomPrice, heightConstant) + halfRowHeight;

            var left = (int)(window.PointsConverter.GetScreenX(zone.LeftTime, null) + barW + 6);

            if (window.ClientRectangle.Left > left)
            {
                left = window.ClientRectangle.Left - 50;
            }

            int right;

            if (zone.RightTime == long.MaxValue)
            {
                right = window.ClientRectangle.Right + 50;
            }
            else
            {
                right = (int)window.PointsConverter.GetScreenX(zone.RightTime, null) + 5;
            }

            var width = right - left;

            var height = bottomY - topY;

            // A height under 2 is raised to 2 so that a single-price zone stays visible.
            if (height < 2)
            {
                height = 2;
            }

            // An index of -1 has no brush, so nothing is drawn.
            if (zone.ImbalanceColoringIndex == -1)
            {
                return;
            }

            // Buy zones take the buy brush of the indexed level, and every other type takes the
            // sell brush.
            var brush = zone.Type == ImbalanceType.BuyImbalance ? _imbalanceManager.SortedImbalanceLevelBrushes[zone.ImbalanceColoringIndex].BuyBrush : _imbalanceManager.SortedImbalanceLevelBrushes[zone.ImbalanceColoringIndex].SellBrush;

            g.FillRectangle(brush, left, topY, width, height);
        }

        /// <summary>
        /// Does nothing while the renderer is hidden. Pending imbalance work first waits through
        /// the throttle. Then either a full rebuild runs on a background task or, if only the
        /// current bar changed, the trailing bars are updated here. Custom backgrounds also notify
        /// the real-time calculation on every visible call.
        /// </summary>
        internal void RendererOnHistoryPreloadingCompleted()
        {
            if (!Visible)
            {
                return;
            }

            if (_isSwitchedImbalanceView && DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView)
            {
                if (_fullRecalcFlag || _currentBarUpdateRequested)
                {
                    if (_historyUpdateCounter++ < 2)
                    {
                        return;
                    }

                    _historyUpdateCounter = 0;

                    if (_fullRecalcFlag)
                    {
                        _fullRecalcFlag = false;
                        // The flag is cleared before the background rebuild starts, so calls made
                        // during the rebuild do not start another one unless the flag is raised
                        // again.
                        Task.Factory.StartNew(ProceedFullRecalc);
                    }
                    else if (_currentBarUpdateRequested)
                    {
                        _currentBarUpdateRequested = false;
                        FullRecalculateLastImbalanceData();
                    }
                }
            }

            if (BackGround == ClusterChartRendererBackGround.Custom)
            {
                _realTimeCalculation?.OnHistoryLoaded();
            }
        }

        /// <summary>
        /// Publishes DataSource1, plus DataSource2 in two-column modes. Double with Volume and
        /// Trades gives [Volume, Trades], and Single gives [Volume]. Returns without effect while
        /// the real-time calculation does not exist.
        /// </summary>
        private void SetupDataSources()
        {
            if (_realTimeCalculation == null)
            {
                return;
            }

            var dataSources = new List<VolumeAnalysisField> { DataSource1 };
            if (DataSourceMode != ClusterChartRendererDataSourceMode.Single)
            {
                dataSources.Add(DataSource2);
            }

            _realTimeCalculation.DataSources = dataSources.ToArray();
        }

        /// <summary>
        /// Rebuilds the imbalance storage from the whole main history, only in ImbalanceView and
        /// only while visible. It runs on a background task started by
        /// RendererOnHistoryPreloadingCompleted.
        /// </summary>
        private void RecalculateAll()
        {
            if (_chart?.MainCashItemSeries?.CashItem?.historicalData == null)
            {
                return;
            }

            if (DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView && Visible)
            {
                _storage?.Update(_chart.MainCashItemSeries.CashItem.historicalData);
            }
        }

        /// <summary>
        /// Updates only the bars from the storage's last updated index to the end, passing each bar
        /// together with its predecessor. It needs a completed full update, so it does nothing
        /// before the first rebuild.
        /// </summary>
        private void FullRecalculateLastImbalanceData()
        {
            if (DataSourceMode != ClusterChartRendererDataSourceMode.ImbalanceView || !Visible)
            {
                return;
            }

            if (!_isSwitchedImbalanceView || !_storage.IsFullUpdated)
            {
                return;
            }

            if (_chart?.MainCashItemSeries?.CashItem?.historicalData != null && _chart.MainCashItemSeries.CashItem.historicalData.Count > 0)
            {
                IHistoryItem prevHi = _chart.MainCashItemSeries.CashItem.historicalData.Count > _storage.LastUpdatedBarIndex - 1 ? _chart.MainCashItemSeries.CashItem.historicalData[_storage.LastUpdatedBarIndex - 1, SeekOriginHistory.Begin] : null;
                for (int i = _storage.LastUpdatedBarIndex; i < _chart.MainCashItemSeries.CashItem.historicalData.Count; i++)
                {
                    // Indexes count from the start of the history, matching LastUpdatedBarIndex.
                    IHistoryItem hi = _chart.MainCashItemSeries.CashItem.historicalData[i, SeekOriginHistory.Begin];
                    _storage.Update(hi, prevHi, i, false);
                    prevHi = hi;
                }
            }
        }

        /// <summary>
        /// Picks the text brush for one value, in this order of priority. First, the max-value text
        /// brush when highlighting is on and the price is a maximum of that column. Next, in
        /// ImbalanceView, the unfinished or zero styles on top/bottom levels, then the level color
        /// of a sell imbalance on the left or a buy imbalance on the right. Then the custom
        /// coloring brush for Custom backgrounds, and otherwise the regular brush.
        /// </summary>
        private MultiModeBrush GetHighlightBrushForMaxValue(IVolumeAnalysisResult volumeAnalysisData, double price, bool firstDataSource, ImbalanceLevelData imbalanceLevelData)
        {
            var pricelevelsOfExtremums = firstDataSource ? volumeAnalysisData.PriceLevelsOfMaxValueDataSource1 : volumeAnalysisData.PriceLevelsOfMaxValueDataSource2;
            var highlight = pricelevelsOfExtremums.ContainsKey(price);

            if (HightLightMaxi && highlight && _clusterMaxTextBrush != null)
            {
                return _clusterMaxTextBrush;
            }

            if (DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView && imbalanceLevelData != null)
            {
                if (imbalanceLevelData.IsTopBottomLevel)
                {
                    if (imbalanceLevelData.IsUnfinished && _imbalanceManager.ShowUnfinishedLevel)
                    {
                        return _imbalanceManager.UnfinishedTextStyle;
                    }
                    else if (_imbalanceManager.ShowZeroLevel)
                    {
                        // The zero style applies to the top level in the left column and to the
                        // bottom level in the right column.
                        if (imbalanceLevelData.IsTopLevel && firstDataSource || imbalanceLevelData.IsBottomLevel && !firstDataSource)
                        {
                            return _imbalanceManager.ZeroTextStyle;
                        }
                    }
                }

                if (imbalanceLevelData.IsSellImbalance && firstDataSource)
                {
                    if (imbalanceLevelData.ImbalanceSellColoringLevelIndex != -1)
                    {
                        // The shared level brush is recolored on each call, so its color is only
                        // valid until the next call.
                        _imbalanceManager.LevelMultiBrush.Color = _imbalanceManager.SortedImbalanceLevels[imbalanceLevelData.ImbalanceSellColoringLevelIndex].LeftColor;
                        return _imbalanceManager.LevelMultiBrush;
                    }
                }
                else if (imbalanceLevelData.IsBuyImbalance && !firstDataSource && imbalanceLevelData.ImbalanceBuyColoringLevelIndex != -1)
                {
                    _imbalanceManager.LevelMultiBrush.Color = _imbalanceManager.SortedImbalanceLevels[imbalanceLevelData.ImbalanceBuyColoringLevelIndex].RightColor;
                    return _imbalanceManager.LevelMultiBrush;
                }
            }

            if (BackGround == ClusterChartRendererBackGround.Custom)
            {
                var field = firstDataSource ? DataSource1 : DataSource2;
                var value = volumeAnalysisData.VolumeAnalysisData.PriceLevels[price].GetValue(field);
                var greateValue = GetGreateValue(field, value, volumeAnalysisData.UtcTimeTicks);
                // The color scales the value against the bar's maximum for that field, taken from
                // the real-time calculation.
                return _customColoring.GetRightBrush(volumeAnalysisData.UtcTimeTicks, value, greateValue, 0);
            }

            return _clusterRegularBrush;
        }

        /// <summary>
        /// Maximum used for scaling: negative delta is compared with the bar's largest absolute
        /// value, and everything else with its largest value. The last argument carries the bar's
        /// time ticks.
        /// </summary>
        private double GetGreateValue(VolumeAnalysisField field, double value, long barIndex)
        {
            if (field == VolumeAnalysisField.Delta && value < 0)
            {
                return _realTimeCalculation.GetMaxAbsValue(field, barIndex);
            }

            return _realTimeCalculation.GetMaxValue(field, barIndex);
        }

        /// <summary>
        /// Builds the background brush for one box. It first checks for a maximum: at the exact
        /// price when priceEnd is NaN, otherwise anywhere in (priceEnd, priceKey], so with priceEnd
        /// 100.0 and priceKey 101.0 a maximum at 100.5 counts. Then the scheme picks the value,
        /// range and base color, and imbalance top/bottom styles may override them. A missing color
        /// returns null; otherwise the shared _tempBrush is returned, lightened by the value's
        /// position in the range.
        /// </summary>
        private MultiModeBrush GetBackColor(IVolumeAnalysisResult volumeAnalysisData, IVolumeAnalysisItem item, double priceKey, ClusterChartRendererBackGround colorScheme, bool firstDataSource, ImbalanceLevelData cachedImbalanceData, double priceEnd = double.NaN)
        {
            var extremumLine = false;
            var volumeFrom = volumeAnalysisData.PriceLevelsOfMaxValueDataSource1;

            if (!firstDataSource)
            {
                volumeFrom = volumeAnalysisData.PriceLevelsOfMaxValueDataSource2;
            }

            if (double.IsNaN(priceEnd))
            {
                if (volumeFrom.ContainsKey(priceKey))
                {
                    extremumLine = true;
                }
            }
            else
            {
                foreach (var priceLevelOfExtremum in volumeFrom)
                {
                    if (priceLevelOfExtremum.Key > priceEnd && priceLevelOfExtremum.Key <= priceKey)
                    {
                        extremumLine = true;
                        break;
                    }
                }
            }

            if (HightLightMaxi && extremumLine && _clusterMaxBackBrush != null)
            {
                return _clusterMaxBackBrush;
            }

            Color clr = Color.Empty;

            double greateValue = 0.0;
            double minValue = 0.0;
            double calcValue = 0.0;

            switch (colorScheme)
            {
                case ClusterChartRendererBackGround.ColoringByDelta:
                    // Delta is scaled from 0 up to the bar's largest delta of the same sign: a
                    // delta of -30 with a bar minimum of -60 becomes 30 in the range 0 to 60, with
                    // the sell color. Zero delta gets no color and therefore no box.
                    calcValue = item.GetValue(VolumeAnalysisField.Delta);
                    var DeltaIsPositive = calcValue >= 0;

                    minValue = 0;
                    greateValue = DeltaIsPositive ? volumeAnalysisData.DeltaMax : Math.Abs(volumeAnalysisData.DeltaMin);

                    if (calcValue > 0)
                    {
                        clr = ClusterColorSchemeDeltaBuySourceColor;
                    }
                    else if (calcValue < 0)
                    {
                        clr = ClusterColorSchemeDeltaSellSourceColor;
                    }

                    if (!DeltaIsPositive)
                    {
                        calcValue = Math.Abs(calcValue);
                    }

                    break;

                case ClusterChartRendererBackGround.ColoringByVolume:
                    calcValue = item.GetValue(VolumeAnalysisField.Volume);
                    minValue = volumeAnalysisData.DeltaMin;
                    greateValue = volumeAnalysisData.DeltaMax;
                    clr = ClusterVolumeSchemeSourceColor;
                    break;

                case ClusterChartRendererBackGround.ColoringByTrades:
                    calcValue = item.GetValue(VolumeAnalysisField.Trades);
                    minValue = volumeAnalysisData.DeltaMin;
                    greateValue = volumeAnalysisData.DeltaMax;
                    clr = ClusterTradesSchemeSourceColor;
                    break;

                case ClusterChartRendererBackGround.ColoringByDataType:
                    // Coloring by data type follows the group of the column's field, so a trades
                    // field uses the trades color and trade counts even in the right column.
                    VolumeAnalysisField currentField = firstDataSource ? DataSource1 : DataSource2;

                    minValue = firstDataSource ? volumeAnalysisData.DeltaMin : volumeAnalysisData.DeltaMinDataSource2;
                    greateValue = firstDataSource ? volumeAnalysisData.DeltaMax : volumeAnalysisData.DeltaMaxDataSource2;

                    switch (VolumeAnalysisUtils.GetResultItemFieldTypeGroup(currentField))
                    {
                        case VolumeAnalysisResultItemFieldTypeGroup.Volume:
                            calcValue = item.GetValue(VolumeAnalysisField.Volume);
                            clr = ClusterVolumeSchemeSourceColor;
                            break;

                        case VolumeAnalysisResultItemFieldTypeGroup.Trade:
                            calcValue = item.GetValue(VolumeAnalysisField.Trades);
                            clr = ClusterTradesSchemeSourceColor;
                            break;

                        case VolumeAnalysisResultItemFieldTypeGroup.Delta:
                            calcValue = item.GetValue(VolumeAnalysisField.Delta);
                            var DataPositive = calcValue >= 0;

                            minValue = 0;
                            // Same sign rule as ColoringByDelta, using the range of whichever
                            // column is being drawn.
                            greateValue = DataPositive ? firstDataSource ? volumeAnalysisData.DeltaMax : volumeAnalysisData.DeltaMaxDataSource2 : firstDataSource ? Math.Abs(volumeAnalysisData.DeltaMin) : Math.Abs(volumeAnalysisData.DeltaMinDataSource2);

                            if (calcValue > 0)
                            {
                                clr = ClusterColorSchemeDeltaBuySourceColor;
                            }
                            else if (calcValue < 0)
                            {
                                clr = ClusterColorSchemeDeltaSellSourceColor;
                            }

                            if (!DataPositive)
                            {
                                calcValue = Math.Abs(calcValue);
                            }
                            break;
                    }
                    break;

                case ClusterChartRendererBackGround.Custom:
                    // The color comes from custom coloring against the real-time maximum. In Row
                    // mode the range collapses to the value itself, so the color is used without
                    // lightening.
                    VolumeAnalysisField field = firstDataSource ? DataSource1 : DataSource2;

                    minValue = firstDataSource ? volumeAnalysisData.DeltaMin : volumeAnalysisData.DeltaMinDataSource2;
                    greateValue = firstDataSource ? volumeAnalysisData.DeltaMax : volumeAnalysisData.DeltaMaxDataSource2;
                    calcValue = item.GetValue(field);
                    double rightGreateValue = GetGreateValue(field, calcValue, volumeAnalysisData.UtcTimeTicks);
                    clr = _customColoring.GetRightColor(volumeAnalysisData.UtcTimeTicks, calcValue, rightGreateValue, 0);

                    if (_customColoring.ColoringModeType == ColoringModeType.Row)
                    {
                        minValue = greateValue = calcValue;
                    }

                    break;
            }

            // Imbalance top/bottom styles replace the computed color, even when that color is
            // empty. They do not replace the max highlight, which has already returned.
            if (DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView
                && cachedImbalanceData != null && cachedImbalanceData.IsTopBottomLevel)
            {
                if (cachedImbalanceData.IsUnfinished && _imbalanceManager.ShowUnfinishedLevel)
                {
                    return _imbalanceManager.UnfinishedBackStyle;
                }
                else if (_imbalanceManager.ShowZeroLevel)
                {
                    if (cachedImbalanceData.IsTopLevel && firstDataSource || cachedImbalanceData.IsBottomLevel && !firstDataSource)
                    {
                        return _imbalanceManager.ZeroBackStyle;
                    }
                }
            }

            if (clr == Color.Empty)
            {
                return null;
            }

            // When the value, minimum and maximum are all equal there is no range to scale within,
            // so the base color is used as it is.
            if (minValue == greateValue && (minValue == calcValue))
            {
                _tempBrush.Color = clr;
            }
            else
            {
                _tempBrush.Color = ChartUtils.GetLighterColor(minValue, greateValue, calcValue, clr);
            }

            return _tempBrush;
        }

        /// <summary>
        /// Histogram brush provider. It finds the level and its imbalance data by price and colors
        /// it with the current background scheme. It returns null for a price with no level, or
        /// when the inner call returns null.
        /// </summary>
        private MultiModeBrush GetBackColor(IVolumeAnalysisResult volumeAnalysisData, double priceKey, bool firstDataSource, ImbalanceData cachedImbalanceData = null)
        {
            if (!volumeAnalysisData.SortedPriceLevels.TryGetValue(priceKey, out VolumeAnalysisItem cInt))
            {
                return null;
            }

            ImbalanceLevelData imbalanceLevelData = null;
            cachedImbalanceData?.PriceLevelCache.TryGetValue(priceKey, out imbalanceLevelData);

            return GetBackColor(volumeAnalysisData, cInt, priceKey, BackGround, firstDataSource, imbalanceLevelData);
        }

        #endregion Methods

        #region Settings

        /// <summary>
        /// Background choices for the selector. The label of the volume entry depends on whether
        /// the symbol's volume type is the default.
        /// </summary>
        private List<SelectItem> GetBackGrounds()
        {
            string VolumesStr = SymbolVolumeType == default ? loc.key(g.pe.쓠쒨()) : loc.key(g.pe.쓠쒬());

            return new List<SelectItem>()
            {
                new SelectItem(loc._(g.pe.쓢쓜(), null, g.pe.쓠쒽()), (int)ClusterChartRendererBackGround.None),
                new SelectItem(loc._(g.pe.쓠쓱(), null, g.pe.쓠쒽()), (int)ClusterChartRendererBackGround.ColoringByDataType),
                new SelectItem(loc._(g.pe.쓠쓃(), null, g.pe.쓠쒽()), (int)ClusterChartRendererBackGround.ColoringByDelta),
                new SelectItem(loc._(g.pe.쓠쒡(), null, g.pe.쓠쒽()), (int)ClusterChartRendererBackGround.ColoringByTrades),
                new SelectItem(loc._(VolumesStr, null, g.pe.쓠쒽()), (int)ClusterChartRendererBackGround.ColoringByVolume),
                new SelectItem(loc._(g.pe.쓀쒒(), null, g.pe.쓠쒽()), (int)ClusterChartRendererBackGround.Custom)
            };
        }

        #region ICustomizable

        /// <summary>
        /// Built fresh on every read, and each item's name is the key the setter looks up.
        /// Relations tie items together: the field selectors refresh when the mode changes,
        /// custom-coloring items appear only with the Custom background and a delta or non-delta
        /// first field, scheme color items follow the background and fields, and histogram items
        /// appear only in the Histogram visualization.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> settingItems = new List<SettingItem>();

                var dataSourceModes = new List<SelectItem>() {
                    new SelectItem(loc._(g.pe.쓠쒪(), null, g.pe.쓠쒽()), (int)ClusterChartRendererDataSourceMode.Single),
                    new SelectItem(loc._(g.pe.쓠쓟(), null, g.pe.쓠쒽()), (int)ClusterChartRendererDataSourceMode.Double),
                    new SelectItem(loc._(g.pe.쓠쒣(), null, g.pe.쓠쒽()), (int)ClusterChartRendererDataSourceMode.ImbalanceView) };

                // These selection items are kept as relation targets for imbalance and
                // custom-coloring visibility.
                var imbalanceViewItem = dataSourceModes.FirstOrDefault(a => a.Value.CompareTo((int)ClusterChartRendererDataSourceMode.ImbalanceView) == 0);
                var backGrounds = GetBackGrounds();
                var customBackGround = backGrounds.FirstOrDefault(a => a.Value.CompareTo((int)ClusterChartRendererBackGround.Custom) == 0);

                var volumeTypes = VolumeAnalysisUtils.GetLocalizedVAFieldTypes(this.SymbolVolumeType);

                settingItems.Add(new SettingItemBooleanSwitcher(g.pe.쓠쓆(), Visible, 0) { Text = string.Format(loc._(g.pe.쓠쓲(), null, g.pe.쓠쒽()), loc._(g.pe.쓠쓥(), null, g.pe.쓠쒽())) });

                var mainSetttingsGroup = new SettingItemSeparatorGroup(string.Empty, 10);

                settingItems.Add(new SettingItemSelectorLocalized(g.pe.쓠쒺(), new SelectItem(g.pe.쒥(), (int)DataSourceMode), dataSourceModes, 0)
                { Text = loc._(g.pe.쒇쒑(), null, g.pe.쓠쒽()), SeparatorGroup = mainSetttingsGroup });

                // The handler on the mode selector relation refreshes this selector's value and
                // enabled state.
                settingItems.Add(new SettingItemSelectorLocalized(g.pe.쓠쒧(), new SelectItem(g.pe.쒥(), (int)DataSource1), volumeTypes, 0)
                { Text = loc._(g.pe.쓠쓚(), null, g.pe.쓠쒽()), SeparatorGroup = mainSetttingsGroup, Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>
                { { g.pe.쓠쒺(), new List<object>() }  }, SettingVisibilityChangeHandler) });

                settingItems.Add(new SettingItemSelectorLocalized(g.pe.쓠쓣(), new SelectItem(g.pe.쒥(), (int)DataSource2), volumeTypes, 0)
                { Text = loc._(g.pe.쓠쒭(), null, g.pe.쓠쒽()), SeparatorGroup = mainSetttingsGroup, Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>
                { { g.pe.쓠쒺(), new List<object>() }  }, SettingVisibilityChangeHandler) });

                var backGroundGroup = new SettingItemSeparatorGroup(string.Empty, 20);

                settingItems.Add(new SettingItemBoolean(g.pe.쓠쓇(), _chart.cashItemSeriesSettings.AllowVolumeAnalysisForcedAggregationLevel, 0)
                { Text = loc._(g.pe.쓠쒚(), null, g.pe.쓠쒽()), SeparatorGroup = backGroundGroup });

                settingItems.Add(new SettingItemSelectorLocalized(g.pe.쓠쓊(), new SelectItem(g.pe.쒥(), (int)Visualization),
                    new List<SelectItem>()
                    {
                        new SelectItem(loc._(g.pe.쓠쓥(), null, g.pe.쓠쒽()), (int)ClusterChartRendererVisualization.ClusterValues),
                        new SelectItem(loc._(g.pe.쓠쒈(), null, g.pe.쓠쒽()), (int)ClusterChartRendererVisualization.Histogram )
                    }, 0)
                { Text = loc._(g.pe.쓠쒼(), null, g.pe.쓠쒽()), SeparatorGroup = backGroundGroup });

                settingItems.Add(new SettingItemSelectorLocalized(g.pe.쓠쓰(), new SelectItem(g.pe.쒥(), (int)BackGround), backGrounds, 0)
                { Text = loc._(g.pe.쒑(), null, g.pe.쓠쒽()), SeparatorGroup = backGroundGroup, });

                settingItems.Add(new SettingItemColor(g.pe.쓠쒶(), ClusterRegularColor, 0)
                { Text = loc._(g.pe.쓠쒛(), null, g.pe.쓠쒽()), ColorText = loc._(g.pe.쒲(), null, g.pe.쓠쒽()), SeparatorGroup = backGroundGroup });

                // Both conditions must hold: the first field is in the delta group and the
                // background is Custom. The non-delta variant follows.
                var deltaCustomRelation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                { { g.pe.쓠쒧(), volumeTypes.Where(a => VolumeAnalysisUtils.DeltaGroup.Contains((VolumeAnalysisField)a.Value)).ToList() },
                    { g.pe.쓠쓰(), new List<object>() { customBackGround }}
                })
                { MultipleRelationCondition = MultipleRelationCondition.AND };

                var simpleCustomRelation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                { { g.pe.쓠쒧(), volumeTypes.Where(a => !VolumeAnalysisUtils.DeltaGroup.Contains((VolumeAnalysisField)a.Value)).ToList() },
                    { g.pe.쓠쓰(), new List<object>() { customBackGround }}
                })
                { MultipleRelationCondition = MultipleRelationCondition.AND };

                var customRelation = new SettingItemRelationVisibility(g.pe.쓠쓰(), customBackGround);

                settingItems.AddRange(_realTimeCalculation.GetFirstColoringModesSettings(customRelation, backGroundGroup));

                settingItems.AddRange(_customColoring.GetSettings(simpleCustomRelation, deltaCustomRelation, customRelation, backGroundGroup));

                _imbalanceManager.ImbalanceLevelsSeparatorGroup = new SettingItemSeparatorGroup(string.Empty, 25);
                _imbalanceManager.ImbalanceAdditionalSeparatorGroup = new SettingItemSeparatorGroup(string.Empty, 26);
                _imbalanceManager.ImbalanceDeltaDivergenceSeparatorGroup = new SettingItemSeparatorGroup(string.Empty, 27);
                // Imbalance items appear with the ImbalanceView mode. Zone count items
                // additionally need a second boolean item set to true.
                _imbalanceManager.Relation = new SettingItemRelationVisibility(g.pe.쓠쒺(), imbalanceViewItem);
                _imbalanceManager.ZonesCountRelation = new SettingItemRelationVisibility(new Dictionary<string, IEnumerable<object>>
                {
                    { g.pe.쓠쒺(), new object[] { imbalanceViewItem } },
                    { g.pe.쓠쒕(), new object[] { true } }
                })
                {
                    MultipleRelationCondition = MultipleRelationCondition.AND
                };

                settingItems.AddRange(_imbalanceManager.Settings);

                // This color item's visibility is recomputed by VolumeColorVisibilityChangeHandler
                // whenever the first field, the second field or the background changes.
                settingItems.Add(new SettingItemColor(g.pe.쓠쓙(), ClusterVolumeSchemeSourceColor)
                {
                    Text = string.Format(loc._(g.pe.쓠쒔(), null, g.pe.쓠쒽()), VolumeAnalysisUtils.GetLocalized(VolumeAnalysisField.Volume, this.SymbolVolumeType)),
                    ColorText = loc._(g.pe.쒟(), null, g.pe.쓠쒽()),
                    Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>(){
                     { g.pe.쓠쒧(), Array.Empty<object>() },
                     { g.pe.쓠쓣(), Array.Empty<object>() },
                     { g.pe.쓠쓰(), Array.Empty<object>() },
                 }, VolumeColorVisibilityChangeHandler), SeparatorGroup = backGroundGroup
                });

                settingItems.Add(new SettingItemColor(g.pe.쓠쒾(), ClusterTradesSchemeSourceColor)
                {
                    Text = string.Format(loc._(g.pe.쓠쒔(), null, g.pe.쓠쒽()), VolumeAnalysisUtils.GetLocalized(VolumeAnalysisField.Trades, this.SymbolVolumeType)),
                    ColorText = loc._(g.pe.쒟(), null, g.pe.쓠쒽()),
                    Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>(){
                     { g.pe.쓠쒧(), Array.Empty<object>() },
                     { g.pe.쓠쓣(), Array.Empty<object>() },
                     { g.pe.쓠쓰(), Array.Empty<object>() },
                 }, TradesColorVisibilityChangeHandler), SeparatorGroup = backGroundGroup
                });

                settingItems.Add(new SettingItemPairColor(g.pe.쓠쒃(),
                new PairColor(ClusterColorSchemeDeltaBuySourceColor, ClusterColorSchemeDeltaSellSourceColor,
                loc._(g.pe.쒁쒆(), null, g.pe.쓠쒽()), loc._(g.pe.쒁쒱(), null, g.pe.쓠쒽())), 0)
                {
                    Text = loc._(g.pe.쓠쓅(), null, g.pe.쓠쒽()),
                    Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>(){
                     { g.pe.쓠쒧(), Array.Empty<object>() },
                     { g.pe.쓠쓣(), Array.Empty<object>() },
                     { g.pe.쓠쓰(), Array.Empty<object>() },
                 }, DeltaColorVisibilityChangeHandler), SeparatorGroup = backGroundGroup
                });

                var imbalance = new SettingItemSeparatorGroup(string.Empty, 30);

                settingItems.Add(new SettingItemBooleanSwitcher(g.pe.쓠쓬(), HightLightMaxi, 0) { Text = loc._(g.pe.쓠쒰(), null, g.pe.쓠쒽()), SeparatorGroup = imbalance });

                settingItems.Add(new SettingItemPairColor(g.pe.쓠쓁(), new PairColor(ClusterMaxTextColor, ClusterMaxBackColor, loc._(g.pe.쒲(), null, g.pe.쓠쒽()), loc._(g.pe.쒟(), null, g.pe.쓠쒽())))
                { Text = loc._(g.pe.쓠쒝(), null, g.pe.쓠쒽()), SeparatorGroup = imbalance });

                settingItems.Add(new SettingItemColor(g.pe.쓠쓦(), ClusterMaxBorderColor) { Text = loc._(g.pe.쓠쒂(), null, g.pe.쓠쒽()), SeparatorGroup = imbalance });

                // The POC type item is shown only in ImbalanceView and is enabled together with
                // max highlighting, through ImbalancePOCTypeVisibilityChangeHandler.
                settingItems.Add(new SettingItemSelectorLocalized(g.pe.쓠쒩(), new SelectItem(g.pe.쒥(), (int)_imbalancePOCType),
                    new List<SelectItem>()
                    {
                        new SelectItem(g.pe.쒁쒪(), (int)ImbalancePOCType.D3AsAZero),
                        new SelectItem(g.pe.쓠쓉(), (int)ImbalancePOCType.PriceLevelAsZero),
                    }, 0)
                {
                    Text = loc._(g.pe.쓠쒘(), null, g.pe.쓠쒽()),
                    SeparatorGroup = imbalance,
                    Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>()
                    {
                        { g.pe.쓠쓁(), new List<object>() },
                        { g.pe.쓠쒺(), new List<object>() }
                    }, ImbalancePOCTypeVisibilityChangeHandler)
                });

                // Histogram items whose names are listed below get the Access visibility mode, two
                // names are left as they are, and the rest appear only when the Histogram
                // visualization is chosen.
                var oldSettingItems = HistogramSettings.GetLocalizedSettings(SymbolVolumeType);

                var accessOnlySettings = new[]
                {
                    g.pe.쒤쓺(), g.pe.쒤쓠(), g.pe.쒤쒤(), g.pe.쒤쓖(), g.pe.쒤쓯(), g.pe.쒤쒉(),
                    g.pe.쓢쒈(), g.pe.쓠쓁(), g.pe.쓠쑿(), g.pe.쓠쒠(), g.pe.쓠쒯(), g.pe.쓠쒒(),
                    g.pe.쓠쓕(), g.pe.쓠쒞(), g.pe.쓠쓋(), g.pe.쒤쒵(), g.pe.쒤쓢(), g.pe.쒤쓀(),
                    g.pe.쒤쓴(), g.pe.쒤쒇(), g.pe.쒤쑻(), g.pe.쒤쒁()
                };

                foreach (var setting in oldSettingItems)
                {
                    if (accessOnlySettings.Contains(setting.Name))
                    {
                        setting.VisibilityMode = VisibilityMode.Access;
                        continue;
                    }

                    if (setting.Name == g.pe.쒤쒊() || setting.Name == g.pe.쒤쓏())
                    {
                        continue;
                    }

                    setting.Relation = new SettingItemRelationVisibility(g.pe.쓠쓊(), new SelectItem(loc._(g.pe.쓠쒈(), null, g.pe.쓠쒽()), (int)ClusterChartRendererVisualization.Histogram));
                }

                settingItems.AddRange(oldSettingItems);

                var lines = new SettingItemSeparatorGroup(string.Empty, 50);

                settingItems.Add(new SettingItemLineOptions(g.pe.쒤쒹(),
                new LineOptions()
                {
                    Color = GridColor,
                    LineStyle = GridStyle,
                    Width = GridWidth,
                    WithCheckBox = true,
                    Enabled = DrawGrid
                }, 0)
                {
                    Text = loc._(g.pe.쒤쒜(), null, g.pe.쓠쒽()),
                    SortIndex = 110,
                    SeparatorGroup = lines
                });

                return settingItems;
            }
            // Applies stored items by name. The mode goes first, so in ImbalanceView the forced
            // sell/buy fields are then replaced by any stored field values. Later keys overwrite
            // earlier ones, so the volume, trades and delta color items read further down win over
            // the ones read before them. Finally the whole list is handed to the histogram, custom
            // coloring, imbalance and real-time components so each can read its own keys.
            set
            {
                var settings = new SettingsHolder(value);

                if (settings.TryGetValue(g.pe.쓠쒺(), out var dataSourceModeSetting))
                {
                    this.DataSourceMode = (ClusterChartRendererDataSourceMode)(int)((SelectItem)dataSourceModeSetting.Value).Value;
                }

                if (settings.TryGetValue(g.pe.쓠쒧(), out var dataSource1Setting))
                {
                    this.DataSource1 = (VolumeAnalysisField)(int)((SelectItem)dataSource1Setting.Value).Value;
                }

                if (settings.TryGetValue(g.pe.쓠쓣(), out var dataSource2Setting))
                {
                    this.DataSource2 = (VolumeAnalysisField)(int)((SelectItem)dataSource2Setting.Value).Value;
                }

                if (settings.TryGetValue(g.pe.쓠쓰(), out var backGroundSetting))
                {
                    int backGroundValue = (int)((SelectItem)backGroundSetting.Value).Value;
                    // A stored ColoringByVolume2Data value is applied as ColoringByVolume.
                    if (backGroundValue == (int)ClusterChartRendererBackGround.ColoringByVolume2Data)
                    {
                        this.BackGround = ClusterChartRendererBackGround.ColoringByVolume;
                    }
                    else
                    {
                        this.BackGround = (ClusterChartRendererBackGround)backGroundValue;
                    }
                }

                if (settings.TryGetValue(g.pe.쓠쓊(), out var visualizationSetting))
                {
                    this.Visualization = (ClusterChartRendererVisualization)(int)((SelectItem)visualizationSetting.Value).Value;
                }

                if (settings.TryGetValue(g.pe.쓠쓬(), out var highlightMaxSetting))
                {
                    this.HightLightMaxi = (bool)highlightMaxSetting.Value;
                    HistogramSettings.HighlightMaxValue = HightLightMaxi;
                }

                if (settings.TryGetValue(g.pe.쓠쒩(), out var imbalancePocTypeSetting))
                {
                    this.ImbalancePOCType = (ImbalancePOCType)(int)((SelectItem)imbalancePocTypeSetting.Value).Value;
                }

                if (settings.TryGetValue(g.pe.쓠쒶(), out var regularColorSetting))
                {
                    ClusterRegularColor = (Color)regularColorSetting.Value;
                }

                if (settings.TryGetValue(g.pe.쓠쓁(), out var maxColorsSetting))
                {
                    PairColor pair = (PairColor)maxColorsSetting.Value;
                    this.ClusterMaxTextColor = pair.Color1;
                    this.ClusterMaxBackColor = pair.Color2;

                    // When the pair item carries a checkbox, its state sets highlighting and
                    // overrides the switch read above.
                    if (maxColorsSetting is SettingItemPairColor settingItemClMax && settingItemClMax.WithCheckBox)
                    {
                        this.HightLightMaxi = settingItemClMax.Checked;
                    }
                }

                if (settings.TryGetValue(g.pe.쓠쓦(), out var maxBorderColorSetting))
                {
                    ClusterMaxBorderColor = (Color)maxBorderColorSetting.Value;
                }

                if (settings.TryGetValue(g.pe.쒤쒤(), out var oldVolumeColorSetting))
                {
                    ClusterVolumeSchemeSourceColor = (Color)oldVolumeColorSetting.Value;
                }

                if (settings.TryGetValue(g.pe.쒤쑻(), out var oldTradesColorSetting))
                {
                    ClusterTradesSchemeSourceColor = (Color)oldTradesColorSetting.Value;
                }

                if (settings.TryGetValue(g.pe.쓠쒠(), out var oldDeltaColorsSetting))
                {
                    PairColor pair = (PairColor)oldDeltaColorsSetting.Value;
                    this.HistogramSettings.PositiveColor = pair.Color1;
                    this.HistogramSettings.NegativeColor = pair.Color2;

                    this.ClusterColorSchemeDeltaBuySourceColor = pair.Color1;
                    this.ClusterColorSchemeDeltaSellSourceColor = pair.Color2;
                }

                if (settings.TryGetValue(g.pe.쓠쓙(), out var volumeColorSetting))
                {
                    this.ClusterVolumeSchemeSourceColor = (Color)volumeColorSetting.Value;
                    HistogramSettings.VolumeColor = (Color)volumeColorSetting.Value;
                }

                if (settings.TryGetValue(g.pe.쓠쒾(), out var tradesColorSetting))
                {
                    this.ClusterTradesSchemeSourceColor = (Color)tradesColorSetting.Value;
                    HistogramSettings.TradeColor = (Color)tradesColorSetting.Value;
                }

                if (settings.TryGetValue(g.pe.쓠쒃(), out var deltaColorsSetting))
                {
                    var pair = (PairColor)deltaColorsSetting.Value;
                    this.ClusterColorSchemeDeltaBuySourceColor = pair.Color1;
                    this.ClusterColorSchemeDeltaSellSourceColor = pair.Color2;

                    this.HistogramSettings.PositiveColor = pair.Color1;
                    this.HistogramSettings.NegativeColor = pair.Color2;
                }

                if (settings.TryGetValue(g.pe.쒤쒹(), out var gridSetting))
                {
                    var lines = (LineOptions)gridSetting.Value;

                    this.GridColor = lines.Color;
                    this.GridStyle = lines.LineStyle;
                    this.GridWidth = lines.Width;
                    this.DrawGrid = lines.Enabled;
                }

                HistogramSettings.Settings = value;
                this._customColoring.Settings = value;
                this._imbalanceManager.Settings = value;
                this._realTimeCalculation.Settings = value;

                // Visibility changes go through a chart command rather than the Visible property.
                if (settings.TryGetValue(g.pe.쓠쓆(), out var visibleSetting))
                {
                    _chart.CommandProcessor.ExecuteCommand(new SetClusterVisibilityChartCommand(_chart, (bool)visibleSetting.Value));
                }

                if (settings.TryGetValue(g.pe.쓠쓇(), out var forcedAggregationSetting))
                {
                    _chart.cashItemSeriesSettings.AllowVolumeAnalysisForcedAggregationLevel = (bool)forcedAggregationSetting.Value;
                }
            }
        }

        /// <summary>
        /// Shows a scheme color item only where it can be used. Under ColoringByDataType that is
        /// when the first field, or in Double mode the second, belongs to the item's field group;
        /// otherwise it is only when that scheme is the current background. Returns true when
        /// visibility changed. Example: ColoringByDataType in Single mode with a delta first field
        /// shows the delta colors and hides volume and trades.
        /// </summary>
        private bool SettingVisibilityChangeHandler(SettingItemRelationParameters args, ClusterChartRendererBackGround colorScheme, VolumeAnalysisResultItemFieldTypeGroup fieldGroup)
        {
            bool forcedUpdate = false;

            bool visibility;

            if (BackGround == ClusterChartRendererBackGround.ColoringByDataType)
            {
                visibility = VolumeAnalysisUtils.GetResultItemFieldTypeGroup(DataSource1) == fieldGroup || (DataSourceMode == ClusterChartRendererDataSourceMode.Double && VolumeAnalysisUtils.GetResultItemFieldTypeGroup(DataSource2) == fieldGroup);
            }
            else
            {
                visibility = this.BackGround == colorScheme;
            }

            forcedUpdate = args.DependentItem.Visible != visibility;
            args.DependentItem.Visible = visibility;

            return forcedUpdate;
        }

        private bool VolumeColorVisibilityChangeHandler(SettingItemRelationParameters args)
        {
            return SettingVisibilityChangeHandler(args, ClusterChartRendererBackGround.ColoringByVolume, VolumeAnalysisResultItemFieldTypeGroup.Volume);
        }

        private bool TradesColorVisibilityChangeHandler(SettingItemRelationParameters args)
        {
            return SettingVisibilityChangeHandler(args, ClusterChartRendererBackGround.ColoringByTrades, VolumeAnalysisResultItemFieldTypeGroup.Trade);
        }

        private bool DeltaColorVisibilityChangeHandler(SettingItemRelationParameters args)
        {
            return SettingVisibilityChangeHandler(args, ClusterChartRendererBackGround.ColoringByDelta, VolumeAnalysisResultItemFieldTypeGroup.Delta);
        }

        /// <summary>
        /// The POC type item is visible only in ImbalanceView. When the pair color item triggered
        /// the change, it is enabled only while highlighting is on. Errors are logged, and it
        /// always reports no forced update.
        /// </summary>
        private bool ImbalancePOCTypeVisibilityChangeHandler(SettingItemRelationParameters args)
        {
            bool forcedUpdate = false;

            try
            {
                if (args.ChangedItem is SettingItemPairColor)
                {
                    args.DependentItem.Enabled = HightLightMaxi;
                }

                args.DependentItem.Visible = DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }

            return forcedUpdate;
        }

        /// <summary>
        /// Pushes the current field values back into the selectors, because the mode setter may
        /// have forced them. The first selector is locked in ImbalanceView, and the second in
        /// ImbalanceView and Single. Errors are logged, and it always reports no forced update.
        /// </summary>
        private bool SettingVisibilityChangeHandler(SettingItemRelationParameters args)
        {
            bool forcedUpdate = false;

            try
            {
                if (args.DependentItem.Name == g.pe.쓠쒧())
                {
                    args.DependentItem.Value = new SelectItem(g.pe.쒥(), (int)this.DataSource1);
                    args.DependentItem.Enabled = DataSourceMode != ClusterChartRendererDataSourceMode.ImbalanceView;
                }
                else if (args.DependentItem.Name == g.pe.쓠쓣())
                {
                    args.DependentItem.Value = new SelectItem(g.pe.쒥(), (int)this.DataSource2);
                    args.DependentItem.Enabled = (DataSourceMode != ClusterChartRendererDataSourceMode.ImbalanceView) && (DataSourceMode != ClusterChartRendererDataSourceMode.Single);
                }

                args.DependentItem.Update();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }

            return forcedUpdate;
        }

        #endregion ICustomizable

        #region Callbacks

        private void OnSymbolInvalidate()
        {
            _fullRecalcFlag = true;
        }

        private void ProceedFullRecalc()
        {
            RecalculateAll();
        }

        #endregion Callbacks

        #region ThemeChanged

        /// <summary>
        /// The components update first, then every color is reset from the theme, replacing the
        /// user's choices, and the setters rebuild the brushes and grid pen. Delta and trades
        /// colors get alpha 50, and the max background gets alpha 127.
        /// </summary>
        public void OnThemeChanged()
        {
            HistogramSettings?.OnThemeChanged();
            _customColoring?.OnThemeChanged();
            _imbalanceManager?.OnThemeChanged();

            ClusterColorSchemeDeltaBuySourceColor = Color.FromArgb(50, Application.Instance.Themes.SelectedTheme.SuccessColor);
            ClusterColorSchemeDeltaSellSourceColor = Color.FromArgb(50, Application.Instance.Themes.SelectedTheme.DangerColor);
            ClusterVolumeSchemeSourceColor = Application.Instance.Themes.SelectedTheme.AccentColor;
            ClusterTradesSchemeSourceColor = Color.FromArgb(50, Application.Instance.Themes.SelectedTheme.WarningColor);

            ClusterRegularColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            ClusterMaxTextColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            ClusterMaxBackColor = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.WarningColor);
            ClusterMaxBorderColor = Application.Instance.Themes.SelectedTheme.WarningColor;
            this.GridColor = Application.Instance.Themes.SelectedTheme.DisabledTextColor;
        }
        #endregion ThemeChanged

        #region Imbalance

        internal void OnImbalanceViewSwitchedOn()
        {
            _isSwitchedImbalanceView = true;
        }

        /// <summary>
        /// The storage is cleared only if the view was on. The full recalculation flag is raised
        /// either way, but it is only consumed once the view is switched on again.
        /// </summary>
        internal void OnImbalanceViewSwitchedOff()
        {
            if (_isSwitchedImbalanceView)
            {
                _storage?.Clear();
            }

            _isSwitchedImbalanceView = false;
            _fullRecalcFlag = true;
        }

        internal void ClearImbalanceData()
        {
            _storage?.Clear();
        }

        #endregion Imbalance
        #endregion Settings

        #region Static

        /// <summary>
        /// ImbalanceView with D3AsAZero forces Custom for every background except None. Otherwise
        /// the mapping is direct, and unlisted values such as ColoringByVolume2Data fall to
        /// ByDataType.
        /// </summary>
        private VolumeProfileColoringMode TranslateColoringMode(ClusterChartRendererBackGround coloringType)
        {
            if (coloringType != ClusterChartRendererBackGround.None && this.DataSourceMode == ClusterChartRendererDataSourceMode.ImbalanceView && this.ImbalancePOCType == ImbalancePOCType.D3AsAZero)
            {
                return VolumeProfileColoringMode.Custom;
            }

            switch (coloringType)
            {
                case ClusterChartRendererBackGround.None:
                    return VolumeProfileColoringMode.None;
                case ClusterChartRendererBackGround.ColoringByVolume:
                    return VolumeProfileColoringMode.ByVolume;
                case ClusterChartRendererBackGround.ColoringByTrades:
                    return VolumeProfileColoringMode.ByTrades;
                case ClusterChartRendererBackGround.ColoringByDelta:
                    return VolumeProfileColoringMode.ByDelta;
                case ClusterChartRendererBackGround.ColoringByDataType:
                    return VolumeProfileColoringMode.ByDataType;
                case ClusterChartRendererBackGround.Custom:
                    return VolumeProfileColoringMode.Custom;
                default:
                    return VolumeProfileColoringMode.ByDataType;
            }
        }

        #endregion Static
    }
}
