// Stand-in for the trading platform's API: which side of its area a histogram grows from.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum HistogramPosition
    {
        Left,
        Right,
    }
}
