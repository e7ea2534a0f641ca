// Stand-in for the trading platform's API: an indicator that a chart draws over its bars.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartIndicatorRenderer : ChartBaseRenderer
    {
        public ChartIndicatorRenderer(Indicator indicator) => this.Indicator = indicator;

        public Indicator Indicator { get; }
    }
}
