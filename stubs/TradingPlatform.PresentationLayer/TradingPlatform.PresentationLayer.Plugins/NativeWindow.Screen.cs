// Stand-in for the trading platform's API: the stand-in window's screens (one).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeScreens Screen { get; } = new NativeScreens();
    }
}
