// Stand-in for the trading platform's API: the chart's side and step profiles and its time statistics are 042's
// renderers; showing a side profile loads its profiles, hiding it stops their loading; shown time statistics get the
// volume analysis of the chart's bars.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        public VolumeAnalysisRenderersSet(Chart chart)
        {
            this.chart = chart;
            this.TimeStatisticRenderer = new ChartBarStatisticRenderer(chart);
            this.LeftProfileRenderer = new ChartLeftProfileRenderer(chart);
            this.RightProfileRenderer = new ChartRightProfileRenderer(chart);
            this.StepProfileRenderer1 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 1));
            this.StepProfileRenderer2 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 2));
            this.StepProfileRenderer3 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 3));
            this.StepProfileRenderer4 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 4));
            this.StepProfileRenderer5 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 5));
            (this.VwapRenderer1, this.VwapRenderer2, this.VwapRenderer3, this.VwapRenderer4, this.VwapRenderer5) =
                (this.CreateVwapRenderer(1), this.CreateVwapRenderer(2), this.CreateVwapRenderer(3), this.CreateVwapRenderer(4), this.CreateVwapRenderer(5));
        }

        private readonly Chart chart;

        /// <summary>Shows or hides the time statistics; shown, they get the volume analysis of each of the chart's bars.</summary>
        private void ShowTimeStatistics(bool visible)
        {
            this.TimeStatisticRenderer.Visible = visible;
            if (!visible || this.chart.MainCashItemSeries == null)
                return;
            using var progress = this.chart.MainCashItemSeries.CashItem.historicalData.CalculateVolumeProfile(new BusinessLayer.VolumeAnalysisCalculationParameters
            {
                FilteredVolume = this.GeneralSettings.FilteredValue,
                CustomStep = this.GeneralSettings.CustomStep,
                DeltaCalculationType = BusinessLayer.VolumeAnalysisUtils.ConvertToDeltaCalculationType(this.GeneralSettings.DeltaCalculationType, this.chart.Model.Symbol),
                ForceUsingTickData = this.GeneralSettings.ForceUsingTicksData,
            });
        }

        private static void Show(ChartSideProfileRenderer renderer, bool visible)
        {
            renderer.Visible = visible;
            if (visible)
                renderer.Reload(false);
            else
                renderer.CancelLoading();
        }
    }
}
