// Stand-in for the trading platform's API: a native window's style.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeWindowStyle
    {
        None,
    }
}
