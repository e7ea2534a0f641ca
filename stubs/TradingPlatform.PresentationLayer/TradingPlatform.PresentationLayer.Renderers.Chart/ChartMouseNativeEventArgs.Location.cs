// Stand-in for the trading platform's API: where on the chart's control a mouse event happened.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMouseNativeEventArgs
    {
        public Point Location { get; set; }
    }
}
