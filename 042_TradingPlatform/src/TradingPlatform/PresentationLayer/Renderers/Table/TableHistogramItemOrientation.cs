/*
 * Histogram item orientation: Left 0 or Right 1.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableHistogramItemOrientation
    {
        Left,
        Right
    }
}
