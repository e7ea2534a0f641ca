// Stand-in for the trading platform's API: what the chart tells its renderers with a drawing.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartRendererDrawingAdvancedParamsEnum
    {
        CurrentDrawingType,
    }
}
