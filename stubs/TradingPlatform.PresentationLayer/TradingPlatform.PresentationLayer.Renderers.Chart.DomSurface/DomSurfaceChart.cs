// Stand-in for the trading platform's API: the DOM surface chart: a chart whose main series is the DOM surface's history
// of the chart's symbol (snapshots of its book, 042's DomSurfaceCashItem and DomSurfaceCashItemSeries), drawn in 042's
// DOM surface window and windows (with the current book beside them when the order book is shown). Its view follows
// the newest snapshot while it auto-centres; its zoom past a pixel a bar asks for snapshots merged by RequestedAggregation.
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public partial class DomSurfaceChart : Chart
    {
        private readonly DomSurfaceCashItem cashItem = new DomSurfaceCashItem();
        private DomSurfaceChartWindowsContainer container;

        public DomSurfaceChart(IRenderingNativeControl control, Plugin owner, IFormattedValueProvider formattedValueProvider)
            : base(control, owner, formattedValueProvider)
        {
            this.MarketDepthDataRenderer = new DomSurfaceMarketDepthDataRenderer(this);
            this.cashItem.HistoryLoaded += () => this.MainCashItemSeries?.RecalculateIndices();
            this.cashItem.Level2DataInitialized += () => this.MainWindow.AutoFit();
            this.cashItem.ItemsCutted += _ =>
            {
                if (this.MainCashItemSeries is DomSurfaceCashItemSeries series)
                {
                    series.FullRecalculateIndices = true;
                    series.RecalculateIndices();
                }
            };
        }

        public DomSurfaceMarketDepthDataRenderer MarketDepthDataRenderer { get; }

        public event Action ShowOrderBookChanged;

        public bool ShowOrderBook
        {
            get => this.MarketDepthDataRenderer.Visible;
            set
            {
                if (this.MarketDepthDataRenderer.Visible == value)
                    return;
                this.MarketDepthDataRenderer.Visible = value;
                this.ShowOrderBookChanged?.Invoke();
                this.RedrawBuffer();
            }
        }

        /// <summary>While it is on, each new snapshot brings the view to it.</summary>
        public bool AutoCenter { get; set; } = true;

        public DomSurfaceSettings DomSurfaceSettings { get; set; }

        /// <summary>How many snapshots one bar of the surface stands for.</summary>
        public int RequestedAggregation { get; set; } = 1;

        /// <summary>Shows the newest snapshot at the right edge.</summary>
        public void ToBegin() => this.CheckAndSeti1(double.MaxValue);

        protected override ChartWindow CreateMainWindow() =>
            new DomSurfaceChartWindow(new ChartPriceScaleRenderer(this), new ChartPriceScaleRenderer(this)) { DomSurfaceChart = this };

        protected override ChartWindowsContainer CreateWindowsContainer() =>
            this.container ??= new DomSurfaceChartWindowsContainer(this, this.TimeScaleRenderer) { MarketDepthDataRenderer = this.MarketDepthDataRenderer };

        /// <summary>Starts the symbol's DOM surface from now (from the snapshots kept of it, when it had one before).</summary>
        public override void RefreshChart(bool reloadHistory = true)
        {
            if (this.Model.Symbol == null || !reloadHistory && this.MainCashItemSeries != null)
                return;
            var now = Core.Instance.TimeUtils.DateTimeUtcNow;
            if (this.cashItem.historicalData != null)
                this.cashItem.historicalData.NewHistoryItem -= this.OnNewSnapshot;
            this.cashItem.Load(new HistoryRequestParameters { Symbol = this.Model.Symbol, Aggregation = this.Model.Aggregation, FromTime = now });
            this.cashItem.historicalData.NewHistoryItem += this.OnNewSnapshot;
            this.MainCashItemSeries = new DomSurfaceCashItemSeries(this, this.cashItem, now, default, null, ChartHistoryRangeMode.Default);
            this.MainCashItemSeries.RecalculateIndices();
            this.MarketDepthDataRenderer.Symbol = this.Model.Symbol;
            this.CallReplaceCacheItemSeries();
        }

        private void OnNewSnapshot(object sender, HistoryEventArgs e)
        {
            this.MainCashItemSeries?.RecalculateIndices();
            if (this.AutoCenter)
                this.ToBegin();
        }
    }
}
