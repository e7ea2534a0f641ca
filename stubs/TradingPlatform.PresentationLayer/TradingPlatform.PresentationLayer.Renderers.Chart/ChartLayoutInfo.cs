// Stand-in for the trading platform's API: the layout of a chart's windows: the width of its price scales.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartLayoutInfo
    {
        public int PreferredWidthScales { get; set; }
    }
}
