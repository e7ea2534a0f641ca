// Stand-in for the trading platform's API: bringing a window in front of the others; the stand-in keeps which window
// came to the front last.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public static NativeWindow Front { get; private set; }

        public void BringToFront() => Front = this;
    }
}
