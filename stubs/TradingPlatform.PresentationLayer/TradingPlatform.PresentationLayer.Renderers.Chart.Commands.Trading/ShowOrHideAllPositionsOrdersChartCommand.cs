// Stand-in for the trading platform's API: the chart command that shows or hides the orders and positions drawn on the chart.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class ShowOrHideAllPositionsOrdersChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowOrHideAllPositionsOrdersChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowOrHideAllPositionsOrdersChartCommand);

        public bool IsActive => this.chart.TerceraChartTradingToolsRenderer.Visible;

        public void Execute()
        {
            this.chart.TerceraChartTradingToolsRenderer.Visible = !this.chart.TerceraChartTradingToolsRenderer.Visible;
        }
    }
}
