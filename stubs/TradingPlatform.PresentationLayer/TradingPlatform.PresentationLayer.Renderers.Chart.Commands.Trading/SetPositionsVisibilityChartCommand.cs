// Stand-in for the trading platform's API: the chart command that shows or hides the positions drawn on the chart.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class SetPositionsVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetPositionsVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetPositionsVisibilityChartCommand);

        public bool IsActive => this.chart.TerceraChartTradingToolsRenderer.ShowPositions;

        public void Execute()
        {
            this.chart.TerceraChartTradingToolsRenderer.ShowPositions = !this.IsActive;
        }
    }
}
