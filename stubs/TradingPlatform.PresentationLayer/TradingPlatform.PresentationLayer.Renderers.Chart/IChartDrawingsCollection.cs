// Stand-in for the trading platform's API: a chart's drawings as a collection: all of them, added, removed.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IChartDrawingsCollection
    {
        IEnumerable<DataCacheTool> GetAll();

        void Add(DataCacheTool drawing);

        void Remove(DataCacheTool drawing);
    }
}
