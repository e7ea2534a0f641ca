// Stand-in for the trading platform's API: an overlay that draws an indicator rather than another symbol's prices.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class IndicatorBase : ChartOverlay
    {
    }
}
