// Stand-in for the trading platform's API: the number of price steps merged into one volume analysis level when the
// chart is zoomed out (1: none merged here).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public int VolumeAnalysisForcedAggregationLevel { get; set; } = 1;
    }
}
