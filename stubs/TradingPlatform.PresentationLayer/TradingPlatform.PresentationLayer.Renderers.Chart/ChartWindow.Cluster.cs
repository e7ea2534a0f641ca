// Stand-in for the trading platform's API: the highest and lowest price that the window shows.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public double FmaxFloatY => this.MaxPrice;

        public double FminFloatY => this.MinPrice;
    }
}
