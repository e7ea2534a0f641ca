// Stand-in for the trading platform's API: the screens that windows open on.

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeScreens
    {
        NativeScreen[] AllScreens { get; }
    }

    public partial class NativeScreens : INativeScreens
    {
    }
}
