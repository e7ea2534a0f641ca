// Stand-in for the trading platform's API: one of the chart's step (volume) profiles.

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartStepProfileRenderer : ChartBaseRenderer
    {

    }
}
