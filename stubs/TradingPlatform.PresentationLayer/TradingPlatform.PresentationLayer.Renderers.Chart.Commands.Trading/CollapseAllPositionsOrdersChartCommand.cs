// Stand-in for the trading platform's API: the chart command that collapses (or expands again) the orders and positions drawn on the chart.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class CollapseAllPositionsOrdersChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public CollapseAllPositionsOrdersChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(CollapseAllPositionsOrdersChartCommand);

        public bool IsActive => this.chart.TerceraChartTradingToolsRenderer.Collapsed;

        public void Execute()
        {
            this.chart.TerceraChartTradingToolsRenderer.Collapsed = !this.chart.TerceraChartTradingToolsRenderer.Collapsed;
        }
    }
}
