// Stand-in for the trading platform's API: the chart command that refreshes the chart (loading its history again when asked).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class RefreshChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly bool reloadHistory;

        public RefreshChartCommand(Chart chart, bool reloadHistory = false)
        {
            this.chart = chart;
            this.reloadHistory = reloadHistory;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(RefreshChartCommand);

        public void Execute()
        {
            this.chart.RefreshChart(this.reloadHistory);
        }
    }
}
