// Stand-in for the trading platform's API: what holds the trading objects (orders, positions, trades) shown on a chart.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IChartTradingObjectsCache
    {
    }
}
