// Stand-in for the trading platform's API: the chart's drawing tools as drawn (their views), rebuilt from the drawings
// of the chart's symbol when those changed.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartToolsRenderer : ChartBaseRenderer
    {
        private readonly Chart chart;

        public ChartToolsRenderer(Chart chart) => this.chart = chart;

        public List<ToolView> AllTools { get; } = new List<ToolView>();

        public List<ToolView> GetSelectedToolsList() => this.AllTools.Where(v => v.Selected).ToList();

        public void RepopulateTools()
        {
            var views = this.AllTools.ToDictionary(v => v.dataCacheTool);
            this.AllTools.Clear();
            foreach (var drawing in this.chart.Drawings.GetAll(this.chart.Instrument))
                this.AllTools.Add(views.TryGetValue(drawing, out var view) ? view : CreateView(drawing));
        }
    }
}
