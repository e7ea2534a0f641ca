// Stand-in for the trading platform's API: which of a chart's drawings are copied.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum CopyDrawingsScope
    {
        All,
        Selected,
    }
}
