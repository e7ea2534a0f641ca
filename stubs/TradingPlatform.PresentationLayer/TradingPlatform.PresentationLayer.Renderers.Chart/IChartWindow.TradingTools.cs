// Stand-in for the trading platform's API: a chart window as a tool renderer's filter names it.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IChartWindow
    {
    }
}
