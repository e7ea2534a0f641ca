// Stand-in for the trading platform's API: the price a price marker stands at.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DrawPricePointer
    {
        public double priceValue => this.Price;
    }
}
