// Stand-in for the trading platform's API: the series a chart renderer draws (the chart hands it on).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public ChartBaseSeries Series { get; set; }
    }
}
