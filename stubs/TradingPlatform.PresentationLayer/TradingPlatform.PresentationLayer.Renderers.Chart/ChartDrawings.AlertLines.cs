// Stand-in for the trading platform's API: the chart's drawings as the drawings collection that the alert lines are kept in.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartDrawings : IChartDrawingsCollection
    {
        /// <summary>The drawings of every symbol.</summary>
        public IEnumerable<DataCacheTool> GetAll() => this.GetAll(null);
    }
}
