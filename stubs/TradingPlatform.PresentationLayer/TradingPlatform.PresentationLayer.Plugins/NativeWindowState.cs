// Stand-in for the trading platform's API: a window's state.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeWindowState
    {
        Normal,
        Minimized,
        Maximized,
    }
}
