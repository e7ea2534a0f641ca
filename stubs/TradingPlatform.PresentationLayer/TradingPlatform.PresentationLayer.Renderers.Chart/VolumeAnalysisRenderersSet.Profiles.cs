// Stand-in for the trading platform's API: the chart's side and step profiles are 042's renderers; showing a side
// profile loads its profiles, hiding it stops their loading.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        public VolumeAnalysisRenderersSet(Chart chart)
        {
            this.LeftProfileRenderer = new ChartLeftProfileRenderer(chart);
            this.RightProfileRenderer = new ChartRightProfileRenderer(chart);
            this.StepProfileRenderer1 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 1));
            this.StepProfileRenderer2 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 2));
            this.StepProfileRenderer3 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 3));
            this.StepProfileRenderer4 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 4));
            this.StepProfileRenderer5 = new ChartStepProfileRenderer(chart, new Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 5));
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
