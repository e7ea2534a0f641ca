// Stand-in for the trading platform's API: a window's mouse.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        NativeMouse Mouse { get; }
    }
}
