// Stand-in for the trading platform's API: the renderer of an overlay's prices.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartOverlayPriceRenderer : ChartBaseRenderer
    {
    }
}
