// Stand-in for the trading platform's API: the mouse as a window sees it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        NativeMouse Mouse { get; }
    }
}
