// Stand-in for the trading platform's API: where a price scale stands in its window (none until it is laid out).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPriceScaleRenderer
    {
        public Rectangle Rectangle { get; set; }
    }
}
