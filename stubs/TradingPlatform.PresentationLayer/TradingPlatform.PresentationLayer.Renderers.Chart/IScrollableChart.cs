// Stand-in for the trading platform's API: a chart that the host can scroll.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IScrollableChart
    {
    }
}
