// Stand-in for the trading platform's API: a window's mouse.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeMouse Mouse { get; } = new NativeMouse();
    }
}
