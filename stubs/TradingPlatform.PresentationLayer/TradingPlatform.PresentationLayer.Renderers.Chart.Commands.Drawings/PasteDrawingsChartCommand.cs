// Stand-in for the trading platform's API: the chart command that pastes the drawings copied last onto the chart's symbol.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class PasteDrawingsChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public PasteDrawingsChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(PasteDrawingsChartCommand);

        public void Execute()
        {
            this.chart.Drawings.Paste(this.chart.Instrument);
            this.chart.ToolsRenderer.RepopulateTools();
        }
    }
}
