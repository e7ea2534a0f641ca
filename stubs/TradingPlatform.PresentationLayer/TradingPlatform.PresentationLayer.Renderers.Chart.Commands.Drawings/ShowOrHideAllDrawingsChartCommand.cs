// Stand-in for the trading platform's API: the chart command that shows or hides the drawings.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class ShowOrHideAllDrawingsChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowOrHideAllDrawingsChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowOrHideAllDrawingsChartCommand);

        public bool IsActive => this.chart.ToolsRenderer.Visible;

        public void Execute()
        {
            this.chart.ToolsRenderer.Visible = !this.chart.ToolsRenderer.Visible;
        }
    }
}
