// Stand-in for the trading platform's API: the chart command that copies the chart's drawings (all of them, or the selected ones) to be pasted on another chart.
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class CopyDrawingsChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly CopyDrawingsScope scope;

        public CopyDrawingsChartCommand(Chart chart, CopyDrawingsScope scope)
        {
            this.chart = chart;
            this.scope = scope;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(CopyDrawingsChartCommand);

        public void Execute()
        {
            var drawings = this.scope == CopyDrawingsScope.Selected
                ? this.chart.ToolsRenderer.GetSelectedToolsList().Select(v => v.dataCacheTool)
                : this.chart.Drawings.GetAll(this.chart.Instrument);
            ChartDrawings.Copy(drawings);
        }
    }
}
