// Stand-in for the trading platform's API: the chart windows of a set of windows, top to bottom.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartWindowsContainerBase
    {
        public abstract IList<ChartWindow> Windows { get; }
    }
}
