// Stand-in for the trading platform's API: the series' settings (its chart's) and the number of price steps merged into
// one volume analysis level when the chart is zoomed out (1: none merged here).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public ChartCashItemSeriesSettings settings => this.Chart?.cashItemSeriesSettings;

        public int VolumeAnalysisForcedAggregationLevel { get; set; } = 1;
    }
}
