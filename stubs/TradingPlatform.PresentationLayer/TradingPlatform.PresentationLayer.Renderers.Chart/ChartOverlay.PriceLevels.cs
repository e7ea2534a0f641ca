// Stand-in for the trading platform's API: whether an overlay has a price scale of its own, and that scale.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartOverlay
    {
        public bool SeparateScale { get; set; }

        public ChartPriceScaleRenderer PriceScaleRenderer { get; set; }
    }
}
