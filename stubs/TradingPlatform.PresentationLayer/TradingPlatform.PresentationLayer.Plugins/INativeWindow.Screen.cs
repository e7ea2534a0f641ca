// Stand-in for the trading platform's API: the screens a window can be shown on.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        NativeScreens Screen { get; }
    }
}
