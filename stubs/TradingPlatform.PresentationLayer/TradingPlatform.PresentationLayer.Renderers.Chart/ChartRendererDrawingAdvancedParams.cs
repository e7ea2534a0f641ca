// Stand-in for the trading platform's API: what the chart hands its renderers with each drawing: the layout of its
// windows (the width of the price scales).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartRendererDrawingAdvancedParams
    {
        public ChartLayoutInfo LayoutInfo { get; set; } = new ChartLayoutInfo();
    }
}
