// Stand-in for the trading platform's API: the side of a chart window that a renderer is docked to.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum DockStyle
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
    }
}
