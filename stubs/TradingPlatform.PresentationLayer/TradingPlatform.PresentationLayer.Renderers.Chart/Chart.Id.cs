// Stand-in for the trading platform's API: the chart's own id (the marker of the screens it opens).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public string ID { get; } = Guid.NewGuid().ToString("N");
    }
}
