// Stand-in for the trading platform's API: the renderer of the chart's main series: how its prices are shown.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMainPriceRenderer : ChartBaseRenderer
    {
        public ChartCashItemSeriesSettings cashSettings { get; } = new ChartCashItemSeriesSettings();
    }
}
