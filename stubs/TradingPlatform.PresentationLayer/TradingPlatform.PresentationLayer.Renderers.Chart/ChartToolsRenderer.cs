// Stand-in for the trading platform's API: the chart's drawing tools as drawn (their views), rebuilt from the chart's
// drawings when those changed (a rollover moved them).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartToolsRenderer : ChartBaseRenderer
    {
        public List<object> AllTools { get; } = new List<object>();

        public List<ChartToolView> GetSelectedToolsList() => this.AllTools.OfType<ChartToolView>().Where(v => v.Selected).ToList();

        /// <summary>How many times the tools were rebuilt from the drawings.</summary>
        public int RepopulateCount { get; private set; }

        public void RepopulateTools() => this.RepopulateCount++;
    }
}
