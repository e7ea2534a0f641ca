// Stand-in for the trading platform's API: the bars of a chart's series that its window shows, oldest first.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesCacheScreenDataStorage : List<ChartCashItemSeriesCacheScreenData>
    {
    }
}
