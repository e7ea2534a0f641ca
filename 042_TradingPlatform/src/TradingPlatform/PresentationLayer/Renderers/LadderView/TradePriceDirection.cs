/*
 * Direction of a trade price: Up 0, NoChanged 1, Down 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum TradePriceDirection
    {
        Up,
        NoChanged,
        Down
    }
}
