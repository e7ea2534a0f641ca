// Stand-in for the trading platform's API: the chart's volume-analysis renderers (clusters, profiles, time statistics and
// histogram, VWAP lines), each allowed (shown) or not, and whether each is still loading its data (the side and step
// profiles and the time statistics are 042's, see VolumeAnalysisRenderersSet.Profiles.cs).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        public ChartBaseRenderer ClusterChartRenderer { get; } = new ChartVolumeAnalysisRenderer { Visible = false };
        public ChartLeftProfileRenderer LeftProfileRenderer { get; }
        public ChartRightProfileRenderer RightProfileRenderer { get; }
        public ChartBarStatisticRenderer TimeStatisticRenderer { get; }
        public ChartTimeHistogramRenderer TimeHistogramRenderer { get; } = new ChartTimeHistogramRenderer { Visible = false };
        public ChartStepProfileRenderer StepProfileRenderer1 { get; }
        public ChartStepProfileRenderer StepProfileRenderer2 { get; }
        public ChartStepProfileRenderer StepProfileRenderer3 { get; }
        public ChartStepProfileRenderer StepProfileRenderer4 { get; }
        public ChartStepProfileRenderer StepProfileRenderer5 { get; }
        public ChartVwapRenderer VwapRenderer1 { get; }
        public ChartVwapRenderer VwapRenderer2 { get; }
        public ChartVwapRenderer VwapRenderer3 { get; }
        public ChartVwapRenderer VwapRenderer4 { get; }
        public ChartVwapRenderer VwapRenderer5 { get; }

        public bool AllowCluster { get => this.ClusterChartRenderer.Visible; set => this.ClusterChartRenderer.Visible = value; }
        public bool AllowStepProfile { get => this.StepProfileRenderer1.Visible; set => this.StepProfileRenderer1.Visible = value; }
        public bool AllowLeftProfile { get => this.LeftProfileRenderer.Visible; set => Show(this.LeftProfileRenderer, value); }
        public bool AllowRightProfile { get => this.RightProfileRenderer.Visible; set => Show(this.RightProfileRenderer, value); }
        public bool AllowTimeStatistics { get => this.TimeStatisticRenderer.Visible; set => this.ShowTimeStatistics(value); }
        public bool AllowTimeHistogram { get => this.TimeHistogramRenderer.Visible; set => this.TimeHistogramRenderer.Visible = value; }
        public bool AllowVWAP { get => this.VwapRenderer1.Visible; set => new Commands.VolumeAnalysis.SetVwapVisibilityChartCommand(this.chart, 1) { Visibility = value }.Execute(); }
        public bool AllowPowerTrades { get => this.chart.PowerTradesRenderer.Visible; set => this.ShowPowerTrades(value); }

        /// <summary>The step profile of that number (1 to 5).</summary>
        public ChartStepProfileRenderer StepProfileRenderer(int number) =>
            new[] { this.StepProfileRenderer1, this.StepProfileRenderer2, this.StepProfileRenderer3, this.StepProfileRenderer4, this.StepProfileRenderer5 }[number - 1];

        /// <summary>The VWAP line of that number (1 to 5).</summary>
        public ChartVwapRenderer VwapRenderer(int number) =>
            new[] { this.VwapRenderer1, this.VwapRenderer2, this.VwapRenderer3, this.VwapRenderer4, this.VwapRenderer5 }[number - 1];

        public VolumeAnalysisGeneralSettings GeneralSettings { get; } = new VolumeAnalysisGeneralSettings();

        public bool ClusterIsLoading { get; set; }
        public bool StepProfileIsLoading => this.StepProfileRenderer1.IsLoading;
        public bool LeftProfileIsLoading => this.LeftProfileRenderer.IsLoading;
        public bool RightProfileIsLoading => this.RightProfileRenderer.IsLoading;
        public bool TimeStatisticsIsLoading { get; set; }
        public bool TimeHistogramIsLoading { get; set; }
        public bool VwapIsLoading => this.VwapRenderer1.IsLoading;
    }
}
