// Stand-in for the trading platform's API: the chart command that shows or hides one of the chart's five step profiles (1 to 5)
// (toggles it, or sets it to its Visibility), which then loads again.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetStepProfileVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;
        private readonly int number;

        public SetStepProfileVisibilityChartCommand(Chart chart, int number)
        {
            this.chart = chart;
            this.number = number;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetStepProfileVisibilityChartCommand);

        public bool IsActive => this.renderer.Visible;

        public void Execute()
        {
            this.renderer.Visible = this.Visibility ?? !this.renderer.Visible;
            this.renderer.Reload(false);
        }
    }
}
