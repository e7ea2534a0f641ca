// Stand-in for the trading platform's API: a step profile command's number, the visibility it sets (none: it toggles),
// its copy, and the step profile it is for.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetStepProfileVisibilityChartCommand
    {
        public int Index => this.number;

        public bool? Visibility { get; set; }

        private ChartStepProfileRenderer renderer => this.chart.VolumeAnalysisRenderersSet.StepProfileRenderer(this.number);

        public object Clone() => new SetStepProfileVisibilityChartCommand(this.chart, this.number) { Visibility = this.Visibility };
    }
}
