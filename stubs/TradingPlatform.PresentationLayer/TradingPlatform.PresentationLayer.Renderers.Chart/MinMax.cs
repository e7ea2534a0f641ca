// Stand-in for the trading platform's API: the lowest and highest of a set of values.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class MinMax
    {
        public double Min { get; set; }

        public double Max { get; set; }
    }
}
