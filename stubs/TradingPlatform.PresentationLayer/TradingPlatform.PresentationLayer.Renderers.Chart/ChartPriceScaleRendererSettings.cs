// Stand-in for the trading platform's API: how the chart's price scale aligns its texts.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPriceScaleRendererSettings
    {
        public NativeAlignment ScaleTextAlignment { get; set; }
    }
}
