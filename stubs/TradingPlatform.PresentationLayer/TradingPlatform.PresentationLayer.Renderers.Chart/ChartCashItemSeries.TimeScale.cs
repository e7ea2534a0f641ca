// Stand-in for the trading platform's API: a chart's series of bars is a chart series (what a renderer draws).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries : ChartBaseSeries
    {
    }
}
