// Stand-in for the trading platform's API: the chart command that asks the chart's panel for the settings of a drawing.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class ShowSelectedDrawingSettingsChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly ToolView view;

        public ShowSelectedDrawingSettingsChartCommand(Chart chart, ToolView view)
        {
            this.chart = chart;
            this.view = view;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(ShowSelectedDrawingSettingsChartCommand);

        public void Execute()
        {
            this.chart.CallSettingsRequested(this.view?.Title);
        }
    }
}
