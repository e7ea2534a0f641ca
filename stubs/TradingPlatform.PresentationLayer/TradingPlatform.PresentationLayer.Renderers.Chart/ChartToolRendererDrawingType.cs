// Stand-in for the trading platform's API: the layer the chart draws (behind its bars or over them).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartToolRendererDrawingType
    {
        Background,
        Foreground,
        Picture,
    }
}
