// Stand-in for the trading platform's API: whether a drawing's line goes on past its points.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum DrawingRayType
    {
        NoRay,
    }
}
