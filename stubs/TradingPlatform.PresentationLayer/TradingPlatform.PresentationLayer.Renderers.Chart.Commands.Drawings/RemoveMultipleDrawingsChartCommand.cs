// Stand-in for the trading platform's API: the chart command that removes the drawings of the chart's symbol (all of
// them, or the selected ones) and then tells its caller.
using System;
using System.Linq;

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

        public Action OnRemoved { get; set; }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(RemoveMultipleDrawingsChartCommand);

        public void Execute()
        {
            var drawings = this.all
                ? this.chart.Drawings.GetAll(this.chart.Instrument).ToList()
                : this.chart.ToolsRenderer.GetSelectedToolsList().Select(v => v.dataCacheTool).ToList();
            foreach (var drawing in drawings)
                this.chart.Drawings.Remove(drawing);
            this.chart.ToolsRenderer.RepopulateTools();
            this.OnRemoved?.Invoke();
        }
    }
}
