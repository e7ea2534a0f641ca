// Stand-in for the trading platform's API: how a chart series' range of history was chosen (by the chart's range, or
// set by the user).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartHistoryRangeMode
    {
        Default,
        Custom,
    }
}
