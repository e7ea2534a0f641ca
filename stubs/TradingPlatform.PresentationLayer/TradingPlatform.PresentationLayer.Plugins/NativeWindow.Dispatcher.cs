// Stand-in for the trading platform's API: the window is its own dispatcher.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow : INativeDispatcher
    {
    }
}
