// Stand-in for the trading platform's API: the chart command that shows or hides the trades drawn on the chart.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class SetTradesVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetTradesVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetTradesVisibilityChartCommand);

        public bool IsActive => this.chart.TerceraChartTradingToolsRenderer.ShowTrades;

        public void Execute()
        {
            this.chart.TerceraChartTradingToolsRenderer.ShowTrades = !this.IsActive;
        }
    }
}
