// Stand-in for the trading platform's API: the series that the chart's main price renderer draws.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMainPriceRenderer
    {
        public ChartCashItemSeries Series { get; set; }
    }
}
