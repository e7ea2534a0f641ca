// Stand-in for the trading platform's API: one of the chart's VWAP lines.

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartVwapRenderer : ChartBaseRenderer
    {

    }
}
