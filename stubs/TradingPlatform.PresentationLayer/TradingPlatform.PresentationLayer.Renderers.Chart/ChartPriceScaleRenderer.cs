// Stand-in for the trading platform's API: a chart window's price scale (its chart; the stand-in draws no scale).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPriceScaleRenderer : ChartBaseRenderer
    {
        public ChartPriceScaleRenderer(Chart chart) => this.Chart = chart;

        public Chart Chart { get; }
    }
}
