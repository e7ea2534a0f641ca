// Stand-in for the trading platform's API: the chart command that shows or hides one of the chart's five VWAP lines (1 to 5).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetVwapVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;
        private readonly ChartBaseRenderer renderer;

        public SetVwapVisibilityChartCommand(Chart chart, int number)
        {
            this.chart = chart;
            this.renderer = chart.VolumeAnalysisRenderersSet.VwapRenderer(number);
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetVwapVisibilityChartCommand);

        public bool IsActive => this.renderer.Visible;

        public void Execute()
        {
            this.renderer.Visible = !this.renderer.Visible;
        }
    }
}
