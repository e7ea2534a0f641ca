// Stand-in for the trading platform's API: the volatility smile chart: an x-y chart of the implied volatilities of a
// serie's options against their strikes (one series per option serie).
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.VolatilitySmileChart
{
    public partial class VolatilitySmileChart : TerceraChartXY
    {
        public VolatilitySmileChart(IRenderingNativeControl native, List<ChartBaseSeries> series)
            : base(native, series)
        {
        }
    }
}
