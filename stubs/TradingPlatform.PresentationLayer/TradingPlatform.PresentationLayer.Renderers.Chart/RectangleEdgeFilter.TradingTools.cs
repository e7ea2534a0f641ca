// Stand-in for the trading platform's API: which edges of a plate are drawn rounded.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum RectangleEdgeFilter
    {
        None,
        All
    }
}
