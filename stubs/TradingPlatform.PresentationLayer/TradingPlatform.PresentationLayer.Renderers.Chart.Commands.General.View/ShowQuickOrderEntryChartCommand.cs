// Stand-in for the trading platform's API: the chart command that shows or hides the chart's quick order entry.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowQuickOrderEntryChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowQuickOrderEntryChartCommand(Chart chart) => this.chart = chart;

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowQuickOrderEntryChartCommand);

        public bool IsActive => this.chart.QuickOERenderer.Visible;

        public void Execute() => this.chart.QuickOERenderer.Visible = !this.chart.QuickOERenderer.Visible;
    }
}
