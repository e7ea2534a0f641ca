// Stand-in for the trading platform's API: the base of a chart's set of windows, handed to the renderers that draw in them.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartWindowsContainerBase
    {
    }
}
