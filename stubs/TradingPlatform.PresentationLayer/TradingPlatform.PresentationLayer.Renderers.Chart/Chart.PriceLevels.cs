// Stand-in for the trading platform's API: the chart's price levels (042's renderer, made for the chart on first use)
// and its active overlay (the one whose scale is shown; none until one is chosen).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartPriceLevelsRenderer priceLevelsRenderer;

        public ChartPriceLevelsRenderer PriceLevelsRenderer => this.priceLevelsRenderer ??= new ChartPriceLevelsRenderer(this);

        public ChartOverlay ActiveOverlay { get; set; }
    }
}
