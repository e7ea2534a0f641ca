// Stand-in for the trading platform's API: the wave chart's price markers, a spread renderer that offers no line from
// the current bar (nothing here makes a wave chart).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public class ChartWaveRenderer : ChartSpreadRenderer
    {
        public ChartWaveRenderer(Chart chart)
            : base(chart)
        {
        }
    }
}
