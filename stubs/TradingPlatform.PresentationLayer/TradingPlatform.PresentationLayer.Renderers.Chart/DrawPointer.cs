// Stand-in for the trading platform's API: a marker that a renderer hands to the chart's price scale to draw.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class DrawPointer
    {
    }
}
