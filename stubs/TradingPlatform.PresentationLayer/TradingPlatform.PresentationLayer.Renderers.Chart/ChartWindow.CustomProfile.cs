// Stand-in for the trading platform's API: a chart window's pixels per unit of price.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public double YScale => this.MaxPrice == this.MinPrice ? 0 : this.Height / (this.MaxPrice - this.MinPrice);
    }
}
