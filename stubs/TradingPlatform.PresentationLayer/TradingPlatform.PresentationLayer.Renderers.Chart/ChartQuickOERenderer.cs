// Stand-in for the trading platform's API: the chart's quick order entry (buy/sell buttons over the chart).

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartQuickOERenderer : ChartBaseRenderer
    {

    }
}
