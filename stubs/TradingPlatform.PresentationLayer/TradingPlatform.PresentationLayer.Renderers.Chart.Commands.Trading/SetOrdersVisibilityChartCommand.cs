// Stand-in for the trading platform's API: the chart command that shows or hides the orders drawn on the chart.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class SetOrdersVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetOrdersVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetOrdersVisibilityChartCommand);

        public bool IsActive => this.chart.TerceraChartTradingToolsRenderer.ShowOrders;

        public void Execute()
        {
            this.chart.TerceraChartTradingToolsRenderer.ShowOrders = !this.IsActive;
        }
    }
}
