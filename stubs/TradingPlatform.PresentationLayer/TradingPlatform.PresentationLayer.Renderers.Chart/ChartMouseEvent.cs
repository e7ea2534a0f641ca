// Stand-in for the trading platform's API: the state of a mouse drag that a chart renderer follows.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartMouseEvent
    {
        None,
        MouseDown
    }
}
