// Stand-in for the trading platform's API: the chart command that removes the drawings of the chart's symbol (or all of them).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class RemoveMultipleDrawingsChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly bool all;

        public RemoveMultipleDrawingsChartCommand(Chart chart, bool all)
        {
            this.chart = chart;
            this.all = all;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(RemoveMultipleDrawingsChartCommand);

        public void Execute()
        {
            this.chart.Drawings.RemoveAll(this.all ? null : this.chart.Instrument);
            this.chart.ToolsRenderer.RepopulateTools();
        }
    }
}
