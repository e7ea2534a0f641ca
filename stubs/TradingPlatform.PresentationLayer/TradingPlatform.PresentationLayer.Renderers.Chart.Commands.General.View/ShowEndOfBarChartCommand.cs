// Stand-in for the trading platform's API: the chart command that shows or hides the chart's end-of-bar countdown.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowEndOfBarChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowEndOfBarChartCommand(Chart chart) => this.chart = chart;

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowEndOfBarChartCommand);

        public bool IsActive => this.chart.EndofBarRenderer.Visible;

        public void Execute() => this.chart.EndofBarRenderer.Visible = !this.chart.EndofBarRenderer.Visible;
    }
}
