// Stand-in for the trading platform's API: the lowest and highest price a window shows.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public double FminFloatY => this.MinPrice;

        public double FmaxFloatY => this.MaxPrice;
    }
}
