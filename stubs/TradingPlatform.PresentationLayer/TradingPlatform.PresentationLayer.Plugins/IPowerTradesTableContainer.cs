// Stand-in for the trading platform's API: the table of a chart's power trades beside the chart, which the chart hands
// its power trades and market depth settings and its value formats.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPowerTradesTableContainer : IChartRendererByPluginChartEnvironment
    {
    }
}
