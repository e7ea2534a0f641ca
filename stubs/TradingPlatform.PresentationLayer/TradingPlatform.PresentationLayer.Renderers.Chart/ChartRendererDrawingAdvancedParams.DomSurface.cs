// Stand-in for the trading platform's API: the chart that hands its renderers the drawing's parameters.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartRendererDrawingAdvancedParams
    {
        public Chart TerceraChart { get; set; }
    }
}
