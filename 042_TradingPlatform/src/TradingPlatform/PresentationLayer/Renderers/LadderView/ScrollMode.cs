/*
 * Scroll states. None 0 and NoScroll 3 are distinct values.
 */
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum ScrollMode
    {
        None,
        Up,
        Down,

        NoScroll
    }
}
