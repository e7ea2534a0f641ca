// Stand-in for the trading platform's API: whether the volume analysis levels may be merged when the chart is zoomed out.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesSettings
    {
        public bool AllowVolumeAnalysisForcedAggregationLevel { get; set; }
    }
}
