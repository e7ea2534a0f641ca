// Stand-in for the trading platform's API: the chart command that shows or hides one of the chart's five VWAP lines (1 to 5)
// (toggles it, or sets it to its Visibility).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetVwapVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetVwapVisibilityChartCommand(Chart chart, int number)
        {
            this.chart = chart;
            this.Index = number;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetVwapVisibilityChartCommand);

        public bool IsActive => this.renderer.Visible;

        public void Execute()
        {
            this.Show();
        }
    }
}
