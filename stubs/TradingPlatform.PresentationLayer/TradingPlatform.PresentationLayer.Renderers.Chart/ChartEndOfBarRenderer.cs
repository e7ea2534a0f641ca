// Stand-in for the trading platform's API: the chart's countdown to the end of the current bar.

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartEndOfBarRenderer : ChartBaseRenderer
    {

    }
}
