/*
 * Three-way classification of a value change: unchanged, up or down.
 */
namespace TradingPlatform.PresentationLayer.Internal
{
    internal enum ValueChangeDirection
    {
        Unchanged,
        Up,
        Down,
    }
}
