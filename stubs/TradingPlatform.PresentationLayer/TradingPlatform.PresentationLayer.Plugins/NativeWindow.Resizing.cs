// Stand-in for the trading platform's API: whether the user may change a window's width.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public bool DisableWidthResizing { get; set; }
    }
}
