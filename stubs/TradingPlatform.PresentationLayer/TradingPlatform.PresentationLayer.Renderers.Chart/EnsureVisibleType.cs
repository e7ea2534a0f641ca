// Stand-in for the trading platform's API: how the chart brings a time into view.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum EnsureVisibleType
    {
        ScrollIfNeeded,
    }
}
