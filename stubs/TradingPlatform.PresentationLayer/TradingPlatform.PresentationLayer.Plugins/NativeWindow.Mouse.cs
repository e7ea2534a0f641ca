// Stand-in for the trading platform's API: the mouse as a window sees it (the run playing the user moves it).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeMouse Mouse { get; } = new NativeMouse();
    }
}
